/*
 * Provides the base for the program's data objects, each of which holds a reference to its parent
 * so the objects form a chain that reflection can climb by type name to find an ancestor such as
 * MainForm, Sequence, Sample, SampleRun or Calculations. Setting MemberModified or
 * MemberModified_InIndependentFiles first checks wait handles on the owning Sequence and
 * DetectorData, then any detection demand from an ancestor. It then stores the flag, updates a
 * linked form on its UI thread and, when the flag is true, sets the same property on the parent so
 * the change rises to the root. Save-folder settings fall back to the parent the same way.
 * Serialize and DeSerialize handle the shared header fields and the modification log.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Reflection;
using DevExpress.XtraBars.Docking;

namespace ChromManager
{
	public class MBRObj : System.MarshalByRefObject
	{
		/// <summary>
		/// An object built without a parent has no ancestors, so its randomID stays -1.
		/// </summary>
		public MBRObj()
		{
			modiLogList = new ModiLogList(this);
		}
		public MBRObj(object parent)
		{		
			this.parent = parent;
			if (parent != null)
			{
				// The ID comes from the MainForm ancestor; if none is found up the chain, the ID
				// is 0.
				randomID = GetNextRandomID();
			}
			modiLogList = new ModiLogList(this);
		}
        public static float ConvertObjToFloat(
            object obj)
        {
            return (float)System.Convert.ToDouble(obj);
        }
		public int GetNextRandomID()
		{
			MainForm mainForm = (MainForm)Get_ParentObject("MainForm");
			if (mainForm == null)
			{
				return 0;
			}
			// The mutex is held only around NextRandomID, so objects created on different threads
			// get their IDs one at a time.
			mainForm.toUse_RandomIDObject.WaitOne();
			int ret = 0;
			ret = mainForm.NextRandomID();
			mainForm.toUse_RandomIDObject.ReleaseMutex();
			return ret;
		}
		public MainForm MainForm
		{
			get
			{
				return (MainForm)Get_ParentObject("MainForm");
			}
		}
		public Sequence Sequence
		{
			get
			{
				if (sequence == null)
				{
					// Cached once found; while no Sequence ancestor exists, the lookup runs again
					// on every get.
					sequence = (Sequence)Get_ParentObject("Sequence");
				}
				return sequence;
			}
		}
		/// <summary>
		/// Climbs the chain one parent at a time. If the parent's type name matches, it is
		/// returned; otherwise the parent's own Get_ParentObject is invoked by reflection. The
		/// result is null at the root or when a parent has no such method. Only the simple type
		/// name is compared, not the namespace.
		/// </summary>
		public virtual object Get_ParentObject(string className)
		{		
			if (parent == null)
			{
				return null;
			}
			Type parentType = parent.GetType();
			if (parentType.Name == className)
			{
				return parent;
			}
			else
			{
				MethodInfo mbGet_ParentObject = parentType.GetMethod("Get_ParentObject");
				if (mbGet_ParentObject != null)
				{
					return parentType.InvokeMember("Get_ParentObject", BindingFlags.InvokeMethod, null, parent, new object[]{className});
				}
				return null;
			}
		}
		public bool MemberModified
		{
			get
			{
				return memberModified;
			}
			set
			{
				Sequence sequence = null;
				if (this.GetType().Name == "Sequence")
				{
					sequence = (Sequence)this;
				}
				else
				{
					sequence = (Sequence)Get_ParentObject("Sequence");
				}
				if (sequence != null)
				{
					// WaitOne(0, true) does not block: it returns false when the handle is
					// unsignaled. While the Sequence is being serialized or deserialized, the flag
					// is forced to false. While the Sequence is being created, it is forced to
					// true.
					if (!sequence.notUsingDeSerialization.WaitOne(0, true) || !sequence.notUsingSerialization.WaitOne(0, true))
					{
						memberModified = false;
						return;
					}
					if (!sequence.notCreating.WaitOne(0, true))
					{
						memberModified = true;
						return;
					}

					if (!sequence.notCheckToAddOrRemoveStepsToMatchTotalPlateBoundary.WaitOne(0, true))
					{
						// While this handle is unsignaled the setter returns without touching the
						// flag, so the stored value stays as it was.
						return;
					}
				}
				object detectorDataObj = null;
				if (this.GetType().Name == "DetectorData")
				{
					detectorDataObj = this;
				}
				else
				{
					detectorDataObj = Get_ParentObject("DetectorData");
				}
				// The namespace test means the cast below is applied only to this program's own
				// DetectorData type.
				if (detectorDataObj != null &&
					detectorDataObj.GetType().Namespace == "ChromManager")
				{
					DetectorData dtr = (DetectorData)detectorDataObj;
					if (!dtr.notIDCPI.WaitOne(0, true))
					{
						memberModified = true;
						return;
					}
				}

				MBRObj.enum_memberModified_DetectionDemand memberModified_DetectionDemand = MBRObj.enum_memberModified_DetectionDemand.Normal;
				GetMemberModified_DetectionDemand(ref memberModified_DetectionDemand);

				// A demand other than Normal overrides the value being assigned; NotChanged leaves
				// the stored flag exactly as it was.
				if (memberModified_DetectionDemand == MBRObj.enum_memberModified_DetectionDemand.SetToFalse)
				{
					memberModified = false;
					return;
				}
				if (memberModified_DetectionDemand == MBRObj.enum_memberModified_DetectionDemand.SetToTrue)
				{
					memberModified = true;
					return;
				}
				if (memberModified_DetectionDemand == MBRObj.enum_memberModified_DetectionDemand.NotChanged)
				{
					return;
				}

				memberModified = value;
				if (this.GetType().Name == "Sequence" && LinkedForm != null && 
                    LinkedForm.GetType().Name == "Sequence_Form")
				{
					Sequence_Form sequence_Form = (Sequence_Form)LinkedForm;
					// BeginInvoke queues the form update on the form's UI thread when the setter
					// runs on another thread, and it does not wait for that update.
					if (sequence_Form.InvokeRequired)
					{
						sequence_Form.BeginInvoke(sequence_Form.memberModified_Delegate, 
							new object[]{memberModified});
					}
					else
					{
						sequence_Form.MemberModified(memberModified);
					}
				}
				else if (this.GetType().Name == "SampleRun" && LinkedForm != null && 
					LinkedForm.GetType().Name == "SampleRun_Form")
				{
					SampleRun_Form sampleRun_Form = (SampleRun_Form)LinkedForm;
					if (sampleRun_Form.InvokeRequired)
					{
						sampleRun_Form.BeginInvoke(sampleRun_Form.memberModified_Delegate, 
							new object[]{memberModified});
					}
					else
					{
						sampleRun_Form.MemberModified(memberModified);
					}
				}
				else if (this.GetType().Name == "DetectorData" && memberModified == false)
				{
					SampleRun sampleRun = (SampleRun)Get_ParentObject("SampleRun");
					sampleRun.MemberModified = memberModified;
					if (sampleRun.LinkedForm != null && 
						sampleRun.LinkedForm.GetType().Name == "SampleRun_Form")
					{
						SampleRun_Form sampleRun_Form = (SampleRun_Form)sampleRun.LinkedForm;
						if (sampleRun_Form.InvokeRequired)
						{
							sampleRun_Form.BeginInvoke(sampleRun_Form.memberModified_Delegate, 
								new object[]{memberModified});
						}
						else
						{
							sampleRun_Form.MemberModified(memberModified);
						}
					}
				}
            
				// Only true values are pushed upward, so marking a child modified marks every
				// ancestor that has this property, while clearing a child leaves its ancestors
				// unchanged.
				if (memberModified == true && parent != null)
				{
					Type type = parent.GetType();
					MemberInfo[] memberInfo = type.GetMember("MemberModified");
					if (memberInfo.Length > 0)
					{
						type.InvokeMember("MemberModified", BindingFlags.SetProperty, 
							null, parent, new object[]{true});
					} 
				}
			}
		}
		/// <summary>
		/// Mirrors MemberModified for data kept in separate files. Note that its early exits write
		/// this flag, not memberModified.
		/// </summary>
		public bool MemberModified_InIndependentFiles
		{
			get
			{
				return memberModified_InIndependentFiles;
			}
			set
			{
				Sequence sequence = null;
				if (this.GetType().Name == "Sequence")
				{
					sequence = (Sequence)this;
				}
				else
				{
					sequence = (Sequence)Get_ParentObject("Sequence");
				}
				if (sequence != null)
				{
					if (!sequence.notUsingDeSerialization.WaitOne(0, true) || !sequence.notUsingSerialization.WaitOne(0, true))
					{
						memberModified_InIndependentFiles = false;
						return;
					}
					if (!sequence.notCreating.WaitOne(0, true))
					{
						memberModified_InIndependentFiles = true;
						return;
					}

					if (!sequence.notCheckToAddOrRemoveStepsToMatchTotalPlateBoundary.WaitOne(0, true))
					{
						return;
					}
				}

				object detectorDataObj = null;
				if (this.GetType().Name == "DetectorData")
				{
					detectorDataObj = this;
				}
				else
				{
					detectorDataObj = Get_ParentObject("DetectorData");
				}
				if (detectorDataObj != null &&
					detectorDataObj.GetType().Namespace == "ChromManager")
				{
					DetectorData dtr = (DetectorData)detectorDataObj;
					if (!dtr.notIDCPI.WaitOne(0, true))
					{
						memberModified_InIndependentFiles = true;
						return;
					}
				}

				MBRObj.enum_memberModified_DetectionDemand memberModified_DetectionDemand = MBRObj.enum_memberModified_DetectionDemand.Normal;
				GetMemberModified_DetectionDemand(ref memberModified_DetectionDemand);

				if (memberModified_DetectionDemand == MBRObj.enum_memberModified_DetectionDemand.SetToFalse)
				{
					memberModified_InIndependentFiles = false;
					return;
				}
				if (memberModified_DetectionDemand == MBRObj.enum_memberModified_DetectionDemand.SetToTrue)
				{
					memberModified_InIndependentFiles = true;
					return;
				}
				if (memberModified_DetectionDemand == MBRObj.enum_memberModified_DetectionDemand.NotChanged)
				{
					return;
				}


				memberModified_InIndependentFiles = value;
				if (this.GetType().Name == "Sequence" && LinkedForm != null && 
					LinkedForm.GetType().Name == "Sequence_Form")
				{
					Sequence_Form sequence_Form = (Sequence_Form)LinkedForm;
					if (sequence_Form.InvokeRequired)
					{
						sequence_Form.BeginInvoke(sequence_Form.memberModified_InIndependentFiles_Delegate, 
							new object[]{memberModified_InIndependentFiles});
					}
					else
					{
						sequence_Form.MemberModified(memberModified_InIndependentFiles);
					}
				}
				else if (this.GetType().Name == "SampleRun" && LinkedForm != null && 
					LinkedForm.GetType().Name == "SampleRun_Form")
				{
					SampleRun_Form sampleRun_Form = (SampleRun_Form)LinkedForm;
					if (sampleRun_Form.InvokeRequired)
					{
						sampleRun_Form.BeginInvoke(sampleRun_Form.memberModified_InIndependentFiles_Delegate, 
							new object[]{memberModified_InIndependentFiles});
					}
					else
					{
						sampleRun_Form.MemberModified(memberModified_InIndependentFiles);
					}
				}
            
				if (memberModified_InIndependentFiles == true && parent != null)
				{
					Type type = parent.GetType();
					MemberInfo[] memberInfo = type.GetMember("MemberModified_InIndependentFiles");
					if (memberInfo.Length > 0)
					{
						type.InvokeMember("MemberModified_InIndependentFiles", BindingFlags.SetProperty, 
							null, parent, new object[]{true});
					} 
				}
			}
		}
		/// <summary>
		/// Resolves which ancestor's demand applies. A Calculations ancestor wins outright.
		/// Otherwise a Sample's demand is used when it is not Normal, and the SampleRun's demand is
		/// used when it is. If none of these ancestors exists, the value passed in is left as is.
		/// </summary>
		public void GetMemberModified_DetectionDemand(ref MBRObj.enum_memberModified_DetectionDemand memberModified_DetectionDemand)
		{
			if (Calculations != null)
			{
				memberModified_DetectionDemand = Calculations.memberModified_DetectionDemand;
			}
			else if (Sample != null && SampleRun != null)
			{
				if (Sample.memberModified_DetectionDemand != MBRObj.enum_memberModified_DetectionDemand.Normal)
				{
					memberModified_DetectionDemand = Sample.memberModified_DetectionDemand;
				}
				else
				{
					memberModified_DetectionDemand = SampleRun.memberModified_DetectionDemand;
				}
			}
			else if (Sample != null)
			{
				memberModified_DetectionDemand = Sample.memberModified_DetectionDemand;
			}
			else if (SampleRun != null)
			{
				memberModified_DetectionDemand = SampleRun.memberModified_DetectionDemand;
			}
		}
		public enum enum_memberModified_DetectionDemand {Normal, SetToFalse, SetToTrue, NotChanged};

		public Sample Sample
		{
			get
			{
				if (sample == null)
				{
					// An object of type Sample resolves to itself, so the demand lookup treats it
					// like any descendant of a Sample.
					if (this.GetType().Name == "Sample")
					{
						sample = (Sample)this;
					}
					else
					{
						sample = (Sample)Get_ParentObject("Sample");
					}
				}
				return sample;
			}
		}
		public SampleRun SampleRun
		{
			get
			{
				if (sampleRun == null)
				{
					if (this.GetType().Name == "SampleRun")
					{
						sampleRun = (SampleRun)this;
					}
					else
					{
						sampleRun = (SampleRun)Get_ParentObject("SampleRun");
					}
				}
				return sampleRun;
			}
		}
		public Calculations Calculations
		{
			get
			{
				if (calculations == null)
				{
					if (this.GetType().Name == "Calculations")
					{
						calculations = (Calculations)this;
					}
					else
					{
						calculations = (Calculations)Get_ParentObject("Calculations");
					}
				}
				return calculations;
			}
		}
		/// <summary>
		/// Any exception thrown by the invoked member is swallowed, and nothing happens when there
		/// is no parent.
		/// </summary>
		public void Do_InvokeParentMember(string name, BindingFlags bindingFlags, Binder binder, object[] args)
		{
			if (parent != null)
			{
				Type parentType = parent.GetType();
				try
				{
					parentType.InvokeMember(name, bindingFlags, binder, parent, args);
				}
				catch
				{
				}
			}
		}
		public bool SaveToNewFolder
		{
			get
			{
				// The effective value is true if this object or any ancestor exposing
				// SaveToNewFolder has it set. A failed reflective call counts as false.
				if (saveToNewFolder == true)
				{
					return saveToNewFolder;
				}
				else if (parent != null)
				{
					Type parentType = parent.GetType();
					bool tempBool = false;
					try
					{
						tempBool = (bool)parentType.InvokeMember("SaveToNewFolder", BindingFlags.GetProperty, 
							null, parent, null);
					}
					catch
					{
						tempBool = false;
					}
					return tempBool;
				}
				else
				{
					return false;
				}
			}
			set
			{
				// Compares against the effective value. Setting true while an ancestor already
				// answers true returns early, so the local field stays false.
				if (this.SaveToNewFolder == value)
				{
					return;
				}
				saveToNewFolder = value;
			}
		}
		public string NewFolderToSaveTo
		{
			get
			{
				// A non-empty local folder takes precedence; an empty one defers to the parent
				// chain, and the result is "" at the root or on a failed call.
				if (newFolderToSaveTo != "")
				{
					return newFolderToSaveTo;
				}
				else if (parent != null)
				{
					Type parentType = parent.GetType();
					string tempString = "";
					try
					{
						tempString = (string)parentType.InvokeMember("NewFolderToSaveTo", BindingFlags.GetProperty, 
							null, parent, null);
					}
					catch
					{
						tempString = "";
					}
					return tempString;
				}
				else
				{
					return "";
				}
			}
			set
			{
				// As with SaveToNewFolder, assigning the folder already inherited from an ancestor
				// leaves the local field empty.
				if (this.NewFolderToSaveTo == value)
				{
					return;
				}
				newFolderToSaveTo = value;
			}
		}
		public DockPanel LinkedDockPanel
		{
			get
			{
				return linkedDockPanel;
			}
			set
			{
				if (LinkedDockPanel == value)
				{
					return;
				}
				linkedDockPanel = value;
			}
		}
		public System.Windows.Forms.Form LinkedForm
		{
			get
			{
				return linkedForm;
			}
			set
			{
				if (LinkedForm == value)
				{
					return;
				}
				linkedForm = value;
			}
		}
		/// <summary>
		/// Writes four items in a fixed order: version, name, descriptions, then the modification
		/// log. DeSerialize must read them in the same order. Overrides presumably append their own
		/// data after this header.
		/// </summary>
		public virtual void Serialize(Stream stream, IFormatter formatter)
		{
			formatter.Serialize(stream, version);
			formatter.Serialize(stream, name);
			formatter.Serialize(stream, descriptions);
			modiLogList.Serialize(stream, formatter);
			MemberModified = false;
		}
		public virtual bool DeSerialize(Stream stream, IFormatter formatter)
		{
			// The stored version goes into version_DeSerialize, so version keeps the value this
			// code writes and the two can be compared.
			version_DeSerialize = (int)formatter.Deserialize(stream);
			name = (string)formatter.Deserialize(stream);
			descriptions = (string)formatter.Deserialize(stream);
			modiLogList.DeSerialize(stream, formatter);
			// If the owning Sequence's deserialization handle is still unsignaled, the setter
			// forces false anyway.
			MemberModified = false;
			return true;
		}
        /// <summary>
        /// Extracts bits beginBitIdx through endBitIdx, inclusive, and shifts them down to bit 0.
        /// For example, paramInt 44 (binary 101100) with range 2 to 4 reads bits 1, 1 and 0, so the
        /// result is 1 + 2 = 3. A range where begin is greater than end returns 0.
        /// </summary>
        public static int GetBitRangeToValue(
            int paramInt, 
            int beginBitIdx, 
            int endBitIdx)
        {
            int startPowVal = 1;
            int tempPowVal;
            int retVal = 0;
            for (int i = beginBitIdx; i <= endBitIdx; i++)
            {
                tempPowVal = startPowVal << i;
                if ((paramInt & tempPowVal) == tempPowVal)
                {
                    retVal = retVal + (startPowVal << (i - beginBitIdx));
                }
            }
            return retVal;
        }
		/// <summary>
		/// Written first by Serialize; objects built by this code always report this value.
		/// </summary>
		public int version = 693;
		public int version_DeSerialize = -1;
		public int randomID = -1;
		public string name = "";
		public string descriptions = "";
		public bool activated = true;
		public ModiLogList modiLogList;
		public bool memberModified = false;
		public bool memberModified_InIndependentFiles = false;
		/// <summary>
		/// These four fields are caches filled lazily by the matching properties; a null field
		/// means the lookup has not yet succeeded.
		/// </summary>
		public SampleRun sampleRun = null;
		public Sample sample = null;
		public Calculations calculations = null;
		public bool saveToNewFolder = false;
		public string newFolderToSaveTo = "";
		public DockPanel linkedDockPanel = null;
		public System.Windows.Forms.Form linkedForm = null;
		/// <summary>
		/// The link that Get_ParentObject and the upward propagation follow; it may be any object,
		/// not necessarily an MBRObj.
		/// </summary>
		public object parent;
		public Sequence sequence = null;
	}
}
