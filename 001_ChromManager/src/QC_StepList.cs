/*
 * Keeps a frozen copy of per-sample QC values for one standard component and writes them to a text
 * report. AppendFrom reads each CalcFactorManager_Step's name, run time and both channel-switched
 * assays once and stores them in new QC_List_Step entries, so later changes to the samples do not
 * reach this list. The list serializes its base data, an entry count, then each entry, and
 * DeSerialize reads them back in that order. ExportData_Txt writes a header, then one
 * comma-separated row of fixed-width fields per entry. OnInsertComplete links each entry back
 * through OwnerList, and ListChanged reports inserts, removals and changes to single entries.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.Drawing.Design;
//------------------------------------------------------------------------------
using System.Runtime.InteropServices;    // for structure marshalling
using System.Collections.Generic;

namespace ChromManager
{
    //-------------------------------------------------------------
    // class QC_List_StepList
    [System.Serializable()]
    public class QC_List_StepList : CC_CollectionBase, DevExpress.Data.IXtraListNotify
    {
        //-------------------------------------------------------------
        // Definition
        public Sequence sequence = null;                             // Reference to parent sequence object
        /// <summary>
        /// Set by the constructor; ExportData_Txt does not read it and takes the component from
        /// Get_ParentObject instead.
        /// </summary>
        public StdComponet stdComponet = null;
        /// <summary>
        /// Stored from the constructor; the export prints its displayedChannel_OneBased argument
        /// instead.
        /// </summary>
        public int displayedChannel = 0;

        //-------------------------------------------------------------
        // ChangeRecord
        private ListChangedEventHandler ListChangedEvent;

        //-------------------------------------------------------------
        // Constructor
        public QC_List_StepList(object parent, Sequence sequence, StdComponet stdComponet, int displayedChannel) : base(parent)
        {
            this.sequence = sequence;
            this.stdComponet = stdComponet;
            this.displayedChannel = displayedChannel;
        }

        //-------------------------------------------------------------
        // serialization
        public override void Serialize(Stream stream, IFormatter formatter)
        {
            base.Serialize(stream, formatter);
            // The count is written before the entries so DeSerialize knows how many to read back.
            formatter.Serialize(stream, Count);

            for (int i = 0; i < Count; i++)
            {
                this[i].Serialize(stream, formatter);
            }


        }

        public override bool DeSerialize(Stream stream, IFormatter formatter)
        {
            base.DeSerialize(stream, formatter);

            // Must follow base.DeSerialize to match the order Serialize wrote.
            int countObj = (int)formatter.Deserialize(stream);
            for (int i = 0; i < countObj; i++)
            {
                // this[i] is the entry just added only when the list was empty before loading.
                Add(new QC_List_Step(this));
                this[i].DeSerialize(stream, formatter);
            }

            // Cleared after loading, because each Add above set it to true.
            MemberModified = false;

            return true;
        }
        protected override void OnInsertComplete(int index, object value)
        {
            base.OnInsertComplete(index, value);
            QC_List_Step qC_List_Step = value as QC_List_Step;
            if (qC_List_Step != null) qC_List_Step.OwnerList = this;
            // index is the slot just filled, so handlers get the new row's position.
            OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
            MemberModified = true;
        }
        protected override void OnRemoveComplete(int index, object value)
        {
            base.OnRemoveComplete(index, value);
            OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
            MemberModified = true;
        }
        protected internal void OnRecordChanged(ListChangedEventArgs e)
        {
            if (ListChangedEvent != null)
                ListChangedEvent(this, e);
        }


        //-----------------------------------------------------------------------
        // Methods and Properties
        public int Add(QC_List_Step qC_List_Step)
        {
            // Returns the position List.Add gives the new entry; OnInsertComplete then raises
            // ItemAdded.
            MemberModified = true; return List.Add(qC_List_Step);
        }
        public bool Contains(QC_List_Step qC_List_Step)
        {
            return List.Contains(qC_List_Step);
        }
        public void Remove(QC_List_Step qC_List_Step)
        {
            List.Remove(qC_List_Step); MemberModified = true;
        }
        public void Clear()
        {
            List.Clear(); MemberModified = true;
        }
        public void Insert(int index, QC_List_Step qC_List_Step)
        {
            List.Insert(index, qC_List_Step); MemberModified = true;
        }
        public int IndexOf(object value)
        {
            return List.IndexOf(value);
        }
        public QC_List_Step this[int index]
        {
            get
            {
                return (QC_List_Step)List[index];
            }
            set
            {
                List[index] = value;
            }
        }
        public QC_List_Step NextQC_List_Step(QC_List_Step qC_List_Step)
        {
            int index = this.IndexOf(qC_List_Step);
            // Null when the given entry is last or not in the list.
            if (index >= 0 && index + 1 < Count)
            {
                return this[index + 1];
            }
            else
            {
                return null;
            }
        }
        public QC_List_Step PreviousQC_List_Step(QC_List_Step qC_List_Step)
        {
            int index = this.IndexOf(qC_List_Step);
            // For the first entry index - 1 is -1, and for one not in the list it is -2, so both
            // return null.
            if (index - 1 >= 0)
            {
                return this[index - 1];
            }
            else
            {
                return null;
            }
        }

        public event ListChangedEventHandler ListChanged
        {
            // Synchronized makes adding and removing a handler lock on this instance.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { ListChangedEvent += value; }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { ListChangedEvent -= value; }
        }


        /// <summary>
        /// Appends after any existing entries without clearing or checking for duplicates.
        /// </summary>
        public void AppendFrom(CalcFactorManager_StepList calcFactorManager_StepList)
        {
            for (int i = 0; i < calcFactorManager_StepList.Count; i++)
            {
                CalcFactorManager_Step calcFactorManager_Step = calcFactorManager_StepList[i];
                QC_List_Step qC_List_Step = new QC_List_Step(this);
                // Name has no setter here, so the inherited name field is written directly.
                qC_List_Step.name = calcFactorManager_Step.Name;
                qC_List_Step.runDateTime = calcFactorManager_Step.RunDateTime;

                // This read runs the source entry's channel switch, so the stored value is for the
                // source list's displayedChannel.
                qC_List_Step.assay_ByArea_Averaged = calcFactorManager_Step.Assay_ByArea_Averaged;

                qC_List_Step.assay_ByHeight_Averaged = calcFactorManager_Step.Assay_ByHeight_Averaged;

                this.Add(qC_List_Step);
            }
        }



        public void ExportData_Txt(MainForm mainForm, string filePathName, string upperDataFolder, int displayedChannel_OneBased, GenericIOs.enum_FileFormats fileFormat)
        {
            // The component is taken from the parent chain, not the stdComponet field; its Name
            // appears in the header.
            StdComponet stdComponet = (StdComponet)Get_ParentObject("StdComponet");

            Stream stream_0 = null;
            StreamWriter streamWriter_0 = null;





            try
            {
                // FileMode.Create replaces any existing file; FileShare.Read lets other readers
                // open it while it is being written.
                stream_0 = new FileStream(filePathName, FileMode.Create, FileAccess.Write, FileShare.Read);
                streamWriter_0 = new StreamWriter(stream_0);
            }


            catch (Exception ee)
            {
                // If opening fails, a message with the exception's Message and Source is shown and
                // nothing is written.
                string stringTemp_0;
                stringTemp_0 = "Error: ";
                stringTemp_0 += ee.Message;
                stringTemp_0 += " Line: ";
                stringTemp_0 += ee.Source;
                MessageBox.Show(stringTemp_0, "Error");
                return;
            }


            string sLine = "";


            // Header order: this title, a blank line, the source folder, the title again, the
            // component name, the channel number, a blank line and a dashed rule.
            sLine = mainForm.phraseList["QC_List_Over_Sequences"] + ", " + mainForm.phraseList["Export Data"] + ": ";


            streamWriter_0.WriteLine(string.Format("{0}", sLine));

            sLine = "";
            streamWriter_0.WriteLine(string.Format("{0}", sLine));

            sLine = "From: " + upperDataFolder;
            streamWriter_0.WriteLine(string.Format("{0}", sLine));


            sLine = mainForm.phraseList["QC_List_Over_Sequences"] + ", " + mainForm.phraseList["Export Data"] + ": ";

            streamWriter_0.WriteLine(string.Format("{0}", sLine));

            sLine = mainForm.phraseList["Standard Component"] + ": " + stdComponet.Name;

            streamWriter_0.WriteLine(string.Format("{0}", sLine));

            // Printed as passed in; the list's displayedChannel field is not used here.
            sLine = mainForm.phraseList["Displayed Channel"] + ", " + displayedChannel_OneBased.ToString();

            streamWriter_0.WriteLine(string.Format("{0}", sLine));


            sLine = "";
            streamWriter_0.WriteLine(string.Format("{0}", sLine));

            sLine = "----------------------------------------------------------------------------------------------------------------------------------------";

            streamWriter_0.WriteLine(string.Format("{0}", sLine));

            for (int i = 0; i < Count; i++)
            {
                // Each field passes through STRING.TrancateFromRightOrPaddingFromLeft_ASCII with
                // widths 3, 80, 20, 12 and 12. The index is 1-based, and the assays are first
                // rounded to three decimals, e.g. 12.34567 becomes 12.346.
                streamWriter_0.WriteLine("{0}, {1}, {2}, {3}, {4}",
                    STRING.TrancateFromRightOrPaddingFromLeft_ASCII(this[i].IndexInList_1_Based.ToString(), 3)
                    , STRING.TrancateFromRightOrPaddingFromLeft_ASCII(this[i].Name, 80)
                    , STRING.TrancateFromRightOrPaddingFromLeft_ASCII(this[i].RunDateTime, 20)
                    , STRING.TrancateFromRightOrPaddingFromLeft_ASCII(System.Convert.ToString(System.Math.Round(this[i].Assay_ByArea_Averaged, 3)), 12)
                    , STRING.TrancateFromRightOrPaddingFromLeft_ASCII(System.Convert.ToString(System.Math.Round(this[i].Assay_ByHeight_Averaged, 3)), 12));
            }

            // The writer is closed before the stream it wraps.
            streamWriter_0.Close();
            stream_0.Close();

        }






    }
    //--------- End of : class QC_List_StepList

    // class QC_List_Step
    [System.Serializable()]
    public class QC_List_Step : MBRObj
    {
        //-----------------------------------------------------------------
        // Invokation
        public void OnRecordChanged()
        {
            // Reports a change to this entry as ItemChanged at its position; an entry not in a
            // list reports nothing.
            if (OwnerList != null)
                OwnerList.OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, OwnerList.IndexOf(this)));
        }
        //-----------------------------------------------------------------
        // Definition
        private QC_List_StepList ownerList = null;
        //-----------------------------------------------------------------
        // Data
        public string runDateTime = "";
        /// <summary>
        /// Plain copies, set by AppendFrom or DeSerialize; nothing here links them to a sample.
        /// </summary>
        public float assay_ByArea_Averaged = 0;
        public float assay_ByHeight_Averaged = 0;

        //-----------------------------------------------------------------
        // Constructor
        public QC_List_Step(object parent): base(parent)
        {
        }

        //-----------------------------------------------------------------
        // serialization
        public override void Serialize(Stream stream, IFormatter formatter)
        {

            // The base fields go first, then the run time and both averaged assays. DeSerialize
            // reads them in the same order.
            base.Serialize(stream, formatter);
            formatter.Serialize(stream, runDateTime);
            formatter.Serialize(stream, assay_ByArea_Averaged);
            formatter.Serialize(stream, assay_ByHeight_Averaged);

        }

        public override bool DeSerialize(Stream stream, IFormatter formatter)
        {
            base.DeSerialize(stream, formatter);
            // The casts must match the types Serialize wrote: string, float, float.
            runDateTime = (string)formatter.Deserialize(stream);
            assay_ByArea_Averaged = (float)formatter.Deserialize(stream);
            assay_ByHeight_Averaged = (float)formatter.Deserialize(stream);

            // Cleared so an entry just loaded does not count as modified.
            MemberModified = false;

            return true;



        }



        //-----------------------------------------------------------------
        // Methods and Properties
        internal QC_List_StepList OwnerList
        {
            get
            {
                return ownerList;
            }
            set
            {
                ownerList = value;
            }
        }

        /// <summary>
        /// Returns the inherited name field; there is no setter.
        /// </summary>
        public string Name
        {
            get
            {
                return name;
            }
        }

        public string RunDateTime
        {
            get
            {
                return runDateTime;
            }
        }




        public float Assay_ByArea_Averaged
        {
            get
            {
                return assay_ByArea_Averaged;
            }
        }


        public float Assay_ByHeight_Averaged
        {
            get
            {
                return assay_ByHeight_Averaged;
            }
        }
        public int IndexInList_1_Based
        {
            get
            {
                // parent must be a QC_List_StepList or the cast throws; an entry not in that list
                // gives 0.
                return ((QC_List_StepList)parent).IndexOf(this) + 1;
            }
        }
        public int IndexInList
        {
            get
            {
                return ((QC_List_StepList)parent).IndexOf(this);
            }
        }


    }
    //--------- End of : class QC_List_Step
}
