/*
 * Maintains the System_Department tree: it lists and searches departments, adds and edits them,
 * deletes them or switches them on and off, and keeps each row's AncestorID path and AncestorName
 * full name in step with its parent. Save is the entry point for the page: it checks the input,
 * calls add or update, writes the extra fields through UpdateDID, and calls
 * SystemUserPermission.addPower for a new department. Both add and update end with
 * RefreshAncestors, which rebuilds a department's path from its parent's row and then recurses
 * into every child. SelfAndBelow walks the tree in memory from a record ID. update, Save, CheckDel
 * and Del use it to block cycles or to collect a whole subtree.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using COSystemLib.Base;

namespace COSystemLib.Ado
{
    /// <summary>
    /// 部门(System_Department)：DepartmentID 为部门编号，FatherDepartmentID 为上级部门编号(顶级为 0)，
    /// AncestorID 为上级路径(不含本部门，如 '|0|1|')，AncestorName 为含本部门的全称(如 '总公司->财务部')
    /// </summary>
    public partial class SystemDepartment : BusinessBase
    {
        /// <summary>
        /// Columns of the department row under alias A, shared by Query; the leading "A." on each
        /// name must match the alias used in that query.
        /// </summary>
        private const string Columns = @"A.ID,A.DepartmentID,A.DepartmentName,A.deptAbbreviation,A.FatherDepartmentID,A.AncestorID,A.AncestorName,
A.UserID,A.Remark,A.fixedPersons,A.TypeID,A.KindID,A.LevelID,A.IsManage,A.NCCode,A.OrderID,A.Status";

        public SystemDepartment()
            : base("System_Department", "ID", "DepartmentID")
        {
        }

        #region 查询
        /// <summary>
        /// 部门列表，where 以 " And " 开头，别名 A
        /// </summary>
        public DataTable Query(string where)
        {
            // The self left join on FatherDepartmentID adds the parent's name; for a top-level
            // department no parent row matches, so FatherDepartmentName is null. The caller's
            // where text goes after "Where 1=1 ", so it must begin with " And ".
            return GetTable("Select " + Columns + ",B.DepartmentName As FatherDepartmentName From System_Department A\n"
                + "Left Join System_Department B On A.FatherDepartmentID=B.DepartmentID Where 1=1 " + where
                + "\nOrder By A.OrderID,A.DepartmentID", null);
        }

        /// <summary>
        /// 按部门编号取名称与全称
        /// </summary>
        public DataTable findDepName(string departmentId)
        {
            // add and Save only count the returned rows to check that a parent department exists,
            // so an empty table means no such department number.
            ParameterList p = new ParameterList();
            p.addParameter("@DepartmentID", SqlDbType.BigInt, 0, PublicFuction.CNullToInt64(departmentId));
            return GetTable("Select DepartmentID,DepartmentName,AncestorName,FatherDepartmentID From System_Department Where DepartmentID=@DepartmentID", p);
        }

        /// <summary>
        /// 树用的部门列表(HasChild 为 1 表示有下级部门)，where 以 " And " 开头，别名 A
        /// </summary>
        public DataTable TeeeQuery(string where)
        {
            // HasChild is 1 when any row names this department as its father, whatever that
            // child's Status is; unlike queryDepartmentLike, no Status filter is applied unless
            // the caller's where adds one.
            return GetTable(@"Select A.ID,A.DepartmentID,A.DepartmentName,A.AncestorName,A.FatherDepartmentID,A.Status,
Case When Exists(Select 1 From System_Department C Where C.FatherDepartmentID=A.DepartmentID) Then 1 Else 0 End As HasChild
From System_Department A Where 1=1 " + where + "\nOrder By A.OrderID,A.DepartmentID", null);
        }

        /// <summary>
        /// 在用部门中按名称、全称或编号模糊查找(value 为空不限)，where 以 " And " 开头，别名 A
        /// </summary>
        public DataTable queryDepartmentLike(string value, string where)
        {
            // Only departments with Status 1 are searched; when value is null or empty, no Like
            // condition is added and all of them are returned.
            ParameterList p = new ParameterList();
            string sql = "Select A.DepartmentID,A.DepartmentName,A.AncestorName From System_Department A Where A.Status=1 ";
            if (!string.IsNullOrEmpty(value))
            {
                // 调用者已按 SQL 常量转义
                p.addParameter("@Value", SqlDbType.VarChar, 0, "%" + value.Replace("''", "'") + "%");
                // The value is wrapped in % so it matches anywhere, and DepartmentID is turned
                // into text so numbers match too; for example, "10" matches departments 10, 110
                // and 1005.
                sql += "And (A.DepartmentName Like @Value Or A.AncestorName Like @Value Or A.deptAbbreviation Like @Value Or Convert(varchar(20),A.DepartmentID) Like @Value) ";
            }
            return GetTable(sql + where + "\nOrder By A.OrderID,A.DepartmentID", p);
        }
        #endregion

        #region 增加、修改
        /// <summary>
        /// 增加、修改部门共有的字段参数
        /// </summary>
        private static ParameterList Fields(long id, string departmentName, long father, string managerID, string remark,
            string fixedPersons, string typeID, string ncCode, string deptAbbreviation)
        {
            // Parameters shared by the Insert in add and the Update in update; null text fields
            // become empty strings so the columns never receive null from here.
            ParameterList p = new ParameterList();
            p.addParameter("@DepartmentID", SqlDbType.BigInt, 0, id);
            p.addParameter("@DepartmentName", SqlDbType.VarChar, 100, departmentName ?? "");
            p.addParameter("@FatherDepartmentID", SqlDbType.BigInt, 0, father);
            p.addParameter("@UserID", SqlDbType.BigInt, 0, managerID);
            p.addParameter("@Remark", SqlDbType.VarChar, 500, remark ?? "");
            p.addParameter("@fixedPersons", SqlDbType.Int, 0, fixedPersons);
            p.addParameter("@TypeID", SqlDbType.Int, 0, typeID);
            p.addParameter("@NCCode", SqlDbType.VarChar, 50, ncCode ?? "");
            p.addParameter("@deptAbbreviation", SqlDbType.VarChar, 50, deptAbbreviation ?? "");
            return p;
        }

        /// <summary>
        /// 增加部门，成功返回 100；编号已存在返回 -1，上级部门不存在返回 -2
        /// </summary>
        public int add(string departmentID, string departmentName, string fatherDepartmentID, string managerID, string remark,
            string fixedPersons, string typeID, string orderID, string ncCode, string deptAbbreviation)
        {
            // A missing or non-numeric department number gives a value of 0 or less here, which
            // the next check rejects with -1 just as it rejects a number that already exists.
            long id = PublicFuction.CNullToInt64(departmentID);
            long father = PublicFuction.CNullToInt64(fatherDepartmentID);
            // Passing 0 as the record to skip means every existing row counts as a clash.
            if (id <= 0 || Exists(id, 0))
                return -1;
            // A father of 0 makes a top-level department and needs no parent row; any other father
            // must already exist, otherwise the result is -2.
            if (father != 0 && findDepName(father.ToString()).Rows.Count == 0)
                return -2;
            ParameterList p = Fields(id, departmentName, father, managerID, remark, fixedPersons, typeID, ncCode, deptAbbreviation);
            // An empty OrderID is stored as 0.
            p.addParameter("@OrderID", SqlDbType.Int, 0, string.IsNullOrEmpty(orderID) ? "0" : orderID);
            Exec(@"Insert Into System_Department(DepartmentID,DepartmentName,FatherDepartmentID,UserID,Remark,fixedPersons,TypeID,OrderID,NCCode,deptAbbreviation,Status)
Values(@DepartmentID,@DepartmentName,@FatherDepartmentID,@UserID,@Remark,@fixedPersons,@TypeID,@OrderID,@NCCode,@deptAbbreviation,1)", p);
            // This must run after the Insert, because RefreshAncestors reads the new row and its
            // parent to build AncestorID and AncestorName.
            RefreshAncestors(id);
            return 100;
        }

        /// <summary>
        /// 修改部门(按记录 ID)，成功返回 100
        /// </summary>
        public int update(string departmentName, string managerID, string remark, string fixedPersons, string fatherDepartmentID,
            string departmentID, string typeID, string ncCode, long ID, string deptAbbreviation)
        {
            // The return codes are -1 when the record is missing, the new number is 0 or less, or
            // another record already uses it; -3 when the new father is this department or one of
            // its descendants. The parent's existence is not checked here, but Save checks it
            // before calling.
            long id = PublicFuction.CNullToInt64(departmentID);
            long father = PublicFuction.CNullToInt64(fatherDepartmentID);
            DataTable old = Row(ID);
            if (old.Rows.Count == 0 || id <= 0 || Exists(id, ID))
                return -1;
            if (IsSelfOrBelow(father, ID))
                return -3;
            // The number before the change is read first so that the SQL below can move children
            // and users from it to the new number.
            long oldId = PublicFuction.CNullToInt64(old.Rows[0]["DepartmentID"]);
            ParameterList p = Fields(id, departmentName, father, managerID, remark, fixedPersons, typeID, ncCode, deptAbbreviation);
            p.addParameter("@ID", SqlDbType.BigInt, 0, ID);
            p.addParameter("@OldDepartmentID", SqlDbType.BigInt, 0, oldId);
            // 部门编号改变时，下级部门与员工随之改变
            Exec(@"Update System_Department Set DepartmentID=@DepartmentID,DepartmentName=@DepartmentName,FatherDepartmentID=@FatherDepartmentID,
UserID=@UserID,Remark=@Remark,fixedPersons=@fixedPersons,TypeID=@TypeID,NCCode=@NCCode,deptAbbreviation=@deptAbbreviation Where ID=@ID
If @OldDepartmentID<>@DepartmentID
Begin
  Update System_Department Set FatherDepartmentID=@DepartmentID Where FatherDepartmentID=@OldDepartmentID
  Update System_Users Set DepartmentID=@DepartmentID Where DepartmentID=@OldDepartmentID
End", p);
            // This runs on the new number after children have been re-pointed to it, so the
            // recursion rebuilds the whole subtree's paths, including a move under a different
            // parent.
            RefreshAncestors(id);
            return 100;
        }

        /// <summary>
        /// 按记录 ID 修改 OrderID、AncestorName(非空时)、KindID、LevelID 等附加字段
        /// </summary>
        public ReturnCode Update(Hashtable ht, string ID)
        {
            // Converts the record ID and updates by the ID column.
            return UpdateExtra(ht, "ID", PublicFuction.CNullToInt64(ID));
        }

        /// <summary>
        /// 按部门编号修改附加字段
        /// </summary>
        public ReturnCode UpdateDID(Hashtable ht, string departmentID)
        {
            // Same as Update, but matches on DepartmentID; Save uses this because it has the
            // department number in hand.
            return UpdateExtra(ht, "DepartmentID", PublicFuction.CNullToInt64(departmentID));
        }

        /// <summary>
        /// Builds the Set list only from what ht holds; the key is a column name, supplied only by
        /// the two callers above as "ID" or "DepartmentID".
        /// </summary>
        private ReturnCode UpdateExtra(Hashtable ht, string key, long value)
        {
            ParameterList p = new ParameterList();
            List<string> sets = new List<string>();
            // A field is written when its key is present, even if its value is null. For example,
            // ht holding OrderID and KindID gives "Set OrderID=@OrderID,KindID=@KindID Where
            // ID=@Key".
            foreach (string field in new string[] { "OrderID", "KindID", "LevelID", "IsManage" })
            {
                if (!ht.ContainsKey(field))
                    continue;
                p.addParameter("@" + field, SqlDbType.Int, 0, PublicFuction.CNullToStr(ht[field]));
                sets.Add(field + "=@" + field);
            }
            // AncestorName is written only when it is non-blank after trimming, so an empty value
            // leaves the computed full name in place.
            if (PublicFuction.CNullToStr(ht["AncestorName"]).Trim().Length > 0)
            {
                p.addParameter("@AncestorName", SqlDbType.VarChar, 1000, PublicFuction.CNullToStr(ht["AncestorName"]).Trim());
                sets.Add("AncestorName=@AncestorName");
            }
            // When there is nothing to set, it reports success without touching the database.
            if (sets.Count == 0)
                return new ReturnCode(1, "");
            p.addParameter("@Key", SqlDbType.BigInt, 0, value);
            return Exec("Update System_Department Set " + string.Join(",", sets.ToArray()) + " Where " + key + "=@Key", p);
        }

        /// <summary>
        /// 页面的保存：ht 的键为 @字段名(@ID 为空时增加)；增加时新部门继承上级部门的人员权限范围
        /// </summary>
        public ReturnCode Save(Hashtable ht)
        {
            // The keys carry the @ prefix of the page fields. A missing or zero @ID means a new
            // department, and a positive @ID means an edit of that record.
            long recordId = PublicFuction.CNullToInt64(ht["@ID"]);
            long departmentId = PublicFuction.CNullToInt64(ht["@DepartmentID"]);
            long father = PublicFuction.CNullToInt64(ht["@FatherDepartmentID"]);
            string name = PublicFuction.CNullToStr(ht["@DepartmentName"]).Trim();
            if (departmentId <= 0)
                return new ReturnCode(-1, "部门编号必须是正整数！");
            if (name.Length == 0)
                return new ReturnCode(-1, "请输入部门名称！");
            // Passing the record ID means an edit does not clash with its own current number; for
            // a new department, recordId is 0 and every row counts.
            if (Exists(departmentId, recordId))
                return new ReturnCode(-1, "已经存在编号为‘" + departmentId + "’的部门！");
            if (father != 0 && findDepName(father.ToString()).Rows.Count == 0)
                return new ReturnCode(-1, "上级部门不存在！");
            // This check only applies to edits; a new record has no subtree yet.
            if (recordId > 0 && IsSelfOrBelow(father, recordId))
                return new ReturnCode(-1, "上级部门不能设置为本部门或其下级部门！");

            string orderId = PublicFuction.CNullToStr(ht["@OrderID"]);
            // add and update repeat some of these checks and return codes instead of messages; any
            // result other than 100 becomes one general failure message.
            int result = recordId > 0
                ? update(name, PublicFuction.CNullToStr(ht["@UserID"]), PublicFuction.CNullToStr(ht["@Remark"]), PublicFuction.CNullToStr(ht["@fixedPersons"]),
                    father.ToString(), departmentId.ToString(), PublicFuction.CNullToStr(ht["@TypeID"]), PublicFuction.CNullToStr(ht["@NCCode"]), recordId, PublicFuction.CNullToStr(ht["@deptAbbreviation"]))
                : add(departmentId.ToString(), name, father.ToString(), PublicFuction.CNullToStr(ht["@UserID"]), PublicFuction.CNullToStr(ht["@Remark"]),
                    PublicFuction.CNullToStr(ht["@fixedPersons"]), PublicFuction.CNullToStr(ht["@TypeID"]), orderId, PublicFuction.CNullToStr(ht["@NCCode"]), PublicFuction.CNullToStr(ht["@deptAbbreviation"]));
            if (result != 100)
                return new ReturnCode(-1, "保存失败！");

            // The extra fields are always passed, so all four numeric fields are written on every
            // save. A non-blank @AncestorName replaces the full name that RefreshAncestors just
            // computed, for this department only.
            Hashtable extra = new Hashtable();
            extra["OrderID"] = orderId.Length == 0 ? "0" : orderId;
            extra["KindID"] = ht["@KindID"];
            extra["LevelID"] = ht["@LevelID"];
            extra["IsManage"] = ht["@IsManage"];
            extra["AncestorName"] = ht["@AncestorName"];
            UpdateDID(extra, departmentId.ToString());
            // Permissions are created only for a new department, after its row exists.
            if (recordId == 0)
                new SystemUserPermission().addPower(departmentId.ToString(), name);
            // On success, the message carries the department number rather than text.
            return new ReturnCode(1, departmentId.ToString());
        }
        #endregion

        #region 删除、启用停用
        /// <summary>
        /// 部门(按记录 ID)或其下级部门中还有员工时为 true
        /// </summary>
        public bool CheckDel(long id)
        {
            // An empty list means the record does not exist, which counts as having no employees.
            List<long> ids = SelfAndBelow(id);
            if (ids.Count == 0)
                return false;
            // The IN list is built from numbers taken from the table, and Count(*) always returns
            // one row, so reading row 0 is sound.
            DataTable dt = GetTable("Select Count(*) From System_Users Where DepartmentID IN(" + string.Join(",", ids.ConvertAll(x => x.ToString()).ToArray()) + ")", null);
            return PublicFuction.CNullToInt(dt.Rows[0][0]) > 0;
        }

        /// <summary>
        /// 删除部门(按记录 ID)及其下级部门与岗位定员
        /// </summary>
        public ReturnCode Del(long id)
        {
            // Every deleted department is gathered first, so one batch removes the whole subtree.
            // Employees are not checked here; CheckDel answers that question.
            List<long> ids = SelfAndBelow(id);
            if (ids.Count == 0)
                return new ReturnCode(-1, "此部门不存在或已删除！");
            string list = string.Join(",", ids.ConvertAll(x => x.ToString()).ToArray());
            // Post quotas are deleted before the departments they refer to, in the same batch.
            Exec("Delete From System_DepartmentPost Where DepartmentID IN(" + list + ")\nDelete From System_Department Where DepartmentID IN(" + list + ")", null);
            return new ReturnCode(1, "");
        }

        /// <summary>
        /// 删除部门(按记录 ID)，成功返回 100
        /// </summary>
        public int delete(long ID)
        {
            // Maps the ReturnCode of Del to the numeric convention of this class: 100 on success,
            // -1 otherwise.
            return Del(ID).Code > 0 ? 100 : -1;
        }

        /// <summary>
        /// 启用(@Status 1)或停用(0)部门(@DepartmentID 为部门编号，@UserID 为操作人)
        /// </summary>
        public ReturnCode SetStatus(Hashtable ht)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@DepartmentID", SqlDbType.BigInt, 0, PublicFuction.CNullToStr(ht["@DepartmentID"]));
            // Any @Status other than the text "1" stops the department. Only this row changes; its
            // child departments keep their own Status.
            p.addParameter("@Status", SqlDbType.SmallInt, 0, PublicFuction.CNullToStr(ht["@Status"]).Equals("1") ? 1 : 0);
            // Select @@ROWCOUNT in the same batch returns how many rows the Update changed; 0
            // means no department has this number.
            DataTable dt = GetTable("Update System_Department Set Status=@Status Where DepartmentID=@DepartmentID\nSelect @@ROWCOUNT", p);
            if (dt.Rows.Count == 0 || PublicFuction.CNullToInt(dt.Rows[0][0]) == 0)
                return new ReturnCode(-1, "此部门不存在或已删除！");
            // The operation is logged only after a row really changed, with the verb chosen by the
            // same "1" test.
            new SystemOperationLog().add((PublicFuction.CNullToStr(ht["@Status"]).Equals("1") ? "启用" : "停用") + "部门：" + PublicFuction.CNullToStr(ht["@DepartmentID"]),
                "90104005", "DepartmentID", PublicFuction.CNullToInt64(ht["@DepartmentID"]));
            return new ReturnCode(1, "");
        }
        #endregion

        #region 路径
        /// <summary>
        /// True when a record other than exceptId already uses departmentId.
        /// </summary>
        private bool Exists(long departmentId, long exceptId)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@DepartmentID", SqlDbType.BigInt, 0, departmentId);
            p.addParameter("@ID", SqlDbType.BigInt, 0, exceptId);
            return GetTable("Select ID From System_Department Where DepartmentID=@DepartmentID And ID<>@ID", p).Rows.Count > 0;
        }

        /// <summary>
        /// Reads the number and father of one record by its ID.
        /// </summary>
        private static DataTable Row(long ID)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@ID", SqlDbType.BigInt, 0, ID);
            return GetTable("Select ID,DepartmentID,FatherDepartmentID From System_Department Where ID=@ID", p);
        }

        /// <summary>
        /// 记录 ID 的部门及其全部下级部门的部门编号
        /// </summary>
        internal static List<long> SelfAndBelow(long ID)
        {
            // Returns an empty list when the record does not exist, and callers treat that as not
            // found.
            List<long> ids = new List<long>();
            DataTable row = Row(ID);
            if (row.Rows.Count == 0)
                return ids;
            // The whole table is loaded once, and the walk then runs in memory without a query per
            // level.
            DataTable all = GetTable("Select DepartmentID,FatherDepartmentID From System_Department", null);
            ids.Add(PublicFuction.CNullToInt64(row.Rows[0]["DepartmentID"]));
            // Breadth-first: the list grows while it is scanned, so each added child is later
            // searched for its own children. The Contains test keeps duplicates out and ends the
            // walk even if the stored fathers form a loop. For example, if the record is
            // department 1, with 2 and 3 under 1 and 4 under 2, the result is [1,2,3,4].
            for (int i = 0; i < ids.Count; i++)
                foreach (DataRow r in all.Rows)
                    if (PublicFuction.CNullToInt64(r["FatherDepartmentID"]) == ids[i] && !ids.Contains(PublicFuction.CNullToInt64(r["DepartmentID"])))
                        ids.Add(PublicFuction.CNullToInt64(r["DepartmentID"]));
            return ids;
        }

        /// <summary>
        /// Department number 0 stands for "no parent", so it never counts as inside the subtree.
        /// </summary>
        private static bool IsSelfOrBelow(long departmentId, long ID)
        {
            return departmentId != 0 && SelfAndBelow(ID).Contains(departmentId);
        }

        /// <summary>
        /// 重算部门及其下级部门的 AncestorID 与 AncestorName
        /// </summary>
        private static void RefreshAncestors(long departmentId)
        {
            // The parent is found by a left join, so the same query also tells whether the
            // department is top-level.
            ParameterList p = new ParameterList();
            p.addParameter("@DepartmentID", SqlDbType.BigInt, 0, departmentId);
            DataTable dt = GetTable(@"Select A.DepartmentID,A.DepartmentName,B.DepartmentID As FatherID,B.AncestorID,B.AncestorName From System_Department A
Left Join System_Department B On A.FatherDepartmentID=B.DepartmentID Where A.DepartmentID=@DepartmentID", p);
            if (dt.Rows.Count == 0)
                return;
            DataRow r = dt.Rows[0];
            // FatherID is null when no department matches FatherDepartmentID, for example when the
            // father is 0; such a department gets "|0|" and its own name.
            bool top = r["FatherID"] is DBNull;
            // The path excludes this department. For example, if parent 1 has AncestorID "|0|" and
            // AncestorName "Head", child "Finance" gets "|0|1|" and "Head->Finance".
            string ancestorId = top ? "|0|" : PublicFuction.CNullToStr(r["AncestorID"]) + r["FatherID"] + "|";
            string name = PublicFuction.CNullToStr(r["DepartmentName"]);
            string ancestorName = top ? name : PublicFuction.CNullToStr(r["AncestorName"]) + "->" + name;
            p.addParameter("@AncestorID", SqlDbType.VarChar, 1000, ancestorId);
            p.addParameter("@AncestorName", SqlDbType.VarChar, 1000, ancestorName);
            Exec("Update System_Department Set AncestorID=@AncestorID,AncestorName=@AncestorName Where DepartmentID=@DepartmentID", p);
            // A fresh parameter list is needed because the old one already holds @AncestorID and
            // @AncestorName.
            p = new ParameterList();
            p.addParameter("@DepartmentID", SqlDbType.BigInt, 0, departmentId);
            // The parent is written before its children are read, so each child builds on the
            // updated path. Excluding a row whose father is itself keeps such a row from recursing
            // forever.
            foreach (DataRow c in GetTable("Select DepartmentID From System_Department Where FatherDepartmentID=@DepartmentID And DepartmentID<>@DepartmentID", p).Rows)
                RefreshAncestors(PublicFuction.CNullToInt64(c["DepartmentID"]));
        }
        #endregion
    }
}
