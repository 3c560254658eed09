/*
 * Builds, for one standard component, a list of the sequence's existing samples whose usage is
 * Unknown, so their calculation factors can be edited. The constructor finds the Sequence above
 * the given StdComponet and wraps each matching step in a CalcFactorManager_Step. Each wrapper
 * keeps a live link to its step: Name, the two averaged assays and the six CalcFactor properties
 * read and write straight through to that sample's stdComponetList entry at
 * stdComponet.IndexInList. The list's displayedChannel reaches each wrapper through OwnerList,
 * which OnInsertComplete sets, and the assay getters depend on it. Inserts and removals raise
 * ListChanged and set MemberModified.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;
using System.Runtime.Serialization;
//---------------------------------------------------------------

using System.Collections.Generic;
using System.Drawing.Printing;



namespace ChromManager
{
    //-------------------------------------------------------------
    // class CalcFactorManager_StepList
    [System.Serializable()]
    public class CalcFactorManager_StepList : CC_CollectionBase, DevExpress.Data.IXtraListNotify
    {
        //-------------------------------------------------------------
        // Definition
        public Sequence sequence = null;                             // Reference to parent sequence object
        /// <summary>
        /// The standard component whose row, found by its IndexInList, every wrapper reads and
        /// writes in each sample's stdComponetList.
        /// </summary>
        public StdComponet stdComponet = null;
        /// <summary>
        /// Channel index the assay getters switch each sample to while they read; the sample's own
        /// channel setting is put back afterwards.
        /// </summary>
        public int displayedChannel = 0;
        /// <summary>
        /// Copied from the sequence in the constructor. The step loop reads it only once, so steps
        /// added to the sequence later do not appear in this list.
        /// </summary>
        public StepList stepList = null;
        public CalcFactorList calcFactorList_Unknown = null;
        //-------------------------------------------------------------
        // ChangeRecord
        private ListChangedEventHandler ListChangedEvent;

        //-------------------------------------------------------------
        // Constructor
        public CalcFactorManager_StepList(object parent, StdComponet stdComponet, int displayedChannel): base(parent)
        {
            // The sequence is found from stdComponet, not from the parent argument, which only
            // goes to the base class.
            sequence = (Sequence)stdComponet.Get_ParentObject("Sequence");
            this.displayedChannel = displayedChannel;
            this.stdComponet = stdComponet;
            stepList = sequence.stepList;
            calcFactorList_Unknown = sequence.calcFactorList_Unknown;

            // Example: steps [Sample(Unknown), Sample(other usage), non-existing Sample(Unknown)]
            // give a list of one entry, for the first step.
            for (int i = 0; i < stepList.Count; i++)
            {
                Step step = stepList[i];
                // The test compares the exact runtime type name, so an instance of a class derived
                // from Sample is skipped even though the cast below would succeed.
                if (step.Exist && step.GetType().Name == "Sample")
                {
                    Sample sample = (Sample)step;
                    if (sample.calculations_usage == Calculations.enum_Usage.Unknown)
                    {
                        // The wrapper's constructor reads sequence and stdComponet from this list,
                        // so both fields must already be set, as they are above.
                        CalcFactorManager_Step calcFactorManager_Step = new CalcFactorManager_Step(this);

                        this.Add(calcFactorManager_Step);

                        // step is assigned after Add returns, so OwnerList has already been set
                        // and ItemAdded already raised for this entry by then.
                        calcFactorManager_Step.step = stepList[i];
                    }
                }
            }
        }
        //-----------------------------------------------------------------
        // Invokation : Record and item index are changed
        protected override void OnInsertComplete(int index, object value)
        {
            // Runs after the item is stored at index.
            base.OnInsertComplete(index, value);
            CalcFactorManager_Step calcFactorManager_Step = value as CalcFactorManager_Step;
            // OwnerList is how an entry finds displayedChannel and raises its own ItemChanged; an
            // item of another type is stored without this link.
            if (calcFactorManager_Step != null) calcFactorManager_Step.OwnerList = this;
            // index is the slot just filled, so handlers get the new row's position.
            OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
            MemberModified = true;
        }
        protected override void OnRemoveComplete(int index, object value)
        {
            base.OnRemoveComplete(index, value);
            // index is the position the item held before it was removed.
            OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
            MemberModified = true;
        }
        /// <summary>
        /// Also called by CalcFactorManager_Step.OnRecordChanged for changes to one entry; with no
        /// subscribers nothing happens.
        /// </summary>
        protected internal void OnRecordChanged(ListChangedEventArgs e)
        {
            if (ListChangedEvent != null)
                ListChangedEvent(this, e);
        }
        //-----------------------------------------------------------------
        // Methods and Properties
        public int Add(CalcFactorManager_Step calcFactorManager_Step)
        {
            // Returns the position List.Add gives the new entry; OnInsertComplete sets
            // MemberModified again and raises ItemAdded.
            MemberModified = true; return List.Add(calcFactorManager_Step);
        }
        public bool Contains(CalcFactorManager_Step calcFactorManager_Step)
        {
            return List.Contains(calcFactorManager_Step);
        }
        public void Remove(CalcFactorManager_Step calcFactorManager_Step)
        {
            List.Remove(calcFactorManager_Step); MemberModified = true;
        }
        public void Clear()
        {
            List.Clear(); MemberModified = true;
        }
        public void Insert(int index, CalcFactorManager_Step calcFactorManager_Step)
        {
            List.Insert(index, calcFactorManager_Step); MemberModified = true;
        }
        public int IndexOf(object value)
        {
            return List.IndexOf(value);
        }
        public CalcFactorManager_Step this[int index]
        {
            get
            {
                return (CalcFactorManager_Step)List[index];
            }
            set
            {
                List[index] = value;
            }
        }
        /// <summary>
        /// Returns the following entry, or null when the given one is last or not in the list
        /// (IndexOf gives -1).
        /// </summary>
        public CalcFactorManager_Step NextCalcFactorManager_Step(CalcFactorManager_Step calcFactorManager_Step)
        {
            int index = this.IndexOf(calcFactorManager_Step);
            if (index >= 0 && index + 1 < Count)
            {
                return this[index + 1];
            }
            else
            {
                return null;
            }
        }
        public CalcFactorManager_Step PreviousCalcFactorManager_Step(CalcFactorManager_Step calcFactorManager_Step)
        {
            int index = this.IndexOf(calcFactorManager_Step);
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
            // Synchronized makes adding and removing a handler lock on this instance, so
            // concurrent subscriptions do not lose each other.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { ListChangedEvent += value; }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { ListChangedEvent -= value; }
        }
    }
    //--------- End of : class CalcFactorManager_StepList

    // class CalcFactorManager_Step
    [System.Serializable()]
    public class CalcFactorManager_Step : MBRObj
    {
        //-----------------------------------------------------------------
        // Invokation
        public void OnRecordChanged()
        {
            // Reports a change to this entry as ItemChanged at its current position; an entry not
            // yet added to a list has no OwnerList and reports nothing.
            if (OwnerList != null)
                OwnerList.OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, OwnerList.IndexOf(this)));
        }

        //-----------------------------------------------------------------
        // Definition
        public Sequence sequence = null;
        /// <summary>
        /// The wrapped step. It stays null until the list constructor assigns it, and the
        /// properties below dereference it.
        /// </summary>
        public Step step = null;
        public StdComponet stdComponet = null;


        /// <summary>
        /// Set by the owning list's OnInsertComplete; the assay getters read displayedChannel
        /// through it.
        /// </summary>
        private CalcFactorManager_StepList ownerList = null;


        //-----------------------------------------------------------------
        // Constructor
        public CalcFactorManager_Step(object parent): base(parent)
        {
            // The owning list must be what Get_ParentObject returns for
            // "CalcFactorManager_StepList"; sequence and stdComponet are taken from it.
            CalcFactorManager_StepList calcFactorManager_StepList = (CalcFactorManager_StepList) Get_ParentObject("CalcFactorManager_StepList");
            sequence = calcFactorManager_StepList.sequence;
            stdComponet = calcFactorManager_StepList.stdComponet;
        }
        //-----------------------------------------------------------------
        // serialization
        public override void Serialize(Stream stream, IFormatter formatter)
        {

            // Only the base fields are written; step, sequence and stdComponet are not, so a
            // deserialized entry has no step until one is assigned.
            base.Serialize(stream, formatter);

        }
        public override bool DeSerialize(Stream stream, IFormatter formatter)
        {
            base.DeSerialize(stream, formatter);

            // Cleared after loading so an entry just read does not count as modified.
            MemberModified = false;

            return true;



        }
        //-----------------------------------------------------------------
        // Methods and Properties
        internal CalcFactorManager_StepList OwnerList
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

        public string Name
        {
            get
            {
                // A step that no longer exists shows an empty name, and the setter below ignores
                // it.
                if (step.Exist)
                {
                    return step.Name;
                }
                else
                {
                    return "";
                }

            }
            set
            {
                if (step.Exist)
                {
                    // An equal name returns early, so the step's Name setter runs only for a real
                    // change.
                    if (step.Name == value)
                    {//Name doesn't change
                        return;// do nothing
                    }
                    else
                    {
                        // This setter raises no ListChanged event; OnRecordChanged has to be
                        // called for that.
                        step.Name = value;


                    }
                }
            }

        }



        public string RunDateTime
        {
            get
            {
                if (step.Exist)
                {
                    // Both branches format step.RunDateTime the same way, so the result does not
                    // depend on Exist.
                    return STRING.GetDateTime(step.RunDateTime);
                }
                else
                {
                    return STRING.GetDateTime(step.RunDateTime);
                }

            }
        }

        public float Assay_ByArea_Averaged
        {
            get
            {
                if (step.Exist)
                {
                    if (step.GetType().Name == "Sample")
                    {
                        Sample sample = (Sample)step;

                        // Example: the sample is set to channel 0 and this list's displayedChannel
                        // is 2; the getter switches to 2, reads the value, then sets 0 back, so
                        // the sample's channel is unchanged afterwards.
                        int displayedChannel_old = sample.calculations.stdComponetList.displayedChannel;

                        // ownerList is read with no null check, so the entry must already be in a
                        // list.
                        sample.calculations.stdComponetList.displayedChannel = this.ownerList.displayedChannel;


                        // The value is read from this component's row while the sample is on the
                        // list's channel.
                        float result = sample.calculations.stdComponetList[stdComponet.IndexInList].Assay_ByArea_Averaged;

                        sample.calculations.stdComponetList.displayedChannel = displayedChannel_old;


                        return result;
                    }
                    else
                    {
                        // Steps that are not samples, and steps that no longer exist, read as 0.
                        return 0;
                    }

                }
                else
                {
                    return 0;
                }

            }
        }


        public float Assay_ByHeight_Averaged
        {
            get
            {
                if (step.Exist)
                {
                    if (step.GetType().Name == "Sample")
                    {
                        Sample sample = (Sample)step;

                        int displayedChannel_old = sample.calculations.stdComponetList.displayedChannel;

                        sample.calculations.stdComponetList.displayedChannel = this.ownerList.displayedChannel;

                        // Same channel switch and restore as Assay_ByArea_Averaged, for the
                        // height-based value.
                        float result = sample.calculations.stdComponetList[stdComponet.IndexInList].Assay_ByHeight_Averaged;

                        sample.calculations.stdComponetList.displayedChannel = displayedChannel_old;


                        return result;

                    }
                    else
                    {
                        return 0;
                    }

                }
                else
                {
                    return 0;
                }

            }
        }
        public float CalcFactor_0
        {
            get
            {
                if (step.Exist)
                {
                    if (step.GetType().Name == "Sample")
                    {
                        Sample sample = (Sample)step;

                        // Unlike the assay getters, this read makes no channel switch; it uses the
                        // sample's current setting.
                        return sample.calculations.stdComponetList[stdComponet.IndexInList].CalcFactor_0;

                    }
                    else
                    {
                        // Steps that are not existing samples read as 1 here, where the assays
                        // read as 0.
                        return 1;
                    }

                }
                else
                {
                    return 1;
                }

            }
            set
            {
                // Writes to anything but an existing sample are dropped without notice;
                // Set_CalcFactor reports such a case by returning false.
                if (step.Exist && step.GetType().Name == "Sample")
                {
                    Sample sample = (Sample)step;

                    sample.calculations.stdComponetList[stdComponet.IndexInList].CalcFactor_0 = value;
                }
            }
        }

        /// <summary>
        /// CalcFactor_1 through CalcFactor_5 follow the CalcFactor_0 pattern, each on its own
        /// property of the stdComponetList entry.
        /// </summary>
        public float CalcFactor_1
        {
            get
            {
                if (step.Exist)
                {
                    if (step.GetType().Name == "Sample")
                    {
                        Sample sample = (Sample)step;

                        return sample.calculations.stdComponetList[stdComponet.IndexInList].CalcFactor_1;

                    }
                    else
                    {
                        return 1;
                    }

                }
                else
                {
                    return 1;
                }

            }
            set
            {
                if (step.Exist && step.GetType().Name == "Sample")
                {
                    Sample sample = (Sample)step;

                    sample.calculations.stdComponetList[stdComponet.IndexInList].CalcFactor_1 = value;
                }
            }
        }
        public float CalcFactor_2
        {
            get
            {
                if (step.Exist)
                {
                    if (step.GetType().Name == "Sample")
                    {
                        Sample sample = (Sample)step;

                        return sample.calculations.stdComponetList[stdComponet.IndexInList].CalcFactor_2;

                    }
                    else
                    {
                        return 1;
                    }

                }
                else
                {
                    return 1;
                }

            }
            set
            {
                if (step.Exist && step.GetType().Name == "Sample")
                {
                    Sample sample = (Sample)step;

                    sample.calculations.stdComponetList[stdComponet.IndexInList].CalcFactor_2 = value;
                }
            }
        }

        public float CalcFactor_3
        {
            get
            {
                if (step.Exist)
                {
                    if (step.GetType().Name == "Sample")
                    {
                        Sample sample = (Sample)step;

                        return sample.calculations.stdComponetList[stdComponet.IndexInList].CalcFactor_3;

                    }
                    else
                    {
                        return 1;
                    }

                }
                else
                {
                    return 1;
                }

            }
            set
            {
                if (step.Exist && step.GetType().Name == "Sample")
                {
                    Sample sample = (Sample)step;

                    sample.calculations.stdComponetList[stdComponet.IndexInList].CalcFactor_3 = value;
                }
            }
        }

        public float CalcFactor_4
        {
            get
            {
                if (step.Exist)
                {
                    if (step.GetType().Name == "Sample")
                    {
                        Sample sample = (Sample)step;

                        return sample.calculations.stdComponetList[stdComponet.IndexInList].CalcFactor_4;

                    }
                    else
                    {
                        return 1;
                    }

                }
                else
                {
                    return 1;
                }

            }
            set
            {
                if (step.Exist && step.GetType().Name == "Sample")
                {
                    Sample sample = (Sample)step;

                    sample.calculations.stdComponetList[stdComponet.IndexInList].CalcFactor_4 = value;
                }
            }
        }

        public float CalcFactor_5
        {
            get
            {
                if (step.Exist)
                {
                    if (step.GetType().Name == "Sample")
                    {
                        Sample sample = (Sample)step;

                        return sample.calculations.stdComponetList[stdComponet.IndexInList].CalcFactor_5;

                    }
                    else
                    {
                        return 1;
                    }

                }
                else
                {
                    return 1;
                }

            }
            set
            {
                if (step.Exist && step.GetType().Name == "Sample")
                {
                    Sample sample = (Sample)step;

                    sample.calculations.stdComponetList[stdComponet.IndexInList].CalcFactor_5 = value;
                }
            }
        }

        /// <summary>
        /// Maps a field name to a position in the component's calcFactorList and returns that
        /// CalcFactor object, or null.
        /// </summary>
        public CalcFactor Get_CalcFactor(string fieldName)
        {
            if (step.Exist && step.GetType().Name == "Sample")
            {
                Sample sample = (Sample)step;
                CalcFactorList calcFactorList = sample.calculations.stdComponetList[stdComponet.IndexInList].calcFactorList;
                CalcFactor result = null;

                // The comparison is exact and case-sensitive; any other name leaves result null.
                if (fieldName == "CalcFactor_0")
                {
                    // Each branch checks Count first. Example: "CalcFactor_3" on a list of 3
                    // entries fails Count > 3 and gives null instead of an out-of-range error.
                    if (calcFactorList.Count > 0)
                    {
                        result = calcFactorList[0];
                    }
                }
                else if (fieldName == "CalcFactor_1")
                {
                    if (calcFactorList.Count > 1)
                    {
                        result = calcFactorList[1];
                    }
                }
                else if (fieldName == "CalcFactor_2")
                {
                    if (calcFactorList.Count > 2)
                    {
                        result = calcFactorList[2];
                    }
                }
                else if (fieldName == "CalcFactor_3")
                {
                    if (calcFactorList.Count > 3)
                    {
                        result = calcFactorList[3];
                    }
                }
                else if (fieldName == "CalcFactor_4")
                {
                    if (calcFactorList.Count > 4)
                    {
                        result = calcFactorList[4];
                    }
                }
                else if (fieldName == "CalcFactor_5")
                {
                    if (calcFactorList.Count > 5)
                    {
                        result = calcFactorList[5];
                    }
                }
                return result;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns false when Get_CalcFactor gives null: the step is not an existing sample, the
        /// name is unknown, or the list is too short.
        /// </summary>
        public bool Set_CalcFactor(string fieldName, float factor_New)
        {
            CalcFactor result = Get_CalcFactor(fieldName);
            if (result != null)
            {
                // Writes the CalcFactor object's Factor, not the CalcFactor_n property.
                result.Factor = factor_New;
            }
            else
            {
                return false;
            }
            return true;
        }


        public int IndexInList_1_Based
        {
            get
            {
                // parent is the object given to the constructor, so it must be a
                // CalcFactorManager_StepList or the cast throws; an entry not in that list gives
                // 0.
                return ((CalcFactorManager_StepList)parent).IndexOf(this) + 1;
            }
        }
        public int IndexInList
        {
            get
            {
                // -1 when this entry is not in the parent list.
                return ((CalcFactorManager_StepList)parent).IndexOf(this);
            }
        }
    }
}
