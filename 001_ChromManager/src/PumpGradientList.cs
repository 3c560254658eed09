/*
 * Keeps the ordered steps of one pump gradient and reports each insertion, removal, reset and
 * per-step edit through the ListChanged event that DevExpress grids observe via IXtraListNotify.
 * Insertion passes through OnInsertComplete, which makes this list the step's OwnerList so step
 * setters can raise ItemChanged. Serialize writes base data, the two list settings, a count and
 * then each step. DeSerialize reads in the same order; it and the CopyFrom methods rebuild or
 * reuse steps and finish with MemberModified cleared.
 */
using System;
using System.Collections.Generic;

using DevExpress.Data;
using System.ComponentModel;

namespace ChromManager
{
    [Serializable]
    public class PumpGradientList : CC_CollectionBase, IXtraListNotify
    {
        #region     Data

        public bool byRatio_flowRate = true;
        public string flowRate_Unit = "mL";

        #endregion


        public PumpGradientList(object parent)
            : base(parent)
        {
        }

        #region     Serialize And DeSerialize

        public void Serialize(System.IO.Stream stream, System.Runtime.Serialization.IFormatter formatter)
        {
            base.Serialize(stream, formatter);

            formatter.Serialize(stream, byRatio_flowRate);
            formatter.Serialize(stream, flowRate_Unit);

            // The count goes ahead of the steps because DeSerialize needs it to know how many
            // steps to read back.
            formatter.Serialize(stream, base.Count);//Vital
            for (int i = 0; i < base.Count; i++)
            {
                this[i].Serialize(stream, formatter);
            }
        }

        public bool DeSerialize(System.IO.Stream stream, System.Runtime.Serialization.IFormatter formatter)
        {
            // Reads in exactly the order Serialize wrote: base data, byRatio_flowRate,
            // flowRate_Unit, count, then the steps.
            base.DeSerialize(stream, formatter);

            byRatio_flowRate = (bool)formatter.Deserialize(stream);
            flowRate_Unit = (string)formatter.Deserialize(stream);

            // Clearing first raises a Reset event for the old rows before any loaded rows are
            // added.
            Clear();
            int intCount = (int)formatter.Deserialize(stream); //Vital
            for (int i = 0; i < intCount; i++)
            {
                // Each step is added before its fields are read, so OwnerList is already set. The
                // step's DeSerialize writes fields directly, so ItemAdded is raised while the step
                // still holds defaults and no ItemChanged follows for the loaded values.
                this.Add(new PumpGradient(this));
                this[i].DeSerialize(stream, formatter);
            }
            MemberModified = false;
            return true;
        }

        #endregion

        #region  CC_CollectionBase: OnInsertComplete, OnRemoveComplete
        /// <summary>
        /// Only PumpGradient values get this list as their OwnerList, but ItemAdded is raised for
        /// every value that arrives here.
        /// </summary>
        protected override void OnInsertComplete(int index,
          object value)
        {
            base.OnInsertComplete(index, value);
            PumpGradient pumpGradient = value as PumpGradient;
            if (pumpGradient!=null)
            {
                pumpGradient.OwnerList = this;
            }

            OnRecordChanged(new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.ItemAdded, index));
            MemberModified = true;
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            base.OnRemoveComplete(index, value);

            OnRecordChanged(new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.ItemDeleted, index));
            MemberModified = true;
        }

        /// <summary>
        /// Called by the list's own hooks and by each step's OnRecordChanged. It does nothing while
        /// no handler is attached.
        /// </summary>
        protected internal void OnRecordChanged(System.ComponentModel.ListChangedEventArgs listChangedEventArgs)
        {
            if (ListChanged != null)
            {
                ListChanged(this, listChangedEventArgs);
            }
        }


        #endregion

        #region     Method

        #region     Add

        /// <summary>
        /// MemberModified is set before the insert and again by OnInsertComplete. The returned
        /// index is the one the underlying list reports.
        /// </summary>
        public int Add(PumpGradient pumpGradient)
        {
            MemberModified = true;
            return List.Add(pumpGradient);
        }

        #endregion

        #region     Contains / Remove / Clear / Insert

        public bool Contains(PumpGradient pumpGradient)
        {
            return List.Contains(pumpGradient);
        }

        public void Remove(PumpGradient pumpGradient)
        {
            List.Remove(pumpGradient);
            MemberModified = true;
        }

        /// <summary>
        /// Raises Reset with index -1 after the items are gone, which tells a bound grid to reload
        /// all rows.
        /// </summary>
        public void Clear()
        {
            List.Clear();
            OnRecordChanged(new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.Reset, -1));
            MemberModified = true;
        }

        public void Insert(int index, PumpGradient pumpGradient)
        {
            List.Insert(index, pumpGradient);
            MemberModified = true;
        }

        public int IndexOf(object value)
        {
            return List.IndexOf(value);
        }

        #endregion

        #region     Default Index Item

        public new PumpGradient this[int index]
        {
            get
            {
                return ((PumpGradient) (List[index]));
            }
            set
            {
                List[index] = value;
            }
        }

        #endregion

        #endregion

        #region     ListChanged

        public event ListChangedEventHandler ListChanged;

        #endregion

        #region     Method On PumpGradient

        /// <summary>
        /// Returns null when the step is not in the list or is the last one. With three steps, the
        /// one at index 2 gives 3 &lt; 3, so the result is null.
        /// </summary>
        public PumpGradient NextPumpGradient(PumpGradient pumpGradient)
        {
            int intIndex = IndexOf(pumpGradient);
            if (intIndex >= 0)
            {
                if (intIndex + 1 < Count)
                {
                    return this[intIndex + 1];
                }
            }
            return null;
        }
        /// <summary>
        /// A step that is not found gives index -1, and -2 fails the test, so the result is null,
        /// the same as for the first step.
        /// </summary>
        public PumpGradient PreviousPumpGradient(PumpGradient pumpGradient)
        {
            int intIndex = IndexOf(pumpGradient);
            if (intIndex-1>=0)
            {
                return this[intIndex - 1];
            }
            return null;
        }

        #region  Set Data

        /// <summary>
        /// Writes the field on every step directly, so no ItemChanged events are raised and
        /// MemberModified is left as it was.
        /// </summary>
        public void SetExecuted(bool executed)
        {
            for (int i = 0; i < this.Count; i++)
            {
                this[i].executed = executed;
            }
        }

        #endregion

        #endregion


        /// <summary>
        /// Replaces every step with new copies, so the grid receives a reset event for the old
        /// rows and an add event for each new one.
        /// </summary>
        public void CopyFrom(PumpGradientList pumpGradientList)
        {
            byRatio_flowRate = pumpGradientList.byRatio_flowRate;
            flowRate_Unit = pumpGradientList.flowRate_Unit;
            Clear();
            for (int i=0; i<pumpGradientList.Count; i++)
            {
                // The copies are new objects with this list as parent, so IndexInList works on
                // them. MemberModified is cleared at the end even though Clear and Add set it.
                Add(new PumpGradient(this));
                this[i].CopyFrom(pumpGradientList[i]);
            }
            MemberModified = false;
        }

        /// <summary>
        /// Reuses the existing step objects instead of clearing, so rows already shown stay in
        /// place. Only a difference in length produces added or removed rows, and the copied values
        /// raise no ItemChanged.
        /// </summary>
        public void CopyFrom_NotTo_toRefreshAll(PumpGradientList pumpGradientList)
        {
            byRatio_flowRate = pumpGradientList.byRatio_flowRate;
            flowRate_Unit = pumpGradientList.flowRate_Unit;
            for (int i = 0; i < pumpGradientList.Count; i++)
            {
                // i equals Count only while this list is shorter than the source. Each pass adds
                // at most one step, so the list grows in step with i: with 2 steps and a source of
                // 4, steps are added at i = 2 and i = 3.
                if (i == Count)
                {
                    Add(new PumpGradient(this));
                }
                this[i].CopyFrom(pumpGradientList[i]);
            }
            // Trims from the end: with 5 steps and a source of 3, index 4 and then index 3 are
            // removed.
            while (Count > pumpGradientList.Count)
            {
                RemoveAt(Count - 1);
            }
            MemberModified = false;
        }


        /// <summary>
        /// Stops at the first step that fails; an empty list passes.
        /// </summary>
        public bool IsAllFlowRateReasonable(Used_Device used_Device)
        {
            {
                for (int i = 0; i < this.Count; i++)
                {
                    if (this[i].IsAllFlowRateReasonable(used_Device)==false)
                    {
                        return false;
                    }
                }
            }
            return true;
        }
    }  
}
