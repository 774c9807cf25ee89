using System.Collections.Generic;
using System.Data;
using COSystemLib.Base;

namespace WyglClass.House
{
    /// <summary>
    /// 房产信息(Crm_HouseInfo)
    /// </summary>
    public partial class HouseInfo : BusinessBase
    {
        public HouseInfo()
            : base("Crm_HouseInfo", "ID", "ID")
        {
        }

        /// <summary>
        /// 房产的上级路径
        /// </summary>
        public string GetAncestorID(string id)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@ID", SqlDbType.BigInt, 0, PublicFuction.CNullToInt64(id));
            DataTable dt = GetTable("Select AncestorID From Crm_HouseInfo Where ID=@ID", p);
            return dt.Rows.Count > 0 ? PublicFuction.CNullToStr(dt.Rows[0][0]) : string.Empty;
        }

        /// <summary>
        /// 节点图标的文件名：1 小区、2 组团、3 大楼、4 单元、10 停车场、11 车区按类别；房间、车位等按房间状态
        /// (RoomStatus 第1位已售、2 空置、3 装修、4 入住、5 出租、6 停用)
        /// </summary>
        public static string GetIcon(string ResKind, string RoomStatus)
        {
            switch (PublicFuction.CNullToStr(ResKind))
            {
                case "1": return "precinct.gif";
                case "2": return "group.gif";
                case "3": return "building.gif";
                case "4": return "unit.gif";
                case "10": return "carbarn.gif";
                case "11": return "cararea.gif";
            }
            string s = PublicFuction.CNullToStr(RoomStatus).PadRight(10, '0');
            if (s[5] == '1') return "room_stop.gif";
            if (s[4] == '1') return "room_rent.gif";
            if (s[3] == '1') return "room_in.gif";
            if (s[2] != '0') return "room_fitment.gif";
            if (s[0] == '1') return "room_sold.gif";
            return "room_empty.gif";
        }

        /// <summary>
        /// 选中节点的信息 "编号|全称|小区编号|小区名称"；小区为路径上第一个非 0 编号，路径为 AncestorID
        /// (节点的上级路径加本身，以 | 或 - 分隔，可为空)，其后为库中节点的上级路径加本身
        /// </summary>
        public string findinfo(long ResID, string AncestorID)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@ID", SqlDbType.BigInt, 0, ResID);
            DataTable dt = GetTable("Select ID,HouseName,AncestorID From Crm_HouseInfo Where ID=@ID", p);
            if (dt.Rows.Count == 0)
                return string.Empty;
            DataRow r = dt.Rows[0];
            long precinctId = 0;
            foreach (string s in (PublicFuction.CNullToStr(AncestorID) + "|" + r["AncestorID"] + ResID).Split('|', '-'))
            {
                precinctId = PublicFuction.CStrToInt64(s);
                if (precinctId > 0)
                    break;
            }
            p = new ParameterList();
            p.addParameter("@ID", SqlDbType.BigInt, 0, precinctId);
            DataTable precinct = GetTable("Select ResName From Crm_HouseInfo Where ID=@ID", p);
            return r["ID"] + "|" + r["HouseName"] + "|" + precinctId + "|" + (precinct.Rows.Count > 0 ? precinct.Rows[0][0] : "");
        }

        /// <summary>
        /// 业主(客户编号 owner)名下未出租的房产(HouseID, HouseName)
        /// </summary>
        public DataTable QueryHouses(string owner)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@Owner", SqlDbType.BigInt, 0, PublicFuction.CStrToInt64(owner));
            return GetTable(@"Select a.HouseID,b.HouseName From Wygl_Tenement_Sales a Inner Join Crm_HouseInfo b On b.ID=a.HouseID
Where a.CustomerID=@Owner And a.TenementStatus='1'
And Not Exists (Select 1 From Wygl_Tenement_RentMaster r Where r.HouseID=a.HouseID And r.IsCeased=1)
Order By b.OrderID,b.ID", p);
        }

        private HouseItem root;

        /// <summary>
        /// 用户可管理的房产树(超级操作员 1 为全部，其他按 CRM_OperatorHouse：授权节点、其上级与下级)，
        /// AncestorID 不空时只取该路径上的节点及其下级
        /// </summary>
        public HouseInfo(string UserID, string AncestorID)
            : this()
        {
            ParameterList p = new ParameterList();
            p.addParameter("@UserID", SqlDbType.VarChar, 50, PublicFuction.CNullToStr(UserID));
            p.addParameter("@AncestorID", SqlDbType.VarChar, 1000, PublicFuction.CNullToStr(AncestorID));
            DataTable dt = GetTable(@"Select a.ID,a.ParentID,a.ResKind,a.ResName,a.OrderID From Crm_HouseInfo a
Where (@AncestorID='' Or a.AncestorID+convert(varchar(20),a.ID)+'|' Like @AncestorID+'%' Or @AncestorID Like a.AncestorID+convert(varchar(20),a.ID)+'|%')
And (@UserID='1' Or Exists (Select 1 From CRM_OperatorHouse b Where b.OperatorCode=@UserID
 And (b.AncestorID Like '%|'+convert(varchar(20),a.ID)+'|%' Or a.ID=b.HouseID Or a.AncestorID Like '%|'+convert(varchar(20),b.HouseID)+'|%')))
Order By a.OrderID,a.ID", p);
            Dictionary<long, HouseItem> items = new Dictionary<long, HouseItem>();
            items[0] = root = new HouseItem();
            foreach (DataRow r in dt.Rows)
            {
                HouseItem item = new HouseItem();
                item.ID = PublicFuction.CNullToInt64(r["ID"]);
                item.ParentID = PublicFuction.CNullToInt64(r["ParentID"]);
                item.ResKind = PublicFuction.CNullToStr(r["ResKind"]);
                item.ResName = PublicFuction.CNullToStr(r["ResName"]);
                item.OrderID = PublicFuction.CNullToInt(r["OrderID"]);
                items[item.ID] = item;
            }
            foreach (HouseItem item in items.Values)
            {
                HouseItem parent;
                if (item != root && items.TryGetValue(item.ParentID, out parent))
                    parent.List.Add(item);
            }
        }

        /// <summary>
        /// 房产树的根(编号 0)，其下为顶级节点
        /// </summary>
        public HouseItem Root
        {
            get { return root; }
        }
    }
}
