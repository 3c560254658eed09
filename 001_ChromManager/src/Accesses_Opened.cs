/*
 * Keeps per-user permission flags and a bindable list of them that can be written to a stream and
 * read back. AccessesOpened holds eight boolean switches, all on by default. AccessesOpenedList
 * stores such objects and raises ListChanged when items are added or removed, or when an item
 * reports a change through its OwnerList back-reference. Serialization runs from list to item: the
 * list writes its count, then each item writes its base data and its eight flags in a fixed order,
 * and DeSerialize must read exactly that sequence. Mutating list methods set MemberModified, and
 * loading clears it again.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Drawing.Imaging;
using System.Security.Cryptography;
namespace ChromManager
{
	#region 數據清單類
	public class AccessesOpenedList : CC_CollectionBase,  DevExpress.Data.IXtraListNotify
	{
		public AccessesOpenedList(object parent) : base(parent){}

        /// <summary>
        /// Stream layout is base data, then Count as an int, then each item in index order; for two
        /// items that is base, 2, item 0, item 1, which DeSerialize reads back in the same
        /// sequence.
        /// </summary>
        public override void Serialize(Stream stream, IFormatter formatter)
		{
			base.Serialize(stream, formatter);	

			formatter.Serialize(stream, Count);
			for (int i=0; i<Count; i++)
			{
				this[i].Serialize(stream, formatter);
			}
		}

        public override bool DeSerialize(Stream stream, IFormatter formatter)
		{
			base.DeSerialize(stream, formatter);	
			// Clearing first makes loaded items replace the existing ones instead of being
			// appended after them.
			Clear();
			
			int count = (int)formatter.Deserialize(stream);
			for (int i=0; i<count; i++)
			{
				// The item is added before its data is read so that it sits at index i, with this
				// list as its parent, and OnInsertComplete has already set its OwnerList.
				Add(new AccessesOpened(this));
				this[i].DeSerialize(stream, formatter);
			}
			// Clear and Add both set MemberModified, so it is reset here to leave a freshly loaded
			// list marked as unchanged.
			base.MemberModified = false;
			return true;
		}

		#region 集合处理方法

		/// 當有記錄插入時觸發的虛擬函數
		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete (index,value );//调用基类的方法处理
			//用 as 使用兼容性轉換（轉換可空類型，Convert 處理不了）
			AccessesOpened targetValue = value as AccessesOpened;//轉换类型為要保存的注册类型
			// Only AccessesOpened values get OwnerList pointed at this list; other values are
			// stored without a back-reference.
			if (targetValue != null )
			{
				targetValue.OwnerList = this ;
			}
			//触发ListChanged 事件
			OnRecordChanged (new ListChangedEventArgs (ListChangedType .ItemAdded ,index));
		}
		
		/// <summary>
		/// Raises ItemDeleted with the old index; the removed item keeps its OwnerList reference.
		/// </summary>
		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete (index, value);
			//触发ListChanged 事件
			OnRecordChanged (new ListChangedEventArgs (ListChangedType .ItemDeleted ,index));
		}
		/// <summary>
		/// Shared by the list's own insert and remove hooks and by each item's OnRecordChanged;
		/// with no subscribers it does nothing.
		/// </summary>
		protected internal void OnRecordChanged(ListChangedEventArgs e)
		{
			if (ListChangedHandler != null )
			{
				
				ListChangedHandler (this ,e );
			}
		}
		/// <summary>
		/// 添加一个AccessesOpened对象对象到集合
		/// </summary>
		/// <param name="accessesOpened">要添加的accessesOpened,不可以为 NULL</param>
		public int Add(AccessesOpened accessesOpened)
		{
            // List.Add goes through the collection hooks, so OnInsertComplete sets OwnerList and
            // raises ItemAdded before MemberModified is set.
            int result = List.Add(accessesOpened);
			base.MemberModified = true;
			return result;
		}

		/// <summary>
		/// 检查集合内指定的对象有的包含 query 对象，匹配A==B
		/// </summary>
		/// <param name="item">要搜索的AccessesOpened对象</param>
		/// <returns>boolean value</returns>
		public bool Contains(AccessesOpened accessesOpened)
		{
			return List.Contains(accessesOpened);
		}

        /// <summary>
        /// Linear scan comparing each item's name with ordinal string equality; it stops at the
        /// first match and returns false for an empty list.
        /// </summary>
        public bool Contains(string name)
        {
            for (int i = 0; i < this.Count; i++)
            {
                if (this[i].name == name)
                    return true;
            }
            return false;
        }
		
		
		/// 在集合对象中移除指定的对象
		/// </summary>
		/// <param name="accessesOpened">要移除的AccessesOpened对象</param>
		public void Remove(AccessesOpened accessesOpened)
		{
			List.Remove(accessesOpened);
			base.MemberModified = true;
		}

		/// <summary>
		/// 清除集合内所有对象
		/// </summary>
		public void Clear()
		{
			List.Clear();
			base.MemberModified = true;
		}

		/// <summary>
		/// 将指定的 AccessesOpened 对象插入到指定的索引上。如果在指定的位置插入项目，则集合索引大于或等于指定位置处的项目都进行重排，如同列表一样。 插入后，新元素即位于集合的 index 位置处。
		/// </summary>
		/// <param name="index">新添加成员的位置索引</param>
		/// <param name="accessesOpened">要插入的AccessesOpened实例</param> 
		public void Insert(int index, AccessesOpened accessesOpened)
		{
			List.Insert(index, accessesOpened);
			base.MemberModified = true;
		}
		
		/// 返回指定的元素在集合中第一次出现的索引（如果有）。
		/// </summary>
		/// <param name="accessesOpened">要在列表内定位的AccessesOpened对象</param>
		/// <returns></returns>
        public int IndexOf(object value)
        {
            // Returns -1 for a value not in the list, and item-level OnRecordChanged passes that
            // result on as the event index.
            return List.IndexOf(value);
        }

		#endregion

		#region 索引器方法

		/// <summary>
		/// 索引器方法：使 IList 的成员访问：mAccessesOpenedList[i] 也可以访问ArrayList 对象。
		/// </summary>
		public AccessesOpened this[int index]
		{
			get {return (AccessesOpened)List[index];}
			// Replacing an entry through this setter does not set MemberModified in this class.
			set {List[index] = value;}
		}

        /// <summary>
        /// Name-based access uses the first item whose name matches; get returns null when none
        /// does, and set silently does nothing in that case.
        /// </summary>
        public AccessesOpened this[string name]
        {
            get
            {
                for (int i = 0; i < this.Count; i++)
                {
                    if (this[i].name == name)
                        return (AccessesOpened)List[i];
                }
                return null;
            }
            set
            {
                for (int i = 0; i < this.Count; i++)
                {
                    if (this[i].name == name)
                    {
                        List[i] = value;
                        return;
                    }
                }
            }
        }
		#endregion
        #region IListSource 成員
        /// <summary>
        /// Backing delegate for ListChanged, kept as a field so OnRecordChanged can invoke the
        /// subscribers directly.
        /// </summary>
        private ListChangedEventHandler ListChangedHandler;

        public event ListChangedEventHandler ListChanged
        {
            add
            {
                ListChangedHandler += value;
            }
            remove
            {
                ListChangedHandler -= value;
            }
        }

        #endregion
    }
	#endregion

	#region 存取權類
	[Serializable]
	public class AccessesOpened: MBRObj
	{
        #region 枚舉字段
        /// <summary>
        /// Values 0 to 7 follow the same order as the eight permission fields below and as their
        /// serialization order.
        /// </summary>
        public enum enum_ModiLog_Type
        {
            AccessesOpened_Change_AccountManagement = 0,
            AccessesOpened_Change_InstrumentConfigurings = 1,
            AccessesOpened_Change_InstrumentDatings = 2,
            AccessesOpened_Change_InstrumentConnections = 3,
            AccessesOpened_Change_SequenceNew = 4,
            AccessesOpened_Change_SequenceOpen = 5,
            AccessesOpened_Change_SequenceSave = 6,
            AccessesOpened_Change_PrintReport = 7,
        }
        #endregion
        #region 成員字段
        /// <summary>
        /// Every flag starts true, so a newly constructed object grants all permissions until
        /// CloseAllAccesses, CopyFrom or DeSerialize changes them.
        /// </summary>
        public bool accountManagement = true;
        public bool instrumentConfigurings = true;
        public bool instrumentDatings = true;
        public bool instrumentConnections = true;
        public bool sequenceNew = true;
        public bool sequenceOpen = true;
        public bool sequenceSave = true;
        public bool printReport = true;
        /// 指向父清單對象的引用
        private AccessesOpenedList ownerList = null;
        #endregion
        public AccessesOpened(object parent) : base(parent){}

        #region 序列化反序列化
        /// <summary>
        /// The write order here is the stream format, so adding or reordering a field changes what
        /// DeSerialize must read and makes streams written earlier unreadable by it.
        /// </summary>
        public override void Serialize(Stream stream, IFormatter formatter)
        {
            base.Serialize(stream, formatter);
            formatter.Serialize(stream, accountManagement); 
            formatter.Serialize(stream, instrumentConfigurings);
            formatter.Serialize(stream, instrumentDatings);
            formatter.Serialize(stream, instrumentConnections);
            formatter.Serialize(stream, sequenceNew);
            formatter.Serialize(stream, sequenceOpen);
            formatter.Serialize(stream, sequenceSave);
            formatter.Serialize(stream, printReport);
        }

        /// <summary>
        /// Reads the flags in the same order Serialize wrote them; each cast throws if the value at
        /// that position in the stream is not a bool.
        /// </summary>
        public override bool DeSerialize(Stream stream, IFormatter formatter)
        {
            base.DeSerialize(stream, formatter);
            accountManagement = (bool)formatter.Deserialize(stream);
            instrumentConfigurings = (bool)formatter.Deserialize(stream);
            instrumentDatings = (bool)formatter.Deserialize(stream);
            instrumentConnections = (bool)formatter.Deserialize(stream);
            sequenceNew = (bool)formatter.Deserialize(stream);
            sequenceOpen = (bool)formatter.Deserialize(stream);
            sequenceSave = (bool)formatter.Deserialize(stream);
            printReport = (bool)formatter.Deserialize(stream);
            base.MemberModified = false;  //每次序列化時並不把該IRegistryObj對象的信息記錄進去
            return true;
        }
        #endregion
        ///copy from
        public void CopyFrom(AccessesOpened accessesOpened)
        {
            // Copies only the eight flags and leaves base data, OwnerList and MemberModified
            // unchanged, without raising any event; a null source throws on this first read.
            accountManagement = accessesOpened.accountManagement;
            instrumentConfigurings = accessesOpened.instrumentConfigurings;
            instrumentDatings = accessesOpened.instrumentDatings;
            instrumentConnections = accessesOpened.instrumentConnections;
            sequenceNew = accessesOpened.sequenceNew;
            sequenceOpen = accessesOpened.sequenceOpen;
            sequenceSave = accessesOpened.sequenceSave;
            printReport = accessesOpened.printReport;
        }

        public void CloseAllAccesses()
        {
            // Turns every permission off; like CopyFrom, it neither marks MemberModified nor
            // notifies the owner list.
            accountManagement = false;
            instrumentConfigurings = false;
            instrumentDatings = false;
            instrumentConnections = false;
            sequenceNew = false;
            sequenceOpen = false;
            sequenceSave = false;
            printReport = false;
        }

        public bool AllAccessesClosed
        {
            get
            {
                // True only when all eight flags are false; any single true flag, for example
                // printReport alone, makes it false.
                if (accountManagement || instrumentConfigurings || instrumentDatings || instrumentConnections
                    || sequenceNew || sequenceOpen || sequenceSave || printReport)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        #region 方法

        /// <summary>
        /// 当记录发生改变时触发相应的ListChanged事件
        /// </summary>
        public void OnRecordChanged()
        {
            // An item without an owner list does nothing, and an item its OwnerList no longer
            // contains reports index -1.
            if (OwnerList != null)
            {
                OwnerList.OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, OwnerList.IndexOf(this)));
            }
        }

        #endregion
        #region 属性
        /// 获取或设置父清单
        /// </summary>
        internal AccessesOpenedList OwnerList
        {
            get { return ownerList; }
            set { ownerList = value; }
        }
        #endregion
    }
	#endregion
}
