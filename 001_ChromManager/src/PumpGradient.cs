/*
 * Holds one step of a pump gradient program: a time point, a total flow and eight channel flows.
 * Each flow can be read and set either as an absolute value or, through the FlowRate_Ratio_N
 * properties, as a percentage of the total. Every property setter returns early on an unchanged
 * value; otherwise it writes the field, asks the owning PumpGradientList to raise ItemChanged for
 * this step's current index, and marks the step modified. Serialize and DeSerialize move the ten
 * float values in one fixed order. IsAllFlowRateReasonable checks that the channels of two
 * Valrovel_Prep variants add up to the total.
 */
using System;
using System.IO;
using System.Windows;

namespace ChromManager
{
    [Serializable]
    public class PumpGradient : MBRObj
    {
        #region     Data

        /// <summary>
        /// Serialize writes this first and DeSerialize reads it first, so the ten fields must keep
        /// the same order in both methods.
        /// </summary>
        public float time;//min
        /// <summary>
        /// Every FlowRate_Ratio_N property divides by this total. A new step starts with a total of
        /// 1, channel 1 at 100 and the other seven channels at 0.
        /// </summary>
        public float flowRate_Total = 1;//ml/min
        public float flowRate_1 = 100;
        public float flowRate_2 = 0;
        public float flowRate_3 = 0;
        public float flowRate_4 = 0;
        public float flowRate_5 = 0;
        public float flowRate_6 = 0;
        public float flowRate_7 = 0;
        public float flowRate_8 = 0;
        /// <summary>
        /// Set in bulk by PumpGradientList.SetExecuted. Neither Serialize nor CopyFrom carries it,
        /// so a deserialized step keeps its default false and CopyFrom leaves the target's own
        /// value as it was.
        /// </summary>
        public bool executed=false;

        /// <summary>
        /// Assigned by PumpGradientList.OnInsertComplete when the step enters a list. While it is
        /// null, OnRecordChanged does nothing, so edits to a step that is not yet in a list raise
        /// no grid events.
        /// </summary>
        PumpGradientList ownerList = null;
        #endregion

        /// <summary>
        /// Leaves every flow at its field default. The parent passed here is the object that
        /// IndexInList later casts to PumpGradientList.
        /// </summary>
        public PumpGradient(object parent)
            : base(parent)
        {
        }

        /// <summary>
        /// Assigns all ten values to the fields directly. OwnerList is still null at this point, so
        /// no change events are raised.
        /// </summary>
        public PumpGradient(object parent, float time, float flowRate_Total, float flowRate_1, float flowRate_2, float flowRate_3, float flowRate_4, float flowRate_5, float flowRate_6, float flowRate_7, float flowRate_8)
            : base(parent)
        {
            this.time = time;
            this.flowRate_Total = flowRate_Total;
            this.flowRate_1 = flowRate_1;
            this.flowRate_2 = flowRate_2;
            this.flowRate_3 = flowRate_3;
            this.flowRate_4 = flowRate_4;
            this.flowRate_5 = flowRate_5;
            this.flowRate_6 = flowRate_6;
            this.flowRate_7 = flowRate_7;
            this.flowRate_8 = flowRate_8;
        }

        #region     Serialize And DeSerialize


        #region     Serialize And DeSerialize

        /// <summary>
        /// Writes exactly ten floats: time, total, then channels 1 to 8. No base data and no
        /// executed flag are written, so DeSerialize must read the same sequence and change
        /// together with this method.
        /// </summary>
        public override void Serialize(System.IO.Stream stream, System.Runtime.Serialization.IFormatter formatter)
        {
            formatter.Serialize(stream, time);
            formatter.Serialize(stream, flowRate_Total);
            formatter.Serialize(stream, flowRate_1);
            formatter.Serialize(stream, flowRate_2);
            formatter.Serialize(stream, flowRate_3);
            formatter.Serialize(stream, flowRate_4);
            formatter.Serialize(stream, flowRate_5);
            formatter.Serialize(stream, flowRate_6);
            formatter.Serialize(stream, flowRate_7);
            formatter.Serialize(stream, flowRate_8);
        }

        /// <summary>
        /// Reads the floats back in the order Serialize wrote them and assigns the fields directly,
        /// so no ItemChanged events fire while loading. A value of another type in the stream
        /// throws InvalidCastException at the unboxing cast. At the end MemberModified is cleared,
        /// so the loaded step reads as unmodified.
        /// </summary>
        public override bool DeSerialize(System.IO.Stream stream, System.Runtime.Serialization.IFormatter formatter)
        {
            this.time = (float)formatter.Deserialize(stream);
            this.flowRate_Total = (float)formatter.Deserialize(stream);
            this.flowRate_1 = (float)formatter.Deserialize(stream);
            this.flowRate_2 = (float)formatter.Deserialize(stream);
            this.flowRate_3 = (float)formatter.Deserialize(stream);
            this.flowRate_4 = (float)formatter.Deserialize(stream);
            this.flowRate_5 = (float)formatter.Deserialize(stream);
            this.flowRate_6 = (float)formatter.Deserialize(stream);
            this.flowRate_7 = (float)formatter.Deserialize(stream);
            this.flowRate_8 = (float)formatter.Deserialize(stream);
            MemberModified = false;
            return true;
        }

        #endregion

        #endregion

        #region  Property

        internal PumpGradientList OwnerList
        {
            get{
                return ownerList;
            }
            set{
                ownerList = value;
            }
        }

        public float Time
        {
            get
            {
                return time;
            }
            set
            {
                // Compares through the getter, and an equal value returns with no event and no
                // flag change. Float equality is exact, and NaN never equals itself, so assigning
                // NaN always goes through.
                if (Time == value)
                {
                    return;
                }

                time = value;
                // Raised after the field is written, so ListChanged handlers on the owner already
                // see the new value; MemberModified is set only afterwards.
                OnRecordChanged();
                MemberModified = true;
            }
        }

        /// <summary>
        /// Changing the total leaves the eight channel flows as they are, so every ratio shifts.
        /// Channel 1 at 0.5 reads 50 percent with a total of 1 and 25 percent once the total
        /// becomes 2.
        /// </summary>
        public float FlowRate_Total
        {
            get
            {
                return flowRate_Total;
            }
            set
            {
                if (FlowRate_Total == value)
                {
                    return;
                }

                flowRate_Total = value;
                OnRecordChanged();
                MemberModified = true;
            }
        }

        /// <summary>
        /// The eight FlowRate_N properties follow the Time pattern: early return on an equal value,
        /// then the field write, ItemChanged through the owner list, and MemberModified.
        /// </summary>
        public float FlowRate_1
        {
            get
            {
                return flowRate_1;
            }
            set
            {
                if (FlowRate_1 == value)
                {
                    return;
                }

                flowRate_1 = value;
                OnRecordChanged();
                MemberModified = true;
            }
        }

        public float FlowRate_2
        {
            get
            {
                return flowRate_2;
            }
            set
            {
                if (FlowRate_2 == value)
                {
                    return;
                }

                flowRate_2 = value;
                OnRecordChanged();
                MemberModified = true;
            }
        }

        public float FlowRate_3
        {
            get
            {
                return flowRate_3;
            }
            set
            {
                if (FlowRate_3 == value)
                {
                    return;
                }

                flowRate_3 = value;
                OnRecordChanged();
                MemberModified = true;
            }
        }

        public float FlowRate_4
        {
            get
            {
                return flowRate_4;
            }
            set
            {
                if (FlowRate_4 == value)
                {
                    return;
                }

                flowRate_4 = value;
                OnRecordChanged();
                MemberModified = true;
            }
        }

        public float FlowRate_5
        {
            get
            {
                return flowRate_5;
            }
            set
            {
                if (FlowRate_5 == value)
                {
                    return;
                }

                flowRate_5 = value;
                OnRecordChanged();
                MemberModified = true;
            }
        }

        public float FlowRate_6
        {
            get
            {
                return flowRate_6;
            }
            set
            {
                if (FlowRate_6 == value)
                {
                    return;
                }

                flowRate_6 = value;
                OnRecordChanged();
                MemberModified = true;
            }
        }

        public float FlowRate_7
        {
            get
            {
                return flowRate_7;
            }
            set
            {
                if (FlowRate_7 == value)
                {
                    return;
                }

                flowRate_7 = value;
                OnRecordChanged();
                MemberModified = true;
            }
        }

        public float FlowRate_8
        {
            get
            {
                return flowRate_8;
            }
            set
            {
                if (FlowRate_8 == value)
                {
                    return;
                }

                flowRate_8 = value;
                OnRecordChanged();
                MemberModified = true;
            }
        }


        /// <summary>
        /// Gives channel 1 as a percentage of the total: with flowRate_1 = 0.5 and flowRate_Total =
        /// 2 the getter returns 0.5 / 2 * 100 = 25. With a total of 0, float division yields
        /// infinity or NaN instead of throwing.
        /// </summary>
        public float FlowRate_Ratio_1
        {
            get
            {
                return flowRate_1 / flowRate_Total * 100f;
            }
            set
            {
                // The early-return test recomputes the ratio from the current fields, so it
                // compares percent with percent.
                if (FlowRate_Ratio_1 == value)
                {
                    return;
                }

                // Stores the absolute flow, not the percentage. Setting 40 with a total of 2
                // writes 40 / 100 * 2 = 0.8, and the getter then reads back 40 up to float
                // rounding.
                flowRate_1 = value / 100f * flowRate_Total;
                OnRecordChanged();
                MemberModified = true;
            }
        }

        /// <summary>
        /// The ratio properties for channels 2 to 8 repeat the channel 1 arithmetic, each against
        /// its own field.
        /// </summary>
        public float FlowRate_Ratio_2
        {
            get
            {
                return flowRate_2 / flowRate_Total * 100f;
            }
            set
            {
                if (FlowRate_Ratio_2 == value)
                {
                    return;
                }

                flowRate_2 = value / 100f * flowRate_Total;
                OnRecordChanged();
                MemberModified = true;
            }
        }

        public float FlowRate_Ratio_3
        {
            get
            {
                return flowRate_3 / flowRate_Total * 100f;
            }
            set
            {
                if (FlowRate_Ratio_3 == value)
                {
                    return;
                }

                flowRate_3 = value / 100f * flowRate_Total;
                OnRecordChanged();
                MemberModified = true;
            }
        }

        public float FlowRate_Ratio_4
        {
            get
            {
                return flowRate_4 / flowRate_Total * 100f;
            }
            set
            {
                if (FlowRate_Ratio_4 == value)
                {
                    return;
                }

                flowRate_4 = value / 100f * flowRate_Total;
                OnRecordChanged();
                MemberModified = true;
            }
        }

        public float FlowRate_Ratio_5
        {
            get
            {
                return flowRate_5 / flowRate_Total * 100f;
            }
            set
            {
                if (FlowRate_Ratio_5 == value)
                {
                    return;
                }

                flowRate_5 = value / 100f * flowRate_Total;
                OnRecordChanged();
                MemberModified = true;
            }
        }

        public float FlowRate_Ratio_6
        {
            get
            {
                return flowRate_6 / flowRate_Total * 100f;
            }
            set
            {
                if (FlowRate_Ratio_6 == value)
                {
                    return;
                }

                flowRate_6 = value / 100f * flowRate_Total;
                OnRecordChanged();
                MemberModified = true;
            }
        }

        public float FlowRate_Ratio_7
        {
            get
            {
                return flowRate_7 / flowRate_Total * 100f;
            }
            set
            {
                if (FlowRate_Ratio_7 == value)
                {
                    return;
                }

                flowRate_7 = value / 100f * flowRate_Total;
                OnRecordChanged();
                MemberModified = true;
            }
        }

        public float FlowRate_Ratio_8
        {
            get
            {
                return flowRate_8 / flowRate_Total * 100f;
            }
            set
            {
                if (FlowRate_Ratio_8 == value)
                {
                    return;
                }

                flowRate_8 = value / 100f * flowRate_Total;
                OnRecordChanged();
                MemberModified = true;
            }
        }


        /// <summary>
        /// Looks the step up in the constructor's parent, not in OwnerList. The cast throws
        /// InvalidCastException when that parent is not a PumpGradientList.
        /// </summary>
        public int IndexInList
        {
            get
            {
                return ((PumpGradientList)parent).IndexOf(this);
            }
        }
        /// <summary>
        /// One more than IndexInList, so the step at position 0 reports 1.
        /// </summary>
        public int IndexInList_1_Based
        {
            get
            {
                return ((PumpGradientList)parent).IndexOf(this)+1;
            }
        }
        #endregion

        #region     Method

        #region   CopyFrom

        /// <summary>
        /// Copies the ten persisted values field by field, bypassing the setters. As a result no
        /// ItemChanged is raised, and executed and OwnerList stay as they were. MemberModified ends
        /// false.
        /// </summary>
        public void CopyFrom(PumpGradient pumpGradient)
        {
            this.time = pumpGradient.time;
            this.flowRate_Total = pumpGradient.flowRate_Total;
            this.flowRate_1 = pumpGradient.flowRate_1;
            this.flowRate_2 = pumpGradient.flowRate_2;
            this.flowRate_3 = pumpGradient.flowRate_3;
            this.flowRate_4 = pumpGradient.flowRate_4;
            this.flowRate_5 = pumpGradient.flowRate_5;
            this.flowRate_6 = pumpGradient.flowRate_6;
            this.flowRate_7 = pumpGradient.flowRate_7;
            this.flowRate_8 = pumpGradient.flowRate_8;

            MemberModified = false;
        }

        #endregion

        #endregion

        /// <summary>
        /// Reports this step as changed at the index it holds now, which a linear IndexOf finds on
        /// each call.
        /// </summary>
        public void OnRecordChanged()
        {
            if (OwnerList != null)
            {
                OwnerList.OnRecordChanged(new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.ItemChanged, OwnerList.IndexOf(this)));
            }
        }

        /// <summary>
        /// This only checks the SubType_1_4 and SubType_1_8 variants of the Valrovel_Prep device,
        /// which sum four or eight channels. Every other device passes. The comparison is made in
        /// decimal after each float is rounded to its seven significant digits, so a step with
        /// channels of 0.1 and 0.2 and a total of 0.3 passes.
        /// </summary>
        public bool IsAllFlowRateReasonable(Used_Device used_Device)
        {            
            float flowRateRatioSum=0f;
            // Because && short-circuits, subType is cast to Valrovel_Prep.enum_SubType and
            // compared only for Valrovel_Prep devices.
            if (used_Device.expectedDeviceType
                == Device.enum_DeviceType.Valrovel_Prep
                && (Valrovel_Prep.enum_SubType)used_Device.subType 
                == Valrovel_Prep.enum_SubType.SubType_1_4)
            {
                flowRateRatioSum = 
                flowRate_1 +flowRate_2 +flowRate_3 + flowRate_4;
                // Only channels 1 to 4 enter the sum for this variant, so values left in channels
                // 5 to 8 do not affect the result. Channels of 50, 30, 20 and 0 against a total of
                // 100 pass; 50, 30, 20 and 0.5 give 100.5 and fail.
                if (!SumsToTotal(flowRate_Total, flowRate_1, flowRate_2, flowRate_3, flowRate_4))
                {
                    return false;
                }
            }
            else if (used_Device.expectedDeviceType
                == Device.enum_DeviceType.Valrovel_Prep
                && (Valrovel_Prep.enum_SubType)used_Device.subType 
                == Valrovel_Prep.enum_SubType.SubType_1_8)
            {
                flowRateRatioSum =
                flowRate_1 + flowRate_2 + flowRate_3 + flowRate_4
                + flowRate_5 + flowRate_6 + flowRate_7 + flowRate_8;
                // For this variant all eight channels must add up exactly to the total.
                if (!SumsToTotal(flowRate_Total, flowRate_1, flowRate_2, flowRate_3, flowRate_4,
                    flowRate_5, flowRate_6, flowRate_7, flowRate_8))
                {
                    return false;
                }
            }           
            return true;
        }

        /// <summary>
        /// Adds up the rates in decimal and requires exact equality with the total, with no
        /// tolerance. An empty rates array sums to 0, which matches only a total of 0.
        /// </summary>
        private static bool SumsToTotal(float total, params float[] rates)
        {
            try
            {
                decimal sum = 0m;
                foreach (float rate in rates)
                {
                    // Converting NaN, an infinity or a float outside decimal's range throws
                    // OverflowException. A sum that exceeds decimal's range throws it as well, and
                    // both cases land in the catch.
                    sum += (decimal)rate;
                }
                return sum == (decimal)total;
            }
            catch (OverflowException)
            {
                // A value that decimal cannot hold makes the step fail the check instead of
                // letting the exception escape.
                return false;
            }
        }
    }
}
