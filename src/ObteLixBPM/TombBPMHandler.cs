/*
 * Turns a tomb process's form into a business record, then keeps that record's state in line with
 * the task's approval. Create picks the record table and the form columns by process name.
 * DoCustomBusiness runs on every submit: on the first start it inserts the record through Start,
 * and later it maps reject, finish or approval to a state through SetState. The task handler
 * further down also calls SetState on reject and send-back. The change and quit tables also update
 * the purchase contract in Lmgl_Charge_TombBuy.
 */
using System;
using System.Data;
using System.Web;
using System.Xml;
using COSystemLib;
using COSystemLib.Base;
using COSystemLib.BPMWorkFlow;

namespace ObteLixBPM
{
    /// <summary>
    /// 陵园业务流程提交后的业务处理：发起时把表单(FormData 下与单据表同名的表)写成业务单据，之后按审批改单据状态。
    /// 换墓、退墓单据 IsSubmitCheck 0 审批中、1 已拒绝、2 已审批(退墓随即待结算 PaidStatus 2)，合同记正在换墓/退墓(1)、已完成(2)；
    /// 施工单、墓型施工单、落葬单 ProcessState 3 已发起、0 已确认、1 已拒绝、4 已完工
    /// </summary>
    public class TombBPMHandler : CustomBPMHandler
    {
        /// <summary>
        /// This is the record table for this process. Charge and every statement read it, and only
        /// Create sets it.
        /// </summary>
        private string table;
        /// <summary>
        /// These form fields are copied into columns of the same name on start, in this order.
        /// </summary>
        private string[] columns;

        public static CustomBPMHandler Create(string processName, int taskID)
        {
            switch (processName)
            {
                case "换墓申请":
                    return new TombBPMHandler { table = "Lmgl_Charge_ChangeTomb", columns = new[] { "TombBuyID", "NewHouseID", "NewActualChargeSum" } };
                case "退墓申请":
                    return new TombBPMHandler { table = "Lmgl_Charge_QuitTomb", columns = new[] { "TombBuyID", "ChargeSum" } };
                case "墓位施工单":
                    return new TombBPMHandler { table = "Lmgl_BPM_TombConstruction", columns = new[] { "OrderID", "TombBuyID", "Department", "Proposer", "ContactPhone", "TombAddress", "ContractID", "ContractDate", "CustomerUserName", "ConstructionContent", "TotalMoney", "TombDesign", "TombPattern", "Remark", "IsHurry" } };
                case "墓型施工单":
                    return new TombBPMHandler { table = "Lmgl_BPM_TombPatternConstruction", columns = new[] { "OrderID", "TombBuyID", "Department", "Proposer", "ContactPhone", "TombAddress", "ContractID", "ContractDate", "CustomerUserName", "TombDesign", "TombPattern", "Remark", "IsHurry" } };
                case "落葬单":
                    return new TombBPMHandler { table = "Lmgl_BPM_Bury", columns = new[] { "OrderID", "TombBuyID", "Department", "Proposer", "ContactPhone", "TombAddress", "ContractID", "ContractDate", "BuryDate", "BuryContent", "IsHurry" } };
            }
            // Process names must match exactly; an unlisted name gets no business handler.
            return null;
        }

        internal bool Charge
        {
            // True for the change and quit tables, which track state in IsSubmitCheck. The
            // construction and burial tables track it in ProcessState.
            get { return table.StartsWith("Lmgl_Charge_"); }
        }

        public override string DoCustomBusiness(string taskID, string stepID, string method, string isFinished, XmlDocument doc, string isSaved)
        {
            // A save without a submit writes nothing.
            if (isSaved == "1")
                return string.Empty;
            ParameterList p = new ParameterList();
            p.addParameter("@TaskID", SqlDbType.VarChar, 50, taskID);
            // The record is found by TaskID, so when it is missing this is the task's first
            // submit.
            DataTable row = BusinessBase.GetTable("Select ID From " + table + " Where TaskID=@TaskID", p);
            if (row.Rows.Count == 0)
            {
                // With no record yet, only a submit with no step ID (the start) creates one. Any
                // later step just returns.
                if (!string.IsNullOrEmpty(stepID))
                    return string.Empty;
                // The form node must be XForm/FormData/<table>. Without it the error text is
                // returned and nothing is written.
                XmlNode form = doc.SelectSingleNode("XForm/FormData/" + table);
                if (form == null)
                    return "表单中没有" + table;
                // p already holds @TaskID, and Start adds its own parameters to the same list.
                Start(taskID, form, p);
                return string.Empty;
            }
            // Reject gives 1. A finished task gives 2 for charge tables and 4 for the others. Any
            // other submit gives 0. Example: the last approval of a burial order sets ProcessState
            // 4 and stamps the completion date.
            SetState(taskID, method == "Reject" ? "1" : isFinished == "1" ? (Charge ? "2" : "4") : "0");
            return string.Empty;
        }

        /// <summary>
        /// 任务的单据改为某状态(见类说明；2 对施工与落葬单为已退回，对换墓、退墓单为已审批)
        /// </summary>
        internal void SetState(string taskID, string state)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@TaskID", SqlDbType.VarChar, 50, taskID);
            DataTable row = BusinessBase.GetTable("Select ID From " + table + " Where TaskID=@TaskID", p);
            // A task with no record is left unchanged.
            if (row.Rows.Count == 0)
                return;
            // @ID is added to the list that already holds @TaskID, and every statement below is
            // keyed on it.
            p.addParameter("@ID", SqlDbType.BigInt, 0, row.Rows[0]["ID"]);
            if (Charge)
            {
                // The contract's flag column depends on the table: ChangeStatus for change
                // records, QuitStatus for quit records.
                string flag = table == "Lmgl_Charge_ChangeTomb" ? "ChangeStatus" : "QuitStatus";
                // Charge records stay at IsSubmitCheck 0 during approval, so state 0 changes
                // nothing for them.
                if (state == "0")
                    return;
                // An approved quit record is also set to PaidStatus 2.
                BusinessBase.Exec("Update " + table + " Set IsSubmitCheck=" + state + (state == "2" && flag == "QuitStatus" ? ",PaidStatus=2" : "") + " Where ID=@ID", p);
                // Only an approved change moves the tomb positions and the contract.
                if (state == "2" && flag == "ChangeStatus")
                {
                    // 新墓位取原墓位的状态，原墓位回到可售
                    p.addParameter("@Free", SqlDbType.VarChar, 10, "1000000000");
                    // This must run before the old position is changed below, because it copies
                    // the old position's current RoomStatus onto the new one.
                    BusinessBase.Exec("Update CRM_RoomInfo Set RoomStatus=(Select R.RoomStatus From CRM_RoomInfo R Join Lmgl_Charge_ChangeTomb C On C.OldHouseID=R.HouseID Where C.ID=@ID) Where HouseID=(Select NewHouseID From Lmgl_Charge_ChangeTomb Where ID=@ID)", p);
                    BusinessBase.Exec("Update CRM_RoomInfo Set RoomStatus=@Free Where HouseID=(Select OldHouseID From Lmgl_Charge_ChangeTomb Where ID=@ID)", p);
                    // 合同的选购记录随之换到新墓位与其墓型(合同的各打印按它取墓型)
                    BusinessBase.Exec("Update Lmgl_Charge_Choose Set HouseID=(Select NewHouseID From Lmgl_Charge_ChangeTomb Where ID=@ID),RoomPatternID=IsNull((Select R.RoomPatternID From CRM_RoomInfo R Join Lmgl_Charge_ChangeTomb C On C.NewHouseID=R.HouseID Where C.ID=@ID),RoomPatternID) Where HouseID=(Select OldHouseID From Lmgl_Charge_ChangeTomb Where ID=@ID) And NegotiationID=(Select B.NegotiationID From Lmgl_Charge_TombBuy B Join Lmgl_Charge_ChangeTomb C On C.TombBuyID=B.ID Where C.ID=@ID)", p);
                    // The contract now points at the new position and takes the new charged sum.
                    // The next statement compares the paid sums against this new sum.
                    BusinessBase.Exec("Update Lmgl_Charge_TombBuy Set HouseID=(Select NewHouseID From Lmgl_Charge_ChangeTomb Where ID=@ID),ActualChargeSum=(Select NewActualChargeSum From Lmgl_Charge_ChangeTomb Where ID=@ID) Where ID=(Select TombBuyID From Lmgl_Charge_ChangeTomb Where ID=@ID)", p);
                    // 新墓位更贵时已收款的合同欠差价，回到待收款
                    BusinessBase.Exec("Update Lmgl_Charge_TombBuy Set PaidStatus=2,IsPaid=case when PaidChargeSum+PaidEarnestSum>0 then 1 else 0 end Where ID=(Select TombBuyID From Lmgl_Charge_ChangeTomb Where ID=@ID) And PaidStatus=3 And PaidChargeSum+PaidEarnestSum<ActualChargeSum", p);
                }
                // Example: for a change record, reject sets ChangeStatus to 0 and approval sets it
                // to 2. QuitStatus follows the same rule for quit records.
                BusinessBase.Exec("Update Lmgl_Charge_TombBuy Set " + flag + "=" + (state == "1" ? "0" : "2") + " Where ID=(Select TombBuyID From " + table + " Where ID=@ID)", p);
            }
            else
            {
                // Finish (4) stamps ProjectCompleteDate, and tomb construction orders also get
                // ConstructionState 2. Other states only set ProcessState.
                BusinessBase.Exec("Update " + table + " Set ProcessState=" + state + (state == "4" ? ",ProjectCompleteDate=getdate()" : "")
                    + (state == "4" && table == "Lmgl_BPM_TombConstruction" ? ",ConstructionState=2" : "") + " Where ID=@ID", p);
            }
        }

        /// <summary>
        /// 发起：写单据(经办人为当前用户)；换墓另记原墓位与原金额，落葬另记落葬人(表单的 BuryUsers，逗号分隔)
        /// </summary>
        private void Start(string taskID, XmlNode form, ParameterList p)
        {
            // The column list and the parameter list are built side by side, so each column lines
            // up with its @ parameter.
            string names = "TaskID,OpUserID", values = "@TaskID,@OpUserID";
            // With no session value the operator is inserted as NULL.
            p.addParameter("@OpUserID", SqlDbType.BigInt, 0, Session("UserID"));
            // Only non-charge tables get ProcessState, and it starts at 3.
            names += ",DraftPerson" + (Charge ? "" : ",ProcessState");
            values += ",@DraftPerson" + (Charge ? "" : ",3");
            p.addParameter("@DraftPerson", SqlDbType.NVarChar, 50, Session("UserName"));
            foreach (string c in columns)
            {
                XmlNode n = form.SelectSingleNode(c);
                string v = n == null ? "" : n.InnerText.Trim();
                names += "," + c;
                values += ",@" + c;
                // Missing or blank fields are stored as NULL; other values are stored as trimmed
                // text.
                p.addParameter("@" + c, SqlDbType.NVarChar, 0, v == "" ? (object)DBNull.Value : v);
            }
            BusinessBase.Exec("Insert Into " + table + "(" + names + ") Values(" + values + ")", p);
            // This runs after the insert and uses @TombBuyID from the columns. It records the
            // contract's position and sum before any change touches them.
            if (table == "Lmgl_Charge_ChangeTomb")
                BusinessBase.Exec("Update Lmgl_Charge_ChangeTomb Set OldHouseID=(Select HouseID From Lmgl_Charge_TombBuy Where ID=@TombBuyID),OldActualChargeSum=(Select ActualChargeSum From Lmgl_Charge_TombBuy Where ID=@TombBuyID) Where TaskID=@TaskID", p);
            if (Charge)
            {
                string flag = table == "Lmgl_Charge_ChangeTomb" ? "Change" : "Quit";
                // Marks the contract as changing or quitting (1) and stores this record's ID, for
                // example ChangeStatus=1 and ChangeTombID set to the new ID.
                BusinessBase.Exec("Update Lmgl_Charge_TombBuy Set " + flag + "Status=1," + flag + "TombID=(Select ID From " + table + " Where TaskID=@TaskID) Where ID=@TombBuyID", p);
            }
            if (table == "Lmgl_BPM_Bury")
            {
                XmlNode users = form.SelectSingleNode("BuryUsers");
                // Burial users are split on both ASCII and full-width commas. Each trimmed name
                // becomes one row.
                foreach (string u in (users == null ? "" : users.InnerText).Split(new[] { ',', '，' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    // Each row gets a fresh list, because the same parameter names repeat.
                    ParameterList up = new ParameterList();
                    up.addParameter("@TaskID", SqlDbType.VarChar, 50, taskID);
                    up.addParameter("@UserName", SqlDbType.NVarChar, 100, u.Trim());
                    BusinessBase.Exec("Insert Into Lmgl_BPM_BuryUsers(TaskID,UserName) Values(@TaskID,@UserName)", up);
                }
            }
        }

        private static object Session(string key)
        {
            HttpContext c = HttpContext.Current;
            // Gives DBNull when there is no request, no session or no value under the key.
            return c == null || c.Session == null || c.Session[key] == null ? DBNull.Value : c.Session[key];
        }
    }
}

namespace NewSeeBPM
{
    /// <summary>
    /// 陵园业务流程的任务操作(在任务列表、退回页等经 XMLService/CallFunc.aspx)：拒绝时单据为已拒绝，退回时施工与落葬单为已退回
    /// </summary>
    public class TombBPMTaskHandler : CustomBPMTaskHandler
    {
        private ObteLixBPM.TombBPMHandler handler;
        private string taskID;

        /// <summary>
        /// Looks up the task's process name and wraps a TombBPMHandler for it. A missing task or a
        /// non-tomb process gives null.
        /// </summary>
        public static CustomBPMTaskHandler Create(int taskID)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@TaskID", SqlDbType.Int, 0, taskID);
            DataTable task = BusinessBase.GetTable("Select ProcessName From BPM_Task Where TaskID=@TaskID", p);
            ObteLixBPM.TombBPMHandler h = task.Rows.Count == 0 ? null : ObteLixBPM.TombBPMHandler.Create(task.Rows[0][0].ToString(), taskID) as ObteLixBPM.TombBPMHandler;
            return h == null ? null : new TombBPMTaskHandler { handler = h, taskID = taskID.ToString() };
        }

        public override void Reject(bool isOA)
        {
            // Reject sets state 1 for both charge and non-charge records.
            handler.SetState(taskID, "1");
        }

        public override void RecedeBack(bool isOA, int fromStepID, int[] toStepIDs)
        {
            // Only construction and burial orders change state on send-back; they go to state 2.
            if (!handler.Charge)
                handler.SetState(taskID, "2");
        }

        public override void RecedeRestart(bool isOA)
        {
            // A restart after send-back is handled the same way as a send-back.
            RecedeBack(isOA, 0, null);
        }
    }
}
