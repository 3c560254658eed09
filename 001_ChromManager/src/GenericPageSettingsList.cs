/*
 * Collects GenericPageSettings, giving each inserted one this list as its OwnerList and raising
 * ItemAdded through ListChanged.
 */
using System;
using System.ComponentModel;

namespace ChromManager
{
	/// <summary>
	/// Owner list of GenericPageSettings.
	/// </summary>
	public class GenericPageSettingsList: CC_CollectionBase, DevExpress.Data.IXtraListNotify
	{
		public GenericPageSettingsList(object parent)  : base(parent)
		{
		}
		//
		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete(index, value);
			GenericPageSettings genericPageSettings = value as GenericPageSettings;
			if (genericPageSettings != null)
			{
				genericPageSettings.OwnerList = this;
			}
			OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
		}
		//
		[field: NonSerialized()]
		private ListChangedEventHandler fListChanged;
		/// <summary>
		/// The handler field is excluded from serialization, so subscribers are never written with
		/// the list; with none attached, this call does nothing.
		/// </summary>
		protected internal void OnRecordChanged(ListChangedEventArgs e)
		{
			if (fListChanged != null)
			{
				fListChanged(this, e);
			}
		}
		public int IndexOf(object value)
		{
			return List.IndexOf(value);
		}
		public event ListChangedEventHandler ListChanged
		{
			add
			{
				fListChanged += value;
			}
			remove
			{
				fListChanged -= value;
			}
		}
	}
}
