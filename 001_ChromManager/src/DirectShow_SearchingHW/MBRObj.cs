/*
 * Base class for the data objects. Each object keeps a parent reference, a name, a description, a
 * format version and a modification log. It can look up or call into its ancestors by reflection.
 * Save-location settings fall back to the parent when not set locally, so a whole tree can share
 * one setting. Serialize writes version, name, description and the log, and DeSerialize reads them
 * in that order, keeping the stored version separately for format checks.
 */
namespace DirectShow_SearchingHW
{
	using System;
	using System.IO;
	using System.Runtime.Serialization;
	using System.Windows.Forms;
	using System.Reflection;

	/// <summary>
	/// MBRObj 的摘要描述。
	/// </summary>
	public class MBRObj:MarshalByRefObject
	{
		public enum enum_memberModified_DetectionDemand
		{
			Normal,
			SetToFalse,
			SetToTrue,
			NotChanged
		}

		public object parent;
		/// <summary>
		/// The format written by Serialize. version_DeSerialize holds the format read back and
		/// stays -1 until DeSerialize runs.
		/// </summary>
		public int version=69;
		public int version_DeSerialize=-1;
		public int randomID;
		public ModiLogList modiLogList;
		public string name="";
		public string descriptions="";
		public bool activated=true;
		public bool memberModified=false;
		public bool memberModified_InIndependentFiles=false;
		public bool saveToNewFolder=false;
		public string newFolderToSaveTo="";
		public Form linkedForm=null;

		public MBRObj(object parent):base()
		{
			this.modiLogList = new ModiLogList(this);
			this.parent = parent;
			this.modiLogList = new ModiLogList(this);
		}
		
		public static float ConvertObjToFloat(object obj)
		{
			return (float)Convert.ToDouble(obj);
		}

		/// <summary>
		/// Walks up the parent chain, calling Get_ParentObject on each parent through reflection,
		/// until a type's short name equals className. Returns null when the chain ends or a parent
		/// lacks the method, since the exception is swallowed. Matching uses Type.Name only, so
		/// classes with the same name in different namespaces both match.
		/// </summary>
		public object Get_ParentObject(string className)
		{
			if(parent==null)
				return null;
			Type parentType = parent.GetType();
			if(parentType.Name == className)
				return parent;
			object invoiceValue;
			try
			{
				invoiceValue = parentType.InvokeMember("Get_ParentObject", BindingFlags.InvokeMethod, null, parent, new object[]{className});
			}
			catch
			{
				invoiceValue = null;
			}
			return invoiceValue;
		}

		public bool MemberModified
		{
			get{return this.memberModified;}
			set
			{
			}
		}

		public bool MemberModified_InIndependentFiles
		{
			get{return this.memberModified_InIndependentFiles;}
			set{}
		}

		/// <summary>
		/// Invokes a member on the parent by reflection. Exceptions are swallowed, any return value
		/// is discarded, and nothing happens without a parent.
		/// </summary>
		public void Do_InvokeParentMember(string name, System.Reflection.BindingFlags bindingFlags, System.Reflection.Binder binder, object[] args)
		{
			if(this.parent!=null)
			{
				Type parentType=this.parent.GetType();
				try
				{
					parentType.InvokeMember(name, bindingFlags, binder, this.parent, args);
				}
				catch{}
			}
		}

		public bool SaveToNewFolder
		{
			get
			{
				// A local true wins. Otherwise the parent's value is read by reflection, giving
				// false on any failure or when there is no parent.
				if(this.saveToNewFolder)
					return this.saveToNewFolder;
				else if(this.parent!=null)
				{
					Type parentType=this.parent.GetType();
					bool _saveToNewFolder=false;
					try
					{
						_saveToNewFolder= (bool)parentType.InvokeMember("SaveToNewFolder", BindingFlags.GetProperty, null, this.parent, null);
					}
					catch
					{
						_saveToNewFolder=false;
					}
					return _saveToNewFolder;
				}
				else
					return false;
			}
			set
			{
				// Compares with the inherited value: if the parent already reports true, assigning
				// true stores nothing locally.
				if(this.SaveToNewFolder==value)
					return;
				this.saveToNewFolder=value;
			}
		}

		public string NewFolderToSaveTo
		{
			get
			{
				// A non-empty local folder wins. Otherwise the parent's folder is used, giving an
				// empty string on failure or with no parent, and null if the parent returns null.
				if(this.newFolderToSaveTo!="")
					return this.newFolderToSaveTo;
				else if(this.parent!=null)
				{
					Type parentType=this.parent.GetType();
					string _newFolderToSaveTo=null;
					try
					{
						_newFolderToSaveTo= (string)parentType.InvokeMember("NewFolderToSaveTo", BindingFlags.GetProperty, null, this.parent, null);
					}
					catch
					{
						_newFolderToSaveTo="";
					}
					return _newFolderToSaveTo;
				}
				else
					return "";
			}
			set
			{
				if(this.NewFolderToSaveTo==value)
					return;
				this.newFolderToSaveTo=value;
			}
		}

		public Form LinkedForm
		{
			get{return this.linkedForm;}
			set
			{
				if(this.LinkedForm==value)
					return;
				this.linkedForm=value;
			}
		}

		// Implement this method to serialize data. The method is called 
		// on serialization.
		public virtual void Serialize(System.IO.Stream stream, System.Runtime.Serialization.IFormatter formatter)
		{ 
			formatter.Serialize(stream, this.version);
			formatter.Serialize(stream, this.name);
			formatter.Serialize(stream, this.descriptions);

			this.modiLogList.Serialize(stream, formatter);

			this.MemberModified=false;
		}

		// Implement this method to deserialize data. The method is called 
		// on deserialization.
		public virtual bool DeSerialize(System.IO.Stream stream, System.Runtime.Serialization.IFormatter formatter) 
		{
			version_DeSerialize = (int)(formatter.Deserialize(stream));
			this.name = (string)formatter.Deserialize(stream);
			this.descriptions = (string)formatter.Deserialize(stream);

			this.modiLogList.DeSerialize(stream, formatter);

			this.MemberModified=false;

			return true;
		}

		/// <summary>
		/// Returns bits beginBitIdx through endBitIdx inclusive, shifted down to bit 0. For 44
		/// (binary 101100) with bits 2 to 3, both bits are set and add 1 and 2, giving 3. If
		/// beginBitIdx exceeds endBitIdx, the result is 0.
		/// </summary>
		public static int GetBitRangeToValue(int paramInt, int beginBitIdx, int endBitIdx)
		{
			int bitToValue=1;
			int bitPos;
			int orBit;
			int retInt=0;
			for(int i=beginBitIdx; i<=endBitIdx; i++)
			{
				bitPos=bitToValue<<i;
				orBit=paramInt & bitPos;
				if(orBit== bitPos)
					retInt+=bitToValue<<(i-beginBitIdx);
			}
			return retInt;
		}

	}
}
