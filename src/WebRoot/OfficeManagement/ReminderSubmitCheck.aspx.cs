/*
 * Holds only the form and jsPc placeholder fields and has no methods; unlike the other reminder
 * pages it does not derive from BasePage and renders nothing from code.
 */
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using COSystemLib.Ado;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Schema;
using Newtonsoft.Json.Serialization;
using COSystemLib.Base;
using AjaxPro;

namespace WebRoot.OfficeManagement {
    /// <summary>
    /// 业务消息提醒-待提交审批
    /// </summary>
    public class ReminderSubmitCheck {
        protected System.Web.UI.HtmlControls.HtmlForm From1;
        protected System.Web.UI.WebControls.PlaceHolder jsPc;
    }
}
