/*
 * Builds a task tree once per control, only while it has no nodes, over a single connection. It
 * adds a root node for all tasks, then each personal-zone folder, recursively, with its readable
 * processes. Folder and root labels add the user's own and shared task counts for the path.
 */
using System;
using System.Web.UI.WebControls;

public class Controls_TaskTree : System.Web.UI.UserControl
{
	BPM.Client.BPMTaskListCollection taskList;
	protected TreeView _treeView;

	protected void Page_Load(object sender, EventArgs e)
	{
		BPM.Client.BPMConnection _cn = new BPM.Client.BPMConnection();

		if (_treeView.Nodes.Count == 0)
		{
			try
			{
				_cn.WebOpen(this.Page);

				TreeNode _n = CreateNode(_cn, null, "&nbsp;" + Resources.BPMResource.Com_AllTasks, string.Empty);	//全部任务

				_treeView.Nodes.Add(_n);

				Expand(_cn, _n.ChildNodes, null);
			}
			finally
			{
				_cn.Close();
			}
		}
	}

	/// <summary>
	/// Paths grow as path + "\\" + key from a null start, so top folder A gets "\\A" and its
	/// process P gets "\\A\\P.flo". Recursion stops at folders without subfolders.
	/// </summary>
	private void Expand(BPM.Client.BPMConnection cn, TreeNodeCollection nodes, string path)
	{
		BPM.BPMObjectNameCollection _items = cn.GetFolders(BPM.StoreZoneType.Personal, path);

		foreach (string _key in _items)
		{
			TreeNode _node = CreateNode(cn, path + "\\" + _key, "&nbsp;" + _key, _key);
			nodes.Add(_node);

			//添加新流程
			BPM.Client.BPMProcessCollection _items1 = cn.GetProcessList(path + "\\" + _key, BPM.BPMPermision.Read);
			if ((_items1 != null) && (_items1.Count > 0))
			{
				for (int i = 0; i < _items1.Count; i++)
				{
					TreeNode _node1 = CreateProcessNode(cn, path + "\\" + _key + "\\" + _items1[i].Name + ".flo", "&nbsp;" + _items1[i].Name, _items1[i].Name);
					_node.ChildNodes.Add(_node1);
					_node.Collapse();
				}
			}
			


			Expand(cn, _node.ChildNodes, path + "\\" + _key);
		}
	}

	
	private TreeNode CreateProcessNode(BPM.Client.BPMConnection cn, string path, string text, string name)
	{

		// The task list is fetched once and cached. Three entries matching the name label the node
		// "name(3)", and zero matches adds no count.
		if (taskList == null)
			taskList = cn.GetMyTaskList();	//获取当前用户的任务列表
		int iRecord = 0;
		for (int i = 0; i < taskList.Count; i++)
		{
			if (taskList[i].ProcessName.Equals(name))
			{
				iRecord++;
			}
		}
		TreeNode _n;
		if (iRecord == 0)
		{
			_n = new TreeNode(text, "@p_" + name);
		}
		else
		{
			_n = new TreeNode(text + "(" + iRecord.ToString() + ")", "@p_" + name);
		}

		_n.ImageUrl = "../Images/text.gif";
		
		return _n;
	}


	private TreeNode CreateNode(BPM.Client.BPMConnection cn, string path, string text, string name)
	{
		int _count = cn.GetMyTaskCount(path) + cn.GetShareTaskCount(path);
		TreeNode _n;
		if (_count == 0)
		{
			_n = new TreeNode(text, name);
		}
		else
		{
			_n = new TreeNode(text + "(" + _count.ToString() + ")", name);
		}
		return _n;
	}

	public TreeView TreeView
	{
		get { return _treeView; }
	}

}
