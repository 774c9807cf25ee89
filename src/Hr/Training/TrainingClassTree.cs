/*
 * Loads all training categories in one query at construction and links them by code into a tree
 * under a synthetic root. Because rows are read ordered by ClassID and TreeLink keeps list order,
 * children at every level come out sorted by code. The tree is a snapshot: later table changes
 * need a new instance.
 */
using System.Collections.Generic;
using System.Data;
using COSystemLib.Base;
using COSystemLib.Business;

namespace Hr.Training
{
    /// <summary>
    /// 课程分类树的一个结点：ClassID 为分类编码，ParentId 为上级分类的编码(顶级为空串)
    /// </summary>
    public class TrainingClassItem
    {
        public long Id;
        public string ClassID = "";
        public string ParentId = "";
        public string ClassName = "";
        public string Depict = "";
        /// <summary>
        /// Empty by default; TreeLink also gives leaves an empty array, so Childs is never null.
        /// </summary>
        public TrainingClassItem[] Childs = new TrainingClassItem[0];
    }

    /// <summary>
    /// 课程分类(HR_TrainingClass)树，各级按编码排列
    /// </summary>
    public class TrainingClassTree
    {
        /// <summary>
        /// Carries no data of its own; only its Childs are filled.
        /// </summary>
        private TrainingClassItem root = new TrainingClassItem();

        public TrainingClassTree()
        {
            List<TrainingClassItem> items = new List<TrainingClassItem>();
            foreach (DataRow dr in BusinessBase.GetTable("Select ID,ClassID,ParentID,ClassName,Depict From HR_TrainingClass Order By ClassID", null).Rows)
                items.Add(new TrainingClassItem
                {
                    Id = PublicFuction.CNullToInt64(dr["ID"]),
                    ClassID = PublicFuction.CNullToStr(dr["ClassID"]),
                    ParentId = PublicFuction.CNullToStr(dr["ParentID"]),
                    ClassName = PublicFuction.CNullToStr(dr["ClassName"]),
                    Depict = PublicFuction.CNullToStr(dr["Depict"])
                });
            // Top-level nodes are those whose ParentID reads as an empty string; a node whose
            // parent code matches no row is left out of the tree.
            root.Childs = TreeLink.Link(items, i => i.ClassID, i => i.ParentId, (i, c) => i.Childs = c, "");
        }

        public TrainingClassItem Root
        {
            get { return root; }
        }
    }
}
