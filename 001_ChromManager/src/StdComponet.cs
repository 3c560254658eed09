/*
 * Keeps one calibration component's settings, such as time, search window, baseline range and
 * type, concentration, internal flag, lot code and assay. It also owns child lists for slices, QC
 * limits, standard levels, calculation factors, regression and averaged peaks, each created with
 * this object as parent. Setters skip equal values, call OnRecordChanged so the owning list
 * reports ItemChanged at this index, and set MemberModified. Copies under a Sample or Calculations
 * ancestor read several values from the component at the same index in
 * sequence.standards.stdComponetList, so those parallel lists must stay index-aligned. Serialize
 * and DeSerialize share one field order.
 */
namespace ChromManager
{
    using System;
    using System.ComponentModel;
    using System.Drawing.Design;
    using System.IO;
    using System.Runtime.Serialization;
    using System.Windows.Forms;

    /// <summary>
    /// Persistence runs through the Serialize and DeSerialize overrides, which stream each field
    /// through an IFormatter in a fixed order. Any new field needs a matching write and read at the
    /// same position in both methods, or every later read is misaligned.
    /// </summary>
    [Serializable]
    public class StdComponet : MBRObj
    {
        /// <summary>
        /// Looks up this object's index in ownerList at each call, so the ItemChanged event names
        /// the current row even after the list was reordered. Without an owner list no event is
        /// raised, and the calling setters still go on to set MemberModified.
        /// </summary>
        public void OnRecordChanged()
        {
            if (ownerList != null)
            {
                ownerList.OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, ownerList.IndexOf(this)));
            }
        }

        // Fields
        public string lotCode = "";
        /// <summary>
        /// Expected time of the component. It is read through Time, which under a Sequence may
        /// return the value of the component at the same index in a Standards list instead of this
        /// field.
        /// </summary>
        public float time = 0;
        /// <summary>
        /// Starts at 3. The property-string method formats it with no decimals, so the default
        /// shows as "3".
        /// </summary>
        public float timeSearchWindow = 3f;
        /// <summary>
        /// Can only become true through the FixedTimeRange setter while timeBegin_BalseLine holds a
        /// real value.
        /// </summary>
        public bool fixedTimeRange = false;
        /// <summary>
        /// -1 marks an unset baseline begin. The TimeBegin_BalseLine getter then shows the
        /// localized "Not used" phrase, and FixedTimeRange cannot be switched on.
        /// </summary>
        public float timeBegin_BalseLine = -1;
        /// <summary>
        /// -1 marks an unset baseline end, which the TimeEnd_BalseLine getter shows as the
        /// localized "Not used" phrase.
        /// </summary>
        public float timeEnd_BalseLine = -1;
        /// <summary>
        /// Stored as the enum and written to the stream as such. The BaseLineType property exposes
        /// it as a localized phrase.
        /// </summary>
        public enum_BaseLineType baseLineType = enum_BaseLineType.Baseline;
        /// <summary>
        /// Starts at 1 with unit "%". The three copying constructors do not carry conc or concUnit
        /// over, so copies start from these defaults too.
        /// </summary>
        public float conc = 1f;
        public string concUnit = "%";
        public bool isInternal = false;
        /// <summary>
        /// The six child objects below start null, and every constructor creates them with this
        /// object as parent.
        /// </summary>
        public FCSliceList fCSliceList = null;
        public QCLimitsAndControl qCLimitsAndControl = null;
        public StdLevelList stdLevelList = null;
        public CalcFactorList calcFactorList = null;
        public RegressionMethod regressionMethod = null;
        public PeakList peakList = null;
        /// <summary>
        /// Both readiness flags must be true before GetCaliData builds any calibration text; either
        /// one false yields only the insufficient-data message. Both are saved and restored with
        /// the object.
        /// </summary>
        public bool allReferred_peak_Averaged_AveragedReady = false;
        public bool allReferred_peak_Averaged_AveragedReady_firstInternalStdComponet_Sequence = true;
        /// <summary>
        /// Copied by all three copying constructors and saved after the readiness flags.
        /// </summary>
        public float assay = 0f;
        public string assayUnit = "";
        public CalcFactorManager_StepList calcFactorManager_StepList = null;
        public QC_List_StepList qC_List_StepList = null;
        /// <summary>
        /// Every constructor sets it by casting parent. OnRecordChanged and IndexInList_1_Based use
        /// it, while IndexInList reads parent directly.
        /// </summary>
        private StdComponetList ownerList = null;

        // Methods
        public StdComponet(object parent) : base(parent)
        {
            // The cast throws InvalidCastException when parent is a non-null object that is not a
            // StdComponetList. A null parent simply leaves ownerList null, which turns off change
            // notification.
            ownerList = (StdComponetList)parent;
            // Each child receives this object as its parent, which lets it reach the Sequence,
            // Standards or MainForm through Get_ParentObject later.
            fCSliceList = new FCSliceList(this);
            qCLimitsAndControl = new QCLimitsAndControl(this);
            // A new component starts with no standard levels, so StandardLevels reads as an empty
            // string and the GPC getters outside Calculations read 0.
            stdLevelList = new StdLevelList(this);
            calcFactorList = new CalcFactorList(this);
            regressionMethod = new RegressionMethod(this);
            // The peak list is always created for Generic_Averaged usage, and it is always
            // streamed through Serialize_StdComponet and DeSerialize_StdComponet.
            peakList = new PeakList(this, PeakList.enum_Usage.Generic_Averaged);
        }

        /// <summary>
        /// Acctual typr is A Std Component
        /// </summary>
        /// <param name="parent">Parent</param>
        /// <param name="stdComponet_Referenced">A Std Comp to Clone</param>
        /// <param name="stdLevelList_Referenced">The new Std Lvls</param>
        public StdComponet(object parent, StdComponet stdComponet_Referenced, StdLevelList stdLevelList_Referenced) : base(parent)
        {
            // Clones the settings of stdComponet_Referenced. Slices, QC limits, regression and
            // peaks are started fresh rather than copied.
            this.ownerList = (StdComponetList)parent;

            // Goes through the Selected setter rather than the field, so a differing value already
            // raises a change event through the ownerList assigned just above.
            this.Selected = stdComponet_Referenced.Selected;
            this.name = stdComponet_Referenced.name;
            this.time = stdComponet_Referenced.time;
            this.timeSearchWindow = stdComponet_Referenced.timeSearchWindow;
            this.fixedTimeRange = stdComponet_Referenced.fixedTimeRange;
            this.timeBegin_BalseLine = stdComponet_Referenced.timeBegin_BalseLine;
            this.timeEnd_BalseLine = stdComponet_Referenced.timeEnd_BalseLine;
            this.baseLineType = stdComponet_Referenced.baseLineType;
            this.isInternal = stdComponet_Referenced.isInternal;
            this.lotCode = stdComponet_Referenced.lotCode;


            // This constructor never copies slices or QC limits; they start as in a new component.
            fCSliceList = new FCSliceList(this);
            qCLimitsAndControl = new QCLimitsAndControl(this);
            // With no level list given, the copy starts with an empty one. Otherwise the levels
            // are rebuilt from stdLevelList_Referenced under this object.
            if (stdLevelList_Referenced == null)
            {
                stdLevelList = new StdLevelList(this);
            }
            else
            {
                stdLevelList = new StdLevelList(this, stdLevelList_Referenced);
            }

            // Calculation factors come from the referenced component itself. The other two copying
            // constructors take them from a standard level or from a list the caller passes.
            calcFactorList = new CalcFactorList(this, stdComponet_Referenced.calcFactorList);

            // The regression is built new, so calibration results of the referenced component are
            // not part of the copy.
            regressionMethod = new RegressionMethod(this);
            peakList = new PeakList(this, PeakList.enum_Usage.Generic_Averaged);
            // Assay value and unit are copied last; they do not depend on the child lists built
            // above.
            this.assay = stdComponet_Referenced.assay;
            this.assayUnit = stdComponet_Referenced.assayUnit;
        }

        /// <summary>
        /// StdLvl derived Converting to Sample Component
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="stdLevel"></param>
        /// <param name="stdComponet_Referenced"></param>
        public StdComponet(object parent, StdLevel stdLevel, StdComponet stdComponet_Referenced) : base(parent)
        {
            // Copies the same settings as the previous constructor, except that Selected is not
            // copied and the level list always starts empty. The new object therefore keeps the
            // base default for activated.
            this.ownerList = (StdComponetList)parent;

            this.name = stdComponet_Referenced.name;
            this.time = stdComponet_Referenced.time;
            this.timeSearchWindow = stdComponet_Referenced.timeSearchWindow;
            this.fixedTimeRange = stdComponet_Referenced.fixedTimeRange;
            this.timeBegin_BalseLine = stdComponet_Referenced.timeBegin_BalseLine;
            this.timeEnd_BalseLine = stdComponet_Referenced.timeEnd_BalseLine;
            this.baseLineType = stdComponet_Referenced.baseLineType;
            this.isInternal = stdComponet_Referenced.isInternal;
            this.lotCode = stdComponet_Referenced.lotCode;


            fCSliceList = new FCSliceList(this);
            qCLimitsAndControl = new QCLimitsAndControl(this);
            stdLevelList = new StdLevelList(this);

            // The calculation factors are taken from the given standard level instead of the
            // referenced component, so the new component carries that level's factors.
            calcFactorList = new CalcFactorList(this, stdLevel.calcFactorList);

            regressionMethod = new RegressionMethod(this);
            peakList = new PeakList(this, PeakList.enum_Usage.Generic_Averaged);
            this.assay = stdComponet_Referenced.assay;
            this.assayUnit = stdComponet_Referenced.assayUnit;
        }

        /// <summary>
        /// The Sample and Its StdLvls
        /// </summary>
        /// <param name="parent">Its Host List</param>
        /// <param name="calcFactorList_Referenced">The Calculation Factors to copy</param>
        /// <param name="stdComponet_Referenced">The Defued Shared by All</param>
        public StdComponet(object parent, CalcFactorList calcFactorList_Referenced, StdComponet stdComponet_Referenced) : base(parent)
        {
            // Copies the same settings as the other copying constructors. Selected is not copied,
            // and the level list starts empty.
            this.ownerList = (StdComponetList)parent;

            this.name = stdComponet_Referenced.name;
            this.time = stdComponet_Referenced.time;
            this.timeSearchWindow = stdComponet_Referenced.timeSearchWindow;
            this.fixedTimeRange = stdComponet_Referenced.fixedTimeRange;
            this.timeBegin_BalseLine = stdComponet_Referenced.timeBegin_BalseLine;
            this.timeEnd_BalseLine = stdComponet_Referenced.timeEnd_BalseLine;
            this.baseLineType = stdComponet_Referenced.baseLineType;
            this.isInternal = stdComponet_Referenced.isInternal;
            this.lotCode = stdComponet_Referenced.lotCode;


            fCSliceList = new FCSliceList(this);
            qCLimitsAndControl = new QCLimitsAndControl(this);
            stdLevelList = new StdLevelList(this);


            // The factors come from the caller's list, which may belong to any owner; the new
            // CalcFactorList is built under this object.
            calcFactorList = new CalcFactorList(this, calcFactorList_Referenced);


            regressionMethod = new RegressionMethod(this);
            peakList = new PeakList(this, PeakList.enum_Usage.Generic_Averaged);
            this.assay = stdComponet_Referenced.assay;
            this.assayUnit = stdComponet_Referenced.assayUnit;
        }

        /// <summary>
        /// Replaces this component's levels with new ones that match stdComponet_Referenced field
        /// by field. It then refreshes the metadata of every sample those levels point to. A
        /// Sequence ancestor is needed whenever the referenced list is not empty.
        /// </summary>
        public void CopyFrom_StdLevelList(StdComponet stdComponet_Referenced)
        {
            // Clearing first makes the copy a replacement rather than an append. With an empty
            // referenced list, the component ends with no levels and nothing is refreshed.
            stdLevelList.Clear();

            // The Sequence is fetched once before both loops; only the second loop dereferences
            // it.
            Sequence sequence = (Sequence)Get_ParentObject("Sequence");
            // Runs over indexes 0 to Count-1 of the referenced list, so the k-th new level mirrors
            // the k-th referenced one.
            for (int stdLevel_1_Based = 0; stdLevel_1_Based < stdComponet_Referenced.stdLevelList.Count; stdLevel_1_Based++)
            {
                // Each level is created under this component's list and added before its values
                // are set, so its position matches the source index.
                StdLevel stdLevel = new StdLevel(this.stdLevelList);
                this.stdLevelList.Add(stdLevel);
                // IncludedForCalc is set through the property, while the remaining values are
                // written straight to the fields.
                stdLevel.IncludedForCalc = stdComponet_Referenced.stdLevelList[stdLevel_1_Based].includedForCalc;
                stdLevel.conc = stdComponet_Referenced.stdLevelList[stdLevel_1_Based].conc;
                stdLevel.concUnit = stdComponet_Referenced.stdLevelList[stdLevel_1_Based].concUnit;
                stdLevel.gPC_aCnst = stdComponet_Referenced.stdLevelList[stdLevel_1_Based].gPC_aCnst;
                stdLevel.gPC_KCnst = stdComponet_Referenced.stdLevelList[stdLevel_1_Based].gPC_KCnst;
                stdLevel.usedDataChannel = stdComponet_Referenced.stdLevelList[stdLevel_1_Based].usedDataChannel;
                // Copying randomID_Sample keeps the new level linked to the same standard sample,
                // which lets the second loop reach the samples the new levels point at.
                stdLevel.randomID_Sample = stdComponet_Referenced.stdLevelList[stdLevel_1_Based].randomID_Sample;
            }

            // The second loop walks the referenced list, so the samples it refreshes are the same
            // ones the new levels now point at. Refreshing starts only after every level has been
            // copied.
            for (int k = 0; k < stdComponet_Referenced.stdLevelList.Count; k++)
            {
                StdLevel stdLevel = stdComponet_Referenced.stdLevelList[k];
                // Samples are found by the level's randomID_Sample. A level whose id matches no
                // sample gives null and is skipped below.
                Sample stdSample = sequence.Get_Sample(stdLevel.randomID_Sample);
                // Sample can be null, since the StdLvls are shared between  different StdComps.
                // so the stdLevel chain  here does not nessarily to has StdSamples.
                if (stdSample != null)
                {
                    // Default members are created before the metadata update runs on the sample.
                    stdSample.CheckToCreateDefaultMembers();
                    // this function will update the MetaData_ByAreaHeight of sample's calucationa.
                    stdSample.UpdateAll_MetaData(Sample.enum_CheckToSet_AveragedReadyPurposes.Generic, false, null);
                }// if (stdSample != null)
            }// for (int k=0; k<stdLevelList.Count; k++)
        }// public void CopyFrom_StdLevelList(StdComponet stdComponet_Referenced)

        /// <summary>
        /// Writes in a fixed order that DeSerialize reads back the same way: base data, id and
        /// selection, scalar settings, calculation factors, the membership-gated child lists, the
        /// peak list, and finally the readiness flags and assay.
        /// </summary>
        public override void Serialize(Stream stream, IFormatter formatter)
        {
            base.Serialize(stream, formatter);
            // randomID and activated are written every time. DeSerialize reads activated back only
            // when version_DeSerialize is at least 61.
            formatter.Serialize(stream, randomID);
            formatter.Serialize(stream, activated);
            formatter.Serialize(stream, lotCode);
            formatter.Serialize(stream, time);
            formatter.Serialize(stream, timeSearchWindow);
            formatter.Serialize(stream, fixedTimeRange);
            formatter.Serialize(stream, timeBegin_BalseLine);
            formatter.Serialize(stream, timeEnd_BalseLine);
            // The baseline type is written as the enum value, so the numbers assigned in
            // enum_BaseLineType matter for saved streams.
            formatter.Serialize(stream, baseLineType);
            formatter.Serialize(stream, conc);
            formatter.Serialize(stream, concUnit);
            formatter.Serialize(stream, isInternal);
            // Calculation factors are written for every component, including copies that are not
            // members of the Standards list.
            calcFactorList.Serialize(stream, formatter);
            // Only a component contained in the Standards' stdComponetList writes its slices, QC
            // limits, levels and regression; copies elsewhere skip them. DeSerialize performs the
            // same test, so membership at load time must match membership at save time.
            if (Get_ParentObject("Standards") != null)
            {
                // Get_ParentObject runs twice here: once to test for a Standards ancestor and once
                // to fetch it.
                Standards standards = (Standards)Get_ParentObject("Standards");
                if (standards.stdComponetList.Contains(this))
                {
                    fCSliceList.Serialize(stream, formatter);
                    qCLimitsAndControl.Serialize(stream, formatter);
                    stdLevelList.Serialize(stream, formatter);
                    regressionMethod.Serialize(stream, formatter);
                }
            }
            // The peak list and every value after it are written for every component regardless of
            // membership.
            peakList.Serialize_StdComponet(stream, formatter);
            formatter.Serialize(stream, allReferred_peak_Averaged_AveragedReady);
            formatter.Serialize(stream, allReferred_peak_Averaged_AveragedReady_firstInternalStdComponet_Sequence);
            formatter.Serialize(stream, assay);
            formatter.Serialize(stream, assayUnit);
        }// public override void Serialize(Stream stream, IFormatter formatter)

        /// <summary>
        /// Reads each value in the order Serialize wrote it, with version gates for older streams.
        /// The object must already be in its final place in the tree, because the Standards
        /// membership test decides whether four child lists are read.
        /// </summary>
        public override bool DeSerialize(Stream stream, IFormatter formatter)
        {
            base.DeSerialize(stream, formatter);
            // randomID comes first after the base data, matching Serialize. If the stream holds
            // something else at this point, the int cast throws InvalidCastException.
            randomID = (int)formatter.Deserialize(stream);
            // Streams with version_DeSerialize below 61 hold no activated value, so the flag keeps
            // whatever value it already had.
            if (version_DeSerialize >= 61)
            {
                activated = (bool)formatter.Deserialize(stream);
            }
            lotCode = (string)formatter.Deserialize(stream);
            time = (float)formatter.Deserialize(stream);
            timeSearchWindow = (float)formatter.Deserialize(stream);
            fixedTimeRange = (bool)formatter.Deserialize(stream);
            timeBegin_BalseLine = (float)formatter.Deserialize(stream);
            timeEnd_BalseLine = (float)formatter.Deserialize(stream);
            baseLineType = (enum_BaseLineType)formatter.Deserialize(stream);
            conc = (float)formatter.Deserialize(stream);
            concUnit = (string)formatter.Deserialize(stream);
            isInternal = (bool)formatter.Deserialize(stream);
            // Calculation factors are read before any version or membership branch, matching their
            // unconditional write.
            calcFactorList.DeSerialize(stream, formatter);
            // When version_DeSerialize is exactly 691, the slice list sits right after the
            // calculation factors for every component. From 692 on it is read inside the
            // membership block together with the QC limits, and older streams hold neither.
            if (version_DeSerialize == 691)
            {
                fCSliceList.DeSerialize(stream, formatter);
            }
            if (Get_ParentObject("Standards") != null)
            {
                Standards standards = (Standards)Get_ParentObject("Standards");
                if (standards.stdComponetList.Contains(this))
                {
                    // QC limits exist in the stream only from version 692. With older versions,
                    // slices and QC limits keep the state the constructor gave them.
                    if (version_DeSerialize >= 692)
                    {
                        fCSliceList.DeSerialize(stream, formatter);
                        qCLimitsAndControl.DeSerialize(stream, formatter);
                    }
                    // Levels and regression are read for every stream version, but only for
                    // members of the Standards list.
                    stdLevelList.DeSerialize(stream, formatter);
                    regressionMethod.DeSerialize(stream, formatter);
                }
            }
            // The peak list is read for every component, mirroring Serialize_StdComponet.
            peakList.DeSerialize_StdComponet(stream, formatter);
            allReferred_peak_Averaged_AveragedReady = (bool)formatter.Deserialize(stream);
            allReferred_peak_Averaged_AveragedReady_firstInternalStdComponet_Sequence = (bool)formatter.Deserialize(stream);
            assay = (float)formatter.Deserialize(stream);
            assayUnit = (string)formatter.Deserialize(stream);
            // The freshly loaded state counts as unmodified, and the method returns true on every
            // path.
            MemberModified = false;
            return true;
        }// public override bool DeSerialize(Stream stream, IFormatter formatter)

        // Properties

        /// <summary>
        /// Host List
        /// </summary>
        internal StdComponetList OwnerList
        {
            // Exposes the field used for change events and the 1-based index.
            get { return ownerList; }
            // The setter lets a list re-home the object. IndexInList keeps reading parent, so
            // after a set the two may refer to different lists.
            set { ownerList = value; }
        }

        // Properties
        public string Name
        {
            get { return name; }
            set
            {
                // Compares through the getter and returns early, so assigning the same name raises
                // no event and leaves MemberModified untouched.
                if (Name == value) return;
                name = value;
                // The event is raised before MemberModified is set; the other field-backed setters
                // use the same order.
                OnRecordChanged();
                MemberModified = true;
            }// set
        }// public string Name

        public bool Selected
        {
            // Backed by the base activated field.
            get { return activated; }
            set
            {
                // Unlike most setters here, a change raises the record-changed event but does not
                // set MemberModified.
                if (Selected == value)
                    return;
                activated = value;
                OnRecordChanged();
            }
        }

        /// <summary>
        /// Every read-only peak property below follows this pattern. Without a Calculations
        /// ancestor it returns 0. With one, it reads the peak in this component's peakList at the
        /// displayedChannel of the StdComponetList ancestor, so that ancestor must exist whenever
        /// Calculations does.
        /// </summary>
        public float Assay_ByArea
        {
            get
            {
                // The list ancestor is fetched before the Calculations test but only dereferenced
                // inside the branch, so outside Calculations a missing list is not touched.
                StdComponetList stdComponetList = (StdComponetList)Get_ParentObject("StdComponetList");
                Calculations calculations = (Calculations)Get_ParentObject("Calculations");
                if (calculations != null)
                {
                    // The channel comes from the list, not from this component, so every component
                    // in a list shows the same channel.
                    return peakList[stdComponetList.displayedChannel].assay_ByArea;

                }
                else
                {
                    return 0;
                }// if (calculations != null )
            }// get
        }// Assay_ByArea

        /// <summary>
        /// Returns the peak's assay_ByArea_Averaged field.
        /// UpdateAssayCalculationOnlyFromAveragedPeakData writes the matching Assay_ByArea_Averaged
        /// property on these same peaks.
        /// </summary>
        public float Assay_ByArea_Averaged
        {
            get
            {
                StdComponetList stdComponetList = (StdComponetList)Get_ParentObject("StdComponetList");
                Calculations calculations = (Calculations)Get_ParentObject("Calculations");
                if (calculations != null)
                {
                    return peakList[stdComponetList.displayedChannel].assay_ByArea_Averaged;
                }
                else
                {
                    return 0;
                }// if (calculations != null )
            }// get
        }// Assay_ByArea_Averaged
        /// <summary>
        /// The standard deviation comes straight from the peak; nothing is computed here.
        /// </summary>
        public float Assay_ByArea_SD
        {
            get
            {
                StdComponetList stdComponetList = (StdComponetList)Get_ParentObject("StdComponetList");
                Calculations calculations = (Calculations)Get_ParentObject("Calculations");
                if (calculations != null)
                {
                    return peakList[stdComponetList.displayedChannel].assay_ByArea_SD;
                }
                else
                {
                    return 0;
                }// if (calculations != null )
            }// get
        }// Assay_ByArea_SD
        /// <summary>
        /// The relative standard deviation is also read from the peak as stored.
        /// </summary>
        public float Assay_ByArea_RSD
        {
            get
            {
                StdComponetList stdComponetList = (StdComponetList)Get_ParentObject("StdComponetList");
                Calculations calculations = (Calculations)Get_ParentObject("Calculations");
                if (calculations != null)
                {
                    return peakList[stdComponetList.displayedChannel].assay_ByArea_RSD;
                }
                else
                {
                    return 0;
                }// if (calculations != null )
            }// get
        }// Assay_ByArea_RSD

        /// <summary>
        /// By-height variant of Assay_ByArea, with the same channel lookup and 0 fallback.
        /// </summary>
        public float Assay_ByHeight
        {
            get
            {
                StdComponetList stdComponetList = (StdComponetList)Get_ParentObject("StdComponetList");
                Calculations calculations = (Calculations)Get_ParentObject("Calculations");
                if (calculations != null)
                {
                    return peakList[stdComponetList.displayedChannel].assay_ByHeight;
                }
                else
                {
                    return 0;
                }// if (calculations != null )
            }// get
        }// Assay_ByHeight

        /// <summary>
        /// Averaged by-height assay, which UpdateAssayCalculationOnlyFromAveragedPeakData sets
        /// through the peak's Assay_ByHeight_Averaged property.
        /// </summary>
        public float Assay_ByHeight_Averaged
        {
            get
            {
                StdComponetList stdComponetList = (StdComponetList)Get_ParentObject("StdComponetList");
                Calculations calculations = (Calculations)Get_ParentObject("Calculations");
                if (calculations != null)
                {
                    return peakList[stdComponetList.displayedChannel].assay_ByHeight_Averaged;
                }
                else
                {
                    return 0;
                }// if (calculations != null )
            }// get
        }// Assay_ByHeight_Averaged
        public float Assay_ByHeight_SD
        {
            get
            {
                StdComponetList stdComponetList = (StdComponetList)Get_ParentObject("StdComponetList");
                Calculations calculations = (Calculations)Get_ParentObject("Calculations");
                if (calculations != null)
                {
                    return peakList[stdComponetList.displayedChannel].assay_ByHeight_SD;
                }
                else
                {
                    return 0;
                }// if (calculations != null )
            }// get
        }// Assay_ByHeight_SD
        public float Assay_ByHeight_RSD
        {
            get
            {
                StdComponetList stdComponetList = (StdComponetList)Get_ParentObject("StdComponetList");
                Calculations calculations = (Calculations)Get_ParentObject("Calculations");
                if (calculations != null)
                {
                    return peakList[stdComponetList.displayedChannel].assay_ByHeight_RSD;
                }
                else
                {
                    return 0;
                }// if (calculations != null )
            }// get
        }// Assay_ByHeight_RSD


        /// <summary>
        /// Same compare, notify and mark-modified pattern as Name. The value is also saved and
        /// loaded with the object.
        /// </summary>
        public string AssayUnit
        {
            get { return assayUnit; }
            set
            {
                if (AssayUnit == value) return;
                assayUnit = value;
                OnRecordChanged();
                MemberModified = true;
            }
        }

        public string ProcessStatus
        {
            get { return ""; }
        }


        /// <summary>
        /// Finds the level that links this component to its enclosing standard sample. It takes the
        /// component at the same index in sequence.standards.stdComponetList and returns the first
        /// of its levels whose randomID_Sample equals the sample's randomID. For example, sample id
        /// 42 against levels holding 17, 42 and -1 returns the second level.
        /// </summary>
        public StdLevel GetReferingStdLevel_StdSamples()
        {
            Sequence sequence = (Sequence)Get_ParentObject("Sequence");
            Sample sample = (Sample)Get_ParentObject("Sample");
            // Outside a Sample there is no standard sample to match, so null is returned and
            // callers fall back to their defaults.
            if (sample == null) return null;
            // A Sequence ancestor is required whenever a Sample ancestor exists. The index
            // alignment between this list and the Standards list is what makes IndexInList pick
            // the right shared component.
            StdComponet stdComponetn_Shared_by_StdSamples = sequence.standards.stdComponetList[IndexInList];
            for (int k = 0; k < stdComponetn_Shared_by_StdSamples.stdLevelList.Count; k++)
            {
                StdLevel stdLevel = stdComponetn_Shared_by_StdSamples.stdLevelList[k];
                if (stdLevel.randomID_Sample == sample.randomID)
                {
                    return stdLevel;
                }// if (stdLevel.randomID_Sample == sample.randomID)
            }// for (int k=0; k< stdComponetn_Shared_by_StdSamples.stdLevelList.Count; k++)
            // Null when no level points at this sample; the StdSamples properties then report
            // their defaults and ignore writes.
            return null;
        }// public StdLevel GetReferingStdLevel_StdSamples()

        /// <summary>
        /// Reads and writes the channel of the referring level. With no such level, the getter
        /// reports channel 1 and the setter does nothing.
        /// </summary>
        public int UsedDataChannel_1_Based_StdSamples
        {
            get
            {
                StdLevel stdLevel_ReferredBy_AnyStdSample = GetReferingStdLevel_StdSamples(); // unkownSample holds the reference
                if (stdLevel_ReferredBy_AnyStdSample != null)
                {
                    return stdLevel_ReferredBy_AnyStdSample.UsedDataChannel_1_Based;
                }// if ( stdLevel_ReferredBy_AnyStdSample!= null )
                return 1;
            }// get
            set
            {
                StdLevel stdLevel_ReferredBy_AnyStdSample = GetReferingStdLevel_StdSamples(); // unkownSample holds the reference
                if (stdLevel_ReferredBy_AnyStdSample != null)
                {
                    // Choosing a channel also includes the level in the calculation, so a level
                    // that was switched off is switched back on.
                    stdLevel_ReferredBy_AnyStdSample.IncludedForCalc = true;
                    stdLevel_ReferredBy_AnyStdSample.UsedDataChannel_1_Based = value;
                }// if ( stdLevel_ReferredBy_AnyStdSample!= null )
            }
        }// UsedDataChannel_1_Based_StdSamples


        /// <summary>
        /// Same pattern as Name. All three copying constructors copy the lot code.
        /// </summary>
        public string LotCode
        {
            get { return lotCode; }
            set
            {
                if (LotCode == value) return;
                lotCode = value;
                OnRecordChanged();
                MemberModified = true;
            }
        }


        /// <summary>
        /// Inside a Sample the value comes from the component at the same index in the Standards
        /// list, and this object's own field is ignored. Elsewhere the own field is returned.
        /// </summary>
        public bool IsInternal
        {
            get 
            {
                Sample sample = (Sample)Get_ParentObject("Sample");
                if (sample != null)
                {
                    // A Sample ancestor implies a Sequence ancestor here, since the shared list is
                    // reached through it.
                    Sequence sequence = (Sequence)Get_ParentObject("Sequence");
                    // From Sequence
                    return sequence.standards.stdComponetList[IndexInList].isInternal;
                }
                else
                {
                    // From Standards
                    return isInternal; 
                }// if (sample != null) 
            }
            set
            {
                // The comparison uses the getter, so under a Sample it checks the shared value.
                // With the shared flag true and the own field false, setting true returns early
                // and the own field stays false. A write that passes the check goes only to this
                // object's field.
                if (IsInternal == value) return;
                isInternal = value;
                OnRecordChanged();
                MemberModified = true;
            }// set
        }// IsInternal

        /// <summary>
        /// Under a Sequence, the owning list's name decides the source. An owner list with an empty
        /// name reads the same index of standards.stdComponetList, and one named
        /// stdComponetList_Unkown reads the same index of standards.stdComponetList_Unkown. Any
        /// other name, or no Sequence at all, reads this object's field.
        /// </summary>
        public float Time
        {
            get 
            {
                Sequence sequence = (Sequence)Get_ParentObject("Sequence");
                if (sequence != null)
                {
                    StdComponetList stdComponetList = (StdComponetList)Get_ParentObject("StdComponetList");
                    // From Sequence
                    if (stdComponetList.name == "")
                    {
                        // The same index must exist in the Standards list; both lists are expected
                        // to hold their components in the same order.
                        return sequence.standards.stdComponetList[IndexInList].time;
                    }
                    else if (stdComponetList.name == "stdComponetList_Unkown")
                    {
                        return sequence.standards.stdComponetList_Unkown[IndexInList].time;
                    }
                    else
                    {
                        return time;
                    }
                }
                else
                {
                    // From Standards
                    return time;
                }// if (sequence != null) 
            }// get
            set
            {
                // As with IsInternal, the early return compares against the getter, which may
                // return the shared time, while the write goes to this object's field.
                if (Time == value) return;
                time = value;
                OnRecordChanged();
                MemberModified = true;
            }// set
        }// Time


        public float TimeSearchWindow
        {
            get { return timeSearchWindow; }
            set
            {
                // Plain field-backed setter. Unlike Time, this value is never read from the
                // Standards copy.
                if (TimeSearchWindow == value) return;
                timeSearchWindow = value;
                OnRecordChanged();
                MemberModified = true;
            }// set
        }// TimeSearchWindow

        public bool FixedTimeRange
        {
            get { return fixedTimeRange; }
            set
            {
                // A fixed range needs a begin time. With the begin time unset at -1, both the
                // field and the requested value are forced to false, so a fixed range cannot be
                // switched on.
                if (timeBegin_BalseLine == -1 )
                {
                    fixedTimeRange = false;
                    value = false;
                }// if (timeBegin_BalseLine == -1 )
                // The comparison uses the field, which the block above may have just cleared. With
                // begin at -1, the field true and value true, the field becomes false and value
                // becomes false. The method then returns here without raising a change event or
                // setting MemberModified.
                if (FixedTimeRange == value)
                    return;
                fixedTimeRange = value;
                OnRecordChanged();
                MemberModified = true;
            }// set
        }// FixedTimeRange

        /// <summary>
        /// Shows the begin time rounded to two decimals in the current culture, so 1.23456 shows as
        /// 1.23. When the field is -1 it shows the localized "Not used" phrase, which needs a
        /// MainForm ancestor.
        /// </summary>
        public string TimeBegin_BalseLine
        {
            get
            {
                if (timeBegin_BalseLine != -1)
                {
                    return ((float)Math.Round(timeBegin_BalseLine, 2)).ToString();
                }
                else
                {
                    MainForm mainForm = (MainForm)Get_ParentObject("MainForm");
                    return mainForm.phraseList["Not used"];
                }// if (timeBegin_BalseLine != -1)
            }// getr
            set
            {
                if (TimeBegin_BalseLine == value) return;
                timeBegin_BalseLine = (float)Convert.ToDouble(value);
                OnRecordChanged();
                MemberModified = true;
            }// set
        }// TimeBegin_BalseLine

        /// <summary>
        /// Same display rule as the begin time: two decimals, or the localized "Not used" phrase
        /// for -1.
        /// </summary>
        public string TimeEnd_BalseLine
        {
            get
            {
                if (timeEnd_BalseLine != -1)
                {
                    return ((float)Math.Round(timeEnd_BalseLine, 2)).ToString();
                }
                else
                {
                    MainForm mainForm = (MainForm)Get_ParentObject("MainForm");
                    return mainForm.phraseList["Not used"];
                }// if (timeEnd_BalseLine != -1)
            }// getr
            set
            {
                // Uses the same text comparison and parsing as TimeBegin_BalseLine. Entering "-1"
                // stores the unset marker again, so the getter goes back to the not-used phrase.
                if (TimeEnd_BalseLine == value) return;
                timeEnd_BalseLine = (float)Convert.ToDouble(value);
                OnRecordChanged();
                MemberModified = true;
            }// set
        }// TimeEnd_BalseLine

        /// <summary>
        /// Int-based enum values 0 and 1. The stream holds the enum value, so renumbering would
        /// change how saved data loads.
        /// </summary>
        public enum enum_BaseLineType : int
        {
            Baseline = 0,
            Valley = 1
        }// public enum enum_BaseLineType

        public string BaseLineType
        {
            get
            {
                // Shown as the phrase the MainForm's phrase list returns for the enum value, so
                // the text follows the current language.
                MainForm mainForm = (MainForm)Get_ParentObject("MainForm");
                return mainForm.phraseList.GetPhrase_enum_BaseLineType(baseLineType);
            }// getr
            set
            {
                // The incoming text is mapped back by comparing it with the phrase for each enum
                // value. Text that matches neither leaves baseLineType unchanged but still raises
                // a change event and sets MemberModified.
                if (BaseLineType == value)
                    return;
                MainForm mainForm = (MainForm)Get_ParentObject("MainForm");
                if (value == mainForm.phraseList.GetPhrase_enum_BaseLineType(enum_BaseLineType.Baseline))
                {
                    baseLineType = enum_BaseLineType.Baseline;
                }
                else if (value == mainForm.phraseList.GetPhrase_enum_BaseLineType(enum_BaseLineType.Valley))
                {
                    baseLineType = enum_BaseLineType.Valley;
                }// if (value == Baseline phrase)
                OnRecordChanged();
                MemberModified = true;
            }// set
        }// BaseLineType

        public string RegressionFunction
        {
            get
            {
                // Pass-through to the regression method. This property itself raises no change
                // event and does not set MemberModified.
                return regressionMethod.RegressionFunction;
            }// get
            set
            {
                regressionMethod.RegressionFunction = value;
            }// set
        }// RegressionFunction

        public bool ForcedToZero
        {
            get
            {
                // Same pass-through for the regression's forced-to-zero flag. GetCaliData reads
                // the flag directly from regressionMethod.
                return regressionMethod.ForcedToZero;
            }// get
            set
            {
                regressionMethod.ForcedToZero = value;
            }// set
        }// ForcedToZero

        /// <summary>
        /// Joins all levels with ", ". An excluded level shows its concentration followed by the
        /// bracketed "Not used" phrase. An included level with concentration -1 or no linked sample
        /// (randomID_Sample -1) shows only the bracketed "Not sepecified" phrase, and any other
        /// level shows its concentration. With the phrases read as their keys, included 10,
        /// excluded 20 and included-without-sample give "10, 20(Not used), (Not sepecified)".
        /// </summary>
        public string StandardLevels
        {
            get
            {
                string stdLevelsInString = "";
                for (int k = 0; k < stdLevelList.Count; k++)
                {
                    // Exclusion is tested first, so an excluded level with concentration -1 prints
                    // "-1" plus the not-used phrase rather than the not-specified phrase.
                    if (stdLevelList[k].IncludedForCalc == false)
                    {
                        stdLevelsInString += stdLevelList[k].Conc.ToString();
                        MainForm mainForm = (MainForm)Get_ParentObject("MainForm");
                        stdLevelsInString = stdLevelsInString + "(" + mainForm.phraseList["Not used"] + ")";
                    }
                    else if (stdLevelList[k].Conc == -1 || stdLevelList[k].randomID_Sample == -1)
                    {
                        MainForm mainForm = (MainForm)Get_ParentObject("MainForm");
                        stdLevelsInString = stdLevelsInString + "(" + mainForm.phraseList["Not sepecified"] + ")";
                    }
                    else
                    {
                        stdLevelsInString += stdLevelList[k].Conc.ToString();
                    }// if (stdLevelList[k].IncludedForCalc == false)
                    // The separator is added only between entries, so an empty level list yields
                    // an empty string and a single level gets no trailing comma.
                    if (k + 1 < stdLevelList.Count)
                    {
                        stdLevelsInString += ", ";
                    }
                }// for (int k=0; k<stdLevelList.Count; k++)
                return stdLevelsInString;
            }// get
        }// StandardLevels

        public float Conc
        {
            get { return conc; }
            set
            {
                // Plain field-backed setter for the component's own concentration, which is saved
                // with the object.
                if (Conc == value) return;
                conc = value;
                OnRecordChanged();
                MemberModified = true;
            }// set
        }// Conc

        /// <summary>
        /// Concentration of the level that refers to the enclosing standard sample. It is -1 when
        /// there is no such level, the same marker StandardLevels treats as not specified.
        /// </summary>
        public float Conc_StdSamples
        {
            get
            {
                StdLevel stdLevel_ReferredBy_AnyStdSample = GetReferingStdLevel_StdSamples(); // unkownSample holds the reference
                if (stdLevel_ReferredBy_AnyStdSample != null)
                {
                    return stdLevel_ReferredBy_AnyStdSample.Conc;
                }// if ( stdLevel_ReferredBy_AnyStdSample!= null )
                return -1;
            }// get
            set
            {

                // Setting requires Sequence and Sample ancestors. The code then handles three
                // cases: a level with this concentration already exists, this sample already has a
                // level, or neither.
                Sequence sequence = (Sequence)Get_ParentObject("Sequence");
                Sample sample = (Sample)Get_ParentObject("Sample");
                StdComponet stdComponetn_Shared_by_StdSamples = sequence.standards.stdComponetList[IndexInList]; // unkownSample holds the reference
                // This need attantion, beocuse the concentration list need to be re-oder
                StdLevelList stdLevelList_Shared_by_StdSamples = stdComponetn_Shared_by_StdSamples.stdLevelList;
                // When a level with the new concentration exists, it is claimed for this sample
                // and included. The level previously linked to this sample, if it is a different
                // one, is not touched by this branch.
                StdLevel stdLevelAlready_Exist = stdLevelList_Shared_by_StdSamples.IsStdLevelExist(value);
                if (stdLevelAlready_Exist != null)
                {
                    if (stdLevelAlready_Exist.randomID_Sample != sample.randomID)
                        // != means not future refvered by itself
                    {
                        stdLevelAlready_Exist.randomID_Sample = sample.randomID;
                    }// if ( stdLevelAlready_Exist.randomID_Sample != sample.randomID )
                    // The found level is included even when it already pointed at this sample.
                    stdLevelAlready_Exist.IncludedForCalc = true;
                }
                else
                {
                    // No level has the value yet, so the sample's own level takes the new
                    // concentration. The Standards then reorder that curve's levels, since the
                    // concentration order may have changed.
                    StdLevel stdLevel_ReferredBy_AnyStdSample = GetReferingStdLevel_StdSamples();
                    // unkownSample holds the reference
                    if (stdLevel_ReferredBy_AnyStdSample != null)
                    {
                        stdLevel_ReferredBy_AnyStdSample.Conc = value;
                        stdLevel_ReferredBy_AnyStdSample.IncludedForCalc = true;

                        // the level concentration has been changed, need to rearrange non-zero level list
                        sequence.standards.CheckToReoderConcsOfOneStandardCurve(IndexInList);
                    }
                    else
                    {
                        // Neither case applies, so Standards adds a new level at this component's
                        // index with the value and this sample's id.
                        sequence.standards.AddOneStdLevel(IndexInList, value, sample.randomID);
                    }// if ( stdLevel_ReferredBy_AnyStdSample != null )
                }// if ( stdLevelAlready_Exist != null )
            }// set
        }// Conc_StdSamples


        public string ConcUnit
        {
            get { return concUnit; }
            set
            {
                // Same compare, notify and mark-modified pattern as Name.
                if (ConcUnit == value) return;
                concUnit = value;
                OnRecordChanged();
                MemberModified = true;
            }// set
        }// ConcUnit
        /// <summary>
        /// Inclusion flag of the referring level. It reads false when the standard sample has no
        /// level, and setting it then has no effect.
        /// </summary>
        public bool IncludedForCalc_StdSamples
        {
            get
            {
                StdLevel stdLevel_ReferredBy_AnyStdSample = GetReferingStdLevel_StdSamples(); // unkownSample holds the reference
                if (stdLevel_ReferredBy_AnyStdSample != null)
                {
                    return stdLevel_ReferredBy_AnyStdSample.IncludedForCalc;
                }// if ( stdLevel_ReferredBy_AnyStdSample!= null )
                return false;
            }// get
            set
            {
                StdLevel stdLevel_ReferredBy_AnyStdSample = GetReferingStdLevel_StdSamples(); // unkownSample holds the reference
                if (stdLevel_ReferredBy_AnyStdSample != null)
                {
                    stdLevel_ReferredBy_AnyStdSample.IncludedForCalc = value;
                }// if ( stdLevel_ReferredBy_AnyStdSample!= null )
            }// set
        }// IncludedForCalc_StdSamples

        public int IndexInList
        {
            get 
            {
                // Looked up in parent on every read, so the index follows reordering. It is the
                // key for the lookups into the parallel Standards lists.
                return ((StdComponetList)parent).IndexOf(this); 
            }// get
        }// IndexInList

        public int IndexInList_1_Based
        {
            get
            {
                if ( ownerList == null )
                {
                    System.Windows.Forms.MessageBox.Show("111");
                }
                // Adds one for display, so the first row shows as 1. The lookup uses ownerList
                // rather than parent.
                return ownerList.IndexOf(this) + 1;
            }// get
        }// IndexInList_1_Based

        /// <summary>
        /// Guarded by count: with no factors the getter reads 0 and the setter does nothing. The
        /// same guard for slots 1 to 5 means a list of three factors reads 0 for CalcFactor_3 to
        /// CalcFactor_5.
        /// </summary>
        public float CalcFactor_0
        {
            get
            {
                if (calcFactorList.Count < 1)
                    return 0;
                return calcFactorList[0].factor;
            }// get
            set
            {
                if (calcFactorList.Count < 1)
                    return;
                // Writes only the factor value. The multiply-or-divide flag and the apply type
                // change only through Set_CalcFactor or PropagateCalcFactor.
                if (calcFactorList[0].factor == value) return;
                calcFactorList[0].factor = value;
                OnRecordChanged();
                MemberModified = true;
            }// set
        }// CalcFactor_0

        /// <summary>
        /// The Calculation Factor
        /// </summary>
        public float CalcFactor_StdSamples_0
        {
            // Reads the first factor of the level that refers to the enclosing standard sample. It
            // defaults to 1.0 when the sample has no level, and the setter then does nothing.
            get
            {
                StdLevel stdLevel_ReferredBy_AnyStdSample = GetReferingStdLevel_StdSamples(); // unkownSample holds the reference
                if (stdLevel_ReferredBy_AnyStdSample != null)
                {
                    return stdLevel_ReferredBy_AnyStdSample.CalcFactor_0;
                }// if ( stdLevel_ReferredBy_AnyStdSample!= null )
                return 1.0f;
            }// get
            set
            {
                StdLevel stdLevel_ReferredBy_AnyStdSample = GetReferingStdLevel_StdSamples(); // unkownSample holds the reference
                if (stdLevel_ReferredBy_AnyStdSample != null)
                {
                    stdLevel_ReferredBy_AnyStdSample.CalcFactor_0 = value;
                }// if ( stdLevel_ReferredBy_AnyStdSample!= null )
            }// set
        }// CalcFactor_StdSamples_0
        /// <summary>
        /// Second slot, with the same count guard: fewer than two factors read 0 and ignore writes.
        /// </summary>
        public float CalcFactor_1
        {
            get
            {
                if (calcFactorList.Count < 2)
                    return 0;
                return calcFactorList[1].factor;
            }// get
            set
            {
                if (calcFactorList.Count < 2)
                    return;
                if (calcFactorList[1].factor == value) return;
                calcFactorList[1].factor = value;
                OnRecordChanged();
                MemberModified = true;
            }// set
        }// CalcFactor_1

        /// <summary>
        /// The Calculation Factor
        /// </summary>
        public float CalcFactor_StdSamples_1
        {
            // Second factor of the referring level, with the same 1.0 default and ignored write
            // when there is no level.
            get
            {
                StdLevel stdLevel_ReferredBy_AnyStdSample = GetReferingStdLevel_StdSamples(); // unkownSample holds the reference
                if (stdLevel_ReferredBy_AnyStdSample != null)
                {
                    return stdLevel_ReferredBy_AnyStdSample.CalcFactor_1;
                }// if ( stdLevel_ReferredBy_AnyStdSample!= null )
                return 1.0f;
            }// get
            set
            {
                StdLevel stdLevel_ReferredBy_AnyStdSample = GetReferingStdLevel_StdSamples(); // unkownSample holds the reference
                if (stdLevel_ReferredBy_AnyStdSample != null)
                {
                    stdLevel_ReferredBy_AnyStdSample.CalcFactor_1 = value;
                }// if ( stdLevel_ReferredBy_AnyStdSample!= null )
            }// set
        }// CalcFactor_StdSamples_1
        /// <summary>
        /// Third slot, needing at least three factors before reads or writes reach the list.
        /// </summary>
        public float CalcFactor_2
        {
            get
            {
                if (calcFactorList.Count < 3)
                    return 0;
                return calcFactorList[2].factor;
            }// get
            set
            {
                if (calcFactorList.Count < 3)
                    return;
                if (calcFactorList[2].factor == value) return;
                calcFactorList[2].factor = value;
                OnRecordChanged();
                MemberModified = true;
            }// set
        }// CalcFactor_2

        /// <summary>
        /// The Calculation Factor
        /// </summary>
        public float CalcFactor_StdSamples_2
        {
            get
            {
                StdLevel stdLevel_ReferredBy_AnyStdSample = GetReferingStdLevel_StdSamples(); // unkownSample holds the reference
                if (stdLevel_ReferredBy_AnyStdSample != null)
                {
                    return stdLevel_ReferredBy_AnyStdSample.CalcFactor_2;
                }// if ( stdLevel_ReferredBy_AnyStdSample!= null )
                return 1.0f;
            }// get
            set
            {
                StdLevel stdLevel_ReferredBy_AnyStdSample = GetReferingStdLevel_StdSamples(); // unkownSample holds the reference
                if (stdLevel_ReferredBy_AnyStdSample != null)
                {
                    stdLevel_ReferredBy_AnyStdSample.CalcFactor_2 = value;
                }// if ( stdLevel_ReferredBy_AnyStdSample!= null )
            }// set
        }// CalcFactor_StdSamples_2
        /// <summary>
        /// Fourth slot; a list shorter than four reads 0 here.
        /// </summary>
        public float CalcFactor_3
        {
            get
            {
                if (calcFactorList.Count < 4)
                    return 0;
                return calcFactorList[3].factor;
            }// get
            set
            {
                if (calcFactorList.Count < 4)
                    return;
                if (calcFactorList[3].factor == value) return;
                calcFactorList[3].factor = value;
                OnRecordChanged();
                MemberModified = true;
            }// set
        }// CalcFactor_3

        /// <summary>
        /// The Calculation Factor
        /// </summary>
        public float CalcFactor_StdSamples_3
        {
            get
            {
                StdLevel stdLevel_ReferredBy_AnyStdSample = GetReferingStdLevel_StdSamples(); // unkownSample holds the reference
                if (stdLevel_ReferredBy_AnyStdSample != null)
                {
                    return stdLevel_ReferredBy_AnyStdSample.CalcFactor_3;
                }// if ( stdLevel_ReferredBy_AnyStdSample!= null )
                return 1.0f;
            }// get
            set
            {
                StdLevel stdLevel_ReferredBy_AnyStdSample = GetReferingStdLevel_StdSamples(); // unkownSample holds the reference
                if (stdLevel_ReferredBy_AnyStdSample != null)
                {
                    stdLevel_ReferredBy_AnyStdSample.CalcFactor_3 = value;
                }// if ( stdLevel_ReferredBy_AnyStdSample!= null )
            }// set
        }// CalcFactor_StdSamples_3
        /// <summary>
        /// Fifth slot, with the same guard pattern.
        /// </summary>
        public float CalcFactor_4
        {
            get
            {
                if (calcFactorList.Count < 5)
                    return 0;
                return calcFactorList[4].factor;
            }// get
            set
            {
                if (calcFactorList.Count < 5)
                    return;
                if (calcFactorList[4].factor == value) return;
                calcFactorList[4].factor = value;
                OnRecordChanged();
                MemberModified = true;
            }// set
        }// CalcFactor_4

        /// <summary>
        /// The Calculation Factor
        /// </summary>
        public float CalcFactor_StdSamples_4
        {
            get
            {
                StdLevel stdLevel_ReferredBy_AnyStdSample = GetReferingStdLevel_StdSamples(); // unkownSample holds the reference
                if (stdLevel_ReferredBy_AnyStdSample != null)
                {
                    return stdLevel_ReferredBy_AnyStdSample.CalcFactor_4;
                }// if ( stdLevel_ReferredBy_AnyStdSample!= null )
                return 1.0f;
            }// get
            set
            {
                StdLevel stdLevel_ReferredBy_AnyStdSample = GetReferingStdLevel_StdSamples(); // unkownSample holds the reference
                if (stdLevel_ReferredBy_AnyStdSample != null)
                {
                    stdLevel_ReferredBy_AnyStdSample.CalcFactor_4 = value;
                }// if ( stdLevel_ReferredBy_AnyStdSample!= null )
            }// set
        }// CalcFactor_StdSamples_4
        /// <summary>
        /// Sixth and last slot. No property exposes a seventh factor, so any further factors are
        /// reached only through calcFactorList.
        /// </summary>
        public float CalcFactor_5
        {
            get
            {
                if (calcFactorList.Count < 6)
                    return 0;
                return calcFactorList[5].factor;
            }// get
            set
            {
                if (calcFactorList.Count < 6)
                    return;
                if (calcFactorList[5].factor == value) return;
                calcFactorList[5].factor = value;
                OnRecordChanged();
                MemberModified = true;
            }// set
        }// CalcFactor_5

        /// <summary>
        /// The Calculation Factor
        /// </summary>
        public float CalcFactor_StdSamples_5
        {
            get
            {
                StdLevel stdLevel_ReferredBy_AnyStdSample = GetReferingStdLevel_StdSamples(); // unkownSample holds the reference
                if (stdLevel_ReferredBy_AnyStdSample != null)
                {
                    return stdLevel_ReferredBy_AnyStdSample.CalcFactor_5;
                }// if ( stdLevel_ReferredBy_AnyStdSample!= null )
                return 1.0f;
            }// get
            set
            {
                StdLevel stdLevel_ReferredBy_AnyStdSample = GetReferingStdLevel_StdSamples(); // unkownSample holds the reference
                if (stdLevel_ReferredBy_AnyStdSample != null)
                {
                    stdLevel_ReferredBy_AnyStdSample.CalcFactor_5 = value;
                }// if ( stdLevel_ReferredBy_AnyStdSample!= null )
            }// set
        }// CalcFactor_StdSamples_5

        /// <summary>
        /// Applies a new factor to the slot named by fieldName ("CalcFactor_0" to "CalcFactor_5")
        /// and records the change in the Sequence's modification log. It returns true only when
        /// something changed; an unknown name returns false.
        /// </summary>
        public bool Set_CalcFactor(string fieldName, CalcFactor calcFactor_New)
        {
            bool propertyModified = false;
            // Defaults for the log text. They are overwritten whenever a slot changes, which is
            // the only case that writes a log entry.
            float oldValue = 1.0f;
            bool oldValue_ToMultiplyOrDevide = true;
            CalcFactor.enum_ApplyType enum_ApplyType_old = CalcFactor.enum_ApplyType.ToAllLevelsOfAllStdComponets;
            string calcName_Old = "";
            if (fieldName == "CalcFactor_0")
            {
                // A change counts only when the factor value or the multiply-or-divide flag
                // differs. A new applyType alone is ignored, but when the slot does change,
                // applyType is copied along with the other two.
                if (calcFactorList[0].factor != calcFactor_New.factor || calcFactorList[0].toMultiplyOrDevide != calcFactor_New.toMultiplyOrDevide)
                {
                    oldValue = calcFactorList[0].factor;
                    oldValue_ToMultiplyOrDevide = calcFactorList[0].toMultiplyOrDevide;
                    enum_ApplyType_old = calcFactorList[0].applyType;
                    calcName_Old = calcFactorList[0].Name;
                    calcFactorList[0].factor = calcFactor_New.factor;
                    calcFactorList[0].toMultiplyOrDevide = calcFactor_New.toMultiplyOrDevide;
                    calcFactorList[0].applyType = calcFactor_New.applyType;
                    propertyModified = true;
                }
            }
            else if (fieldName == "CalcFactor_1")
            {
                if (calcFactorList[1].factor != calcFactor_New.factor || calcFactorList[1].toMultiplyOrDevide != calcFactor_New.toMultiplyOrDevide)
                {
                    oldValue = calcFactorList[1].factor;
                    oldValue_ToMultiplyOrDevide = calcFactorList[1].toMultiplyOrDevide;
                    enum_ApplyType_old = calcFactorList[1].applyType;
                    calcName_Old = calcFactorList[1].Name;
                    calcFactorList[1].factor = calcFactor_New.factor;
                    calcFactorList[1].toMultiplyOrDevide = calcFactor_New.toMultiplyOrDevide;
                    calcFactorList[1].applyType = calcFactor_New.applyType;
                    propertyModified = true;
                }// if  (calcFactorList[1].factor != calcFactor_New.factor || calcFactorList[1].toMultiplyOrDevide != calcFactor_New.toMultiplyOrDevide )
            }
            else if (fieldName == "CalcFactor_2")
            {
                if (calcFactorList[2].factor != calcFactor_New.factor || calcFactorList[2].toMultiplyOrDevide != calcFactor_New.toMultiplyOrDevide)
                {
                    oldValue = calcFactorList[2].factor;
                    oldValue_ToMultiplyOrDevide = calcFactorList[2].toMultiplyOrDevide;
                    enum_ApplyType_old = calcFactorList[2].applyType;
                    calcName_Old = calcFactorList[2].Name;
                    calcFactorList[2].factor = calcFactor_New.factor;
                    calcFactorList[2].toMultiplyOrDevide = calcFactor_New.toMultiplyOrDevide;
                    calcFactorList[2].applyType = calcFactor_New.applyType;
                    propertyModified = true;
                }
            }
            else if (fieldName == "CalcFactor_3")
            {
                if (calcFactorList[3].factor != calcFactor_New.factor || calcFactorList[3].toMultiplyOrDevide != calcFactor_New.toMultiplyOrDevide)
                {
                    oldValue = calcFactorList[3].factor;
                    oldValue_ToMultiplyOrDevide = calcFactorList[3].toMultiplyOrDevide;
                    enum_ApplyType_old = calcFactorList[3].applyType;
                    calcName_Old = calcFactorList[3].Name;
                    calcFactorList[3].factor = calcFactor_New.factor;
                    calcFactorList[3].toMultiplyOrDevide = calcFactor_New.toMultiplyOrDevide;
                    calcFactorList[3].applyType = calcFactor_New.applyType;
                    propertyModified = true;
                }
            }
            else if (fieldName == "CalcFactor_4")
            {
                if (calcFactorList[4].factor != calcFactor_New.factor || calcFactorList[4].toMultiplyOrDevide != calcFactor_New.toMultiplyOrDevide)
                {
                    oldValue = calcFactorList[4].factor;
                    oldValue_ToMultiplyOrDevide = calcFactorList[4].toMultiplyOrDevide;
                    enum_ApplyType_old = calcFactorList[4].applyType;
                    calcName_Old = calcFactorList[4].Name;
                    calcFactorList[4].factor = calcFactor_New.factor;
                    calcFactorList[4].toMultiplyOrDevide = calcFactor_New.toMultiplyOrDevide;
                    calcFactorList[4].applyType = calcFactor_New.applyType;
                    propertyModified = true;
                }
            }
            else if (fieldName == "CalcFactor_5")
            {
                if (calcFactorList[5].factor != calcFactor_New.factor || calcFactorList[5].toMultiplyOrDevide != calcFactor_New.toMultiplyOrDevide)
                {
                    oldValue = calcFactorList[5].factor;
                    oldValue_ToMultiplyOrDevide = calcFactorList[5].toMultiplyOrDevide;
                    enum_ApplyType_old = calcFactorList[5].applyType;
                    calcName_Old = calcFactorList[5].Name;
                    calcFactorList[5].factor = calcFactor_New.factor;
                    calcFactorList[5].toMultiplyOrDevide = calcFactor_New.toMultiplyOrDevide;
                    calcFactorList[5].applyType = calcFactor_New.applyType;
                    propertyModified = true;
                }
            }
            // A Sequence ancestor is needed whenever a factor changed. The log text runs
            // name:oldFactor-->newFactor:oldFlag-->newFlag:oldApply-->newApply, so a factor going
            // from 1 to 2 with the flag kept true has "1-->2:True-->True" in its middle. This path
            // neither raises a change event nor sets MemberModified.
            if (propertyModified == true)
            {
                if (propertyModified == true)
                {
                    Sequence sequence = (Sequence)Get_ParentObject("Sequence");
                    // From Sequence
                    sequence.AddModiLog(Sequence.enum_ModiLog_Type.Sequence_CalcFactor_Unknown_Changed.ToString(),
                                        calcName_Old + ":" + Convert.ToString(oldValue) + "-->" + Convert.ToString(calcFactor_New.factor) + ":"
                                                     + Convert.ToString(oldValue_ToMultiplyOrDevide) + "-->" + Convert.ToString(calcFactor_New.toMultiplyOrDevide) + ":"
                                                     + Convert.ToString(enum_ApplyType_old) + "-->" + Convert.ToString(calcFactor_New.applyType)
                                       );
                }// if (propertyModified == true)
            }
            // The result lets callers decide whether dependent calculations need refreshing.
            return propertyModified;
        }// public bool Set_CalcFactor(string fieldName, CalcFactor calcFactor_New)

        /// <summary>
        /// Returns the CalcFactor object in the named slot. It returns null for an unknown name or
        /// for a slot past the end of the list, so callers must handle null.
        /// </summary>
        public CalcFactor Get_CalcFactor(string fieldName)
        {
            CalcFactor calcFactor = null;
            if (fieldName == "CalcFactor_0")
            {
                if (calcFactorList.Count > 0)
                {
                    calcFactor = calcFactorList[0];
                }
            }
            else if (fieldName == "CalcFactor_1")
            {
                if (calcFactorList.Count > 1)
                {
                    calcFactor = calcFactorList[1];
                }
            }
            else if (fieldName == "CalcFactor_2")
            {
                if (calcFactorList.Count > 2)
                {
                    calcFactor = calcFactorList[2];
                }
            }
            else if (fieldName == "CalcFactor_3")
            {
                if (calcFactorList.Count > 3)
                {
                    calcFactor = calcFactorList[3];
                }
            }
            else if (fieldName == "CalcFactor_4")
            {
                if (calcFactorList.Count > 4)
                {
                    calcFactor = calcFactorList[4];
                }
            }
            else if (fieldName == "CalcFactor_5")
            {
                if (calcFactorList.Count > 5)
                {
                    calcFactor = calcFactorList[5];
                }
            }
            return calcFactor;
        }// public CalcFactor Get_CalcFactor(string fieldName)

        /// <summary>
        /// Same as Set_CalcFactor, but for the factors of the level that refers to the enclosing
        /// standard sample, using the names "CalcFactor_StdSamples_0" to "_5". Without such a level
        /// nothing changes and false is returned.
        /// </summary>
        public bool Set_CalcFactor_StdSamples(string fieldName, CalcFactor calcFactor_New)
        {
            bool propertyModified = false;
            StdLevel stdLevel_ReferredBy_AnyStdSample = GetReferingStdLevel_StdSamples(); // unkownSample holds the reference
            if (stdLevel_ReferredBy_AnyStdSample != null)
            {
                float oldValue = 1.0f;
                bool oldValue_ToMultiplyOrDevide = true;
                CalcFactor.enum_ApplyType enum_ApplyType_old = CalcFactor.enum_ApplyType.ToAllLevelsOfAllStdComponets;
                string calcName_Old = "";
                if (fieldName == "CalcFactor_StdSamples_0")
                {
                    // Same rule as for the component factors: the factor or flag must differ, and
                    // then applyType is copied as well.
                    if (stdLevel_ReferredBy_AnyStdSample.calcFactorList[0].factor != calcFactor_New.factor || stdLevel_ReferredBy_AnyStdSample.calcFactorList[0].toMultiplyOrDevide != calcFactor_New.toMultiplyOrDevide)
                    {
                        oldValue = stdLevel_ReferredBy_AnyStdSample.calcFactorList[0].factor;
                        oldValue_ToMultiplyOrDevide = stdLevel_ReferredBy_AnyStdSample.calcFactorList[0].toMultiplyOrDevide;
                        enum_ApplyType_old = stdLevel_ReferredBy_AnyStdSample.calcFactorList[0].applyType;
                        calcName_Old = stdLevel_ReferredBy_AnyStdSample.calcFactorList[0].Name;
                        stdLevel_ReferredBy_AnyStdSample.calcFactorList[0].factor = calcFactor_New.factor;
                        stdLevel_ReferredBy_AnyStdSample.calcFactorList[0].toMultiplyOrDevide = calcFactor_New.toMultiplyOrDevide;
                        stdLevel_ReferredBy_AnyStdSample.calcFactorList[0].applyType = calcFactor_New.applyType;
                        propertyModified = true;
                    }// if (calcFactorList[0].factor != value)
                }
                else if (fieldName == "CalcFactor_StdSamples_1")
                {
                    if (stdLevel_ReferredBy_AnyStdSample.calcFactorList[1].factor != calcFactor_New.factor || stdLevel_ReferredBy_AnyStdSample.calcFactorList[1].toMultiplyOrDevide != calcFactor_New.toMultiplyOrDevide)
                    {
                        oldValue = stdLevel_ReferredBy_AnyStdSample.calcFactorList[1].factor;
                        oldValue_ToMultiplyOrDevide = stdLevel_ReferredBy_AnyStdSample.calcFactorList[1].toMultiplyOrDevide;
                        enum_ApplyType_old = stdLevel_ReferredBy_AnyStdSample.calcFactorList[1].applyType;
                        calcName_Old = stdLevel_ReferredBy_AnyStdSample.calcFactorList[1].Name;
                        stdLevel_ReferredBy_AnyStdSample.calcFactorList[1].factor = calcFactor_New.factor;
                        stdLevel_ReferredBy_AnyStdSample.calcFactorList[1].toMultiplyOrDevide = calcFactor_New.toMultiplyOrDevide;
                        stdLevel_ReferredBy_AnyStdSample.calcFactorList[1].applyType = calcFactor_New.applyType;
                        propertyModified = true;
                    }// if (calcFactorList[1].factor != value)
                }
                else if (fieldName == "CalcFactor_StdSamples_2")
                {
                    if (stdLevel_ReferredBy_AnyStdSample.calcFactorList[2].factor != calcFactor_New.factor || stdLevel_ReferredBy_AnyStdSample.calcFactorList[2].toMultiplyOrDevide != calcFactor_New.toMultiplyOrDevide)
                    {
                        oldValue = stdLevel_ReferredBy_AnyStdSample.calcFactorList[2].factor;
                        oldValue_ToMultiplyOrDevide = stdLevel_ReferredBy_AnyStdSample.calcFactorList[2].toMultiplyOrDevide;
                        enum_ApplyType_old = stdLevel_ReferredBy_AnyStdSample.calcFactorList[2].applyType;
                        calcName_Old = stdLevel_ReferredBy_AnyStdSample.calcFactorList[2].Name;
                        stdLevel_ReferredBy_AnyStdSample.calcFactorList[2].factor = calcFactor_New.factor;
                        stdLevel_ReferredBy_AnyStdSample.calcFactorList[2].toMultiplyOrDevide = calcFactor_New.toMultiplyOrDevide;
                        stdLevel_ReferredBy_AnyStdSample.calcFactorList[2].applyType = calcFactor_New.applyType;
                        propertyModified = true;
                    }// if (calcFactorList[2].factor != value)
                }
                else if (fieldName == "CalcFactor_StdSamples_3")
                {
                    if (stdLevel_ReferredBy_AnyStdSample.calcFactorList[3].factor != calcFactor_New.factor || stdLevel_ReferredBy_AnyStdSample.calcFactorList[3].toMultiplyOrDevide != calcFactor_New.toMultiplyOrDevide)
                    {
                        oldValue = stdLevel_ReferredBy_AnyStdSample.calcFactorList[3].factor;
                        oldValue_ToMultiplyOrDevide = stdLevel_ReferredBy_AnyStdSample.calcFactorList[3].toMultiplyOrDevide;
                        enum_ApplyType_old = stdLevel_ReferredBy_AnyStdSample.calcFactorList[3].applyType;
                        calcName_Old = stdLevel_ReferredBy_AnyStdSample.calcFactorList[3].Name;
                        stdLevel_ReferredBy_AnyStdSample.calcFactorList[3].factor = calcFactor_New.factor;
                        stdLevel_ReferredBy_AnyStdSample.calcFactorList[3].toMultiplyOrDevide = calcFactor_New.toMultiplyOrDevide;
                        stdLevel_ReferredBy_AnyStdSample.calcFactorList[3].applyType = calcFactor_New.applyType;
                        propertyModified = true;
                    }// if (calcFactorList[3].factor != value)
                }
                else if (fieldName == "CalcFactor_StdSamples_4")
                {
                    if (stdLevel_ReferredBy_AnyStdSample.calcFactorList[4].factor != calcFactor_New.factor || stdLevel_ReferredBy_AnyStdSample.calcFactorList[4].toMultiplyOrDevide != calcFactor_New.toMultiplyOrDevide)
                    {
                        oldValue = stdLevel_ReferredBy_AnyStdSample.calcFactorList[4].factor;
                        oldValue_ToMultiplyOrDevide = stdLevel_ReferredBy_AnyStdSample.calcFactorList[4].toMultiplyOrDevide;
                        enum_ApplyType_old = stdLevel_ReferredBy_AnyStdSample.calcFactorList[4].applyType;
                        calcName_Old = stdLevel_ReferredBy_AnyStdSample.calcFactorList[4].Name;
                        stdLevel_ReferredBy_AnyStdSample.calcFactorList[4].factor = calcFactor_New.factor;
                        stdLevel_ReferredBy_AnyStdSample.calcFactorList[4].toMultiplyOrDevide = calcFactor_New.toMultiplyOrDevide;
                        stdLevel_ReferredBy_AnyStdSample.calcFactorList[4].applyType = calcFactor_New.applyType;
                        propertyModified = true;
                    }// if (calcFactorList[4].factor != value)
                }
                else if (fieldName == "CalcFactor_StdSamples_5")
                {
                    if (stdLevel_ReferredBy_AnyStdSample.calcFactorList[5].factor != calcFactor_New.factor || stdLevel_ReferredBy_AnyStdSample.calcFactorList[5].toMultiplyOrDevide != calcFactor_New.toMultiplyOrDevide)
                    {
                        oldValue = stdLevel_ReferredBy_AnyStdSample.calcFactorList[5].factor;
                        oldValue_ToMultiplyOrDevide = stdLevel_ReferredBy_AnyStdSample.calcFactorList[5].toMultiplyOrDevide;
                        enum_ApplyType_old = stdLevel_ReferredBy_AnyStdSample.calcFactorList[5].applyType;
                        calcName_Old = stdLevel_ReferredBy_AnyStdSample.calcFactorList[5].Name;
                        stdLevel_ReferredBy_AnyStdSample.calcFactorList[5].factor = calcFactor_New.factor;
                        stdLevel_ReferredBy_AnyStdSample.calcFactorList[5].toMultiplyOrDevide = calcFactor_New.toMultiplyOrDevide;
                        stdLevel_ReferredBy_AnyStdSample.calcFactorList[5].applyType = calcFactor_New.applyType;
                        propertyModified = true;
                    }
                }// if (fieldName == "CalcFactor_StdSamples_0")
                // Logged under Sequence_CalcFactor_Standard_Changed, which keeps level edits apart
                // from component edits logged as Sequence_CalcFactor_Unknown_Changed.
                if (propertyModified == true)
                {
                    Sequence sequence = (Sequence)Get_ParentObject("Sequence");
                    // From Sequence
                    sequence.AddModiLog(Sequence.enum_ModiLog_Type.Sequence_CalcFactor_Standard_Changed.ToString(),
                                        calcName_Old + ":" + Convert.ToString(oldValue) + "-->" + Convert.ToString(calcFactor_New.factor) + ":"
                                                     + Convert.ToString(oldValue_ToMultiplyOrDevide) + "-->" + Convert.ToString(calcFactor_New.toMultiplyOrDevide) + ":"
                                                     + Convert.ToString(enum_ApplyType_old) + "-->" + Convert.ToString(calcFactor_New.applyType)
                                       );
                }// if (propertyModified == true)
            }// if ( stdLevel_ReferredBy_AnyStdSample!= null )
            return propertyModified;
        }// Set_CalcFactor_StdSamples

        /// <summary>
        /// Returns null when the sample has no referring level, the name is unknown, or the slot is
        /// past the end of the level's factor list.
        /// </summary>
        public CalcFactor Get_CalcFactor_StdSamples(string fieldName)
        {
            CalcFactor calcFactor = null;
            StdLevel stdLevel_ReferredBy_AnyStdSample = GetReferingStdLevel_StdSamples(); // unkownSample holds the reference
            if (stdLevel_ReferredBy_AnyStdSample != null)
            {
                if (fieldName == "CalcFactor_StdSamples_0")
                {
                    if (stdLevel_ReferredBy_AnyStdSample.calcFactorList.Count > 0)
                    {
                        calcFactor = stdLevel_ReferredBy_AnyStdSample.calcFactorList[0];
                    }
                }
                else if (fieldName == "CalcFactor_StdSamples_1")
                {
                    if (stdLevel_ReferredBy_AnyStdSample.calcFactorList.Count > 1)
                    {
                        calcFactor = stdLevel_ReferredBy_AnyStdSample.calcFactorList[1];
                    }
                }
                else if (fieldName == "CalcFactor_StdSamples_2")
                {
                    if (stdLevel_ReferredBy_AnyStdSample.calcFactorList.Count > 2)
                    {
                        calcFactor = stdLevel_ReferredBy_AnyStdSample.calcFactorList[2];
                    }
                }
                else if (fieldName == "CalcFactor_StdSamples_3")
                {
                    if (stdLevel_ReferredBy_AnyStdSample.calcFactorList.Count > 3)
                    {
                        calcFactor = stdLevel_ReferredBy_AnyStdSample.calcFactorList[3];
                    }
                }
                else if (fieldName == "CalcFactor_StdSamples_4")
                {
                    if (stdLevel_ReferredBy_AnyStdSample.calcFactorList.Count > 4)
                    {
                        calcFactor = stdLevel_ReferredBy_AnyStdSample.calcFactorList[4];
                    }
                }
                else if (fieldName == "CalcFactor_StdSamples_5")
                {
                    if (stdLevel_ReferredBy_AnyStdSample.calcFactorList.Count > 5)
                    {
                        calcFactor = stdLevel_ReferredBy_AnyStdSample.calcFactorList[5];
                    }
                }// if (fieldName == "CalcFactor_StdSamples_0")
            }// if ( stdLevel_ReferredBy_AnyStdSample!= null )
            return calcFactor;
        }// Get_CalcFactor_StdSamples(string fieldName)

        /// <summary>
        /// Averaged time of the displayed channel's peak, or 0 outside Calculations.
        /// </summary>
        public float Time_Averaged
        {
            get
            {
                StdComponetList stdComponetList = (StdComponetList)Get_ParentObject("StdComponetList");
                Calculations calculations = (Calculations)Get_ParentObject("Calculations");
                if (calculations != null)
                {
                    return peakList[stdComponetList.displayedChannel].time_Averaged;
                }
                else
                {
                    return 0;
                }// if (calculations != null )
            }// get
        }// TimeAveraged

        /// <summary>
        /// The property-string method formats the time SD with one decimal, while Time_Averaged
        /// gets two.
        /// </summary>
        public float Time_SD
        {
            get
            {
                StdComponetList stdComponetList = (StdComponetList)Get_ParentObject("StdComponetList");
                Calculations calculations = (Calculations)Get_ParentObject("Calculations");
                if (calculations != null)
                {
                    return peakList[stdComponetList.displayedChannel].time_SD;
                }
                else
                {
                    return 0;
                }// if (calculations != null )
            }// get
        }// Time_SD
        /// <summary>
        /// The time RSD is likewise formatted with one decimal.
        /// </summary>
        public float Time_RSD
        {
            get
            {
                StdComponetList stdComponetList = (StdComponetList)Get_ParentObject("StdComponetList");
                Calculations calculations = (Calculations)Get_ParentObject("Calculations");
                if (calculations != null)
                {
                    return peakList[stdComponetList.displayedChannel].time_RSD;
                }
                else
                {
                    return 0;
                }// if (calculations != null )
            }// get
        }// Time_RSD
        /// <summary>
        /// Area reads the peak's area_Averaged field, so Area and Area_Averaged return the same
        /// number.
        /// </summary>
        public float Area
        {
            get
            {
                StdComponetList stdComponetList = (StdComponetList)Get_ParentObject("StdComponetList");
                Calculations calculations = (Calculations)Get_ParentObject("Calculations");
                if (calculations != null)
                {
                    return peakList[stdComponetList.displayedChannel].area_Averaged;

                }
                else
                {
                    return 0;
                }// if (calculations != null )
            }// get
        }// Area

        public float Area_Averaged
        {
            get
            {
                StdComponetList stdComponetList = (StdComponetList)Get_ParentObject("StdComponetList");
                Calculations calculations = (Calculations)Get_ParentObject("Calculations");
                if (calculations != null)
                {
                    return peakList[stdComponetList.displayedChannel].area_Averaged;

                }
                else
                {
                    return 0;
                }// if (calculations != null )
            }// get
        }// Area_Averaged
        /// <summary>
        /// The area SD is read as stored on the averaged peak.
        /// </summary>
        public float Area_SD
        {
            get
            {
                StdComponetList stdComponetList = (StdComponetList)Get_ParentObject("StdComponetList");
                Calculations calculations = (Calculations)Get_ParentObject("Calculations");
                if (calculations != null)
                {
                    return peakList[stdComponetList.displayedChannel].area_SD;

                }
                else
                {
                    return 0;
                }// if (calculations != null )
            }// get
        }// Area_SD
        public float Area_RSD
        {
            get
            {
                StdComponetList stdComponetList = (StdComponetList)Get_ParentObject("StdComponetList");
                Calculations calculations = (Calculations)Get_ParentObject("Calculations");
                if (calculations != null)
                {
                    return peakList[stdComponetList.displayedChannel].area_RSD;
                }
                else
                {
                    return 0;
                }// if (calculations != null )
            }// get
        }// Area_RSD
        /// <summary>
        /// Height reads the peak's height field, unlike Area, so it can differ from
        /// Height_Averaged.
        /// </summary>
        public float Height
        {
            get
            {
                StdComponetList stdComponetList = (StdComponetList)Get_ParentObject("StdComponetList");
                Calculations calculations = (Calculations)Get_ParentObject("Calculations");
                if (calculations != null)
                {
                    return peakList[stdComponetList.displayedChannel].height;
                }
                else
                {
                    return 0;
                }// if (calculations != null )
            }// get
        }// Height

        /// <summary>
        /// Averaged height, formatted with the default single decimal.
        /// </summary>
        public float Height_Averaged
        {
            get
            {
                StdComponetList stdComponetList = (StdComponetList)Get_ParentObject("StdComponetList");
                Calculations calculations = (Calculations)Get_ParentObject("Calculations");
                if (calculations != null)
                {
                    return peakList[stdComponetList.displayedChannel].height_Averaged;
                }
                else
                {
                    return 0;
                }// if (calculations != null )
            }// get
        }// Height_Averaged
        public float Height_SD
        {
            get
            {
                StdComponetList stdComponetList = (StdComponetList)Get_ParentObject("StdComponetList");
                Calculations calculations = (Calculations)Get_ParentObject("Calculations");
                if (calculations != null)
                {
                    return peakList[stdComponetList.displayedChannel].height_SD;
                }
                else
                {
                    return 0;
                }// if (calculations != null )
            }// get
        }// Height_SD
        public float Height_RSD
        {
            get
            {
                StdComponetList stdComponetList = (StdComponetList)Get_ParentObject("StdComponetList");
                Calculations calculations = (Calculations)Get_ParentObject("Calculations");
                if (calculations != null)
                {
                    return peakList[stdComponetList.displayedChannel].height_RSD;
                }
                else
                {
                    return 0;
                }// if (calculations != null )
            }// get
        }// Height_RSD
        /// <summary>
        /// PercentHeight reads the peak's percentHeight field; PercentHeight_Averaged reads
        /// percentHeight_Averaged.
        /// </summary>
        public float PercentHeight
        {
            get
            {
                StdComponetList stdComponetList = (StdComponetList)Get_ParentObject("StdComponetList");
                Calculations calculations = (Calculations)Get_ParentObject("Calculations");
                if (calculations != null)
                {
                    return peakList[stdComponetList.displayedChannel].percentHeight;
                }
                else
                {
                    return 0;
                }// if (calculations != null )
            }// get
        }// PercentHeight

        public float PercentHeight_Averaged
        {
            get
            {
                StdComponetList stdComponetList = (StdComponetList)Get_ParentObject("StdComponetList");
                Calculations calculations = (Calculations)Get_ParentObject("Calculations");
                if (calculations != null)
                {
                    return peakList[stdComponetList.displayedChannel].percentHeight_Averaged;

                }
                else
                {
                    return 0;
                }// if (calculations != null )
            }// get
        }// PercentHeight_Averaged
        public float PercentHeight_SD
        {
            get
            {
                StdComponetList stdComponetList = (StdComponetList)Get_ParentObject("StdComponetList");
                Calculations calculations = (Calculations)Get_ParentObject("Calculations");
                if (calculations != null)
                {
                    return peakList[stdComponetList.displayedChannel].percentHeight_SD;
                }
                else
                {
                    return 0;
                }// if (calculations != null )
            }// get
        }// PercentHeight_SD
        public float PercentHeight_RSD
        {
            get
            {
                StdComponetList stdComponetList = (StdComponetList)Get_ParentObject("StdComponetList");
                Calculations calculations = (Calculations)Get_ParentObject("Calculations");
                if (calculations != null)
                {
                    return peakList[stdComponetList.displayedChannel].percentHeight_RSD;
                }
                else
                {
                    return 0;
                }// if (calculations != null )
            }// get
        }// PercentHeight_RSD

        /// <summary>
        /// PercentArea reads percentArea, not the averaged value, following the Height pattern
        /// rather than the Area one.
        /// </summary>
        public float PercentArea
        {
            get
            {
                StdComponetList stdComponetList = (StdComponetList)Get_ParentObject("StdComponetList");
                Calculations calculations = (Calculations)Get_ParentObject("Calculations");
                if (calculations != null)
                {
                    return peakList[stdComponetList.displayedChannel].percentArea;
                }
                else
                {
                    return 0;
                }// if (calculations != null )
            }// get
        }// PercentArea

        /// <summary>
        /// Averaged percent area, shown with one decimal by the property-string method.
        /// </summary>
        public float PercentArea_Averaged
        {
            get
            {
                StdComponetList stdComponetList = (StdComponetList)Get_ParentObject("StdComponetList");
                Calculations calculations = (Calculations)Get_ParentObject("Calculations");
                if (calculations != null)
                {
                    return peakList[stdComponetList.displayedChannel].percentArea_Averaged;
                }
                else
                {
                    return 0;
                }// if (calculations != null )
            }// get
        }// PercentArea_Averaged
        public float PercentArea_SD
        {
            get
            {
                StdComponetList stdComponetList = (StdComponetList)Get_ParentObject("StdComponetList");
                Calculations calculations = (Calculations)Get_ParentObject("Calculations");
                if (calculations != null)
                {
                    return peakList[stdComponetList.displayedChannel].percentArea_SD;
                }
                else
                {
                    return 0;
                }// if (calculations != null )
            }// get
        }// PercentArea_SD
        public float PercentArea_RSD
        {
            get
            {
                StdComponetList stdComponetList = (StdComponetList)Get_ParentObject("StdComponetList");
                Calculations calculations = (Calculations)Get_ParentObject("Calculations");
                if (calculations != null)
                {
                    return peakList[stdComponetList.displayedChannel].percentArea_RSD;
                }
                else
                {
                    return 0;
                }// if (calculations != null )
            }// get
        }// PercentArea_RSD
        /// <summary>
        /// The width properties TweentyHeightWidth, TenthHeightWidth and HalfHeightWidth each come
        /// with averaged, SD and RSD forms, and all use the same channel lookup and 0 fallback.
        /// </summary>
        public float TweentyHeightWidth
        {
            get
            {
                StdComponetList stdComponetList = (StdComponetList)Get_ParentObject("StdComponetList");
                Calculations calculations = (Calculations)Get_ParentObject("Calculations");
                if (calculations != null)
                {
                    return peakList[stdComponetList.displayedChannel].tweentyHeightWidth;

                }
                else
                {
                    return 0;
                }// if (calculations != null )
            }// get
        }// TweentyHeightWidth

        public float TweentyHeightWidth_Averaged
        {
            get
            {
                StdComponetList stdComponetList = (StdComponetList)Get_ParentObject("StdComponetList");
                Calculations calculations = (Calculations)Get_ParentObject("Calculations");
                if (calculations != null)
                {
                    return peakList[stdComponetList.displayedChannel].tweentyHeightWidth_Averaged;
                }
                else
                {
                    return 0;
                }// if (calculations != null )
            }// get
        }// TweentyHeightWidth_Averaged
        public float TweentyHeightWidth_SD
        {
            get
            {
                StdComponetList stdComponetList = (StdComponetList)Get_ParentObject("StdComponetList");
                Calculations calculations = (Calculations)Get_ParentObject("Calculations");
                if (calculations != null)
                {
                    return peakList[stdComponetList.displayedChannel].tweentyHeightWidth_SD;
                }
                else
                {
                    return 0;
                }// if (calculations != null )
            }// get
        }// TweentyHeightWidth_SD
        public float TweentyHeightWidth_RSD
        {
            get
            {
                StdComponetList stdComponetList = (StdComponetList)Get_ParentObject("StdComponetList");
                Calculations calculations = (Calculations)Get_ParentObject("Calculations");
                if (calculations != null)
                {
                    return peakList[stdComponetList.displayedChannel].tweentyHeightWidth_RSD;
                }
                else
                {
                    return 0;
                }// if (calculations != null )
            }// get
        }// TweentyHeightWidth_RSD

        /// <summary>
        /// Single-run value read from the peak's tenthHeightWidth field.
        /// </summary>
        public float TenthHeightWidth
        {
            get
            {
                StdComponetList stdComponetList = (StdComponetList)Get_ParentObject("StdComponetList");
                Calculations calculations = (Calculations)Get_ParentObject("Calculations");
                if (calculations != null)
                {
                    return peakList[stdComponetList.displayedChannel].tenthHeightWidth;
                }
                else
                {
                    return 0;
                }// if (calculations != null )
            }// get
        }// TenthHeightWidth

        public float TenthHeightWidth_Averaged
        {
            get
            {
                StdComponetList stdComponetList = (StdComponetList)Get_ParentObject("StdComponetList");
                Calculations calculations = (Calculations)Get_ParentObject("Calculations");
                if (calculations != null)
                {
                    return peakList[stdComponetList.displayedChannel].tenthHeightWidth_Averaged;
                }
                else
                {
                    return 0;
                }// if (calculations != null )
            }// get
        }// TenthHeightWidth_Averaged
        public float TenthHeightWidth_SD
        {
            get
            {
                StdComponetList stdComponetList = (StdComponetList)Get_ParentObject("StdComponetList");
                Calculations calculations = (Calculations)Get_ParentObject("Calculations");
                if (calculations != null)
                {
                    return peakList[stdComponetList.displayedChannel].tenthHeightWidth_SD;
                }
                else
                {
                    return 0;
                }// if (calculations != null )
            }// get
        }// TenthHeightWidth_SD
        public float TenthHeightWidth_RSD
        {
            get
            {
                StdComponetList stdComponetList = (StdComponetList)Get_ParentObject("StdComponetList");
                Calculations calculations = (Calculations)Get_ParentObject("Calculations");
                if (calculations != null)
                {
                    return peakList[stdComponetList.displayedChannel].tenthHeightWidth_RSD;
                }
                else
                {
                    return 0;
                }// if (calculations != null )
            }// get
        }// TenthHeightWidth_RSD
        /// <summary>
        /// Single-run value read from the peak's halfHeightWidth field.
        /// </summary>
        public float HalfHeightWidth
        {
            get
            {
                StdComponetList stdComponetList = (StdComponetList)Get_ParentObject("StdComponetList");
                Calculations calculations = (Calculations)Get_ParentObject("Calculations");
                if (calculations != null)
                {
                    return peakList[stdComponetList.displayedChannel].halfHeightWidth;
                }
                else
                {
                    return 0;
                }// if (calculations != null )
            }// get
        }// HalfHeightWidth

        public float HalfHeightWidth_Averaged
        {
            get
            {
                StdComponetList stdComponetList = (StdComponetList)Get_ParentObject("StdComponetList");
                Calculations calculations = (Calculations)Get_ParentObject("Calculations");
                if (calculations != null)
                {
                    return peakList[stdComponetList.displayedChannel].halfHeightWidth_Averaged;
                }
                else
                {
                    return 0;
                }// if (calculations != null )
            }// get
        }// HalfHeightWidth_Averaged
        public float HalfHeightWidth_SD
        {
            get
            {
                StdComponetList stdComponetList = (StdComponetList)Get_ParentObject("StdComponetList");
                Calculations calculations = (Calculations)Get_ParentObject("Calculations");
                if (calculations != null)
                {
                    return peakList[stdComponetList.displayedChannel].halfHeightWidth_SD;
                }
                else
                {
                    return 0;
                }// if (calculations != null )
            }// get
        }// HalfHeightWidth_SD
        public float HalfHeightWidth_RSD
        {
            get
            {
                StdComponetList stdComponetList = (StdComponetList)Get_ParentObject("StdComponetList");
                Calculations calculations = (Calculations)Get_ParentObject("Calculations");
                if (calculations != null)
                {
                    return peakList[stdComponetList.displayedChannel].halfHeightWidth_RSD;
                }
                else
                {
                    return 0;
                }// if (calculations != null )
            }// get
        }// HalfHeightWidth_RSD
        /// <summary>
        /// Formatted with three decimals, while its averaged, SD and RSD forms keep the default
        /// one.
        /// </summary>
        public float Asysmentry
        {
            get
            {
                StdComponetList stdComponetList = (StdComponetList)Get_ParentObject("StdComponetList");
                Calculations calculations = (Calculations)Get_ParentObject("Calculations");
                if (calculations != null)
                {
                    return peakList[stdComponetList.displayedChannel].asysmentry;
                }
                else
                {
                    return 0;
                }// if (calculations != null )
            }// get
        }// Asysmentry
        public float Asysmentry_Averaged
        {
            get
            {
                StdComponetList stdComponetList = (StdComponetList)Get_ParentObject("StdComponetList");
                Calculations calculations = (Calculations)Get_ParentObject("Calculations");
                if (calculations != null)
                {
                    return peakList[stdComponetList.displayedChannel].asysmentry_Averaged;
                }
                else
                {
                    return 0;
                }// if (calculations != null )
            }// get
        }// Asysmentry_Averaged
        public float Asysmentry_SD
        {
            get
            {
                StdComponetList stdComponetList = (StdComponetList)Get_ParentObject("StdComponetList");
                Calculations calculations = (Calculations)Get_ParentObject("Calculations");
                if (calculations != null)
                {
                    return peakList[stdComponetList.displayedChannel].asysmentry_SD;
                }
                else
                {
                    return 0;
                }// if (calculations != null )
            }// get
        }// Asysmentry_SD

        public float Asysmentry_RSD
        {
            get
            {
                StdComponetList stdComponetList = (StdComponetList)Get_ParentObject("StdComponetList");
                Calculations calculations = (Calculations)Get_ParentObject("Calculations");
                if (calculations != null)
                {
                    return peakList[stdComponetList.displayedChannel].asysmentry_RSD;
                }
                else
                {
                    return 0;
                }// if (calculations != null )
            }// get
        }// Asysmentry_RSD

        /// <summary>
        /// Shown without decimals; its averaged, SD and RSD forms keep the default one decimal.
        /// </summary>
        public float PlateNumbers
        {
            get
            {
                StdComponetList stdComponetList = (StdComponetList)Get_ParentObject("StdComponetList");
                Calculations calculations = (Calculations)Get_ParentObject("Calculations");
                if (calculations != null)
                {
                    return peakList[stdComponetList.displayedChannel].plateNumbers;
                }
                else
                {
                    return 0;
                }// if (calculations != null )
            }// get
        }// PlateNumbers
        public float PlateNumbers_Averaged
        {
            get
            {
                StdComponetList stdComponetList = (StdComponetList)Get_ParentObject("StdComponetList");
                Calculations calculations = (Calculations)Get_ParentObject("Calculations");
                if (calculations != null)
                {
                    return peakList[stdComponetList.displayedChannel].plateNumbers_Averaged;
                }
                else
                {
                    return 0;
                }// if (calculations != null )
            }// get
        }// PlateNumbers_Averaged
        public float PlateNumbers_SD
        {
            get
            {
                StdComponetList stdComponetList = (StdComponetList)Get_ParentObject("StdComponetList");
                Calculations calculations = (Calculations)Get_ParentObject("Calculations");
                if (calculations != null)
                {
                    return peakList[stdComponetList.displayedChannel].plateNumbers_SD;
                }
                else
                {
                    return 0;
                }// if (calculations != null )
            }// get
        }// PlateNumbers_SD
        public float PlateNumbers_RSD
        {
            get
            {
                StdComponetList stdComponetList = (StdComponetList)Get_ParentObject("StdComponetList");
                Calculations calculations = (Calculations)Get_ParentObject("Calculations");
                if (calculations != null)
                {
                    return peakList[stdComponetList.displayedChannel].plateNumbers_RSD;
                }
                else
                {
                    return 0;
                }// if (calculations != null )
            }// get
        }// PlateNumbers_RSD
        /// <summary>
        /// Formatted with three decimals, while its averaged, SD and RSD forms keep one.
        /// </summary>
        public float Resolution
        {
            get
            {
                StdComponetList stdComponetList = (StdComponetList)Get_ParentObject("StdComponetList");
                Calculations calculations = (Calculations)Get_ParentObject("Calculations");
                if (calculations != null)
                {
                    return peakList[stdComponetList.displayedChannel].resolution;
                }
                else
                {
                    return 0;
                }// if (calculations != null )
            }// get
        }// Resolution

        public float Resolution_Averaged
        {
            get
            {
                StdComponetList stdComponetList = (StdComponetList)Get_ParentObject("StdComponetList");
                Calculations calculations = (Calculations)Get_ParentObject("Calculations");
                if (calculations != null)
                {
                    return peakList[stdComponetList.displayedChannel].resolution_Averaged;
                }
                else
                {
                    return 0;
                }// if (calculations != null )
            }// get
        }// Resolution_Averaged
        public float Resolution_SD
        {
            get
            {
                StdComponetList stdComponetList = (StdComponetList)Get_ParentObject("StdComponetList");
                Calculations calculations = (Calculations)Get_ParentObject("Calculations");
                if (calculations != null)
                {
                    return peakList[stdComponetList.displayedChannel].resolution_SD;
                }
                else
                {
                    return 0;
                }// if (calculations != null )
            }// get
        }// Resolution_SD
        public float Resolution_RSD
        {
            get
            {
                StdComponetList stdComponetList = (StdComponetList)Get_ParentObject("StdComponetList");
                Calculations calculations = (Calculations)Get_ParentObject("Calculations");
                if (calculations != null)
                {
                    return peakList[stdComponetList.displayedChannel].resolution_RSD;
                }
                else
                {
                    return 0;
                }// if (calculations != null )
            }// get
        }// Resolution_RSD
        /// <summary>
        /// Also formatted with three decimals, with one decimal for its averaged, SD and RSD forms.
        /// </summary>
        public float CapacityFactor
        {
            get
            {
                StdComponetList stdComponetList = (StdComponetList)Get_ParentObject("StdComponetList");
                Calculations calculations = (Calculations)Get_ParentObject("Calculations");
                if (calculations != null)
                {
                    return peakList[stdComponetList.displayedChannel].capacityFactor;
                }
                else
                {
                    return 0;
                }// if (calculations != null )
            }// get
        }// CapacityFactor

        public float CapacityFactor_Averaged
        {
            get
            {
                StdComponetList stdComponetList = (StdComponetList)Get_ParentObject("StdComponetList");
                Calculations calculations = (Calculations)Get_ParentObject("Calculations");
                if (calculations != null)
                {
                    return peakList[stdComponetList.displayedChannel].capacityFactor_Averaged;
                }
                else
                {
                    return 0;
                }// if (calculations != null )
            }// get
        }// CapacityFactor_Averaged
        public float CapacityFactor_SD
        {
            get
            {
                StdComponetList stdComponetList = (StdComponetList)Get_ParentObject("StdComponetList");
                Calculations calculations = (Calculations)Get_ParentObject("Calculations");
                if (calculations != null)
                {
                    return peakList[stdComponetList.displayedChannel].capacityFactor_SD;
                }
                else
                {
                    return 0;
                }// if (calculations != null )
            }// get
        }// CapacityFactor_SD
        public float CapacityFactor_RSD
        {
            get
            {
                StdComponetList stdComponetList = (StdComponetList)Get_ParentObject("StdComponetList");
                Calculations calculations = (Calculations)Get_ParentObject("Calculations");
                if (calculations != null)
                {
                    return peakList[stdComponetList.displayedChannel].capacityFactor_RSD;
                }
                else
                {
                    return 0;
                }// if (calculations != null )
            }// get
        }// CapacityFactor_RSD
        /// <summary>
        /// Formatted with two decimals, while its averaged, SD and RSD forms keep one.
        /// </summary>
        public float SignalToNoiseRatio
        {
            get
            {
                StdComponetList stdComponetList = (StdComponetList)Get_ParentObject("StdComponetList");
                Calculations calculations = (Calculations)Get_ParentObject("Calculations");
                if (calculations != null)
                {
                    return peakList[stdComponetList.displayedChannel].signalToNoiseRatio;
                }
                else
                {
                    return 0;
                }// if (calculations != null )
            }// get
        }// SignalToNoiseRatio

        public float SignalToNoiseRatio_Averaged
        {
            get
            {
                StdComponetList stdComponetList = (StdComponetList)Get_ParentObject("StdComponetList");
                Calculations calculations = (Calculations)Get_ParentObject("Calculations");
                if (calculations != null)
                {
                    return peakList[stdComponetList.displayedChannel].signalToNoiseRatio_Averaged;
                }
                else
                {
                    return 0;
                }// if (calculations != null )
            }// get
        }// SignalToNoiseRatio_Averaged
        public float SignalToNoiseRatio_SD
        {
            get
            {
                StdComponetList stdComponetList = (StdComponetList)Get_ParentObject("StdComponetList");
                Calculations calculations = (Calculations)Get_ParentObject("Calculations");
                if (calculations != null)
                {
                    return peakList[stdComponetList.displayedChannel].signalToNoiseRatio_SD;
                }
                else
                {
                    return 0;
                }// if (calculations != null )
            }// get
        }// SignalToNoiseRatio_SD
        public float SignalToNoiseRatio_RSD
        {
            get
            {
                StdComponetList stdComponetList = (StdComponetList)Get_ParentObject("StdComponetList");
                Calculations calculations = (Calculations)Get_ParentObject("Calculations");
                if (calculations != null)
                {
                    return peakList[stdComponetList.displayedChannel].signalToNoiseRatio_RSD;
                }
                else
                {
                    return 0;
                }// if (calculations != null )
            }// get
        }// SignalToNoiseRatio_RSD
        /// <summary>
        /// Outside Calculations the value lives in the first standard level, or is 0 when there are
        /// none. Under Calculations it is read from the component at the same index in the
        /// Standards list, which needs a Sequence ancestor.
        /// </summary>
        public float GPC_aCnst
        {
            get
            {
                Calculations calculations = (Calculations)Get_ParentObject("Calculations");
                if ( calculations == null )
                {
                    // From Standards
                    if ( stdLevelList.Count > 0 )
                    {
                        return stdLevelList[0].GPC_aCnst; 
                    }// if ( stdLevelList.Count > 0 )
                    return 0;
                }// if (calculations == null) 
                else
                {
                    // From Sample
                    Sequence sequence = (Sequence)Get_ParentObject("Sequence");
                    return sequence.standards.stdComponetList[IndexInList].GPC_aCnst; 
                }// if (calculations == null) 
            }// get
            // Writes only outside Calculations and only when at least one level exists. After a
            // real change it marks the record changed and asks Standards to rebuild the GPC
            // standard curve, which needs a Sequence ancestor. Under Calculations, or with no
            // levels, the value is dropped.
            set
            {
                Calculations calculations = (Calculations)Get_ParentObject("Calculations");
                if (calculations == null)
                {
                    // From Standards
                    if (stdLevelList.Count > 0)
                    {
                        if (stdLevelList[0].GPC_aCnst == value)
                            return;
                        stdLevelList[0].GPC_aCnst = value;
                        OnRecordChanged();
                        MemberModified = true;
                        Sequence sequence = (Sequence)Get_ParentObject("Sequence");
                        // From Standards
                        sequence.standards.UpdateStandardCurve_GPC();
                    }// if ( stdLevelList.Count > 0 )
                }// if (calculations == null) 
            }// set
        }// GPC_aCnst

        /// <summary>
        /// Same layout as GPC_aCnst, for the K constant stored in the first level.
        /// </summary>
        public float GPC_KCnst
        {
            get
            {
                Calculations calculations = (Calculations)Get_ParentObject("Calculations");
                if (calculations == null)
                {
                    // From Standards
                    if (stdLevelList.Count > 0)
                    {
                        return stdLevelList[0].GPC_KCnst;
                    }// if ( stdLevelList.Count > 0 )
                    return 0;
                }// if (calculations == null) 
                else
                {
                    // From Sample
                    Sequence sequence = (Sequence)Get_ParentObject("Sequence");
                    return sequence.standards.stdComponetList[IndexInList].GPC_KCnst;
                }// if (calculations == null) 
            }// get
            // A real change in the first level triggers UpdateStandardCurve_GPC, just as for
            // aCnst.
            set
            {
                Calculations calculations = (Calculations)Get_ParentObject("Calculations");
                if (calculations == null)
                {
                    // From Standards
                    if (stdLevelList.Count > 0)
                    {
                        if (stdLevelList[0].GPC_KCnst == value)
                            return;
                        stdLevelList[0].GPC_KCnst = value;
                        OnRecordChanged();
                        MemberModified = true;
                        Sequence sequence = (Sequence)Get_ParentObject("Sequence");
                        // From Standards
                        sequence.standards.UpdateStandardCurve_GPC();
                    }// if ( stdLevelList.Count > 0 )
                }// if (calculations == null) 
            }// set
        }// GPC_KCnst

        /// <summary>
        /// The value is the first level's concentration, so editing it here or through the level
        /// changes the same number.
        /// </summary>
        public float GPC_Mp
        {
            get
            {
                Calculations calculations = (Calculations)Get_ParentObject("Calculations");
                if (calculations == null)
                {
                    // From Standards
                    if (stdLevelList.Count > 0)
                    {
                        return stdLevelList[0].Conc;
                    }// if ( stdLevelList.Count > 0 )
                    return 0;
                }// if (calculations == null) 
                else
                {
                    // From Sample
                    Sequence sequence = (Sequence)Get_ParentObject("Sequence");
                    return sequence.standards.stdComponetList[IndexInList].GPC_Mp;
                }// if (calculations == null) 
            }// get
            // Writes only outside Calculations and with at least one level. After a change, the
            // Sequence updates for the new order only when CheckIfConcentrationOrdered_GPC returns
            // true; otherwise only the change flags are set.
            set
            {
                Calculations calculations = (Calculations)Get_ParentObject("Calculations");
                if (calculations == null)
                {
                    // From Standards
                    if (stdLevelList.Count > 0)
                    {
                        if (stdLevelList[0].Conc == value)
                            return;
                        stdLevelList[0].Conc = value;
                        OnRecordChanged();
                        MemberModified = true;
                        Sequence sequence = (Sequence)Get_ParentObject("Sequence");
                        // From Standards
                        if ( sequence.standards.CheckIfConcentrationOrdered_GPC() == true )
                        {
                            sequence.UpdateFor_ConcentrationOrdered();
                        }// if ( sequence.standards.CheckIfConcentrationOrdered_GPC() == true )
                    }// if ( stdLevelList.Count > 0 )
                }// if (calculations == null) 
            }// set
        }// GPC_Mp

        /// <summary>
        /// Formats a property named by its string with a fresh NumberFormatInfo that uses "." as
        /// decimal separator and "," as group separator. It gives one decimal unless the branch
        /// sets another count: Area 12345.678 gives "12,345.7", and PlateNumbers 2500.4 gives
        /// "2,500". Unknown names give an empty string.
        /// </summary>
        public string GetDisplayedPeakPropertyString_Without_displayedPeakProperty(string propertyName)
        {
            System.Globalization.NumberFormatInfo numberFormatInfo = new System.Globalization.NumberFormatInfo();
            numberFormatInfo.NumberDecimalDigits = 1;
            numberFormatInfo.NumberGroupSeparator = ",";
            string peakPropertyString = "";
            if (propertyName == "IndexInList_1_Based")
            {
                // The index uses ownerList, so it is the position in the owning list plus one.
                peakPropertyString = IndexInList_1_Based.ToString();
            }
            else if (propertyName == "Name")
            {
                peakPropertyString = Name;
            }
            else if (propertyName == "Time")
            {
                // Time uses two decimals and TimeSearchWindow none, so a window of 3 shows as "3".
                numberFormatInfo.NumberDecimalDigits = 2;
                peakPropertyString = Time.ToString("N", numberFormatInfo);
            }
            else if (propertyName == "TimeSearchWindow")
            {
                numberFormatInfo.NumberDecimalDigits = 0;
                peakPropertyString = TimeSearchWindow.ToString("N", numberFormatInfo);
            }
            else if (propertyName == "IsInternal")
            {
                // Boolean settings are written as the fixed words "TRUE" and "NOT", not as
                // localized phrases.
                if (IsInternal == true)
                {
                    peakPropertyString = "TRUE";
                }
                else
                {
                    peakPropertyString = "NOT";
                }
            }
            else if (propertyName == "AssayUnit")
            {
                peakPropertyString = AssayUnit;
            }
            else if (propertyName == "LotCode")
            {
                peakPropertyString = LotCode;
            }
            else if (propertyName == "RegressionFunction")
            {
                // Text values such as the regression function, baseline type and lot code come
                // through unchanged from their properties.
                peakPropertyString = RegressionFunction;
            }
            else if (propertyName == "BaseLineType")
            {
                peakPropertyString = BaseLineType;
            }
            else if (propertyName == "FixedTimeRange")
            {
                if (FixedTimeRange == true)
                {
                    peakPropertyString = "TRUE";
                }
                else
                {
                    peakPropertyString = "NOT";
                }
            }
            else if (propertyName == "TimeBegin_BalseLine")
            {
                // Baseline times already arrive as text: either a two-decimal number in the
                // current culture or the localized not-used phrase.
                peakPropertyString = TimeBegin_BalseLine;
            }
            else if (propertyName == "TimeEnd_BalseLine")
            {
                peakPropertyString = TimeEnd_BalseLine;
            }
            else if (propertyName == "StandardLevels")
            {
                peakPropertyString = StandardLevels;
            }
            else if (propertyName == "Area")
            {
                peakPropertyString = Area.ToString("N", numberFormatInfo);
            }
            else if (propertyName == "Assay_ByArea")
            {
                // The single-run by-area assay gets five decimals. Assay_ByHeight keeps the
                // default one, and the averaged assays get two.
                numberFormatInfo.NumberDecimalDigits = 5;
                peakPropertyString = Assay_ByArea.ToString("N", numberFormatInfo);
            }
            else if (propertyName == "PercentArea")
            {
                peakPropertyString = PercentArea.ToString("N", numberFormatInfo);
            }
            else if (propertyName == "Height")
            {
                peakPropertyString = Height.ToString("N", numberFormatInfo);
            }
            else if (propertyName == "Assay_ByHeight")
            {
                peakPropertyString = Assay_ByHeight.ToString("N", numberFormatInfo);
            }
            else if (propertyName == "PercentHeight")
            {
                peakPropertyString = PercentHeight.ToString("N", numberFormatInfo);
            }
            else if (propertyName == "TweentyHeightWidth")
            {
                peakPropertyString = TweentyHeightWidth.ToString("N", numberFormatInfo);
            }
            else if (propertyName == "TenthHeightWidth")
            {
                peakPropertyString = TenthHeightWidth.ToString("N", numberFormatInfo);
            }
            else if (propertyName == "HalfHeightWidth")
            {
                peakPropertyString = HalfHeightWidth.ToString("N", numberFormatInfo);
            }
            else if (propertyName == "Asysmentry")
            {
                numberFormatInfo.NumberDecimalDigits = 3;
                peakPropertyString = Asysmentry.ToString("N", numberFormatInfo);
            }
            else if (propertyName == "PlateNumbers")
            {
                numberFormatInfo.NumberDecimalDigits = 0;
                peakPropertyString = PlateNumbers.ToString("N", numberFormatInfo);
            }
            else if (propertyName == "Resolution")
            {
                numberFormatInfo.NumberDecimalDigits = 3;
                peakPropertyString = Resolution.ToString("N", numberFormatInfo);
            }
            else if (propertyName == "CapacityFactor")
            {
                numberFormatInfo.NumberDecimalDigits = 3;
                peakPropertyString = CapacityFactor.ToString("N", numberFormatInfo);
            }
            else if (propertyName == "SignalToNoiseRatio")
            {
                numberFormatInfo.NumberDecimalDigits = 2;
                peakPropertyString = SignalToNoiseRatio.ToString("N", numberFormatInfo);
            }
            else if (propertyName == "Time_Averaged")
            {
                numberFormatInfo.NumberDecimalDigits = 2;
                peakPropertyString = Time_Averaged.ToString("N", numberFormatInfo);
            }
            else if (propertyName == "Time_SD")
            {
                peakPropertyString = Time_SD.ToString("N", numberFormatInfo);
            }
            else if (propertyName == "Time_RSD")
            {
                peakPropertyString = Time_RSD.ToString("N", numberFormatInfo);
            }
            else if (propertyName == "Area_Averaged")
            {
                peakPropertyString = Area_Averaged.ToString("N", numberFormatInfo);
            }
            else if (propertyName == "Area_SD")
            {
                peakPropertyString = Area_SD.ToString("N", numberFormatInfo);
            }
            else if (propertyName == "Area_RSD")
            {
                peakPropertyString = Area_RSD.ToString("N", numberFormatInfo);
            }
            else if (propertyName == "Assay_ByArea_Averaged")
            {
                // Averaged assays use two decimals, but their SD and RSD entries fall back to the
                // default one.
                numberFormatInfo.NumberDecimalDigits = 2;
                peakPropertyString = Assay_ByArea_Averaged.ToString("N", numberFormatInfo);
            }
            else if (propertyName == "Assay_ByArea_SD")
            {
                peakPropertyString = Assay_ByArea_SD.ToString("N", numberFormatInfo);
            }
            else if (propertyName == "Assay_ByArea_RSD")
            {
                peakPropertyString = Assay_ByArea_RSD.ToString("N", numberFormatInfo);
            }
            else if (propertyName == "Height_Averaged")
            {
                peakPropertyString = Height_Averaged.ToString("N", numberFormatInfo);
            }
            else if (propertyName == "Height_SD")
            {
                peakPropertyString = Height_SD.ToString("N", numberFormatInfo);
            }
            else if (propertyName == "Height_RSD")
            {
                peakPropertyString = Height_RSD.ToString("N", numberFormatInfo);
            }
            else if (propertyName == "PercentArea_Averaged")
            {
                peakPropertyString = PercentArea_Averaged.ToString("N", numberFormatInfo);
            }
            else if (propertyName == "PercentArea_SD")
            {
                peakPropertyString = PercentArea_SD.ToString("N", numberFormatInfo);
            }
            else if (propertyName == "PercentArea_RSD")
            {
                peakPropertyString = PercentArea_RSD.ToString("N", numberFormatInfo);
            }
            else if (propertyName == "PercentHeight_Averaged")
            {
                peakPropertyString = PercentHeight_Averaged.ToString("N", numberFormatInfo);
            }
            else if (propertyName == "PercentHeight_SD")
            {
                peakPropertyString = PercentHeight_SD.ToString("N", numberFormatInfo);
            }
            else if (propertyName == "PercentHeight_RSD")
            {
                peakPropertyString = PercentHeight_RSD.ToString("N", numberFormatInfo);
            }
            else if (propertyName == "Assay_ByHeight_Averaged")
            {
                numberFormatInfo.NumberDecimalDigits = 2;
                peakPropertyString = Assay_ByHeight_Averaged.ToString("N", numberFormatInfo);
            }
            else if (propertyName == "Assay_ByHeight_SD")
            {
                peakPropertyString = Assay_ByHeight_SD.ToString("N", numberFormatInfo);
            }
            else if (propertyName == "Assay_ByHeight_RSD")
            {
                peakPropertyString = Assay_ByHeight_RSD.ToString("N", numberFormatInfo);
            }
            else if (propertyName == "TweentyHeightWidth_Averaged")
            {
                peakPropertyString = TweentyHeightWidth_Averaged.ToString("N", numberFormatInfo);
            }
            else if (propertyName == "TweentyHeightWidth_SD")
            {
                peakPropertyString = TweentyHeightWidth_SD.ToString("N", numberFormatInfo);
            }
            else if (propertyName == "TweentyHeightWidth_RSD")
            {
                peakPropertyString = TweentyHeightWidth_RSD.ToString("N", numberFormatInfo);
            }
            else if (propertyName == "TenthHeightWidth_Averaged")
            {
                peakPropertyString = TenthHeightWidth_Averaged.ToString("N", numberFormatInfo);
            }
            else if (propertyName == "TenthHeightWidth_SD")
            {
                peakPropertyString = TenthHeightWidth_SD.ToString("N", numberFormatInfo);
            }
            else if (propertyName == "TenthHeightWidth_RSD")
            {
                peakPropertyString = TenthHeightWidth_RSD.ToString("N", numberFormatInfo);
            }
            else if (propertyName == "HalfHeightWidth_Averaged")
            {
                peakPropertyString = HalfHeightWidth_Averaged.ToString("N", numberFormatInfo);
            }
            else if (propertyName == "HalfHeightWidth_SD")
            {
                peakPropertyString = HalfHeightWidth_SD.ToString("N", numberFormatInfo);
            }
            else if (propertyName == "HalfHeightWidth_RSD")
            {
                peakPropertyString = HalfHeightWidth_RSD.ToString("N", numberFormatInfo);
            }
            else if (propertyName == "Asysmentry_Averaged")
            {
                peakPropertyString = Asysmentry_Averaged.ToString("N", numberFormatInfo);
            }
            else if (propertyName == "Asysmentry_SD")
            {
                peakPropertyString = Asysmentry_SD.ToString("N", numberFormatInfo);
            }
            else if (propertyName == "Asysmentry_RSD")
            {
                peakPropertyString = Asysmentry_RSD.ToString("N", numberFormatInfo);
            }
            else if (propertyName == "PlateNumbers_Averaged")
            {
                peakPropertyString = PlateNumbers_Averaged.ToString("N", numberFormatInfo);
            }
            else if (propertyName == "PlateNumbers_SD")
            {
                peakPropertyString = PlateNumbers_SD.ToString("N", numberFormatInfo);
            }
            else if (propertyName == "PlateNumbers_RSD")
            {
                peakPropertyString = PlateNumbers_RSD.ToString("N", numberFormatInfo);
            }
            else if (propertyName == "Resolution_Averaged")
            {
                peakPropertyString = Resolution_Averaged.ToString("N", numberFormatInfo);
            }
            else if (propertyName == "Resolution_SD")
            {
                peakPropertyString = Resolution_SD.ToString("N", numberFormatInfo);
            }
            else if (propertyName == "Resolution_RSD")
            {
                peakPropertyString = Resolution_RSD.ToString("N", numberFormatInfo);
            }
            else if (propertyName == "CapacityFactor_Averaged")
            {
                peakPropertyString = CapacityFactor_Averaged.ToString("N", numberFormatInfo);
            }
            else if (propertyName == "CapacityFactor_SD")
            {
                peakPropertyString = CapacityFactor_SD.ToString("N", numberFormatInfo);
            }
            else if (propertyName == "CapacityFactor_RSD")
            {
                peakPropertyString = CapacityFactor_RSD.ToString("N", numberFormatInfo);
            }
            else if (propertyName == "SignalToNoiseRatio_Averaged")
            {
                peakPropertyString = SignalToNoiseRatio_Averaged.ToString("N", numberFormatInfo);
            }
            else if (propertyName == "SignalToNoiseRatio_SD")
            {
                peakPropertyString = SignalToNoiseRatio_SD.ToString("N", numberFormatInfo);
            }
            else if (propertyName == "SignalToNoiseRatio_RSD")
            {
                peakPropertyString = SignalToNoiseRatio_RSD.ToString("N", numberFormatInfo);
            }
            else if (propertyName == "GPC_Mp")
            {
                // GPC Mp is shown without decimals, aCnst with the default one and KCnst with two.
                numberFormatInfo.NumberDecimalDigits = 0;
                peakPropertyString = GPC_Mp.ToString("N", numberFormatInfo);
            }
            else if (propertyName == "GPC_aCnst")
            {
                peakPropertyString = GPC_aCnst.ToString("N", numberFormatInfo);
            }
            else if (propertyName == "GPC_KCnst")
            {
                numberFormatInfo.NumberDecimalDigits = 2;
                peakPropertyString = GPC_KCnst.ToString("N", numberFormatInfo);
            }
            return peakPropertyString;
        }// GetDisplayedPeakPropertyString_Without_displayedPeakProperty

        /// <summary>
        /// Builds the lines of text describing one component's calibration: an optional block for a
        /// given sample's peak, then the curve settings, linear coefficients when the regression is
        /// linear, the count of standard points and each point. It needs Sequence, Standards and
        /// MainForm ancestors.
        /// </summary>
        public STRINGList GetCaliData(CaliCurve.DetectorData.enum_Update_caliCurveData_ByArea_ByHeight byArea_ByHeight, Sample sample, int usedDataChannel)
        {
            Sequence sequence = (Sequence)Get_ParentObject("Sequence");
            Standards standards_Shared_by_USS = (Standards)Get_ParentObject("Standards");
            MainForm mainForm = (MainForm)Get_ParentObject("MainForm");
            // The first internal standard of the Sequence decides the labels. With one, responses
            // are shown as ratios to the internal standard; without one, as raw area or height.
            StdComponet stdComponet_Internal = sequence.standards.GetFirstInternalStdComponet();
            STRINGList stringList_Info = new STRINGList(null);


            // Returns a single message when either readiness flag is false, so no curve data is
            // read from incomplete averages.
            if (allReferred_peak_Averaged_AveragedReady == false || allReferred_peak_Averaged_AveragedReady_firstInternalStdComponet_Sequence == false)
            {
                stringList_Info.Add(new STRING(stringList_Info, mainForm.phraseList["Insufficient Raw Data to construct specified Standard levels"]));
                return stringList_Info;
            }// if (allReferred_peak_Averaged_AveragedReady == false || allReferred_peak_Averaged_AveragedReady_firstInternalStdComponet_Sequence == false)

            // We need to have at least one non-zero level
            if (standards_Shared_by_USS.CheckIfConcentrationOrdered(this) == false)
            {
                // Stops with one message when the Standards report that this component's levels do
                // not pass the concentration-order check.
                stringList_Info.Add(new STRING(stringList_Info, mainForm.phraseList["At least One Standard Level(s) have to be used"]));
                return stringList_Info;
            }// if ( standards_Shared_by_USS.CheckIfConcentrationOrdered(this) == false) 

            if (sample != null)
            {
                // The sample block starts with the sample's name followed by a marker line.
                stringList_Info.Add(new STRING(stringList_Info, mainForm.phraseList["Sample"] + mainForm.phraseList["Name"] + ": " + sample.Name));
                stringList_Info.Add(new STRING(stringList_Info, "===>>>"));
                // Reloads the sample's calculations before its peak is read and releases the large
                // arrays after the text is built; both calls must stay around the peak access.
                sample.calculations.CheckToDeSerializeFromIdle(sequence.Name);
                // Picks the sample's component at this object's index and the peak at
                // usedDataChannel, so the sample's component list must be aligned with this one.
                Peak peakUnkown = sample.calculations.stdComponetList[IndexInList].peakList[usedDataChannel];
                // A value other than ByArea or ByHeight writes no sample lines beyond the name.
                // The later branches treat anything other than ByArea as by-height.
                if (byArea_ByHeight == CaliCurve.DetectorData.enum_Update_caliCurveData_ByArea_ByHeight.ByArea)
                {
                    if (stdComponet_Internal == null)
                    {
                        stringList_Info.Add(new STRING(stringList_Info, mainForm.phraseList["Area"] + "= " + Convert.ToString(peakUnkown.metaData_AsUnkown_ByArea)));
                    }
                    else
                    {
                        stringList_Info.Add(new STRING(stringList_Info, mainForm.phraseList["AreaRatio(to Internal)"] + "= " + Convert.ToString(peakUnkown.metaData_AsUnkown_ByArea)));
                    }// if (stdComponet_Internal == null )
                    stringList_Info.Add(new STRING(stringList_Info, mainForm.phraseList["Assay"] + "= " + peakUnkown.Assay_ByArea.ToString()));
                    // Reports whether the sample's assay fell outside the calibrated range, using
                    // the True or False phrase.
                    if (peakUnkown.ExtraPolated_ByArea == true)
                    {
                        stringList_Info.Add(new STRING(stringList_Info, mainForm.phraseList["ExtraPolated"] + "= " + mainForm.phraseList["True"]));
                    }
                    else
                    {
                        stringList_Info.Add(new STRING(stringList_Info, mainForm.phraseList["ExtraPolated"] + "= " + mainForm.phraseList["False"]));
                    }// if (peakUnkown.ExtraPolated_ByArea== true)
                }
                else if (byArea_ByHeight == CaliCurve.DetectorData.enum_Update_caliCurveData_ByArea_ByHeight.ByHeight)
                {
                    if (stdComponet_Internal == null)
                    {
                        stringList_Info.Add(new STRING(stringList_Info, mainForm.phraseList["Height"] + "= " + Convert.ToString(peakUnkown.metaData_AsUnkown_ByHeight)));
                    }
                    else
                    {
                        stringList_Info.Add(new STRING(stringList_Info, mainForm.phraseList["HeightRatio(to Internal)"] + "= " + Convert.ToString(peakUnkown.metaData_AsUnkown_ByHeight)));
                    }// if (stdComponet_Internal == null )
                    stringList_Info.Add(new STRING(stringList_Info, mainForm.phraseList["Assay"] + "= " + peakUnkown.Assay_ByHeight.ToString()));
                    if (peakUnkown.ExtraPolated_ByHeight == true)
                    {
                        stringList_Info.Add(new STRING(stringList_Info, mainForm.phraseList["ExtraPolated"] + "= " + mainForm.phraseList["True"]));
                    }
                    else
                    {
                        stringList_Info.Add(new STRING(stringList_Info, mainForm.phraseList["ExtraPolated"] + "= " + mainForm.phraseList["False"]));
                    }// if (peakUnkown.ExtraPolated_ByHeight== true)
                }// if (byArea_ByHeight == CaliCurve.DetectorData.enum_Update_caliCurveData_ByArea_ByHeight.ByArea)
                sample.calculations.CheckToReleaseLargeArrayForIdle();
            }// if ( sample != null ) 
            // Whether by area or by height, the detector points come from the Standards'
            // calibration curve at the same index.
            CaliCurve.DetectorPointList D_P_L_idle;
            if (byArea_ByHeight == CaliCurve.DetectorData.enum_Update_caliCurveData_ByArea_ByHeight.ByArea)
            {
                D_P_L_idle = standards_Shared_by_USS.caliCurveList_ByArea[IndexInList].detectorPointList;
            }
            else
            {
                D_P_L_idle = standards_Shared_by_USS.caliCurveList_ByHeight[IndexInList].detectorPointList;
            }// if (byArea_ByHeight == CaliCurve.DetectorData.enum_Update_caliCurveData_ByArea_ByHeight.ByArea)

            if (sample != null)
            {
                // A blank line separates the sample block from the calibration block only when a
                // sample was given.
                stringList_Info.Add(new STRING(stringList_Info, ""));
            }// if (sample != null)
            if (byArea_ByHeight == CaliCurve.DetectorData.enum_Update_caliCurveData_ByArea_ByHeight.ByArea)
            {
                stringList_Info.Add(new STRING(stringList_Info, mainForm.phraseList["Calibration Data"] + ": " + Name + "," + mainForm.phraseList["By Area"]));
            }
            else
            {
                stringList_Info.Add(new STRING(stringList_Info, mainForm.phraseList["Calibration Data"] + ": " + Name + "," + mainForm.phraseList["By Height"]));
            }// if (byArea_ByHeight == CaliCurve.DetectorData.enum_Update_caliCurveData_ByArea_ByHeight.ByArea)
            stringList_Info.Add(new STRING(stringList_Info, "===>>>"));
            // The forced-to-zero setting is reported as a localized True or False phrase.
            if (regressionMethod.ForcedToZero == true)
            {
                stringList_Info.Add(new STRING(stringList_Info, mainForm.phraseList["Forced to zero"] + "= " + mainForm.phraseList["True"]));
            }
            else
            {
                stringList_Info.Add(new STRING(stringList_Info, mainForm.phraseList["Forced to zero"] + "= " + mainForm.phraseList["False"]));
            }// if (regressionMethod.ForcedToZero == true)
            stringList_Info.Add(new STRING(stringList_Info, mainForm.phraseList["Regression Function"] + ": " + regressionMethod.RegressionFunction));

            // Only a linear regression shows covariance, coefficient, slope and intercept. The
            // slope is solution 1 and the intercept solution 0 of the calibration matrix's Gauss
            // solution array.
            if (regressionMethod.regressionFunction == RegressionMethod.enum_RegressionFunction.Linear)
            {
                if (byArea_ByHeight == CaliCurve.DetectorData.enum_Update_caliCurveData_ByArea_ByHeight.ByArea)
                {
                    stringList_Info.Add(new STRING(stringList_Info, mainForm.phraseList["CoVariance"] + ": " + Convert.ToString(regressionMethod.coVariance_X_Y_ByArea)));
                    stringList_Info.Add(new STRING(stringList_Info, mainForm.phraseList["Regression Coefficient"] + ": " + Convert.ToString(regressionMethod.regCo_ByArea)));
                    float slope = MBRObj.ConvertObjToFloat(regressionMethod.matrix_Cali_ByArea.gaussSolutionsAr[1]);
                    stringList_Info.Add(new STRING(stringList_Info, mainForm.phraseList["Slope"] + ": " + Convert.ToString(slope)));
                    float interception = MBRObj.ConvertObjToFloat(regressionMethod.matrix_Cali_ByArea.gaussSolutionsAr[0]);
                    stringList_Info.Add(new STRING(stringList_Info, mainForm.phraseList["Interception"] + ": " + Convert.ToString(interception)));
                }
                else
                {
                    stringList_Info.Add(new STRING(stringList_Info, mainForm.phraseList["CoVariance"] + ": " + Convert.ToString(regressionMethod.coVariance_X_Y_ByHeight)));
                    stringList_Info.Add(new STRING(stringList_Info, mainForm.phraseList["Regression Coefficient"] + ": " + Convert.ToString(regressionMethod.regCo_ByHeight)));
                    float slope = MBRObj.ConvertObjToFloat(regressionMethod.matrix_Cali_ByHeight.gaussSolutionsAr[1]);
                    stringList_Info.Add(new STRING(stringList_Info, mainForm.phraseList["Slope"] + ": " + Convert.ToString(slope)));
                    float interception = MBRObj.ConvertObjToFloat(regressionMethod.matrix_Cali_ByHeight.gaussSolutionsAr[0]);
                    stringList_Info.Add(new STRING(stringList_Info, mainForm.phraseList["Interception"] + ": " + Convert.ToString(interception)));
                }// if (byArea_ByHeight == CaliCurve.DetectorData.enum_Update_caliCurveData_ByArea_ByHeight.ByArea)
            }// if (regressionMethod.regressionFunction == RegressionMethod.enum_RegressionFunction.Linear)

            // Counts only detector points marked ForStdPoints and skips other curve points. Five
            // points of which four are standard points give a count of 4.
            int stdLevel_NonZero_Count = 0;
            for (int k = 0; k < D_P_L_idle.Count; k++)
            {
                CaliCurve.DetectorPoint detectorPoint_Std = D_P_L_idle[k];
                if (detectorPoint_Std.caliIconUsage == CaliCurve.DisplayedCurve.enum_CaliIconUsage.ForStdPoints)
                {
                    stdLevel_NonZero_Count++;
                }// if (detectorPoint_Std.caliIconUsage == CaliCurve.DisplayedCurve.enum_CaliIconUsage.ForStdPoints)
            }// for (int k=0; k<D_P_L_idle.Count; k++)
            stringList_Info.Add(new STRING(stringList_Info, mainForm.phraseList["Standard levels"] + ": " + stdLevel_NonZero_Count));
            // The header labels each pair as concentration with area, height, or their ratio to
            // the internal standard.
            if (stdComponet_Internal == null)
            {
                if (byArea_ByHeight == CaliCurve.DetectorData.enum_Update_caliCurveData_ByArea_ByHeight.ByArea)
                {
                    stringList_Info.Add(new STRING(stringList_Info, "(" + mainForm.phraseList["Concentration"] + ", " + mainForm.phraseList["Area"] + ")"));
                }
                else
                {
                    stringList_Info.Add(new STRING(stringList_Info, "(" + mainForm.phraseList["Concentration"] + ", " + mainForm.phraseList["Height"] + ")"));
                }// if (byArea_ByHeight == CaliCurve.DetectorData.enum_Update_caliCurveData_ByArea_ByHeight.ByArea)
            }
            else
            {
                if (byArea_ByHeight == CaliCurve.DetectorData.enum_Update_caliCurveData_ByArea_ByHeight.ByArea)
                {
                    stringList_Info.Add(new STRING(stringList_Info, "(" + mainForm.phraseList["Concentration"] + ", " + mainForm.phraseList["AreaRatio(to Internal)"] + ")"));
                }
                else
                {
                    stringList_Info.Add(new STRING(stringList_Info, "(" + mainForm.phraseList["Concentration"] + ", " + mainForm.phraseList["HeightRatio(to Internal)"] + ")"));
                }// if (byArea_ByHeight == CaliCurve.DetectorData.enum_Update_caliCurveData_ByArea_ByHeight.ByArea)
            }// if (stdComponet_Internal == null )
            for (int k = 0; k < D_P_L_idle.Count; k++)
            {
                CaliCurve.DetectorPoint detectorPoint_Std = D_P_L_idle[k];
                if (detectorPoint_Std.caliIconUsage == CaliCurve.DisplayedCurve.enum_CaliIconUsage.ForStdPoints)
                {
                    // Each standard point is printed as its detector point's Time and Response, in
                    // list order.
                    stringList_Info.Add(new STRING(stringList_Info, "(" + detectorPoint_Std.Time + ", " + detectorPoint_Std.Response + ")"));
                }// if (detectorPoint_Std.caliIconUsage == CaliCurve.DisplayedCurve.enum_CaliIconUsage.ForStdPoints)
            }// for (int k=0; k<D_P_L_idle.Count; k++)
            // Returns the collected lines; the early-exit paths return a one-line list.
            return stringList_Info;
        }// public STRINGList GetCaliData(CaliCurve.DetectorData.enum_Update_caliCurveData_ByArea_ByHeight byArea_ByHeight, Sample sample, int usedDataChannel)

        /// <summary>
        /// The name and both index properties are answered here, and both index names return the
        /// same 1-based position. Everything else is delegated to the peak at displayedChannel.
        /// </summary>
        public string GetDisplayedPeakPropertyString(DisplayedPeakProperty displayedPeakProperty, int displayedChannel)
        {
            if (displayedPeakProperty.propertyName == "Name")
            {
                return Name;
            }
            else if (displayedPeakProperty.propertyName == "IndexInList_Filtered_1_Based")
            {
                return IndexInList_1_Based.ToString();
            }
            else if (displayedPeakProperty.propertyName == "IndexInList_Filtered_FromAll_1_Based")
            {
                return IndexInList_1_Based.ToString();
            } // if (displayedPeakProperty.propertyName == "Name")
            Peak peak = peakList[displayedChannel];
            string displayedPeakString = peak.GetDisplayedPeakPropertyString(displayedPeakProperty);
            return displayedPeakString;
        }// public string GetDisplayedPeakPropertyString(DisplayedPeakProperty displayedPeakProperty, int displayedChannel)

        /// <summary>
        /// Repeats one calculation-factor edit on this component's list; the kind of edit decides
        /// which step runs. indexInList is ignored for Add and must be a valid position for every
        /// other kind.
        /// </summary>
        public void PropagateCalcFactor(CalcFactor calcFactor, Standards.enum_PropagateCalcFactor propagateCalcFactor, int indexInList)
        {
            if (propagateCalcFactor == Standards.enum_PropagateCalcFactor.Add)
            {
                // Add and Insert store a new CalcFactor constructed from the given one under this
                // list, not the given object itself.
                calcFactorList.Add(new CalcFactor(calcFactorList, calcFactor));
            }
            else if (propagateCalcFactor == Standards.enum_PropagateCalcFactor.Insert)
            {
                calcFactorList.Insert(indexInList, new CalcFactor(calcFactorList, calcFactor));
            }
            else if (propagateCalcFactor == Standards.enum_PropagateCalcFactor.Remove)
            {
                calcFactorList.RemoveAt(indexInList);
            }
            else if (propagateCalcFactor == Standards.enum_PropagateCalcFactor.Name)
            {
                // Name, apply type, factor and flag edits go through the CalcFactor properties
                // rather than its fields.
                calcFactorList[indexInList].Name = calcFactor.Name;
            }
            else if (propagateCalcFactor == Standards.enum_PropagateCalcFactor.ApplyType)
            {
                // Changing the apply type resets the factor to 1.0, so a value set under the old
                // apply type is not carried into the new one.
                calcFactorList[indexInList].ApplyType = calcFactor.ApplyType;
                calcFactorList[indexInList].Factor = 1.0f;
            }
            else if (propagateCalcFactor == Standards.enum_PropagateCalcFactor.Factor)
            {
                calcFactorList[indexInList].Factor = calcFactor.Factor;
            }
            else if (propagateCalcFactor == Standards.enum_PropagateCalcFactor.ToMultiplyOrDevide)
            {
                calcFactorList[indexInList].ToMultiplyOrDevide = calcFactor.ToMultiplyOrDevide;
            }
        }// public void PropagateCalcFactor(CalcFactor calcFactor, Standards.enum_PropagateCalcFactor propagateCalcFactor, int indexInList)

        /// <summary>
        /// Returns the first level that both points at the given sample id and uses the given data
        /// channel, or null when none matches.
        /// </summary>
        public StdLevel CheckIfReferredBy_StdLevel(int randomID_Sample, int indexInList_DetectorData)
        {
            for (int k = 0; k < stdLevelList.Count; k++)
            {
                StdLevel stdLevel = stdLevelList[k];
                if ((stdLevel.randomID_Sample == randomID_Sample) && (stdLevel.usedDataChannel == indexInList_DetectorData))
                {
                    return stdLevel;
                }// if ( stdLevel.randomID_Sample == randomID_Sample && stdLevel.usedDataChannel == indexInList_DetectorData )
            }// for (int k=0; k<stdLevelList.Count; k++)
            return null;
        }// CheckIfReferredBy_StdLevel


        /// <summary>
        /// Undoes the calculation factors on each averaged peak's unknown metadata, the inverse of
        /// the scaling in UpdateAssayCalculationOnlyFromAveragedPeakData. It divides where a factor
        /// multiplies and multiplies where it divides. With one factor of 2 marked to multiply, 10
        /// becomes 5 here, and 5 becomes 10 again there.
        /// </summary>
        public void Reverse_metaData_AsUnkown_ForAveragedPeakData()
        {
            for (int k = 0; k < peakList.Count; k++)
            {
                Peak peak_Averaged = peakList[k];
                for (int k1 = 0; k1 < calcFactorList.Count; k1++)
                {
                    // A factor of 0 marked to multiply means a float division by zero here, which
                    // yields infinity or NaN rather than an exception.
                    if (calcFactorList[k1].toMultiplyOrDevide == true)
                    {
                        peak_Averaged.metaData_AsUnkown_ByArea = peak_Averaged.metaData_AsUnkown_ByArea / calcFactorList[k1].factor;
                        peak_Averaged.metaData_AsUnkown_ByHeight = peak_Averaged.metaData_AsUnkown_ByHeight / calcFactorList[k1].factor;
                    }
                    else
                    {
                        peak_Averaged.metaData_AsUnkown_ByArea = peak_Averaged.metaData_AsUnkown_ByArea * calcFactorList[k1].factor;
                        peak_Averaged.metaData_AsUnkown_ByHeight = peak_Averaged.metaData_AsUnkown_ByHeight * calcFactorList[k1].factor;
                    }// if (calcFactorList[k1].toMultiplyOrDevide == true)
                }// for (int k1=0; k1<calcFactorList.Count; k1++)
            }// for (int k=0; k<peakList.Count; k++)
        }//Reverse_metaData_AsUnkown_ForAveragedPeakData

        /// <summary>
        /// //Update Assay Calculation without updating the Area and Height
        /// </summary>
        public void UpdateAssayCalculationOnlyFromAveragedPeakData()
        {
            // We need the Confimintaion range for the standards
            Sequence sequence = (Sequence)Get_ParentObject("Sequence");
            // From Sequence
            StdComponet stdComponetn_Shared_by_USS = sequence.standards.stdComponetList[IndexInList];
            // Scales each averaged peak's metadata by every factor in list order, then turns it
            // into assays through the regression of the component at the same index in the
            // Standards list. The scaling overwrites the stored metadata, so a second call without
            // Reverse_metaData_AsUnkown_ForAveragedPeakData in between applies the factors again.
            // A factor of 2 would then give four times the value.
            for (int k = 0; k < peakList.Count; k++)
            {
                Peak peak_Averaged = peakList[k];
                for (int k1 = 0; k1 < calcFactorList.Count; k1++)
                {
                    if (calcFactorList[k1].toMultiplyOrDevide == true)
                    {
                        peak_Averaged.metaData_AsUnkown_ByArea = peak_Averaged.metaData_AsUnkown_ByArea * calcFactorList[k1].factor;
                        peak_Averaged.metaData_AsUnkown_ByHeight = peak_Averaged.metaData_AsUnkown_ByHeight * calcFactorList[k1].factor;
                    }
                    else
                    {
                        peak_Averaged.metaData_AsUnkown_ByArea = peak_Averaged.metaData_AsUnkown_ByArea / calcFactorList[k1].factor;
                        peak_Averaged.metaData_AsUnkown_ByHeight = peak_Averaged.metaData_AsUnkown_ByHeight / calcFactorList[k1].factor;
                    }// if (calcFactorList[k1].toMultiplyOrDevide == true)
                }// for (int k1=0; k1<calcFactorList.Count; k1++)
                // Zero metadata gives an assay of 0 without calling the regression.
                if (peak_Averaged.metaData_AsUnkown_ByArea != 0)
                {
                    peak_Averaged.Assay_ByArea_Averaged = stdComponetn_Shared_by_USS.regressionMethod.GetCalibrated_Conc_ByArea(peak_Averaged.metaData_AsUnkown_ByArea);
                }
                else
                {
                    peak_Averaged.Assay_ByArea_Averaged = 0;
                }
                // The by-height assay follows the same zero rule, using the shared component's
                // by-height calibration.
                if (peak_Averaged.metaData_AsUnkown_ByHeight != 0)
                {
                    peak_Averaged.Assay_ByHeight_Averaged = stdComponetn_Shared_by_USS.regressionMethod.GetCalibrated_Conc_ByHeight(peak_Averaged.metaData_AsUnkown_ByHeight);
                }
                else
                {
                    peak_Averaged.Assay_ByHeight_Averaged = 0;
                }
                // Marks a result as extrapolated when the scaled metadata lies outside the
                // regression's minimum-to-maximum range; the bounds count as inside. With min 1
                // and max 100, a value of 150 gives true and 100 gives false.
                if (peak_Averaged.metaData_AsUnkown_ByArea < stdComponetn_Shared_by_USS.regressionMethod.metaData_Min_ByArea || peak_Averaged.metaData_AsUnkown_ByArea > stdComponetn_Shared_by_USS.regressionMethod.metaData_Max_ByArea)
                {
                    peak_Averaged.ExtraPolated_ByArea = true;
                }
                else
                {
                    peak_Averaged.ExtraPolated_ByArea = false;
                }
                // The same range test by height, using the height bounds.
                if (peak_Averaged.metaData_AsUnkown_ByHeight < stdComponetn_Shared_by_USS.regressionMethod.metaData_Min_ByHeight || peak_Averaged.metaData_AsUnkown_ByHeight > stdComponetn_Shared_by_USS.regressionMethod.metaData_Max_ByHeight)
                {
                    peak_Averaged.ExtraPolated_ByHeight = true;
                }
                else
                {
                    peak_Averaged.ExtraPolated_ByHeight = false;
                }
            }// for (int k=0; k<peakList.Count; k++)
        }// public void UpdateAssayCalculationOnlyFromAveragedPeakData()

        /// <summary>
        /// Log entry kinds for adding and removing a standard level, numbered 0 and 1.
        /// </summary>
        public enum enum_ModiLog_Type : int
        {
            StdComponet_Add_StdLevel = 0,
            StdComponet_Remove_StdLevel = 1
        }// public enum enum_ModiLog_Type
    }//public class StdComponet : MBRObj
}// namespace ChromManager
