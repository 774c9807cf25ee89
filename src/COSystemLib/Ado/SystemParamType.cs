using System;
using System.Data;
using COSystemLib.Base;

namespace COSystemLib.Ado
{
    /// <summary>
    /// 系统参数类型(System_ParamType)
    /// </summary>
    public class SystemParamType
    {
        /// <summary>
        /// 该类型的参数值
        /// </summary>
        public SystemParamValue getValues(string paramTypeId)
        {
            SystemParamValue values = new SystemParamValue();
            values.Data.Tables.Clear();
            values.Data.Tables.Add(values.queryParam(PublicFuction.CNullToInt64(paramTypeId)));
            return values;
        }
    }
}
