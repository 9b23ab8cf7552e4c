/*
 * Keeps an array-backed list of IXItem entries loaded from INI keys. Load reads Count and Active
 * from a section. It then creates each entry by calling getInstance on the prototype item type and
 * lets the entry load itself under index i+offset. Get and Set take indices in that same offset
 * numbering. Save writes only the count and the active index. IXString is an item that reads its
 * name from an "NN.Name" key and falls back to a bare "NN" key.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace obrorix.lib
{
	public class IXList
	{
		public static string keySeparator     = ".";
		public static string keyFormat        = "{0:00}";
		public static string keyName          = "Name";
		public static string keyCount         = "Count";
		public static string keyColor         = "Color";
		public static string keyActive        = "Active";
		public IXItem[] list ;
		public IXItem   type ;
		public int      count;
		/// <summary>
		/// Capacity of list; it grows to count+10 whenever count reaches it.
		/// </summary>
		private int     listMax;
		public int      offset;
		public int      active;

		// new List
		public IXList(IXItem lstType)
		{
			type = lstType;
		}
		
        public IXList(IXItem lstType, INI ini, string section="", int firstItem=1)
		{
			type = lstType;
			// The section is prefixed, so "Pens" reads section "list.Pens".
			Load(ini, "list." + section, firstItem);
		}

		private void Resize(bool force=false)
		{
			// Array.Resize creates the array when list is still null. For example, the first Add
			// (count 0) gives 10 slots, and Load with count 12 gives 22.
			if(count>=listMax || force)
			{
				listMax = count + 10;
				Array.Resize<IXItem>(ref list, listMax);
			}
		}

		public void Add(IXItem obj)
		{
			Resize();
			list[count] = obj;
			count++;
		}

		public void Set(IXItem item, int index)
		{
			// Slot is index minus offset, so index 1 with offset 1 is slot 0.
			list[index-offset] = item;
		}

		public IXItem Get(int index=-1)
		{
			// -1 selects the active item.
			if(index==-1) index = active;
			return list[index-offset];
		}

		public void Load(INI ini, string section, int firstItem=1)
		{
			offset = firstItem;
			if(section != "") ini.Configure(section);
			count  = ini.GetInt(keyCount, 0);
			// Without an Active key, the first item (index offset) is active.
			active = ini.GetInt(keyActive, offset);
			Resize();
			for(int i=0; i<count; i++) 
			{
				list[i] = type.getInstance();
				list[i].Load(ini, i+offset); 
			}
		}

		public void Save(INI ini, string section, int firstItem=1)
		{
			// Writes only Count and Active; the items themselves are not saved.
			offset = firstItem;
			if(section != "")    ini.Configure(section);
			ini.SetInt(keyCount, count);
			ini.SetInt(keyActive, active);
		}

		public void ToCombo(ComboBox cb)
		{
			cb.Items.Clear();
			for(int i=0; i<count; i++)
			{
				cb.Items.Add(list[i].getName());
			}
		}


	}
		public class IXString : IXItem
		{
			public string	name;		// just a name like "my stuff"
			public int		id;			// the actual number
			public IXString(string nameIn="")
			{
				name        = nameIn;
			}
			public virtual void Load(INI ini, int index)
			{
				// The key is the two-digit index plus ".Name". For example, index 3 reads
				// "03.Name", then falls back to "03" when that is empty.
				name      = ini.GetStr(
					String.Format(IXList.keyFormat + IXList.keySeparator + IXList.keyName, index), "");
				id        = index;
				if(name=="")
				name      = ini.GetStr(
					String.Format(IXList.keyFormat, index), "");
			}
			/// <summary>
			/// Acts as the prototype factory that IXList.Load uses for each new entry.
			/// </summary>
			public virtual IXItem getInstance() {return new IXString("");}
			public string getName()  {return name;}
		}
}
