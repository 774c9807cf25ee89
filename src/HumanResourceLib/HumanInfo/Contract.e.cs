using System.Collections;
using System.Data;
using System.Text;
using COSystemLib;
using COSystemLib.Base;

namespace HumanResourceLib.HumanInfo
{
    /// <summary>
    /// 劳动合同(HR_Contract)：ContractID 为业务编号，Status 1 有效、2 终止、3 解除
    /// </summary>
    public partial class Contract : BusinessBase
    {
        public Contract()
            : base("HR_Contract", "ID", "ContractID")
        {
        }


        /// <summary>
        /// 员工的最后一份合同
        /// </summary>
        public DataTable findLastContract(string userId)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@UserID", SqlDbType.BigInt, 0, PublicFuction.CNullToInt64(userId));
            return GetTable("Select top 1 A.* From HR_Contract A Where A.UserID=@UserID Order By A.ID Desc", p);
        }

        /// <summary>
        /// 新增合同(键为字段名)，id 为新记录号
        /// </summary>
        public ReturnCode Add(Hashtable values, out long id)
        {
            ParameterList p = new ParameterList();
            StringBuilder fields = new StringBuilder(), vals = new StringBuilder();
            foreach (DictionaryEntry e in values)
            {
                string field = e.Key.ToString();
                CheckField(field);
                fields.Append(fields.Length == 0 ? "" : ",").Append(field);
                vals.Append(vals.Length == 0 ? "" : ",").Append("@V_").Append(field);
                p.addParameter("@V_" + field, SqlDbType.VarChar, 0, e.Value == null ? null : e.Value.ToString());
            }
            DataTable dt = GetTable("Insert Into HR_Contract(" + fields + ") Values(" + vals + ")\nSelect SCOPE_IDENTITY() As ID", p);
            id = dt.Rows.Count > 0 ? PublicFuction.CNullToInt64(dt.Rows[0][0]) : -1;
            return new ReturnCode(id > 0 ? 100 : -100, id > 0 ? "保存成功" : "保存失败");
        }
    }
}
