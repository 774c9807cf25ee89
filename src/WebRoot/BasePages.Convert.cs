/*
 * Gives pages deriving from BasePage short protected static wrappers over PublicFuction's
 * null-tolerant conversions.
 */
using System;

namespace COSystemLib.Base
{
    public partial class BasePage
    {
        protected static string CNullToStr(object obj)
        {
            return PublicFuction.CNullToStr(obj);
        }

        protected static DateTime CNullToDate(object obj)
        {
            return PublicFuction.CNullToDate(obj);
        }
    }
}
