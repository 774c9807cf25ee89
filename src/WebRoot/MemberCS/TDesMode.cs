/*
 * Two-valued enum naming the dmEncry (0) and dmDecry (1) modes.
 */
namespace WebRoot.MemberCS
{
    internal enum TDesMode
    {
        dmEncry = 0,
        dmDecry = 1,
    }
}
