/*
 * Keeps a detector's ordered list of time/response points and moves it between memory and binary
 * files named DPTL_<Raw|Conditioned>_<randomID>.bin. Each file write is followed by a _Backup.bin
 * copy and, when Sequence.externalDuplicatedBackup is on, by a copy to the external backup path.
 * During a run the Initial, Do and Close interval methods grow the file in steps: the header and a
 * count are written once, new points are appended, and the count is rewritten in place. The _Txt
 * methods write the same points as text rows, using prevIndex_IntervalStorrings as the shared mark
 * of what has been stored. The isMemberClearedOnIdle event records that the points were dropped
 * from memory, and Serialize and DeSerialize check it before touching the file.
 */
namespace ChromManager
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Reflection;
    using System.CodeDom;
    using System.Threading;

	/// <summary>
	/// Items are DetectorPoint objects reached through the typed indexers below. Related objects
	/// such as MainForm, Sequence and DetectorData are looked up by name with Get_ParentObject.
	/// </summary>
	public class DetectorPointList : CC_CollectionBase, DevExpress.Data.IXtraListNotify
	{
		/// <summary>
		/// Set means CheckToReleaseLargeArrayForIdle dropped the points from memory and they must
		/// be read back from disk. It starts set, so a new list counts as released until
		/// Initial_IntervalStorrings or CheckToDeSerializeFromIdle resets it.
		/// </summary>
		public ManualResetEvent isMemberClearedOnIdle = new ManualResetEvent(true); //If it is true, the event was manually switched on and stays on; otherwise, the event is not set.

		public MainForm mainForm = null;
		public Sequence sequence = null;
		public ChromManager.GUI_TimeProgram gUI_TimeProgram = null; 
		public DetectorData detectorData = null;
		public ChromManager.DetectorDataList detectorDataList = null;

		public Mutex tobeExclusivelyUsed = new Mutex();

		/// <summary>
		/// Index of the last point already written by Do_IntervalStorrings, or -1 when nothing has
		/// been stored yet; the text methods write from the next index on.
		/// </summary>
		public int prevIndex_IntervalStorrings = -1;
		/// <summary>
		/// Byte offset in the .bin file where Initial_IntervalStorrings wrote the point count, so
		/// Do_IntervalStorrings can seek back and overwrite it after appending.
		/// </summary>
		public long countPosition_IntervalStorrings = -1;

		/// <summary>
		/// Caches the related objects once, though most methods below look them up again locally.
		/// </summary>
		public DetectorPointList(object parent) : base(parent)
		{
			mainForm = (MainForm) Get_ParentObject("MainForm");
			sequence = (Sequence) Get_ParentObject("Sequence");
            sampleRun = (SampleRun)Get_ParentObject("SampleRun");
            gUI_TimeProgram = (GUI_TimeProgram) Get_ParentObject("GUI_TimeProgram");
			detectorData = (DetectorData) Get_ParentObject("DetectorData");
			detectorDataList = (DetectorDataList) Get_ParentObject("DetectorDataList");
		}

        /// <summary>
        /// Writes the base state, then the count, then each point into a caller's stream;
        /// DeSerialize_GPCAvedRawPoints reads them back in the same order.
        /// </summary>
        public void Serialize_GPCAvedRawPoints(System.IO.Stream stream, System.Runtime.Serialization.IFormatter formatter)
		{
			base.Serialize(stream, formatter);
            
            formatter.Serialize(stream, Count);
            for(int i = 0; i < Count; i++)
			{
				this[i].Serialize(stream, formatter);
			}
		}

        /// <summary>
        /// Writes the whole list to its .bin file under folderToSaveTo. An empty
        /// folderToSaveTo_Prev means an ordinary save, which is skipped when the points are
        /// released or nothing changed. A non-empty one means saving to another folder, so released
        /// points are first reloaded from the previous folder, or the new file would hold an empty
        /// list.
        /// </summary>
        public void Serialize(string folderToSaveTo, string folderToSaveTo_Prev)
        {
            if (folderToSaveTo_Prev == "")
            {
                // WaitOne with a zero timeout only polls the event and never blocks.
                if (isMemberClearedOnIdle.WaitOne(0, true) || MemberModified == false) //Avoids unnecessary serialization
                {
                    return;
                }
            }
            else if (isMemberClearedOnIdle.WaitOne(0, true) == true)
            {
                CheckToDeSerializeFromIdle(folderToSaveTo_Prev);
            }

            // A name other than the two below leaves subType empty, giving a file such as
            // DPTL__<id>.bin.
            string subType = "";
            if (name == "detectorPointList_Raw")
            {
                subType = "Raw";
            }
            else if (name == "detectorPointList_Conditioned")
            {
                subType = "Conditioned";
            }

            string fileName_Abs = folderToSaveTo + "\\DPTL_" + subType + "_" + Convert.ToString(detectorData.randomID) + ".bin";
            System.IO.Stream stream = new System.IO.FileStream(fileName_Abs, System.IO.FileMode.Create,
                System.IO.FileAccess.Write, System.IO.FileShare.Read);

            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter binaryFormatter =
                new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();

            base.Serialize(stream, binaryFormatter);

            // The count goes before the points so DeSerialize knows how many to read.
            binaryFormatter.Serialize(stream, Count);
            // Above 1000 points a progress window is shown while writing.
            if (Count > 1000)
            {
                MainForm mainForm = (MainForm)Get_ParentObject("MainForm");
                Sample sample = (Sample)Get_ParentObject("Sample");
                SampleRun sampleRun = (SampleRun)Get_ParentObject("SampleRun");
                ProgressingForm progressingForm = new ProgressingForm();
                progressingForm.Show();
                progressingForm.Text = mainForm.phraseList["Saving file..."] + " " + sample.Name + "(" + sampleRun.IndexInList_1_Based.ToString()
                    + "), " + fileName_Abs;
                progressingForm.totalCount = Count;
                for (int i = 0; i < Count; i++)
                {
                    this[i].Serialize(stream, binaryFormatter);

                    // Integer division makes this true only for multiples of 1000: for i = 2500,
                    // 2500 / 1000 * 1000 is 2000, so there is no update; for i = 3000 it gives
                    // 3000.
                    if (i / 1000 * 1000 == i)
                    {
                        if (progressingForm.UpdateProgressingControls(i) == true)
                        {
                            // When UpdateProgressingControls returns true, writing pauses 100 ms
                            // before going on.
                            System.Threading.Thread.Sleep(100);
                        }
                    }
                }
                progressingForm.Dispose();
            }
            else
            {
                for (int i = 0; i < Count; i++)
                {
                    this[i].Serialize(stream, binaryFormatter);
                }
            }
            stream.Close();

            // The backup is a copy of the file just written, not of the previous main file.
            string fileName_Backup_Abs = folderToSaveTo + "\\DPTL_" + subType + "_" + Convert.ToString(detectorData.randomID) + "_Backup.bin";
            System.IO.File.Copy(fileName_Abs, fileName_Backup_Abs, true);

            // Both external copies are taken from the new main file.
            if (Sequence.externalDuplicatedBackup == true)
            {
                string fileName_ExternalDuplicatedBackup_Abs = Sequence.GetSequencePath_ExternalDuplicatedBackup(folderToSaveTo) + 
                    "\\DPTL_" + subType + "_" + Convert.ToString(detectorData.randomID) + ".bin";
                System.IO.File.Copy(fileName_Abs, fileName_ExternalDuplicatedBackup_Abs, true);

                string fileName_ExternalDuplicatedBackup_Backup_Abs = Sequence.GetSequencePath_ExternalDuplicatedBackup(folderToSaveTo) +
                    "\\DPTL_" + subType + "_" + Convert.ToString(detectorData.randomID) + "_Backup.bin";
                System.IO.File.Copy(fileName_Abs, fileName_ExternalDuplicatedBackup_Backup_Abs, true);
            }
        }

        /// <summary>
        /// Starts incremental storage for a run. It empties the list, marks it as held in memory,
        /// and writes a fresh file in the sequence folder with the header and a count, recording
        /// where the count sits. This must run before Do_IntervalStorrings, which opens this file
        /// with FileMode.Open and rewrites the count at countPosition_IntervalStorrings.
        /// </summary>
        public void Initial_IntervalStorrings()
        {
            prevIndex_IntervalStorrings = -1;
            Clear();
            // Reset so the list counts as in memory; otherwise Serialize and DeSerialize would
            // treat it as released.
            isMemberClearedOnIdle.Reset();

            string subType = "";
            if (name == "detectorPointList_Raw")
            {
                subType = "Raw";
            }
            else if (name == "detectorPointList_Conditioned")
            {
                subType = "Conditioned";
            }

            Sequence sequence = (Sequence)Get_ParentObject("Sequence");
            DetectorData detectorData = (DetectorData)Get_ParentObject("DetectorData");
            // Here, as in the other interval methods, sequence.Name serves as the folder path.
            string fileName_Abs = sequence.Name + "\\DPTL_" + subType + "_" + Convert.ToString(detectorData.randomID) + ".bin";
            System.IO.Stream stream = new System.IO.FileStream(fileName_Abs, System.IO.FileMode.Create,
                System.IO.FileAccess.Write, System.IO.FileShare.Read);

            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter binaryFormatter =
                new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();

            base.Serialize(stream, binaryFormatter);

            // Position just before the count, kept for later rewrites.
            countPosition_IntervalStorrings = stream.Position;
            // Count is 0 here because of the Clear above, so the loop writes no points.
            binaryFormatter.Serialize(stream, Count);
            for (int i = 0; i < Count; i++)
            {
                this[i].Serialize(stream, binaryFormatter);
            }
            stream.Close();

            string fileName_Backup_Abs = sequence.Name + "\\DPTL_" + subType + "_" + Convert.ToString(detectorData.randomID) + "_Backup.bin";
            System.IO.File.Copy(fileName_Abs, fileName_Backup_Abs, true);

            if (Sequence.externalDuplicatedBackup == true)
            {
                string fileName_ExternalDuplicatedBackup_Abs = Sequence.GetSequencePath_ExternalDuplicatedBackup(sequence.Name) +
                    "\\DPTL_" + subType + "_" + Convert.ToString(detectorData.randomID) + ".bin";
                System.IO.File.Copy(fileName_Abs, fileName_ExternalDuplicatedBackup_Abs, true);
            }
        }

        /// <summary>
        /// Creates, or truncates to empty, the text export file for this detector;
        /// DoIntervalStorrings_Txt and CloseIntervalStorrings_Txt later append rows to it.
        /// </summary>
        public void InitialIntervalStorrings_Txt()
        {
            Sequence sequence = (Sequence)Get_ParentObject("Sequence");
            // When a steps scheduler exists and automatic raw export is off, no text file is kept;
            // the same test guards the other _Txt methods.
            if (sequence.stepsScheduler != null && sequence.autoRawDataExport == false)
                return;

            //File Name
            Sample sample = (Sample)Get_ParentObject("Sample");
            SampleRun sampleRun = (SampleRun)Get_ParentObject("SampleRun");
            GUI_TimeProgram gUI_TimeProgram = (GUI_TimeProgram)Get_ParentObject("GUI_TimeProgram");
            DetectorDataList detectorDataList = (DetectorDataList)Get_ParentObject("DetectorDataList");
            DetectorData temp_DetectorData = (DetectorData)Get_ParentObject("DetectorData");
            // Name pattern is <sample>_<run index>_Sec_<section index>_Det_<detector index>.txt
            // under RawDataFiles_TXT.
            string filename = sequence.Name + "\\RawDataFiles_TXT" + "\\" + sample.Name + "_" + sampleRun.IndexInList
                            + "_Sec_" + sampleRun.runnableSectionList.IndexOf(gUI_TimeProgram).ToString() 
                            + "_Det_" + detectorDataList.IndexOf(temp_DetectorData).ToString() + ".txt";

            System.IO.Stream txtFileStream = new System.IO.FileStream(filename, System.IO.FileMode.Create,
                System.IO.FileAccess.Write, System.IO.FileShare.Read);
            txtFileStream.Close();
        }

        /// <summary>
        /// Appends the points added since the last store to the run's .bin file and rewrites the
        /// count, at most once per 5 time units of data.
        /// </summary>
        public  void Do_IntervalStorrings()
		{
            if (Count == 0)
                return;

            bool needToUpdate = false;
            // The first call after a reset always stores.
            if (prevIndex_IntervalStorrings == -1)
            {
                needToUpdate = true;
            }
            else
            {
                // Example: with the last stored point at time 12.0, a newest point at 16.9 gives
                // 4.9 and nothing is written, while one at 17.0 gives 5.0 and the new points are
                // stored.
                if (this[Count - 1].Time - this[prevIndex_IntervalStorrings].Time >= 5)
                {
                    needToUpdate = true;
                }
            }

            if (needToUpdate == false)
                return;
            
            string subType = "";
            if (name == "detectorPointList_Raw")
            {
                subType = "Raw";
            }
            else if (name == "detectorPointList_Conditioned")
            {
                subType = "Conditioned";
            }

            Sequence sequence = (Sequence)Get_ParentObject("Sequence");
            DetectorData detectorData = (DetectorData)Get_ParentObject("DetectorData");
            string fileName_Abs = sequence.Name + "\\DPTL_" + subType + "_" + Convert.ToString(detectorData.randomID) + ".bin";
            System.IO.Stream stream = null;
            try
            {
                stream = new System.IO.FileStream(fileName_Abs, System.IO.FileMode.Open,
                System.IO.FileAccess.ReadWrite, System.IO.FileShare.Read);

                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter binaryFormatter =
                    new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();

                // New points go after everything already in the file.
                stream.Position = stream.Length;
                for (int i = prevIndex_IntervalStorrings + 1; i < Count; i++)
                {
                    this[i].Serialize(stream, binaryFormatter);
                }
                // Seeks back to the count written by Initial_IntervalStorrings and overwrites it
                // with the new total, so a reader takes the count and then that many points.
                stream.Position = countPosition_IntervalStorrings;
                binaryFormatter.Serialize(stream, Count);
                stream.Close();
            }
            catch(System.Exception e)
            {
                // Access-denied errors are dropped silently; other errors only go to the debug
                // output, and the method carries on.
                if (e.GetType() != typeof(System.UnauthorizedAccessException))
                    System.Diagnostics.Debug.Print("1.\r\n" + e.ToString());
                if (stream != null)
                    stream.Close();
            }

            // Backups are refreshed in a separate try, so a failed copy does not stop the mark
            // update below.
            try
            {
                string fileName_Backup_Abs = sequence.Name + "\\DPTL_" + subType + "_" + Convert.ToString(detectorData.randomID) + "_Backup.bin";
                System.IO.File.Copy(fileName_Abs, fileName_Backup_Abs, true);

                if (Sequence.externalDuplicatedBackup == true)
                {
                    string fileName_ExternalDuplicatedBackup_Abs = Sequence.GetSequencePath_ExternalDuplicatedBackup(sequence.Name) +
                        "\\DPTL_" + subType + "_" + Convert.ToString(detectorData.randomID) + ".bin";
                    System.IO.File.Copy(fileName_Abs, fileName_ExternalDuplicatedBackup_Abs, true);
                }
            }
            catch (System.Exception e)
            {
                if (e.GetType() != typeof(System.UnauthorizedAccessException))
                    System.Diagnostics.Debug.Print("2.\r\n" + e.ToString());
            }

            // The mark moves even if the write above failed, so those points are not retried by
            // later calls.
            prevIndex_IntervalStorrings = Count - 1;
        }

        /// <summary>
        /// Appends one "time, response" line for each point after prevIndex_IntervalStorrings, with
        /// time rounded to 3 places and response to 4 (12.34567 and 0.123456 give "12.346,
        /// 0.1235"). It reads the shared mark but never moves it, so it must run before
        /// Do_IntervalStorrings advances the mark in the same step, or those rows are never
        /// written.
        /// </summary>
        public void DoIntervalStorrings_Txt()
        {
            Sequence sequence = (Sequence)Get_ParentObject("Sequence");
            if (sequence.stepsScheduler != null && sequence.autoRawDataExport == false)
                return;

            //File Name
            Sample sample = (Sample)Get_ParentObject("Sample");
            SampleRun sampleRun = (SampleRun)Get_ParentObject("SampleRun");
            GUI_TimeProgram gUI_TimeProgram = (GUI_TimeProgram)Get_ParentObject("GUI_TimeProgram");
            DetectorDataList detectorDataList = (DetectorDataList)Get_ParentObject("DetectorDataList");
            DetectorData temp_DetectorData = (DetectorData)Get_ParentObject("DetectorData");
            string filename = sequence.Name + "\\RawDataFiles_TXT" + "\\" + sample.Name + "_" + sampleRun.IndexInList
                            + "_Sec_" + sampleRun.runnableSectionList.IndexOf(gUI_TimeProgram).ToString()
                            + "_Det_" + detectorDataList.IndexOf(temp_DetectorData).ToString() + ".txt";

            System.IO.Stream txtFileStream = null;
            System.IO.StreamWriter txtFileStreamWriter = null;
            try
            {
                txtFileStream = new System.IO.FileStream(filename, System.IO.FileMode.Open,
                    System.IO.FileAccess.ReadWrite, System.IO.FileShare.Read);
                txtFileStream.Position = txtFileStream.Length;
                txtFileStreamWriter = new System.IO.StreamWriter(txtFileStream);

                for (int i = prevIndex_IntervalStorrings + 1; i < this.Count; i++)
                {
                    txtFileStreamWriter.WriteLine("{0}, {1}", Math.Round(this[i].Time, 3)
                        , Math.Round(this[i].Response, 4));
                }
                txtFileStreamWriter.Close();
                txtFileStream.Close();
            }
            catch (System.Exception)
            {
                if (txtFileStreamWriter != null)
                    txtFileStreamWriter.Close();
                if (txtFileStream != null)
                    txtFileStream.Close();
            }
        }

        /// <summary>
        /// Finishes a run. It saves the full list through Serialize, which writes nothing when the
        /// list is unmodified or released, then clears the modified flag up the chain, refreshes
        /// the backup copies and resets the mark to -1 for the next run. CloseIntervalStorrings_Txt
        /// reads the mark, so it must run before this.
        /// </summary>
        public void CloseIntervalStorrings()
        {
            string subType = "";
            if (name == "detectorPointList_Raw")
            {
                subType = "Raw";
            }
            else if (name == "detectorPointList_Conditioned")
            {
                subType = "Conditioned";
            }

            Sequence sequence = (Sequence)Get_ParentObject("Sequence");
            DetectorData detectorData = (DetectorData)Get_ParentObject("DetectorData");
            string fileName_Abs = sequence.Name + "\\DPTL_" + subType + "_" + Convert.ToString(detectorData.randomID) + ".bin";
            string fileName_Backup_Abs = sequence.Name + "\\DPTL_" + subType + "_" + Convert.ToString(detectorData.randomID) + "_Backup.bin";

            Serialize(sequence.Name, "");
            MemberModified = false;
            Do_InvokeParentMember("MemberModified_InIndependentFiles", BindingFlags.SetProperty,
                null,
                new object[] { MemberModified });

            // Copied here as well as inside Serialize so the backup matches the main file even
            // when Serialize returned early.
            System.IO.File.Copy(fileName_Abs, fileName_Backup_Abs, true);

            if (Sequence.externalDuplicatedBackup == true)
            {
                string fileName_ExternalDuplicatedBackup_Abs = Sequence.GetSequencePath_ExternalDuplicatedBackup(sequence.Name) +
                    "\\DPTL_" + subType + "_" + Convert.ToString(detectorData.randomID) + ".bin";
                System.IO.File.Copy(fileName_Abs, fileName_ExternalDuplicatedBackup_Abs, true);
            }

            prevIndex_IntervalStorrings = -1;
        }

        /// <summary>
        /// Writes the rows still after the mark to the text file. Unlike DoIntervalStorrings_Txt it
        /// has no try block, so a missing file or an I/O error reaches the caller.
        /// </summary>
        public void CloseIntervalStorrings_Txt()
        {
            Sequence sequence = (Sequence)Get_ParentObject("Sequence");
            if (sequence.stepsScheduler != null && sequence.autoRawDataExport == false)
                return;

            //File Name
            Sample sample = (Sample)Get_ParentObject("Sample");
            SampleRun sampleRun = (SampleRun)Get_ParentObject("SampleRun");
            GUI_TimeProgram gUI_TimeProgram = (GUI_TimeProgram)Get_ParentObject("GUI_TimeProgram");
            DetectorDataList detectorDataList = (DetectorDataList)Get_ParentObject("DetectorDataList");
            DetectorData temp_DetectorData = (DetectorData)Get_ParentObject("DetectorData");
            string filename = sequence.Name + "\\RawDataFiles_TXT" + "\\" + sample.Name + "_" + sampleRun.IndexInList
                            + "_Sec_" + sampleRun.runnableSectionList.IndexOf(gUI_TimeProgram).ToString()
                            + "_Det_" + detectorDataList.IndexOf(temp_DetectorData).ToString() + ".txt";

            System.IO.Stream txtFileStream = new System.IO.FileStream(filename, System.IO.FileMode.Open,
                    System.IO.FileAccess.ReadWrite, System.IO.FileShare.Read);
            txtFileStream.Position = txtFileStream.Length;
            System.IO.StreamWriter txtFileStreamWriter = new System.IO.StreamWriter(txtFileStream);

            for (int i = prevIndex_IntervalStorrings + 1; i < Count; i++)
            {
                txtFileStreamWriter.WriteLine("{0}, {1}", Math.Round(this[i].Time, 3)
                    , Math.Round(this[i].Response, 4));
            }
            txtFileStreamWriter.Close();
            txtFileStream.Close();
        }

        /// <summary>
        /// Deletes this detector's main and backup .bin files for the given subType if present; the
        /// external duplicate is not touched.
        /// </summary>
        public void Delete_ChildMembers_InIndependentFiles(string folderToSaveTo, string subType)
        {
            string fileName_Abs;
            DetectorData detectorData = (DetectorData)Get_ParentObject("DetectorData");

            fileName_Abs = folderToSaveTo + "\\DPTL_" + subType + "_" + Convert.ToString(detectorData.randomID) + ".bin";
            if (System.IO.File.Exists(fileName_Abs))
                System.IO.File.Delete(fileName_Abs);

            fileName_Abs = folderToSaveTo + "\\DPTL_" + subType + "_" + Convert.ToString(detectorData.randomID) + "_Backup.bin";
            if (System.IO.File.Exists(fileName_Abs))
                System.IO.File.Delete(fileName_Abs);
        }

        //[GPCAveRawPoints]
		public void DeSerialize_GPCAvedRawPoints(System.IO.Stream stream, System.Runtime.Serialization.IFormatter formatter)
		{
			// Reads what Serialize_GPCAvedRawPoints wrote, in the same order (base state, count,
			// then that many points), replacing the current contents.
			base.DeSerialize(stream, formatter);
			Clear();
			int itemInAveRaws_Count = (int) formatter.Deserialize(stream);
			for(int i = 0; i < itemInAveRaws_Count; i++)
			{
				// Each point is added and then filled, and this[i] is that new point only because
				// Clear emptied the list first.
				Add(new DetectorPoint(this));
				this[i].DeSerialize(stream, formatter);
			}
		}

        /// <summary>
        /// Rebuilds the list from the first by-area calibration curve of the sequence's standards.
        /// Each point's time and response are swapped, while its concentration and icon setting are
        /// kept. An empty curve list leaves this list empty, and the result counts as saved, so the
        /// modified flag is cleared.
        /// </summary>
        public void UpdateFrom_GPC_StandardsCaliCurve()
        {
            Sequence sequence = (Sequence)Get_ParentObject("Sequence");

            Clear();
            if (sequence.standards.caliCurveList_ByArea.Count > 0)
            {
                for (int j = 0; j < sequence.standards.caliCurveList_ByArea[0].detectorPointList.Count; j++)
                {
                    CaliCurve.DetectorPoint copingSource_DetectorPoint = sequence.standards.caliCurveList_ByArea[0].detectorPointList[j];
                    DetectorPoint fillingTarget_DetectorPoint = new DetectorPoint(this);
                    fillingTarget_DetectorPoint.time = copingSource_DetectorPoint.response;
                    fillingTarget_DetectorPoint.response = copingSource_DetectorPoint.time;
                    fillingTarget_DetectorPoint.gPC_StdLevelConc = copingSource_DetectorPoint.gPC_StdLevelConc;
                    fillingTarget_DetectorPoint.caliIconUsage = copingSource_DetectorPoint.caliIconUsage;
                    Add(fillingTarget_DetectorPoint);
                }
            }
            MemberModified = false;
            Do_InvokeParentMember("MemberModified_InIndependentFiles", System.Reflection.BindingFlags.SetProperty,
                null,
                new object[] { MemberModified });
        }

        /// <summary>
        /// Loads the list from its .bin file and returns false only when neither the main file nor
        /// the backup can be read. Released points only get the modified flag cleared, and a
        /// calibration-curve detector list is rebuilt from the standards instead. A missing main
        /// file is restored from the backup, or, when neither file exists, the current list is
        /// written out. A zero-length file is rewritten from memory, and a read error restores the
        /// main file from the backup and retries once with isRepeatedFromBackupFile true.
        /// </summary>
        public bool DeSerialize(string folderToSaveTo, bool isRepeatedFromBackupFile)
        {
            // Released points are not read here; CheckToDeSerializeFromIdle resets the event first
            // so that the load below runs.
            if (isMemberClearedOnIdle.WaitOne(0, true) == true)
            {
                MemberModified = false;
                Do_InvokeParentMember("MemberModified_InIndependentFiles", BindingFlags.SetProperty,
                    null,
                    new object[] { MemberModified });
                return true;
            }

            DetectorDataList detectorDataList = (DetectorDataList)Get_ParentObject("DetectorDataList");
            if (detectorDataList.name == "detectorDataList_GPC_CaliCurve")
            {
                UpdateFrom_GPC_StandardsCaliCurve();
                return true;
            }

            string subType = "";
            if (name == "detectorPointList_Raw")
            {
                subType = "Raw";
            }
            else if (name == "detectorPointList_Conditioned")
            {
                subType = "Conditioned";
            }

            DetectorData detectorData = (DetectorData)Get_ParentObject("DetectorData");
            string fileName_Abs = folderToSaveTo + "\\DPTL_" + subType + "_" + Convert.ToString(detectorData.randomID) + ".bin";
            string fileName_Backup_Abs = folderToSaveTo + "\\DPTL_" + subType + "_" + Convert.ToString(detectorData.randomID) + "_Backup.bin";

            if (isRepeatedFromBackupFile == false)
            {
                if (System.IO.File.Exists(fileName_Abs) == false)
                {
                    if (System.IO.File.Exists(fileName_Backup_Abs) == false)
                    {
                        // Forced true so Serialize does not return early for an unmodified list.
                        memberModified = true;
                        Serialize(folderToSaveTo, "");
                        memberModified = false;
                        Do_InvokeParentMember("MemberModified_InIndependentFiles", BindingFlags.SetProperty,
                            null,
                            new object[] { MemberModified });
                        return true;
                    }
                    else
                    {
                        System.IO.File.Copy(fileName_Backup_Abs, fileName_Abs, true);
                    }
                }
            }

            System.IO.Stream stream = null;
            try
            {
                stream = new System.IO.FileStream(fileName_Abs, System.IO.FileMode.Open,
                    System.IO.FileAccess.Read, System.IO.FileShare.Read);

                // A zero-length file is not read; Serialize is asked to write the current list
                // over it instead.
                if (stream.Length == 0)
                {
                    stream.Close();
                    Serialize(folderToSaveTo, "");
                    MemberModified = false;
                    Do_InvokeParentMember("MemberModified_InIndependentFiles", BindingFlags.SetProperty,
                        null,
                        new object[] { MemberModified });
                    return true;
                }

                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter binaryFormatter =
                    new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                // The binder assigned here takes part in resolving the stored types while reading.
                binaryFormatter.Binder = new SequenceSerializationBinder();

                base.DeSerialize(stream, binaryFormatter);
                Clear();
                int count = (int)binaryFormatter.Deserialize(stream);

                // Loading more than 300 points shows a progress window, a lower threshold than the
                // 1000 used when saving.
                if (count > 300)
                {
                    MainForm mainForm = (MainForm)Get_ParentObject("MainForm");
                    Sample sample = (Sample)Get_ParentObject("Sample");
                    SampleRun sampleRun = (SampleRun)Get_ParentObject("SampleRun");
                    ProgressingForm progressingForm = new ProgressingForm();
                    progressingForm.Show();
                    progressingForm.Text = mainForm.phraseList["Loading file..."] + " " + sample.Name + "(" + sampleRun.IndexInList_1_Based.ToString()
                            + "), " + fileName_Abs;
                    progressingForm.totalCount = count;
                    for (int i = 0; i < count; i++)
                    {
                        Add(new DetectorPoint(this));
                        this[i].DeSerialize(stream, binaryFormatter);

                        // Progress updates on multiples of 1000, as in Serialize.
                        if (i / 1000 * 1000 == i)
                        {
                            if (progressingForm.UpdateProgressingControls(i) == true)
                            {
                                System.Threading.Thread.Sleep(100);
                            }
                        }
                    }
                    progressingForm.Dispose();
                }
                else
                {
                    for (int i = 0; i < count; i++)
                    {
                        Add(new DetectorPoint(this));
                        this[i].DeSerialize(stream, binaryFormatter);
                    }
                }

                stream.Close();
            }
            catch
            {
                if (stream != null)
                    stream.Close();
                // On a first failure the backup overwrites the main file and the load is tried
                // once more. A failure on that retry, or a missing backup, returns false with the
                // list possibly only partly filled.
                if (isRepeatedFromBackupFile == false)
                {
                    if (System.IO.File.Exists(fileName_Backup_Abs) == true)
                    {
                        System.IO.File.Copy(fileName_Backup_Abs, fileName_Abs, true);
                        return DeSerialize(folderToSaveTo, true);
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            MemberModified = false;
            Do_InvokeParentMember("MemberModified_InIndependentFiles", BindingFlags.SetProperty,
                null,
                new object[] { MemberModified });

            return true;
        }

        /// <summary>
        /// Reloads released points from folderToSaveTo and returns true when it did so. The event
        /// is reset before DeSerialize so that the call reads the file rather than returning early.
        /// The result of DeSerialize is not passed on.
        /// </summary>
        public bool CheckToDeSerializeFromIdle(string folderToSaveTo)
        {
            bool isRead = false;
            if (isMemberClearedOnIdle.WaitOne(0, true) == true)
            {
                isMemberClearedOnIdle.Reset();
                DeSerialize(folderToSaveTo, false);
                isRead = true;
            }
            return isRead;
        }

        /// <summary>
        /// Drops the points from memory only when they are saved. The event is set first so later
        /// saves and loads know to go to disk. Clear raises the modified flag, but Serialize
        /// returns early on the set event whatever that flag is.
        /// </summary>
        public void CheckToReleaseLargeArrayForIdle()
        {
            if (MemberModified == false)
            {
                isMemberClearedOnIdle.Set();
                Clear();
            }
        }

        /// <summary>
        /// Replaces the contents with new points that copy only time and response from the source,
        /// so other point fields keep their defaults.
        /// </summary>
        public void CopyFrom(DetectorPointList detectorPointList)
        {
            Clear();
            for (int i = 0; i < detectorPointList.Count; i++)
            {
                DetectorPoint detectorPoint = new DetectorPoint(this);
                detectorPoint.time = detectorPointList[i].time;
                detectorPoint.response = detectorPointList[i].response;
                Add(detectorPoint);
            }
        }

        #region CollectionBase

        public event ListChangedEventHandler ListChanged;

        /// <summary>
        /// Runs after an insert through List, such as Insert; it sets the point's OwnerList and
        /// reports ItemAdded. Add below does not trigger it.
        /// </summary>
        protected override void OnInsertComplete(int index, Object value)
        {
            base.OnInsertComplete(index, value);
            DetectorPoint detectorPoint = value as DetectorPoint;
            if (detectorPoint != null)
                detectorPoint.OwnerList = this;

            OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
        }

        protected override void OnRemoveComplete(int index, Object value)
        {
            base.OnRemoveComplete(index, value);
            
            // Reports ItemDeleted with the index the point had.
            OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
        }

        /// <summary>
        /// This method will raise the ListChanged event to all
        /// registered listeners, indexing is NOT thread safe so a
        /// call to this method usually needs to be wrapped in a SyncLock.
        /// </summary>
        /// <param name="e"></param>
        protected internal void OnRecordChanged(ListChangedEventArgs e)
        {
            if (ListChanged != null)
                ListChanged(this, e);
        }

        #endregion

        #region CC_Methods

        //Add
        public int Add(DetectorPoint detectorPoint)
        {
            // InnerList bypasses the CollectionBase hooks, so OnInsertComplete does not run.
            // Unlike Insert, it sets no OwnerList, raises no ListChanged event and sets no
            // modified flag.
            int index = InnerList.Add(detectorPoint);

            return index;
		}

		//Contains
		public bool Contains(DetectorPoint detectorPoint) 
		{
			return List.Contains(detectorPoint);
		}
		public bool Contains(string name)
		{
			// Linear search that returns true on the first point with a matching name.
			for(int i = 0; i < this.Count; i++)
			{
				if(this[i].name == name)
					return true;
			}
			return false;
		}
		
		//Remove
		public void Remove(DetectorPoint detectorPoint)
		{
			List.Remove(detectorPoint);
            // Each edit raises MemberModified and passes it to the parent's
            // MemberModified_InIndependentFiles, so the next Serialize call writes the file.
            MemberModified = true;
            Do_InvokeParentMember("MemberModified_InIndependentFiles", BindingFlags.SetProperty,
                null,
                new object[] { MemberModified });

        }
		
		//Clear
		public void Clear()
		{
			List.Clear();
            // The flag is raised even when the list was already empty.
            MemberModified = true;
            Do_InvokeParentMember("MemberModified_InIndependentFiles", BindingFlags.SetProperty,
                null,
                new object[] { MemberModified });

        }

		//Insert
		public void Insert(int index, DetectorPoint detectorPoint)
		{
			List.Insert(index, detectorPoint);
            MemberModified = true;
            Do_InvokeParentMember("MemberModified_InIndependentFiles", BindingFlags.SetProperty,
                null,
                new object[] { MemberModified });

        }

		//IndexOf
		public int IndexOf(object value)
		{
			return List.IndexOf(value);
		}

		//Indexer
		public DetectorPoint this[int index]
		{
			get {return (DetectorPoint) List[index];}
			set {List[index] = value;}
		}
		/// <summary>
		/// Linear lookup returning the first point with that name, or null. The setter replaces
		/// only the first match and does nothing when there is none.
		/// </summary>
		public DetectorPoint this[string name]
		{
			get 
			{
				for(int i = 0; i < this.Count; i++)
				{
					if(this[i].name == name)
						return (DetectorPoint) List[i];
				}
				return null;
			}
			set
			{
				for(int i = 0; i < this.Count; i++)
				{
					if(this[i].name == name)
					{
						List[i] = value;
						break;
					}
				}
			}
		}
		
		//Bundeled Functions
		public float GetMaximumTime()
		{
			// Assumes the points are in time order: it returns the last point's time, or 0 when
			// the list is empty.
			if(this.Count == 0)
				return 0;
			return this[this.Count - 1].Time;
		}
	    public float GetMaximumResponse()
	    {
            // Starts at -99999, so an empty list, or one whose responses are all at most -99999,
            // returns -99999.
            float max = -99999;
            for (int i = 0; i < this.Count; i++)
		    {
			    if(this[i].Response > max)
				    max = this[i].Response;
		    }
            return max;
	    }
	    public float GetMinimumResponse()
	    {
            // Starts at 99999, so an empty list, or one whose responses are all at least 99999,
            // returns 99999.
            float min = 99999;
            for (int i = 0; i < this.Count; i++)
		    {
			    if(this[i].Response < min)
				    min = this[i].Response;
		    }
            return min;
	    }
		/// <summary>
		/// Returns the index of the point whose time is closest to pointedValue_X and needs at
		/// least one point, since this[0] is read first. The test is strict, so on a tie the
		/// earlier index wins.
		/// </summary>
		public int GetNerestIndexInMatrix_Time(float pointedValue_X)
		{
			float min = Math.Abs(this[0].Time - pointedValue_X);
			int minIndexInMatrix = 0;
			float dist = 0;
			for(int i = 1; i < this.Count; i++)
			{
				dist = Math.Abs(this[i].Time - pointedValue_X);
				if(dist < min)
				{
					min = dist;
					minIndexInMatrix = i;
				}
			}
			return minIndexInMatrix;
		}
		/// <summary>
		/// Searches indexes indexInMatrix_Begin through indexInMatrix_End inclusive for the
		/// response closest to response_Referenced; the earliest index wins ties, and the result is
		/// -1 when Begin is greater than End. Example: responses 5, 8 and 2 at indexes 0 to 2 with
		/// reference 6 give distances 1, 2 and 4, so the result is 0.
		/// </summary>
		public int GetNerestIndexInMatrix_Response(int indexInMatrix_Begin, int indexInMatrix_End, 
			float response_Referenced)
		{
			float minDist = -1;
			int minIndex = -1;
			float dist = -1;
			for(int i = indexInMatrix_Begin; i <= indexInMatrix_End; i++)
			{
				dist = Math.Abs(response_Referenced - this[i].Response);
				if(minIndex == -1)
				{
					minIndex = i;
					minDist = dist;
				}
				else if(minDist > dist)
				{
					minIndex = i;
					minDist = dist;
				}
			}
			return minIndex;
		}
        #endregion
    }
}
