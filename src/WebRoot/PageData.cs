/*
 * Keeps string values by key in a Hashtable, wrapping each in an Item that also holds its key. add
 * throws when the key already exists, getValue returns null for an unknown key, and clear empties
 * the table so that Count returns 0.
 */
using System.Collections;

namespace WebRoot
{
	/// <summary>
	///  动态表头
	/// </summary>
	public class PageData
	{
		//参数存放集合
		private Hashtable items = new Hashtable();
		
		public PageData()
		{}
		//增加动态参数
		public void add(string key,string dataValue)
		{
			items.Add(key,new Item(key,dataValue));
		}
		
		//清除动态参数
		public void clear()
		{
			items.Clear();
		}
		
		//得到动态参数
		public string getValue(string key)
		{
			if (items.ContainsKey(key))
				return ((Item) items[key]).Value;
			else
				return null;
		}
		//得到动态参数个数
		public int Count{get{return items.Count;}}
	}
	
	internal class Item
	{
		private string itemName;
		private string itemValue;
		
		public Item(string itemName,string itemValue)
		{
			this.itemName = itemName;
			this.itemValue = itemValue;
		}
		public string Name{get{return itemName;}}
		
		public string Value{get{return itemValue;}}
	}
}
