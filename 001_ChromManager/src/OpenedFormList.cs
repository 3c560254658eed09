/*
 * Tracks the forms open in the main window, where each OpenedForm entry wraps an object such as a
 * SampleRun or Sequence together with its linked form. Add and Insert give the entry the main
 * form, call CheckToSubscribe_DaqUpdate_Delegate, set MemberModified and queue a refresh of the
 * list control on the main form's thread. The removal paths undo this: they unsubscribe the entry
 * and dispose its graphicsPath before taking it out of the list. Commands from other threads go
 * out to each linked form through Threadings.BeginInvoke, chosen by the runtime type name of the
 * wrapped object.
 */
namespace ChromManager
{
	using System;
	using System.ComponentModel;
	using System.Drawing.Drawing2D;
	using System.Windows.Forms;
	using System.IO.Compression;
	using System.Runtime.Remoting;
	using System.Runtime.Remoting.Channels;
	using System.Runtime.Remoting.Channels.Tcp;

	using System.Runtime.Serialization.Formatters.Binary;
	using System.Security.Cryptography;

	using DevExpress.XtraBars;
	using DevExpress.XtraEditors;



	//-----------------------------------------------------------------------//
	public class OpenedFormList: CC_CollectionBase, DevExpress.Data.IXtraListNotify
	{
		public MainForm mainForm = null;  
		public OpenedFormList_Plate_UserControl openedFormList_Plate_UserControl = null;
		
		//-----------------------------------------------------------------------//
		public OpenedFormList(object parent, MainForm mainForm) : base(parent){ 
			this.mainForm = mainForm;
		}
		/// <summary>
		/// Runs after every insert through the base list. It points OpenedForm values back to this
		/// list and raises ItemAdded. Other values raise ItemAdded too.
		/// </summary>
		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete(index, value);

			OpenedForm openedForm = value as OpenedForm;
			if(openedForm != null)
				openedForm.OwnerList = this;

			this.OnRecordChanged(new System.ComponentModel.ListChangedEventArgs(ListChangedType.ItemAdded, index));
		}
		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete(index, value);// Makes sure the base goes first.
			this.OnRecordChanged(new System.ComponentModel.ListChangedEventArgs(ListChangedType.ItemDeleted, index));
		}

		private ListChangedEventHandler onListChanged;
		/// <summary>
		/// Handlers are added and removed under a lock on the list itself. OnRecordChanged reads
		/// the field without taking that lock.
		/// </summary>
		public event ListChangedEventHandler ListChanged 
		{
			add 
			{
				lock (this) 
				{
					onListChanged += value;
				}
			}
			remove 
			{
				lock (this) 
				{
					onListChanged -= value;
				}
			}
		}
		/// <summary>
		/// With no handlers attached, list changes are not reported to anyone.
		/// </summary>
		protected internal void OnRecordChanged(System.ComponentModel.ListChangedEventArgs e)
		{
			if (onListChanged != null) 
			{
				onListChanged(this, e);
			}
		}
	

		//-----------------------------------------------------------------------//
		public int Add(OpenedForm openedForm)
		{
			openedForm.mainForm = this.mainForm;

			int returnValue = base.List.Add(openedForm);

			// The refresh is queued and not run at once, so the list control shows the new entry
			// only after this method has returned.
			Threadings.BeginInvoke(mainForm, mainForm.refresh_OpenedFormList_UserControl_Delegate, new object[]{});

			openedForm.CheckToSubscribe_DaqUpdate_Delegate();

			this.MemberModified = true;
			return returnValue;
		}

		public bool Contains(OpenedForm openedForm)
		{
			return base.List.Contains(openedForm);
		}
		/// <summary>
		/// Walks the list and stops at the first entry whose name equals the given string, using
		/// ordinal string equality.
		/// </summary>
		public bool Contains(string name)
		{
			for(int i=0; i<this.Count; i++)
			{
				if(this[i].name == name)
					return true;
			}
			return false;
		}

		/// <summary>
		/// First unsubscribes the entry and releases its graphicsPath, and only then removes it, so
		/// the entry is never left in the list with its path disposed.
		/// </summary>
		public void Remove(OpenedForm openedForm)
		{
			openedForm.CheckToUnsubscribe_DaqUpdate_Delegate();

			if(openedForm.graphicsPath != null)
			{
				openedForm.graphicsPath.Dispose();
				openedForm.graphicsPath = null;
			}
			base.List.Remove(openedForm);
			
			Threadings.BeginInvoke(mainForm, mainForm.refresh_OpenedFormList_UserControl_Delegate, new object[]{});

			this.MemberModified = true;
		}

		//-----------------------------------------------------------------------//
		public void GenericCommandFromOtherThread_SampleRun_Form(string command)
		{
			// Only objects whose type name is exactly "SampleRun" match. Their LinkedForm must be
			// a SampleRun_Form or the cast throws.
			for(int i=0; i<this.Count; i++)
			{
				if(this[i].obj.GetType().Name == "SampleRun")
				{
					SampleRun sampleRun = (SampleRun)this[i].obj;
					SampleRun_Form sampleRun_Form = (SampleRun_Form)sampleRun.LinkedForm;

					Threadings.BeginInvoke(sampleRun_Form, sampleRun_Form.genericCommandFromOtherThread_Delegate, 
						new object[]{command});
				}
			}
		}
		/// <summary>
		/// Same as above, but Sequence forms also get the command. The main form does not.
		/// </summary>
		public void GenericCommandFromOtherThread_All_Form(string command)
		{
			for(int i=0; i<this.Count; i++)
			{
				if(this[i].obj.GetType().Name == "SampleRun")
				{
					SampleRun sampleRun = (SampleRun)this[i].obj;
					SampleRun_Form sampleRun_Form = (SampleRun_Form)sampleRun.LinkedForm;

					Threadings.BeginInvoke(sampleRun_Form, sampleRun_Form.genericCommandFromOtherThread_Delegate, 
						new object[]{command});
				}
				else if(this[i].obj.GetType().Name == "Sequence")
				{
					Sequence sequence = (Sequence)this[i].obj;
					Sequence_Form sequence_Form = (Sequence_Form)sequence.LinkedForm;

					Threadings.BeginInvoke(sequence_Form, sequence_Form.genericCommandFromOtherThread_Delegate, 
						new object[]{command});
				}
			}
		}
		/// <summary>
		/// Forms are skipped by reference comparison with form_Excluded. The main form also gets
		/// the command unless it is the excluded form.
		/// </summary>
		public void GenericCommandFromOtherThread_All_Form(string command, System.Windows.Forms.Form form_Excluded)
		{
			for(int i=0; i<this.Count; i++)
			{
				if(this[i].obj.GetType().Name == "SampleRun")
				{
					SampleRun sampleRun = (SampleRun)this[i].obj;
					SampleRun_Form sampleRun_Form = (SampleRun_Form)sampleRun.LinkedForm;
					if(sampleRun_Form != form_Excluded)
					{
						Threadings.BeginInvoke(sampleRun_Form, sampleRun_Form.genericCommandFromOtherThread_Delegate, 
							new object[]{command});
					}
				}
				else if(this[i].obj.GetType().Name == "Sequence")
				{
					Sequence sequence = (Sequence)this[i].obj;
					Sequence_Form sequence_Form = (Sequence_Form)sequence.LinkedForm;
					if(sequence_Form != form_Excluded)
					{
						Threadings.BeginInvoke(sequence_Form, sequence_Form.genericCommandFromOtherThread_Delegate, 
							new object[]{command});
					}
				}
			}
			if(mainForm != null
				&& mainForm != form_Excluded)
			{
				Threadings.BeginInvoke(mainForm, mainForm.genericCommandFromOtherThread_Delegate, 
					new object[]{command});
			}
		}

		//-----------------------------------------------------------------------//
		public void Remove(object obj)
		{
			// The outer loop only looks for the first entry that wraps obj. The inner loops then
			// do the actual removal.
			for(int i=0; i<this.Count; i++)
			{
				if(this[i].obj == obj)
				{
					if(obj.GetType().Name == "Sequence")
					{// 삭제대상자의 SampleRun 들 제거
						// When a Sequence is removed, every SampleRun entry whose parent Sequence
						// is obj is removed first, and its form is disposed.
						for(int j=0; j<this.Count; j++)
						{
							if(this[j].obj.GetType().Name == "SampleRun")
							{
								SampleRun sampleRun = (SampleRun)this[j].obj;
									
								Sequence sequence = (Sequence)sampleRun.Get_ParentObject("Sequence");
								if(sequence == obj)
								{
									this[j].CheckToUnsubscribe_DaqUpdate_Delegate();

									if(this[j].graphicsPath != null)
									{
										this[j].graphicsPath.Dispose();
										this[j].graphicsPath = null;
									}
									base.List.Remove(this[j]);
									((SampleRun_Form)sampleRun.LinkedForm).Dispose();
									// Steps back so the entry that moved into slot j is checked
									// next. Example: with [SeqA, Run1(A), Run2(B)], Run1 is
									// removed at j=1, and Run2, now at index 1, is still examined.
									--j;
									this.MemberModified = true;
								}
							}
						}
					}

					// Scans again from the start because the removals above may have shifted the
					// Sequence's index. Only the first entry for obj is removed before the method
					// returns.
					for(int j=0; j<this.Count; j++)
					{
						if(this[j].obj == obj)
						{
							this[j].CheckToUnsubscribe_DaqUpdate_Delegate();

							if(this[j].graphicsPath != null)
							{
								this[j].graphicsPath.Dispose();
								this[j].graphicsPath = null;
							}
							base.List.Remove(this[j]);
							this.MemberModified = true;
							Threadings.BeginInvoke(mainForm, mainForm.refresh_OpenedFormList_UserControl_Delegate, new object[]{});
							return;
						}
					}
				}
			}
			// Reached only when no entry wraps obj. The refresh is queued anyway.
			Threadings.BeginInvoke(mainForm, mainForm.refresh_OpenedFormList_UserControl_Delegate, new object[]{});
		}

		/// <summary>
		/// Every entry is unsubscribed and its path disposed before the list is cleared, so nothing
		/// is left subscribed once the entries are gone.
		/// </summary>
		public void Clear()
		{
			for(int i=0; i<this.Count; i++)
			{
				this[i].CheckToUnsubscribe_DaqUpdate_Delegate();

				if(this[i].graphicsPath != null)
				{
					this[i].graphicsPath.Dispose();
					this[i].graphicsPath = null;
				}
			}

			base.List.Clear();
			this.MemberModified = true;

			Threadings.BeginInvoke(mainForm, mainForm.refresh_OpenedFormList_UserControl_Delegate, new object[]{});
		}
		
		/// <summary>
		/// Does the same setup as Add, but at a given position, and sets MemberModified before the
		/// refresh is queued.
		/// </summary>
		public void Insert(int index, OpenedForm openedForm)
		{
			openedForm.mainForm = this.mainForm;

			base.List.Insert(index, openedForm);
			this.MemberModified = true;

			Threadings.BeginInvoke(mainForm, mainForm.refresh_OpenedFormList_UserControl_Delegate, new object[]{});

			openedForm.CheckToSubscribe_DaqUpdate_Delegate();
		}


		public int IndexOf(object value)
		{
			return base.List.IndexOf (value);
		}

		/// <summary>
		/// The setter writes straight to the base list. It skips the mainForm assignment and
		/// subscription that Add and Insert do.
		/// </summary>
		public OpenedForm this[int index]
		{
			get {return (OpenedForm)base.List[index]; }
			set { base.List[index] = value; }
		}

		/// <summary>
		/// The getter returns null when no name matches. The setter replaces only the first match
		/// and does nothing when there is none.
		/// </summary>
		public OpenedForm this[string name]
		{
			get 
			{
				for(int i=0; i<this.Count; i++)
				{
					if(this[i].name == name)
						return (OpenedForm)base.List[i];
				}
				return null;
			}
			set 
			{
				for(int i=0; i<this.Count; i++)
				{
					if(this[i].name == name)
					{
						base.List[i] = value;
						return;
					}
				}
			}
		}
	}
}
