/*
 * Holds the export and data-server options that are saved through the formatter-based
 * Serialize/DeSerialize scheme, and provides a helper that writes one text line into a nested
 * results folder. RemoteDataServerSettings writes its base part first, then four export flags,
 * then two server locations with their folders and activation flags, and last its two
 * peak-property lists; DeSerialize must read them back in exactly that order.
 * WriteOneTextStringToOneFile_Thread takes everything it needs in its constructor, so its write
 * method has no parameters and matches the ThreadStart signature.
 */
using System;
using System.Windows.Forms;
using System.IO;

namespace ChromManager
{
	[Serializable]
	public class RemoteDataServerSettings : MBRObj
    {		
		public bool toExportSearchedPeaksFile_While_SampleDataCollected  =  false;
		public int howManySamplesDataInADataFile  =  1;
        public bool toExportAllSearchedPeaksFiles_AfterAll_SampleDataCollected  =  false;
		public bool toExportSummaryReportFile_WhileEach_SampleDataCollected  =  false;

		/// <summary>
		/// "Local Instrument" is the value that CheckToConnectToInstrumentServer_Thread turns into
		/// a localhost URL, so both locations point at the local machine by default.
		/// </summary>
		public string dataServerLocation_1  =  "Local Instrument";
		public string dataFolder_1  =  "C:\\ChromDataServer";
		public bool activated_dataServerLocation_1  =  false;
		public string dataServerLocation_2  =  "Local Instrument";
		public string dataFolder_2  =  "C:\\ChromDataServer";
		public bool activated_dataServerLocation_2  =  false;

		/// <summary>
		/// These start null, but the constructor always replaces them, so Serialize and DeSerialize
		/// can call into both lists without checking.
		/// </summary>
		public DisplayedPeakPropertyList displayedPeakPropertyList_ExportSearchedPeaksFile  =  null;
		public DisplayedPeakPropertyList displayedPeakPropertyList_ExportSummaryReportFile  =  null;

        public RemoteDataServerSettings(object parent) : base(parent)
        {   
			displayedPeakPropertyList_ExportSearchedPeaksFile	=	new DisplayedPeakPropertyList(this);
			// Each list first receives the default entries for an _All usage, and then Select is
			// called with a narrower usage.
			displayedPeakPropertyList_ExportSearchedPeaksFile.UpdateDefaultList(PeakList.enum_Usage.Generic_All);
			displayedPeakPropertyList_ExportSearchedPeaksFile.Select(PeakList.enum_Usage.Generic);			
			
			displayedPeakPropertyList_ExportSummaryReportFile	=	new DisplayedPeakPropertyList(this);
			displayedPeakPropertyList_ExportSummaryReportFile.UpdateDefaultList(PeakList.enum_Usage.Averaged_All);
			displayedPeakPropertyList_ExportSummaryReportFile.Select(PeakList.enum_Usage.Generic_Averaged_Summary);            			
		}
		 

		#region Save/Read/Override parameters ... ...		
		public override void Serialize(Stream stream, System.Runtime.Serialization.IFormatter formatter)
		{
			// version_DeSerialize is tested only after base.DeSerialize has run, so the base part
			// must come first in both methods.
			base.Serialize(stream, formatter);

			formatter.Serialize(stream, this.toExportSearchedPeaksFile_While_SampleDataCollected);
			formatter.Serialize(stream, this.howManySamplesDataInADataFile);
            formatter.Serialize(stream, this.toExportAllSearchedPeaksFiles_AfterAll_SampleDataCollected);
			formatter.Serialize(stream, this.toExportSummaryReportFile_WhileEach_SampleDataCollected);

			formatter.Serialize(stream, this.dataServerLocation_1);
			formatter.Serialize(stream, this.dataFolder_1);
			formatter.Serialize(stream, this.activated_dataServerLocation_1);
			formatter.Serialize(stream, this.dataServerLocation_2);
			formatter.Serialize(stream, this.dataFolder_2);
			formatter.Serialize(stream, this.activated_dataServerLocation_2);

			displayedPeakPropertyList_ExportSearchedPeaksFile.Serialize(stream, formatter);
			displayedPeakPropertyList_ExportSummaryReportFile.Serialize(stream, formatter);
		}

		public override bool DeSerialize(Stream stream, System.Runtime.Serialization.IFormatter formatter)
		{
			base.DeSerialize(stream, formatter);

			// Streams with a version below 63 hold none of these fields, so the constructor
			// defaults stay in place; the method returns true either way.
			if(this.version_DeSerialize >= 63)
			{
				this.toExportSearchedPeaksFile_While_SampleDataCollected  =  (bool)formatter.Deserialize(stream);
				this.howManySamplesDataInADataFile	  =  (int)formatter.Deserialize(stream);
				this.toExportAllSearchedPeaksFiles_AfterAll_SampleDataCollected  =  (bool)formatter.Deserialize(stream);
				this.toExportSummaryReportFile_WhileEach_SampleDataCollected  =  (bool)formatter.Deserialize(stream);

				this.dataServerLocation_1          =  (string)formatter.Deserialize(stream);
				this.dataFolder_1                  =  (string)formatter.Deserialize(stream);
				this.activated_dataServerLocation_1  =  (bool)formatter.Deserialize(stream);
				this.dataServerLocation_2          =  (string)formatter.Deserialize(stream);
				this.dataFolder_2                  =  (string)formatter.Deserialize(stream);
				this.activated_dataServerLocation_2  =  (bool)formatter.Deserialize(stream);

				// These read into the list instances the constructor created, not into new ones.
				displayedPeakPropertyList_ExportSearchedPeaksFile.DeSerialize(stream, formatter);
				displayedPeakPropertyList_ExportSummaryReportFile.DeSerialize(stream, formatter);
			}

			return true;
		}
		#endregion

		#region Get/Set parameters ...
		/// <summary>
		/// Each setter returns early when the value is unchanged. The activation flags and the peak
		/// lists have no properties and are reached through their public fields.
		/// </summary>
		public bool ToExportSearchedPeaksFile_While_SampleDataCollected
		{
			get
			{
				return this.toExportSearchedPeaksFile_While_SampleDataCollected;
			}

			set
			{
				if(ToExportSearchedPeaksFile_While_SampleDataCollected == value) return;
				this.toExportSearchedPeaksFile_While_SampleDataCollected  =  value;
			}
		}

		public int HowManySamplesDataInADataFile
		{
			get
			{
				return this.howManySamplesDataInADataFile;
			}

			set
			{
				if(HowManySamplesDataInADataFile == value) return;
				this.howManySamplesDataInADataFile  =  value;
			}
		}

        public bool ToExportAllSearchedPeaksFiles_AfterAll_SampleDataCollected
        {
            get
            {
                return this.toExportAllSearchedPeaksFiles_AfterAll_SampleDataCollected;
            }

            set
            {
                if(ToExportAllSearchedPeaksFiles_AfterAll_SampleDataCollected == value) return;
                this.toExportAllSearchedPeaksFiles_AfterAll_SampleDataCollected  =  value;
            }
        }

		public bool ToExportSummaryReportFile_WhileEach_SampleDataCollected
		{
			get
			{
				return this.toExportSummaryReportFile_WhileEach_SampleDataCollected;
			}

			set
			{
				if(ToExportSummaryReportFile_WhileEach_SampleDataCollected == value) return;
				this.toExportSummaryReportFile_WhileEach_SampleDataCollected  =  value;
			}
		}

		public string DataServerLocation_1
		{
			get
			{
				return this.dataServerLocation_1;
			}

			set
			{
				if(DataServerLocation_1 == value) return;
				this.dataServerLocation_1  =  value;
			}
		}

		public string DataFolder_1
		{
			get
			{
				return this.dataFolder_1;
			}

			set
			{
				if(DataFolder_1 == value) return;
				this.dataFolder_1  =  value;
			}
		}
	
		public string DataServerLocation_2
		{
			get
			{
				return this.dataServerLocation_2;
			}

			set
			{
				if(DataServerLocation_2 == value) return;
				this.dataServerLocation_2  =  value;
			}
		}

		public string DataFolder_2
		{
			get
			{
				return this.dataFolder_2;
			}

			set
			{
				if(DataFolder_2 == value) return;
				this.dataFolder_2  =  value;
			}
		}
		#endregion

	}


	[Serializable]	
	public class WriteOneTextStringToOneFile_Thread : System.MarshalByRefObject
	{
        public object parent           =  null;

		public string dataFolder       =  "";
		public string userName         =  "";
		public string sequence_Name    =  "";
        public string fileName         =  "";
        public System.IO.FileMode fileMode  =  FileMode.Create;
        public string lineString       =  "";

        public WriteOneTextStringToOneFile_Thread(object parent, string dataFolder, string userName, string sequence_Name, string fileName, System.IO.FileMode fileMode, string lineString)
        {
            this.parent         =  parent;
		    this.dataFolder     =  dataFolder;
		    this.userName       =  userName;
		    this.sequence_Name  =  sequence_Name;
		    this.fileName       =  fileName;
            this.fileMode       =  fileMode;
            this.lineString     =  lineString;
		}

		public void WriteOneTextStringToOneFile()
		{
			// A failure to create the folder is swallowed here; the check on the next line is the
			// only one that stops the method.
			if(System.IO.Directory.Exists(dataFolder) == false)
			{
				try
				{
					System.IO.Directory.CreateDirectory(dataFolder);
				}
				catch{}
			}
			if(System.IO.Directory.Exists(dataFolder) == false) return; 
		

			string resultIdentificationAbsoluFolder  =  dataFolder + "\\" + userName;
			if(System.IO.Directory.Exists(resultIdentificationAbsoluFolder) == false)
			{
				try
				{
					// A failure at this level or the next is also swallowed, and it shows up later
					// when the FileStream constructor cannot find the folder.
					System.IO.Directory.CreateDirectory(resultIdentificationAbsoluFolder);
				}
				catch{}
			}


			// GetFileNameWithoutExtension drops both the directory part and the extension, so
			// "Seq1.seq" becomes "Seq1".
			string sampleRunAbsoluFolder  =  resultIdentificationAbsoluFolder + "\\" + System.IO.Path.GetFileNameWithoutExtension(sequence_Name);
			if(System.IO.Directory.Exists(sampleRunAbsoluFolder) == false)
			{
				try
				{
					System.IO.Directory.CreateDirectory(sampleRunAbsoluFolder);
				}
				catch{}
			}

			string absolu_FileName  =  sampleRunAbsoluFolder + "\\" + fileName;

			System.IO.Stream fileStream_MaxPeakCount92_MinPeakWidthAt50PercentPeakMaxHeight20_Integration  =  null;
			System.IO.StreamWriter streamWriter_MaxPeakCount92_MinPeakWidthAt50PercentPeakMaxHeight20_Integration  =  null;
			// FileMode.Create truncates an existing file. FileShare.Read lets other readers open
			// the file while it is being written.
			fileStream_MaxPeakCount92_MinPeakWidthAt50PercentPeakMaxHeight20_Integration  =  new FileStream(absolu_FileName, fileMode, FileAccess.Write, FileShare.Read);
            // OpenOrCreate opens at position 0, so moving to Length makes the line append; every
            // other mode writes from the start.
            if(fileMode == FileMode.OpenOrCreate)
			    fileStream_MaxPeakCount92_MinPeakWidthAt50PercentPeakMaxHeight20_Integration.Position  =  fileStream_MaxPeakCount92_MinPeakWidthAt50PercentPeakMaxHeight20_Integration.Length;
            

            streamWriter_MaxPeakCount92_MinPeakWidthAt50PercentPeakMaxHeight20_Integration  =  new StreamWriter(fileStream_MaxPeakCount92_MinPeakWidthAt50PercentPeakMaxHeight20_Integration);
			// WriteLine adds the line terminator, so repeated OpenOrCreate calls build a file with
			// one line per call.
			streamWriter_MaxPeakCount92_MinPeakWidthAt50PercentPeakMaxHeight20_Integration.WriteLine("{0}", lineString);
											
			// The writer is closed first, so its buffered text is flushed into the stream before
			// the file handle is released.
			streamWriter_MaxPeakCount92_MinPeakWidthAt50PercentPeakMaxHeight20_Integration.Close();			
			fileStream_MaxPeakCount92_MinPeakWidthAt50PercentPeakMaxHeight20_Integration.Close();
		}		
    }	
}
