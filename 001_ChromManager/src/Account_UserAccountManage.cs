/*
 * Stores user accounts with their credentials, position and permission set, in a list that can be
 * bound, copied and written to a stream. Each UserAccount owns an AccessesOpened created in its
 * constructor, and its Serialize writes four strings followed by that nested object, so the
 * permission flags travel inside each account record. UserAccountList frames the records with a
 * count and can deep-copy another list. It raises ListChanged on insert and removal, and when an
 * account's UserID or Position property changes. Parent lookups through Get_ParentObject supply a
 * display phrase and the account's position in its list.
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
    public class UserAccountList : CC_CollectionBase, DevExpress.Data.IXtraListNotify
    {
        public UserAccountList(object parent) : base(parent)
        {
        }

        /// <summary>
        /// Layout is base data, then the account count, then each account in index order, each
        /// carrying its own nested permission flags.
        /// </summary>
        public override void Serialize(Stream stream, IFormatter formatter)
        {
            base.Serialize(stream, formatter);
            formatter.Serialize(stream, Count);
            for (int i = 0; i < Count; i++)
            {
                this[i].Serialize(stream, formatter);
            }
        }

        public override bool DeSerialize(Stream stream, IFormatter formatter)
        {
            base.DeSerialize(stream, formatter);
            // Clearing first makes the load replace the current accounts rather than add to them.
            Clear();

            int count = (int)formatter.Deserialize(stream);
            for (int i = 0; i < count; i++)
            {
                // Each new account already holds an AccessesOpened from its constructor, which its
                // DeSerialize fills in place; adding before reading also sets OwnerList through
                // OnInsertComplete.
                Add(new UserAccount(this));
                this[i].DeSerialize(stream, formatter);
            }
            // Reset after Clear and Add have set the flag, so a just-loaded list is not reported
            // as modified.
            base.MemberModified = false;
            return true;
        }

        /// <summary>
        /// Deep copy: every source account is rebuilt as a new UserAccount parented to this list
        /// and filled by CopyFrom, so the two lists share no account or permission objects; the
        /// result ends with MemberModified set.
        /// </summary>
        public void CopyFrom(UserAccountList userAccountList)
        {
            Clear();
            for (int i = 0; i < userAccountList.Count; i++)
            {
                Add(new UserAccount(this));
                this[i].CopyFrom(userAccountList[i]);
            }
        }

        #region 集合处理方法

        /// 當有記錄插入時觸發的虛擬函數
        protected override void OnInsertComplete(int index, object value)
        {
            base.OnInsertComplete(index, value);//调用基类的方法处理
            //用 as 使用兼容性轉換（轉換可空類型，Convert 處理不了）
            UserAccount targetValue = value as UserAccount;//轉换类型為要保存的注册类型
            // Only UserAccount values get OwnerList set to this list, which their property setters
            // use to report changes.
            if (targetValue != null)
            {
                targetValue.OwnerList = this;
            }
            //触发ListChanged 事件
            OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
        }

        /// <summary>
        /// Raises ItemDeleted at the old index; the removed account keeps its OwnerList reference.
        /// </summary>
        protected override void OnRemoveComplete(int index, object value)
        {
            base.OnRemoveComplete(index, value);
            //触发ListChanged 事件
            OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
        }
        /// <summary>
        /// Central point for list events coming from the insert and remove hooks and from
        /// UserAccount.OnRecordChanged; it does nothing when there are no subscribers.
        /// </summary>
        protected internal void OnRecordChanged(ListChangedEventArgs e)
        {
            if (ListChangedHandler != null)
            {

                ListChangedHandler(this, e);
            }
        }
        /// <summary>
        /// 添加一个UserAccount对象对象到集合
        /// </summary>
        /// <param name="userAccount">要添加的userAccount,不可以为 NULL</param>
        public int Add(UserAccount userAccount)
        {
            // Goes through the collection hooks, so the account is wired to this list and
            // ItemAdded is raised before MemberModified is set.
            int result = List.Add(userAccount);
            base.MemberModified = true;
            return result;
        }

        /// <summary>
        /// 检查集合内指定的对象有的包含 query 对象，匹配A==B
        /// </summary>
        /// <param name="item">要搜索的UserAccount对象</param>
        /// <returns>boolean value</returns>
        public bool Contains(UserAccount userAccount)
        {
            return List.Contains(userAccount);
        }

        /// <summary>
        /// Compares each account's name member with ordinal string equality and stops at the first
        /// hit; returns false for an empty list.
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
        /// <param name="userAccount">要移除的UserAccount对象</param>
        public void Remove(UserAccount userAccount)
        {
            List.Remove(userAccount);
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
        /// 将指定的 UserAccount 对象插入到指定的索引上。如果在指定的位置插入项目，则集合索引大于或等于指定位置处的项目都进行重排，如同列表一样。 插入后，新元素即位于集合的 index 位置处。
        /// </summary>
        /// <param name="index">新添加成员的位置索引</param>
        /// <param name="userAccount">要插入的UserAccount实例</param> 
        public void Insert(int index, UserAccount userAccount)
        {
            List.Insert(index, userAccount);
            base.MemberModified = true;
        }

        /// 返回指定的元素在集合中第一次出现的索引（如果有）。
        /// </summary>
        /// <param name="userAccount">要在列表内定位的UserAccount对象</param>
        /// <returns></returns>
        public int IndexOf(object value)
        {
            // Returns -1 for a value not in the list; IndexInList and the item change events
            // depend on that result.
            return List.IndexOf(value);
        }

        #endregion

        #region 索引器方法
        /// <summary>
        /// 索引器方法：使 IList 的成员访问：mUserAccountList[i] 也可以访问ArrayList 对象。
        /// </summary>
        public UserAccount this[int index]
        {
            get { return (UserAccount)List[index]; }
            set { List[index] = value; }
        }

        /// <summary>
        /// Uses the first account whose name matches; get yields null and set does nothing when no
        /// account matches.
        /// </summary>
        public UserAccount this[string name]
        {
            get
            {
                for (int i = 0; i < this.Count; i++)
                {
                    if (this[i].name == name)
                        return (UserAccount)List[i];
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

    #region 用戶類
    [Serializable]
    public class UserAccount : MBRObj
    {
        #region 枚舉字段
        //注意此處註釋所描述的功能並非已經完成，只是計畫如此
        public enum enum_ModiLog_Type
        {
            //新增使用者
            UserAccount_Add = 0,
            //移除使用者
            UserAccount_Remove = 1,
            //職位變更
            UserAccount_Edit_Position = 2,
            //使用者登入系統
            UserAccount_LogIn = 3,
            //使用者更改密碼
            UserAccount_PassWordChanged = 4,
            //使用者登出系統
            UserAccount_LogOut = 5,
        }
        #endregion

        #region 成員字段
        /// <summary>
        /// A new account starts with the user ID New User and with empty passwords and position.
        /// </summary>
        public string userID = "New User";
        public string logInPassWord = "";
        public string eleSignPassWord = "";
        public string position = "";
        public AccessesOpened accessesOpened = null;
        /// 指向父清單對象的引用
        private UserAccountList ownerList = null;
        #endregion

        public UserAccount(object parent)
            : base(parent)
        {
            // Giving each account its own AccessesOpened, parented to it, lets DeSerialize and
            // CopyFrom write into that object without a null check.
            accessesOpened = new AccessesOpened(this);
        }

        #region 序列化反序列化
        public override void Serialize(Stream stream, IFormatter formatter)
        {
            // The four strings come first and the nested permission flags last; DeSerialize must
            // read them in that order.
            base.Serialize(stream, formatter);
            formatter.Serialize(stream, userID);
            formatter.Serialize(stream, logInPassWord);
            formatter.Serialize(stream, eleSignPassWord);
            formatter.Serialize(stream, position);
            accessesOpened.Serialize(stream, formatter);
        }

        public override bool DeSerialize(Stream stream, IFormatter formatter)
        {
            base.DeSerialize(stream, formatter);
            userID = (string)formatter.Deserialize(stream);
            logInPassWord = (string)formatter.Deserialize(stream);
            eleSignPassWord = (string)formatter.Deserialize(stream);
            position = (string)formatter.Deserialize(stream);
            // Continues in the same stream right after the four strings and fills the object made
            // by the constructor.
            accessesOpened.DeSerialize(stream, formatter);
            base.MemberModified = false;  //每次序列化時並不把該IRegistryObj對象的信息記錄進去
            return true;
        }
        #endregion
        /// <summary>
        /// Copies the four strings and the permission flags into this account's existing objects;
        /// it raises no change event and does not touch MemberModified.
        /// </summary>
        public void CopyFrom(UserAccount userAccount)
        {
            userID = userAccount.userID;
            logInPassWord = userAccount.logInPassWord;
            eleSignPassWord = userAccount.eleSignPassWord;
            position = userAccount.position;
            accessesOpened.CopyFrom(userAccount.accessesOpened);
        }
        #region 屬性方法
        public string UserID
        {
            set
            {
                // Assigning the current ID changes nothing, so no ItemChanged is raised and
                // MemberModified keeps its value; on a real change the event fires before
                // MemberModified is set.
                if (UserID != value)
                {
                    userID = value;
                    OnRecordChanged();
                    MemberModified = true;
                }
            }
            get
            {
                return userID;
            }
        }
        public string Position
        {
            set
            {
                // Same pattern as UserID: only a different value updates the field, notifies the
                // owner list and marks the account modified.
                if (Position != value)
                {
                    position = value;
                    OnRecordChanged();
                    MemberModified = true;
                }
            }
            get
            {
                return position;
            }
        }
        public string AccessesOpened
        {
            get
            {
                // Returns a display phrase, not the permission object: it reads the AccessesOpened
                // entry of the SecurityDB ancestor's mainForm_Exernal phrase list, so such an
                // ancestor must exist.
                SecurityDB tmpSecurityDB = (SecurityDB)Get_ParentObject("SecurityDB");
                return tmpSecurityDB.mainForm_Exernal.phraseList["AccessesOpened"];
            }
        }
        public int IndexInList
        {
            get
            {
                // Gives -1 when there is no ancestor UserAccountList, and IndexOf also gives -1
                // when that list does not contain this account.
                UserAccountList tmpUserAccountList = (UserAccountList)Get_ParentObject("UserAccountList");
                if (tmpUserAccountList != null)
                {
                    return tmpUserAccountList.IndexOf(this);
                }
                else
                {
                    return -1;
                }
            }
        }

        public int IndexInList_1_Based
        {
            get
            {
                // The first account gives 1 and the third gives 3; with no ancestor list the
                // result is -1, while an account missing from an existing list gives -1 + 1 = 0.
                UserAccountList tmpUserAccountList = (UserAccountList)Get_ParentObject("UserAccountList");
                if (tmpUserAccountList != null)
                {
                    return tmpUserAccountList.IndexOf(this) + 1;
                }
                else
                {
                    return -1;
                }
            }
        }
        #endregion

        #region 方法

        /// <summary>
        /// 当记录发生改变时触发相应的ListChanged事件
        /// </summary>
        public void OnRecordChanged()
        {
            // Only accounts held in a list notify it, with the index taken from IndexOf on
            // OwnerList.
            if (OwnerList != null)
            {
                OwnerList.OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, OwnerList.IndexOf(this)));
            }
        }

        #endregion
        #region 属性
        /// 获取或设置父清单
        /// </summary>
        internal UserAccountList OwnerList
        {
            get { return ownerList; }
            set { ownerList = value; }
        }
        #endregion
    }
    #endregion
}
