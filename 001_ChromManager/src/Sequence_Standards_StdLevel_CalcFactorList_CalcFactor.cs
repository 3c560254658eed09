/*
 * Holds one calibration level of a standard component (its concentration, unit, data channel,
 * linked sample and GPC constants) with its own CalcFactorList of correction factors, and defines
 * that list type. Each StdLevel starts with a list built from the Sequence's
 * calcFactorList_Standard. Later edits to that template go through
 * CalcFactorList.PropagateCalcFactor, then StdLevel.PropagateCalcFactor, into every matching level
 * by index, and Standards is then asked to update the affected standard curves. Setters return
 * early on an unchanged value and set MemberModified; depending on the property they also write a
 * ModiLog entry on the Sequence and raise ItemChanged through the owner list. Both types write
 * their fields to a stream and read them back in one fixed order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using System.ComponentModel;

namespace ChromManager
{
    //In the StandardCurve, the concentration can also be considered as the amount injected since the injected amount is the same for all Standard samples
    [Serializable()]
    public class StdLevel : MBRObj
    {
        /// <summary>
        /// Setters use these member names, through ToString, as the type string of the ModiLog
        /// entries they add to the Sequence.
        /// </summary>
        public enum enum_ModiLog_Type
        {
            StdLevel_UsedDataChannel_Changed,
            StdLevel_Conc_Changed,
            StdLevel_ConcUnit_Changed,
            StdLevel_IncludedForCalc_Changed
        };
        /// <summary>
        /// Links the level to a Sample through Sequence.Get_Sample; -1 means no sample, so
        /// SampleName shows a placeholder phrase and propagation skips the sample lookup.
        /// </summary>
        public int randomID_Sample = -1;
        /// <summary>
        /// Zero-based channel index; UsedDataChannel_1_Based shifts it by one for display, so a
        /// stored 0 shows as 1.
        /// </summary>
        public int usedDataChannel = 0;
        /// <summary>
        /// Stays null when no Sequence ancestor is found at construction; Serialize, DeSerialize
        /// and the CalcFactor_n properties all use it directly.
        /// </summary>
        public CalcFactorList calcFactorList = null;
 
        /// <summary>
        /// Also the key the Conc setter and the Factor propagation use to match levels, so two
        /// levels of one component should not share a value.
        /// </summary>
        public float conc = -1;
        public string concUnit = "%";
        public float gPC_aCnst = 1;  //for universal calibration
        public float gPC_KCnst = 1; //for universal calibration

        /// <summary>
        /// Back-reference read by OnRecordChanged and IndexInList_1_Based; it is null until set
        /// through OwnerList, and OnRecordChanged then does nothing.
        /// </summary>
        StdLevelList ownerList = null;
        /// <summary>
        /// Cached log10 value for GPC calibration; -1 marks it as not yet computed, and it is not
        /// written by Serialize.
        /// </summary>
        public float gPCMpForCali = -1;
        public bool includedForCalc = true;
         
        /// <summary>
        /// The base constructor runs first, so Get_ParentObject can already walk up from the given
        /// parent and find the Sequence whose calcFactorList_Standard becomes this level's starting
        /// factors.
        /// </summary>
        public StdLevel(object parent)
            : base(parent)
        {
            Sequence sequence = (Sequence)Get_ParentObject("Sequence");
            if (sequence != null)
            {
                calcFactorList = new CalcFactorList(this, sequence.calcFactorList_Standard);
            }
        }
        /// <summary>
        /// Copies the scalar settings and sample link from another level, but not its factor list
        /// or cached GPC value. IncludedForCalc goes through the property, so that one change is
        /// logged and may be refused; the other fields are assigned directly with no log or
        /// notification.
        /// </summary>
        public void CopyFom(StdLevel stdLevel_Referenced)
        {
            IncludedForCalc = stdLevel_Referenced.includedForCalc;
            conc = stdLevel_Referenced.conc;
            concUnit = stdLevel_Referenced.concUnit;
            gPC_aCnst = stdLevel_Referenced.gPC_aCnst;
            gPC_KCnst = stdLevel_Referenced.gPC_KCnst;
            usedDataChannel = stdLevel_Referenced.usedDataChannel;

            randomID_Sample = stdLevel_Referenced.randomID_Sample;
        }

        /// <summary>
        /// Applies one template change to this level's list at the same position, which relies on
        /// every level's list having the template's order and length. Add appends and Insert places
        /// a new CalcFactor built from the given one. Remove, Name, ApplyType, Factor and
        /// ToMultiplyOrDevide act on the entry at indexInList; Remove reads only the index.
        /// </summary>
        public void PropagateCalcFactor(CalcFactor calcFactor, Standards.enum_PropagateCalcFactor propagateCalcFactor, int indexInList)
        {
            if (propagateCalcFactor == Standards.enum_PropagateCalcFactor.Add) 
            {
                calcFactorList.Add(new CalcFactor(calcFactorList, calcFactor));
            }
            else if(propagateCalcFactor == Standards.enum_PropagateCalcFactor.Insert) 
            {
                calcFactorList.Insert(indexInList, new CalcFactor(calcFactorList, calcFactor));
            }
            else  if(propagateCalcFactor == Standards.enum_PropagateCalcFactor.Remove) 
            {
                calcFactorList.RemoveAt(indexInList);
            }
            else  if(propagateCalcFactor == Standards.enum_PropagateCalcFactor.Name)
            {
                calcFactorList[indexInList].Name = calcFactor.Name;
            }
            else  if(propagateCalcFactor == Standards.enum_PropagateCalcFactor.ApplyType) 
            {
                calcFactorList[indexInList].ApplyType = calcFactor.ApplyType;
            }
            else  if(propagateCalcFactor == Standards.enum_PropagateCalcFactor.Factor) 
            {
                calcFactorList[indexInList].Factor = calcFactor.Factor;
            }
            else if (propagateCalcFactor == Standards.enum_PropagateCalcFactor.ToMultiplyOrDevide) 
            {
                calcFactorList[indexInList].ToMultiplyOrDevide = calcFactor.ToMultiplyOrDevide;
            }
        }

        /// <summary>
        /// Write order is base, sample id, channel, factor list, conc, unit, a constant, K
        /// constant, included flag; DeSerialize must read in exactly this order.
        /// </summary>
        public override void Serialize(Stream stream, IFormatter formatter)
        {
            base.Serialize(stream, formatter);
            formatter.Serialize(stream, randomID_Sample);
            formatter.Serialize(stream, usedDataChannel);
            calcFactorList.Serialize(stream, formatter);
            formatter.Serialize(stream, conc);
            formatter.Serialize(stream, concUnit);
            formatter.Serialize(stream, gPC_aCnst);
            formatter.Serialize(stream, gPC_KCnst);

            formatter.Serialize(stream, includedForCalc);
        }
        /// <summary>
        /// Reads the fields back in Serialize's order into the existing calcFactorList, which must
        /// already exist (the constructor builds it). MemberModified is cleared at the end because
        /// the reads, including list rebuilding, leave the object marked as modified.
        /// </summary>
        public override bool DeSerialize(Stream stream, IFormatter formatter)
        {
            base.DeSerialize(stream, formatter);
            randomID_Sample = (int)formatter.Deserialize(stream);
            usedDataChannel = (int)formatter.Deserialize(stream);
            calcFactorList.DeSerialize(stream, formatter);
            conc = (float)formatter.Deserialize(stream);
            concUnit = (string)formatter.Deserialize(stream);

            // When version_DeSerialize is below 68 the two GPC constants are not in the stream and
            // keep their current values, so reading goes straight to the included flag.
            if (version_DeSerialize >= 68)
            {
                gPC_aCnst = (float)formatter.Deserialize(stream);
                gPC_KCnst = (float)formatter.Deserialize(stream);
                // A stored K of 0 is replaced by the default 1, so the universal calibration
                // product in GPCMpForCali is not zero (log10 of 0 would give negative infinity).
                if (gPC_KCnst == 0) gPC_KCnst = 1;
            }

            includedForCalc = (bool)formatter.Deserialize(stream);

            // Loading is not an edit, so the flag set by the nested reads is reset.
            this.MemberModified = false;
            return true;
        }

        internal StdLevelList OwnerList
        {
            get { return ownerList; }
            set { ownerList = value; }
        }
        /// <summary>
        /// Shows the owning component's name; only when no StdComponet ancestor is found does it
        /// fall back to the level's own name field.
        /// </summary>
        public string Name
        {
            get
            {
                StdComponet stdComponet = (StdComponet)Get_ParentObject("StdComponet");
                if (stdComponet != null) return stdComponet.Name;
                else return this.name;
            }
        }

        public bool IsInternal
        {
            get
            {
                StdComponet stdComponet = (StdComponet)Get_ParentObject("StdComponet");
                return stdComponet.IsInternal;
            }
        }
         
        /// <summary>
        /// An id of -1, or one that no longer matches any sample in the Sequence, gives the
        /// localized "Not sepecified" phrase instead of a name.
        /// </summary>
        public string SampleName
        {
            get 
            {
                Sequence sequence = (Sequence)Get_ParentObject("Sequence");
                Sample sample = sequence.Get_Sample(randomID_Sample);
                if (sample == null)
                {
                    MainForm mainForm = (MainForm)Get_ParentObject("MainForm");
                    return mainForm.phraseList["Not sepecified"]; 
                }
                return sample.Name; 
            }
        }
        /// <summary>
        /// Takes and returns a 1-based channel while storing it 0-based: setting 3 stores 2. The
        /// log entry reads "component(conc): old--&gt;new", for example "A(10): 1--&gt;3".
        /// </summary>
        public int UsedDataChannel_1_Based
        {
            get
            {
                return usedDataChannel + 1;
            }
            set
            {
                if (UsedDataChannel_1_Based == value) return;
                Sequence sequence = (Sequence)Get_ParentObject("Sequence");
                StdComponet stdComponet = (StdComponet)Get_ParentObject("StdComponet");
                sequence.AddModiLog(((enum_ModiLog_Type)StdLevel.enum_ModiLog_Type.StdLevel_UsedDataChannel_Changed).ToString(), stdComponet.Name + "(" + conc + "): " + System.Convert.ToString(UsedDataChannel_1_Based) + "-->" + System.Convert.ToString(value));
                usedDataChannel = value - 1;
                this.OnRecordChanged();

                this.MemberModified = true;
            }
        }
        /// <summary>
        /// Concentration of this level; setting it also clears the cached GPC value because that
        /// value is derived from Conc.
        /// </summary>
        public float Conc
        {
            get
            {
                return conc;
            }
            set
            {
                // Returns before the duplicate check when the value is unchanged, so setting the
                // current value never triggers the "already exists" message.
                if (Conc == value) return;
                StdLevelList stdLevelList = (StdLevelList)Get_ParentObject("StdLevelList");
                // A non-null result means another level of this list already uses the value; the
                // change is then rejected with a message box, and nothing is logged or changed.
                StdLevel stdLevel = stdLevelList.IsStdLevelExist(value);
                if (stdLevel != null)
                {
                    MainForm mainForm = (MainForm)Get_ParentObject("MainForm");
                    MessageBox.Show(mainForm.phraseList["The Conc have exist, use available one instead"]);
                    return;
                }
                Sequence sequence = (Sequence)Get_ParentObject("Sequence");
                StdComponet stdComponet = (StdComponet)Get_ParentObject("StdComponet");

                // Both numbers in the prefix and the "old" part come from the value still stored,
                // so changing 10 to 20 on component A logs "A(10): 10-->20". Unlike the other
                // setters, no ItemChanged notification is raised here.
                sequence.AddModiLog(((enum_ModiLog_Type)StdLevel.enum_ModiLog_Type.StdLevel_Conc_Changed).ToString(), stdComponet.Name + "(" + conc + "): " + System.Convert.ToString(Conc) + "-->" + System.Convert.ToString(value));

                conc = value;
                gPCMpForCali = -1;
                this.MemberModified = true;
            }
        }
        public string ConcUnit
        {
            get
            {
                return concUnit;
            }
            set
            {
                if (ConcUnit == value) return;
                Sequence sequence = (Sequence)Get_ParentObject("Sequence");
                StdComponet stdComponet = (StdComponet)Get_ParentObject("StdComponet");
                // Logged with the current concentration as context, for example "A(10): %-->ppm".
                sequence.AddModiLog(((enum_ModiLog_Type)StdLevel.enum_ModiLog_Type.StdLevel_ConcUnit_Changed).ToString(), stdComponet.Name + "(" + Conc + "): " + ConcUnit + "-->" + System.Convert.ToString(value));
                concUnit = value;
                this.OnRecordChanged();

                this.MemberModified = true;
            }
        }
        public float GPCMpForCali
        {
            get
            {
                 // -1 marks the cached value as stale. The Conc, GPC_aCnst and GPC_KCnst
                 // setters reset it.
                 if (gPCMpForCali == -1)
                 {
                     Standards standards = (Standards)Get_ParentObject("Standards");
                     if (standards.gPCCaliType == Standards.enum_GPCCaliType.GPCCaliType_PeakPosition)
                     {
                         // Peak-position calibration uses log10 of the concentration alone: Conc
                         // 1000 gives 3. A genuine result of -1 (Conc 0.1) matches the marker, so
                         // it is recomputed on every read.
                         gPCMpForCali = (float)Math.Log10(Conc);
                     }
                     else if (standards.gPCCaliType == Standards.enum_GPCCaliType.GPCCaliType_Universal)
                     {
                         // Universal calibration multiplies Conc by K and by Conc raised to a:
                         // Conc 100, K 1, a 1 gives log10(100 * 100) = 4. For any other
                         // calibration type the field stays -1 and is returned as is.
                         gPCMpForCali = (float)Math.Log10(Conc * gPC_KCnst * Math.Pow(Conc, gPC_aCnst));
                     }
                 }

                return gPCMpForCali;
            }
        }
         
        /// <summary>
        /// Mark-Houwink style exponent used in the universal formula above; a change clears the
        /// cached GPC value so the next read recomputes it. No ModiLog entry is written.
        /// </summary>
        public float GPC_aCnst
        {
            get
            {
                return gPC_aCnst;
            }
            set
            {
                if (GPC_aCnst == value) return;
                gPC_aCnst = value;
                gPCMpForCali = -1;
                this.OnRecordChanged();

                this.MemberModified = true;
            }
        }
         
        /// <summary>
        /// Multiplier in the universal formula; like GPC_aCnst, a change clears the cache and is
        /// not logged.
        /// </summary>
        public float GPC_KCnst
        {
            get
            {
                return gPC_KCnst;
            }
            set
            {
                if (GPC_KCnst == value) return;
                gPC_KCnst = value;
                gPCMpForCali = -1;
                this.OnRecordChanged();

                this.MemberModified = true;
            }
        }
        /// <summary>
        /// Setting true always proceeds once it differs from the current value. Setting false is
        /// silently ignored when the list reports one or no included levels, which keeps at least
        /// one level in the calculation.
        /// </summary>
        public bool IncludedForCalc
        {
            get
            {
                return includedForCalc;
            }
            set
            {
                if (value == IncludedForCalc) return;
                if (!value)
                {
                    StdLevelList stdLevelList = (StdLevelList)Get_ParentObject("StdLevelList");
                    if (stdLevelList.GetCounts_LevelIncludedForCalc() <= 1) return;
                }
                Sequence sequence = (Sequence)Get_ParentObject("Sequence");
                StdComponet stdComponet = (StdComponet)Get_ParentObject("StdComponet");
                // Logs the old and new flag, for example "A(10): True-->False".
                sequence.AddModiLog(((enum_ModiLog_Type)StdLevel.enum_ModiLog_Type.StdLevel_IncludedForCalc_Changed).ToString(), stdComponet.Name + "(" + conc + "): " + System.Convert.ToString(includedForCalc) + "-->" + System.Convert.ToString(value));
                includedForCalc = value;
                this.MemberModified = true;
            }
        }
        /// <summary>
        /// CalcFactor_0 to CalcFactor_5 expose the first six list entries as flat columns for
        /// binding. A missing entry reads as 0 and ignores writes. Writes change the factor field
        /// directly, so unlike Set_CalcFactor they add no ModiLog entry, and they do not propagate
        /// to other levels.
        /// </summary>
        public float CalcFactor_0
        {
            get
            {
                if (calcFactorList.Count < 1) return 0;
                return calcFactorList[0].factor;
            }
            set
            {
                if (calcFactorList.Count < 1) return;
                if (calcFactorList[0].factor == value) return;
                calcFactorList[0].factor = value;
                this.OnRecordChanged();

                this.MemberModified = true;
            }
        }
        /// <summary>
        /// Same pattern as CalcFactor_0, for position 1; it needs at least two entries.
        /// </summary>
        public float CalcFactor_1
        {
            get
            {
                if (calcFactorList.Count < 2) return 0;
                return calcFactorList[1].factor;
            }
            set
            {
                if (calcFactorList.Count < 2) return;
                if (calcFactorList[1].factor == value) return;
                calcFactorList[1].factor = value;
                this.OnRecordChanged();

                this.MemberModified = true;
            }
        }
        public float CalcFactor_2
        {
            get
            {
                if (calcFactorList.Count < 3) return 0;
                return calcFactorList[2].factor;
            }
            set
            {
                if (calcFactorList.Count < 3) return;
                if (calcFactorList[2].factor == value) return;
                calcFactorList[2].factor = value;
                this.OnRecordChanged();

                this.MemberModified = true;
            }
        }

        public float CalcFactor_3
        {
            get
            {
                if (calcFactorList.Count < 4) return 0;
                return calcFactorList[3].factor;
            }
            set
            {
                if (calcFactorList.Count < 4) return;
                if (calcFactorList[3].factor == value) return;
                calcFactorList[3].factor = value;
                this.OnRecordChanged();

                this.MemberModified = true;
            }
        }
        public float CalcFactor_4
        {
            get
            {
                if (calcFactorList.Count < 5) return 0;
                return calcFactorList[4].factor;
            }
            set
            {
                if (calcFactorList.Count < 5) return;
                if (calcFactorList[4].factor == value) return;
                calcFactorList[4].factor = value;
                this.OnRecordChanged();

                this.MemberModified = true;
            }
        }
        public float CalcFactor_5
        {
            get
            {
                if (calcFactorList.Count < 6) return 0;
                return calcFactorList[5].factor;
            }
            set
            {
                if (calcFactorList.Count < 6) return;
                if (calcFactorList[5].factor == value) return;
                calcFactorList[5].factor = value;
                this.OnRecordChanged();

                this.MemberModified = true;
            }
        }
        /// <summary>
        /// Copies factor, multiply/divide flag and apply type from calcFactor_New into the entry
        /// named by fieldName ("CalcFactor_0" to "CalcFactor_5"). The copy happens only when the
        /// factor or the flag differs, so an apply-type change alone returns false. Positions are
        /// indexed without a Count check, so the entry must exist. An unknown field name also
        /// returns false.
        /// </summary>
        public bool Set_CalcFactor(string fieldName, CalcFactor calcFactor_New)
        {
            bool changed = false;
            // These defaults are only used if no branch captures the old values, and in that case
            // changed stays false and nothing is logged.
            float factor_Old = 1;
            bool toMultiplyOrDevide = true;
            CalcFactor.enum_ApplyType applyType = CalcFactor.enum_ApplyType.ToAllLevelsOfAllStdComponets;
            string calcFactorName = "";

            if (fieldName == "CalcFactor_0")
            {
                if (calcFactorList[0].factor != calcFactor_New.factor || calcFactorList[0].toMultiplyOrDevide != calcFactor_New.toMultiplyOrDevide)
                {
                    factor_Old = calcFactorList[0].factor;
                    toMultiplyOrDevide = calcFactorList[0].toMultiplyOrDevide;
                    applyType = calcFactorList[0].applyType ;
                    calcFactorName = calcFactorList[0].Name;

                    calcFactorList[0].factor = calcFactor_New.factor;
                    calcFactorList[0].toMultiplyOrDevide = calcFactor_New.toMultiplyOrDevide;
                    calcFactorList[0].applyType = calcFactor_New.applyType;
                    changed = true;
                }
            }
            else if (fieldName == "CalcFactor_1")
            {
                if (calcFactorList[1].factor != calcFactor_New.factor || calcFactorList[1].toMultiplyOrDevide != calcFactor_New.toMultiplyOrDevide)
                {
                    factor_Old = calcFactorList[1].factor;
                    toMultiplyOrDevide = calcFactorList[1].toMultiplyOrDevide;
                    applyType = calcFactorList[1].applyType;
                    calcFactorName = calcFactorList[1].Name;

                    calcFactorList[1].factor = calcFactor_New.factor;
                    calcFactorList[1].toMultiplyOrDevide = calcFactor_New.toMultiplyOrDevide;
                    calcFactorList[1].applyType = calcFactor_New.applyType;
                    changed = true;
                }
            }
            else if (fieldName == "CalcFactor_2")
            {
                if (calcFactorList[2].factor != calcFactor_New.factor || calcFactorList[2].toMultiplyOrDevide != calcFactor_New.toMultiplyOrDevide)
                {
                    factor_Old = calcFactorList[2].factor;
                    toMultiplyOrDevide = calcFactorList[2].toMultiplyOrDevide;
                    applyType = calcFactorList[2].applyType;
                    calcFactorName = calcFactorList[2].Name;

                    calcFactorList[2].factor = calcFactor_New.factor;
                    calcFactorList[2].toMultiplyOrDevide = calcFactor_New.toMultiplyOrDevide;
                    calcFactorList[2].applyType = calcFactor_New.applyType;
                    changed = true;
                }
            }
            else if (fieldName == "CalcFactor_3")
            {
                if (calcFactorList[3].factor != calcFactor_New.factor || calcFactorList[3].toMultiplyOrDevide != calcFactor_New.toMultiplyOrDevide)
                {
                    factor_Old = calcFactorList[3].factor;
                    toMultiplyOrDevide = calcFactorList[3].toMultiplyOrDevide;
                    applyType = calcFactorList[3].applyType;
                    calcFactorName = calcFactorList[3].Name;

                    calcFactorList[3].factor = calcFactor_New.factor;
                    calcFactorList[3].toMultiplyOrDevide = calcFactor_New.toMultiplyOrDevide;
                    calcFactorList[3].applyType = calcFactor_New.applyType;
                    changed = true;
                }
            }
            else if (fieldName == "CalcFactor_4")
            {
                if (calcFactorList[4].factor != calcFactor_New.factor || calcFactorList[4].toMultiplyOrDevide != calcFactor_New.toMultiplyOrDevide)
                {
                    factor_Old = calcFactorList[4].factor;
                    toMultiplyOrDevide = calcFactorList[4].toMultiplyOrDevide;
                    applyType = calcFactorList[4].applyType;
                    calcFactorName = calcFactorList[4].Name;

                    calcFactorList[4].factor = calcFactor_New.factor;
                    calcFactorList[4].toMultiplyOrDevide = calcFactor_New.toMultiplyOrDevide;
                    calcFactorList[4].applyType = calcFactor_New.applyType;
                    changed = true;
                }
            }
            else if (fieldName == "CalcFactor_5")
            {
                if (calcFactorList[5].factor != calcFactor_New.factor || calcFactorList[5].toMultiplyOrDevide != calcFactor_New.toMultiplyOrDevide)
                {
                    factor_Old = calcFactorList[5].factor;
                    toMultiplyOrDevide = calcFactorList[5].toMultiplyOrDevide;
                    applyType = calcFactorList[5].applyType;
                    calcFactorName = calcFactorList[5].Name;

                    calcFactorList[5].factor = calcFactor_New.factor;
                    calcFactorList[5].toMultiplyOrDevide = calcFactor_New.toMultiplyOrDevide;
                    calcFactorList[5].applyType = calcFactor_New.applyType;
                    changed = true;
                }
            }
            // The log entry joins name, factor, flag and apply type as "old-->new" pairs, for
            // example
            // "F:1-->2;True-->True;ToAllLevelsOfAllStdComponets-->ToAllLevelsOfAllStdComponets".
            // No record-changed notification or MemberModified update happens here.
            if (changed == true)
            {
                Sequence sequence = (Sequence)Get_ParentObject("Sequence");
                sequence.AddModiLog(Sequence.enum_ModiLog_Type.Sequence_CalcFactor_Standard_Changed.ToString(),
                    calcFactorName + ":" + System.Convert.ToString(factor_Old) + "-->" + System.Convert.ToString(calcFactor_New.factor) + ";" +
                    System.Convert.ToString(toMultiplyOrDevide) + "-->" + System.Convert.ToString(calcFactor_New.toMultiplyOrDevide) + ";" +
                    System.Convert.ToString(applyType) + "-->" + System.Convert.ToString(calcFactor_New.applyType));
            }
            
            return changed;
        }
        /// <summary>
        /// Looks the entry up by field name and assigns through the CalcFactor's Factor property,
        /// not the raw field. It returns true whenever the entry exists, even if the value is
        /// unchanged.
        /// </summary>
        public bool Set_CalcFactor(string fieldName, float factor_New)
        {
            CalcFactor calcFactor = Get_CalcFactor(fieldName);
            if (calcFactor != null)
            {
                calcFactor.Factor = factor_New;
            }
            else return false;

            return true;
        }
        /// <summary>
        /// Maps "CalcFactor_0" to "CalcFactor_5" to positions 0 to 5 and returns null for any other
        /// name or when the list is too short, so callers must check for null.
        /// </summary>
        public CalcFactor Get_CalcFactor(string fieldName)
        {
            CalcFactor calcFactor = null;
            if (fieldName == "CalcFactor_0")
            {
                if (calcFactorList.Count > 0) calcFactor = calcFactorList[0];
            }
            else if (fieldName == "CalcFactor_1")
            {
                if (calcFactorList.Count > 1) calcFactor = calcFactorList[1];
            }
            else if (fieldName == "CalcFactor_2")
            {
                if (calcFactorList.Count > 2) calcFactor = calcFactorList[2];
            }
            else if (fieldName == "CalcFactor_3")
            {
                if (calcFactorList.Count > 3) calcFactor = calcFactorList[3];
            }
            else if (fieldName == "CalcFactor_4")
            {
                if (calcFactorList.Count > 4) calcFactor = calcFactorList[4];
            }
            else if (fieldName == "CalcFactor_5")
            {
                if (calcFactorList.Count > 5) calcFactor = calcFactorList[5];
            }

            return calcFactor;
        }
        /// <summary>
        /// Joins the names of every component in the owning Standards, not only this level's
        /// component, with ", " and no trailing separator: A, B, C gives "A, B, C". It is empty
        /// when there are none.
        /// </summary>
        public string Components
        {
            get
            {
                Standards standards = (Standards)Get_ParentObject("Standards");

                if (standards.stdComponetList.Count > 0)
                {
                    string componentNames = "";
                    for (int i = 0; i < standards.stdComponetList.Count; i++)
                    {
                        componentNames = componentNames + standards.stdComponetList[i].Name;
                        if (i + 1 < standards.stdComponetList.Count)
                        {
                            componentNames = componentNames + ", ";
                        }
                    }
                    return componentNames;
                }
                return "";
            }
        }
        /// <summary>
        /// Position within the parent cast to StdLevelList; -1 when not found.
        /// </summary>
        public int IndexInList
        {
            //For 0-based
            get
            {
                return ((StdLevelList)parent).IndexOf(this);
            }
        }

        /// <summary>
        /// Uses ownerList rather than parent, so it depends on OwnerList having been set. A level
        /// not in the list gives 0, because -1 + 1 = 0.
        /// </summary>
        public int IndexInList_1_Based
        {
            //For 1-based
            get
            {
                return ownerList.IndexOf(this) + 1;              
            }
        }
        /// <summary>
        /// Raises ItemChanged with this level's current position so bound controls refresh that
        /// row; it does nothing when no owner list is attached.
        /// </summary>
        public void OnRecordChanged()
        {
            if (ownerList != null)
            {
                ownerList.OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, ownerList.IndexOf(this)));
            }
        }
    }
    /// <summary>
    /// Ordered factor collection that a Sequence holds as templates and each StdLevel holds as its
    /// own entries. Inserts and removals raise ListChanged, which the DevExpress list-notify
    /// interface and data binding use, and each inserted factor gets this list as its owner.
    /// </summary>
    [Serializable()]
    public class CalcFactorList : CC_CollectionBase, DevExpress.Data.IXtraListNotify
    {
        public CalcFactorList(object parent) : base(parent) { }
        /// <summary>
        /// Builds a list holding a new CalcFactor for each entry of the given list, in the same
        /// order.
        /// </summary>
        public CalcFactorList(object parent, CalcFactorList calcFactorList_Referenced)
            : base(parent)
        {
            CopyFrom(calcFactorList_Referenced);
        }
        
        /// <summary>
        /// Clears first, so calling it on a list that already has entries replaces them rather than
        /// appending.
        /// </summary>
        public void CopyFrom(CalcFactorList calcFactorList_Referenced)
        {
            Clear();
            for (int i = 0; i < calcFactorList_Referenced.Count; i++)
            {
                this.Add(new CalcFactor(this, calcFactorList_Referenced[i]));
            }
        }
         
        /// <summary>
        /// Declared new rather than override, so this version runs only when called through a
        /// CalcFactorList reference. It writes the count before the entries so DeSerialize knows
        /// how many to read.
        /// </summary>
        public new void Serialize(Stream stream, IFormatter formatter)
        {
            base.Serialize(stream, formatter);

            formatter.Serialize(stream, this.Count);
            for (int i = 0; i < this.Count; i++)
            {
                this[i].Serialize(stream, formatter);
            }
        }
        /// <summary>
        /// Each entry is added before it is read, so it is already owned by this list (OwnerList
        /// set in OnInsertComplete) while its own DeSerialize runs, and this[i] finds it at the
        /// right index.
        /// </summary>
        public override bool DeSerialize(Stream stream, IFormatter formatter)
        {
            base.DeSerialize(stream, formatter);
            this.Clear();
            int count = (int)formatter.Deserialize(stream);
            for (int i = 0; i < count; i++)
            {
                this.Add(new CalcFactor(this));
                this[i].DeSerialize(stream, formatter);
            }
            this.MemberModified = false;
            return true;
        }
        /// <summary>
        /// Runs after each insert through List, including Add, which is where the back-reference on
        /// the factor is set; values that are not CalcFactor still raise ItemAdded but get no
        /// owner.
        /// </summary>
        protected override void OnInsertComplete(int index, object value)
        {
            base.OnInsertComplete(index, value);

            CalcFactor calcFactor = value as CalcFactor;
            if (calcFactor != null)
            {
                calcFactor.OwnerList = this;
            }
            OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
            
            this.MemberModified = true;
        }
        /// <summary>
        /// Reports the index the item occupied before removal, which is what
        /// ListChangedType.ItemDeleted expects.
        /// </summary>
        protected override void OnRemoveComplete(int index, object value)
        {
            base.OnRemoveComplete(index, value);
            OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));

            this.MemberModified = true;
        }
         
        //About the DataBinding
        protected internal void OnRecordChanged(ListChangedEventArgs e)
        {
            if (ListChanged != null)
            {
                ListChanged(this, e);
            }
        }
        /// <summary>
        /// Adds through List so OnInsertComplete runs; the result is the new item's index.
        /// </summary>
        public int Add(CalcFactor calcFactor)
        {
            MemberModified = true;
            return List.Add(calcFactor);
        }
        public bool Contains(CalcFactor calcFactor)
        {
            return List.Contains(calcFactor);
        }
        public void Remove(CalcFactor calcFactor)
        {
            List.Remove(calcFactor);

            this.MemberModified = true;
        }
        public void Clear()
        {
            List.Clear();

            this.MemberModified = true;
        }
        public void Insert(int index, CalcFactor calcFactor)
        {
            List.Insert(index, calcFactor);
            this.MemberModified = true;
        }
        public int IndexOf(object value)
        {
            return List.IndexOf(value);
        }
        public CalcFactor this[int index]
        {
            get
            {
                return (CalcFactor)List[index];
            }
            set
            {
                List[index] = value;
            }
        }
        /// <summary>
        /// Name lookup returns the first entry with that exact name, or null; names are expected to
        /// be unique (see IsNameExist).
        /// </summary>
        public CalcFactor this[string name]
        {
            get
            {
                for (int i = 0; i < this.Count; i++)
                {
                    if (this[i].Name == name)
                    {
                        return this[i];
                    }
                }
                return null;
            }
        }
         
        /// <summary>
        /// Returns null both when the factor is not in the list and when it is the last one.
        /// </summary>
        public CalcFactor NextCalcFactor(CalcFactor calcFactor)
        {
            int index = this.IndexOf(calcFactor);
            if (index < 0 || index + 1 >= this.Count) return null;
            return this[index + 1];
        }
        /// <summary>
        /// An unknown factor gives index -1, so the check catches both that and the first entry,
        /// returning null.
        /// </summary>
        public CalcFactor PreviousCalcFactor(CalcFactor calcFactor)
        {
            int index = this.IndexOf(calcFactor);
            if (index - 1 < 0) return null;
            return this[index - 1];
        }

        /// <summary>
        /// NonSerialized on the event's backing field keeps attached UI handlers out of binary
        /// serialization; after loading, the event has no handlers until they are attached again.
        /// </summary>
        [field: NonSerialized()]
        public event ListChangedEventHandler ListChanged;
        
        /// <summary>
        /// Appends the smallest non-negative number that gives an unused name: with "new
        /// CalcFactor0" and "new CalcFactor1" already present it returns "new CalcFactor2" (using
        /// the localized phrase). The loop ends because the list holds finitely many names.
        /// </summary>
        public string GetNextNewCalcFactorName()
        {
            MainForm mainForm = (MainForm)Get_ParentObject("MainForm");
            string name_Default = mainForm.phraseList["new CalcFactor"];
            int i_Index_ForDefaultName = 0;
            while (true)
            {
                string nextNewCalcFactorName = name_Default + System.Convert.ToString(i_Index_ForDefaultName);
                if (this.IsNameExist(nextNewCalcFactorName) == false)
                {
                    return nextNewCalcFactorName;
                }

                i_Index_ForDefaultName++;
            }
        }
        public bool IsNameExist(string newName)
        {
            for (int i = 0; i < this.Count; i++)
            {
                CalcFactor calcFactor = this[i];
                if (calcFactor.Name == newName) return true;
            }
            return false;
        }

        /// <summary>
        /// Called on the list that was edited. For the Sequence's standard template it pushes the
        /// change into every StdLevel list and then asks Standards to update curves. For the
        /// Sequence's unknown-sample list it hands the change to Sequence calculations. Any other
        /// list is left alone.
        /// </summary>
        public void PropagateCalcFactor(CalcFactor calcFactor, Standards.enum_PropagateCalcFactor propagateCalcFactor, int indexInList)
        {
            StdComponet stdComponet = null;
            StdLevel stdLevel = null;
            // The calcFactor's own ancestors identify which component and which level it belongs
            // to; the Factor branch below uses them for filtering, so a Factor change needs a
            // calcFactor with those ancestors.
            if (calcFactor != null)
            {
                stdComponet = (StdComponet)calcFactor.Get_ParentObject("StdComponet");
                stdLevel = (StdLevel)calcFactor.Get_ParentObject("StdLevel");
            }
            Sequence sequence = (Sequence)Get_ParentObject("Sequence");

            if (this == sequence.calcFactorList_Standard)
            {
                for (int i = 0; i < sequence.standards.stdComponetList.Count; i++)
                {
                    StdComponet stdComponet_CurrentIterated = sequence.standards.stdComponetList[i];

                    // Structural changes and renames go to every level of every component, so all
                    // level lists stay aligned with the template by index.
                    if (propagateCalcFactor == Standards.enum_PropagateCalcFactor.Add ||
                        propagateCalcFactor == Standards.enum_PropagateCalcFactor.Insert ||
                        propagateCalcFactor == Standards.enum_PropagateCalcFactor.Name
                        )
                    {
                        for (int j = 0; j < stdComponet_CurrentIterated.stdLevelList.Count; j++)
                        {
                            StdLevel stdLevel_CurrentIterated = stdComponet_CurrentIterated.stdLevelList[j];
                            stdLevel_CurrentIterated.PropagateCalcFactor(calcFactor, propagateCalcFactor, indexInList);
                        }
                    }
                    else if (propagateCalcFactor == Standards.enum_PropagateCalcFactor.ApplyType)
                    {
                        for (int j = 0; j < stdComponet_CurrentIterated.stdLevelList.Count; j++)
                        {
                            StdLevel stdLevel_CurrentIterated = stdComponet_CurrentIterated.stdLevelList[j];
                            stdLevel_CurrentIterated.PropagateCalcFactor(calcFactor, propagateCalcFactor, indexInList);

                            if (stdLevel_CurrentIterated.randomID_Sample != -1)
                            {
                                Sample sample_CurrentIterated = sequence.Get_Sample(stdLevel_CurrentIterated.randomID_Sample);
                                if (sample_CurrentIterated != null)
                                {
                                    bool isInternal = stdComponet_CurrentIterated.IsInternal;
                                }
                            }
                        }
                    }
                    else if (propagateCalcFactor == Standards.enum_PropagateCalcFactor.Remove ||
                         propagateCalcFactor == Standards.enum_PropagateCalcFactor.ToMultiplyOrDevide)
                        for (int j = 0; j < stdComponet_CurrentIterated.stdLevelList.Count; j++)
                        {
                            StdLevel stdLevel_CurrentIterated = stdComponet_CurrentIterated.stdLevelList[j];
                            stdLevel_CurrentIterated.PropagateCalcFactor(calcFactor, propagateCalcFactor, indexInList);
                            if (stdLevel_CurrentIterated.IncludedForCalc && stdLevel_CurrentIterated.randomID_Sample != -1)
                            {
                                Sample sample_CurrentIterated = sequence.Get_Sample(stdLevel_CurrentIterated.randomID_Sample);
                                if (sample_CurrentIterated != null)
                                {
                                    bool isInternal = stdComponet_CurrentIterated.IsInternal;
                                }
                            }
                        }

                    else if (propagateCalcFactor == Standards.enum_PropagateCalcFactor.Factor)
                    {
                        // && binds tighter than ||, so a component is skipped only when the apply
                        // type is one of the "one component" types and its name differs from the
                        // calcFactor's component.
                        if (
                            calcFactor.applyType != CalcFactor.enum_ApplyType.ToAllLevelsOfOneStdComponet &&
                            calcFactor.applyType != CalcFactor.enum_ApplyType.ToOneLevelsOfOneStdComponet ||
                            stdComponet_CurrentIterated.Name == stdComponet.Name)
                        {
                            for (int j = 0; j < stdComponet_CurrentIterated.stdLevelList.Count; j++)
                            {
                                StdLevel stdLevel_CurrentIterated = stdComponet_CurrentIterated.stdLevelList[j];

                                // For single-level types, a level is matched by concentration:
                                // with ToOneLevelOfAllStdComponets and a source level at Conc 10,
                                // every component's level at 10 is updated and others are skipped.
                                if (
                                        calcFactor.applyType == CalcFactor.enum_ApplyType.ToOneLevelOfAllStdComponets ||
                                        calcFactor.applyType == CalcFactor.enum_ApplyType.ToOneLevelsOfOneStdComponet
                                        )
                                {
                                    if (stdLevel_CurrentIterated.Conc != stdLevel.Conc)
                                    {
                                        continue;
                                    }
                                }
                                stdLevel_CurrentIterated.PropagateCalcFactor(calcFactor, propagateCalcFactor, indexInList);

                                if (stdLevel_CurrentIterated.IncludedForCalc && stdLevel_CurrentIterated.randomID_Sample != -1)
                                {
                                    Sample sample_CurrentIterated = sequence.Get_Sample(stdLevel_CurrentIterated.randomID_Sample);
                                    if (sample_CurrentIterated != null)
                                    {
                                        bool isInternal = stdComponet_CurrentIterated.IsInternal;
                                    }
                                }
                            }
                        }
                    }
                }

                // After the per-level updates, structural and apply-type changes rebuild all
                // standard curves; a Name change rebuilds none.
                if (
                    propagateCalcFactor == Standards.enum_PropagateCalcFactor.Add ||
                    propagateCalcFactor == Standards.enum_PropagateCalcFactor.Insert ||
                    propagateCalcFactor == Standards.enum_PropagateCalcFactor.Remove ||
                    propagateCalcFactor == Standards.enum_PropagateCalcFactor.ToMultiplyOrDevide ||
                    propagateCalcFactor == Standards.enum_PropagateCalcFactor.ApplyType)
                {
                    sequence.standards.UpdateAllStandardCurve();
                }
                else if (propagateCalcFactor == Standards.enum_PropagateCalcFactor.Factor)
                {
                    // A factor change rebuilds every curve when it applies across components, but
                    // only the source component's curve when it is limited to one component.
                    if (calcFactor.applyType == CalcFactor.enum_ApplyType.ToAllLevelsOfAllStdComponets ||
                        calcFactor.applyType == CalcFactor.enum_ApplyType.ToOneLevelOfAllStdComponets)
                    {
                        sequence.standards.UpdateAllStandardCurve();
                    }
                    else if (calcFactor.applyType == CalcFactor.enum_ApplyType.ToAllLevelsOfOneStdComponet ||
                            calcFactor.applyType == CalcFactor.enum_ApplyType.ToOneLevelsOfOneStdComponet)
                    {
                        sequence.standards.UpdateOneStandardCurve(sequence.standards.stdComponetList[stdComponet.IndexInList]);
                    }
                }
            }
            else if (this == sequence.calcFactorList_Unknown)
            {
                // Remove skips the reverse-calculation step, which reads calcFactor.IndexInList,
                // and goes straight to PropagateCalcFactor_Calculations with the passed index.
                // Every other change runs the reverse step first, using the factor's own position.
                if (propagateCalcFactor != Standards.enum_PropagateCalcFactor.Remove)
                {
                    sequence.Reverse_metaData_AsUnkown_ForAveragedPeakData_PropagateCalcFactor_Calculations(calcFactor, propagateCalcFactor, calcFactor.IndexInList);
                }
                sequence.PropagateCalcFactor_Calculations(calcFactor, propagateCalcFactor, indexInList);
            }
        }
    }
}
