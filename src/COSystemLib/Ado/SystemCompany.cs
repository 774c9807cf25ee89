using COSystemLib.Base;

namespace COSystemLib.Ado
{
    /// <summary>
    /// 公司信息(System_Company)
    /// </summary>
    public class SystemCompany : BusinessBase
    {
        public SystemCompany()
            : base("System_Company", "ID", "CompanyID")
        {
        }

        public override ReturnCode findAll()
        {
            return Fill("Select Top 1 * From System_Company Order By ID", null);
        }

        /// <summary>
        /// 公司名称
        /// </summary>
        public string CompanyName
        {
            get
            {
                if (RowsCount == 0)
                {
                    ReturnCode rc = findAll();
                    if (rc.Code < 0)
                        throw new System.Exception(rc.Summary);
                }
                return PublicFuction.CNullToStr(fieldByName("CompanyName"));
            }
        }
    }
}
