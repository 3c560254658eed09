////////////////////////////////////////////////////////////////////////////
// MainForm.RunAndSystemMenus.cs
//

namespace ChromManager
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Windows.Forms;
	using System.Threading;
	using System.IO;
	using System.IO.Compression;
	using System.Runtime.Remoting;
	using System.Runtime.Remoting.Channels;
	using System.Runtime.Remoting.Channels.Tcp;

	using System.Runtime.Serialization.Formatters.Binary;
	using System.Security.Cryptography;

	using DevExpress.XtraBars;
	using DevExpress.XtraEditors;



	public partial class MainForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Delegate types for calls that other threads hand to this window so the work runs on the
		/// UI thread; the constructor builds the matching fields from
		/// GenericCommandFromOtherThread, UpdateFromOtherThreads,
		/// Refresh_OpenedFormList_UserControl, DisposeWindow, ShowWindow and
		/// ToCreateToRunNextSameSequence.
		/// </summary>
		public delegate void GenericCommandFromOtherThread_Delegate(string command);
		public delegate void UpdateFromOtherThreads_Delegate(object obj, string description);
		
		public delegate void Refresh_OpenedFormList_UserControl_Delegate();
		public delegate void DisposeWindow_Delegate(System.Windows.Forms.Form form);
		public delegate void ShowWindow_Delegate(System.Windows.Forms.Form form);
		public delegate int NextRandomID_Delegate();
		public delegate void ToCreateToRunNextSameSequence_Delegate(Sequence sequence_Prev);

		/// <summary>
		/// Bit values that callers combine with |; PlaySound only tests SND_ASYNC, so AudioPlay's
		/// SND_ASYNC | SND_NOWAIT | SND_FILENAME (1 + 8192 + 131072 = 139265) plays in the
		/// background and the other bits change nothing there.
		/// </summary>
		[Flags]
		public enum PlaySoundFlags : int
		{
			SND_SYNC = 0,
			SND_ASYNC = 1,
			SND_NODEFAULT = 2,
			SND_LOOP = 8,
			SND_NOSTOP = 16,
			SND_NOWAIT = 8192,
			SND_FILENAME = 131072,
			SND_RESOURCE = 262148,
		}

		/// <summary>
		/// Custom command codes for ServiceController.ExecuteCommand, which only accepts custom
		/// commands from 128 to 255; these use 129 to 133, and MainForm_Load sends
		/// Increase_runningCEO_Count (130) at start, ignoring any failure.
		/// </summary>
		public enum enum_CustomCommand_CEO_Generic_Service_1 : int
		{
			Default = 129,
			Increase_runningCEO_Count = 130,
			Decrease_runningCEO_Count = 131,
			Set_CanStop = 132,
			Reset_CanStop = 133,
		}
	
		/// <summary>
		/// The font is cached in usedFont after the first read. A missing, unreadable or unparsable
		/// font file in SystemSettings leads to a language-based default, which is written back so
		/// the next start reads the same font. If the file cannot be opened for writing after the
		/// retries, the default is returned and cached but not saved.
		/// </summary>
		public Font UsedFont
		{
			get
			{
				if(usedFont != null)
					return usedFont;
				string strFile = systemDirectory + @"\SystemSettings\" + DefaultFont_FileName;

				FontConverter fontConverter = new FontConverter();
				// Stays true only while a font has really been read; false sends control to the
				// default-and-save branch below.
				bool b_ToReLoad = true; 

				if(!File.Exists(strFile))
					b_ToReLoad = false;

				if(b_ToReLoad)
				{
					Stream loadStream = null;
					try
					{
						loadStream = new FileStream(strFile, FileMode.Open, FileAccess.Read, FileShare.Read);
						StreamReader reader = new StreamReader(loadStream);
						// The whole file is one font string in invariant culture; a malformed
						// string throws and is handled by the catch below.
						usedFont = (Font)fontConverter.ConvertFromInvariantString(reader.ReadToEnd()); //讀進來
						loadStream.Close();
						if(usedFont == null)
							b_ToReLoad = false;
					}
					catch
					{
						// Any failure to open, read or parse closes the stream and falls through
						// to writing a default font.
						if(loadStream != null)
							loadStream.Close();
						b_ToReLoad = false;
					}
				}
				if(!b_ToReLoad)
				{
					Stream saveStream = null;
					// The loop leaves with saveStream set on the first successful open; after 30
					// failures saveStream is still null.
					for(int tries = 0; tries < 30; tries++)	// about 3 s while another program holds the file
					{
						try
						{
							// FileMode.Create truncates the old content, so a bad font string is
							// replaced outright; FileShare.Read lets other readers open the file
							// meanwhile.
							saveStream = new FileStream(strFile, FileMode.Create, FileAccess.Write, FileShare.Read);
						}
						catch
						{
							Thread.Sleep(100);
							continue;
						}
						break;
					}

					// The default depends on the language of the current phrase list: a 12-point
					// font for "Chinese (Taiwan)", otherwise the generic serif family at 10
					// points.
					if(phraseList.englishName == "Chinese (Taiwan)")
					{
						usedFont = new Font("DFKai-SB", 12);
					}
					else
					{
						FontFamily fontFamily = FontFamily.GenericSerif;
						usedFont = new Font(fontFamily.Name, 10);
					}
					// Failing to write only loses the saved copy; the default is already cached in
					// usedFont for this session.
					if(saveStream == null)
						return usedFont;
					StreamWriter writer = new StreamWriter(saveStream);
					writer.Write(fontConverter.ConvertToInvariantString(usedFont));
					writer.Flush();
					saveStream.Close();
				}

				return usedFont;
			}
			set
			{
				// A font equal to the current one changes nothing and writes nothing.
				if(usedFont.Equals(value)) 
					return;

				// The cache is replaced before the file is written, so the new font applies in
				// this session even when the file cannot be opened.
				usedFont = value;
				string strFile = systemDirectory + @"\SystemSettings\" + DefaultFont_FileName;

				FontConverter fontConverter = new FontConverter();
				Stream saveStream = null;
				for(int tries = 0; tries < 30; tries++)	// about 3 s while another program holds the file
				{
					try
					{
						saveStream = new FileStream(strFile, FileMode.Create, FileAccess.Write, FileShare.Read);
					}
					catch
					{
						Thread.Sleep(100);
						continue;
					}
					break;
				}
				if(saveStream == null)
					return;
				StreamWriter writer = new StreamWriter(saveStream);
				writer.Write(fontConverter.ConvertToInvariantString(value));
				writer.Flush();
				saveStream.Close();
			}
		}

		private void barButtonItem_DefaultFont_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			// The dialog starts from the current font; after OK the setter saves the choice, and
			// the captions are translated again before the user is asked to restart.
			FontDialog fontDialog = new FontDialog();
			fontDialog.Font = this.UsedFont;
			if(fontDialog.ShowDialog() == DialogResult.OK)
			{
				this.UsedFont = fontDialog.Font;
				this.UpdatePhrases();
				MessageBox.Show(this, phraseList["Please exit this application and re-enter to take changes"]);
			}
		}

		/// <summary>
		/// Lists each subfolder of Examples by name; the chosen name is joined back onto the
		/// Examples path and opened as a sequence folder. Any exception here, including one from
		/// Do_Sequence_Open, ends in the same generic message.
		/// </summary>
		private void barButtonItem_OpenDemoExampleSequence_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			try
			{
				GenericListBoxForm genericListBoxForm = new GenericListBoxForm();
				genericListBoxForm.mainForm = this;
				genericListBoxForm.Font = usedFont;
				genericListBoxForm.simpleButton_MoreItems.Visible = false;
			
				genericListBoxForm.Text = phraseList["Please select a Sequence folder to be opened"];
				genericListBoxForm.textBox_Descriptions.Text = phraseList["Please select a Sequence folder to be opened"];

				string [] files = System.IO.Directory.GetDirectories(systemDirectory + @"\Examples");
				
				for(int i = 0; i < files.Length; i++)
				{
					genericListBoxForm.listBox_Items.Items.Add(Path.GetFileName(files[i]));
				}
				genericListBoxForm.listBox_Items.SelectedValue = Path.GetFileName(files[0]);
				genericListBoxForm.Location = new System.Drawing.Point(0,0);
				
				if(genericListBoxForm.ShowDialog(this) == DialogResult.OK)
				{
					// OK with nothing selected shows a message instead of opening anything.
					if(genericListBoxForm.listBox_Items.SelectedIndex == -1)
					{
						MessageBox.Show(phraseList["No Item(s) selected"]);
						return;
					}
				
					string sequenceFileName = Convert.ToString(genericListBoxForm.listBox_Items.Items[genericListBoxForm.listBox_Items.SelectedIndex]);
					Do_Sequence_Open(systemDirectory + @"\Examples\" + sequenceFileName);
				}
			}
			catch
			{
				MessageBox.Show("barButtonItem_OpenDemoExampleSequence_ItemClick --- catched");
			}
		}

		private void barButtonItem_GPC_CalculationPackage_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			
		}
		
		/// <summary>
		/// Checks every open sequence that has no stepsScheduler before any of them starts,
		/// stopping at the first that fails. The second check is skipped when CheckToPrepare_Run
		/// fails, so a multi-run starts only after all idle sequences pass both.
		/// </summary>
		public bool RequestUserTo_Run_RunMultiSequences()
		{
			bool b_Ok = true;
			for(int i = 0; i < this.openedFormList.Count; i++)
			{
				// The match is on the exact runtime type name, so only objects whose own class is
				// named "Sequence" are counted.
				if(this.openedFormList[i].obj.GetType().Name == "Sequence")
				{
					Sequence sequence = (Sequence)this.openedFormList[i].obj;

					// A sequence that already has a stepsScheduler counts as started and is
					// neither checked nor run again.
					if(sequence.stepsScheduler == null)
					{
						if(!sequence.CheckToPrepare_Run())
						{
							b_Ok = false;
							break;
						}
						if(!sequence.CheckToCall_CheckToLetUserToSetSampleRunnable_BeforRun(false))
						{
							b_Ok = false;
							break;
						}
					}
				}
			}
			return b_Ok;
		}
		private void barButtonItem_Run_RunMultiSequences_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			// Running needs the Instrument Connections access of the current user; without it
			// nothing is checked or started.
			if(!this.accessesOpened.instrumentConnections)
			{
				MessageBox.Show(this.phraseList["Instrument Connections"] + ", " + 
					this.phraseList["Access have to be Opened"]);
				return;
			}

			bool b_Ok = this.RequestUserTo_Run_RunMultiSequences();
			if(!b_Ok)
				return;

			for(int i = 0; i < this.openedFormList.Count; i++)
			{
				if(this.openedFormList[i].obj.GetType().Name == "Sequence")
				{
					Sequence sequence = (Sequence)this.openedFormList[i].obj;

					if(sequence.stepsScheduler == null)
					{
						// CheckToPrepare_Run is called a second time here; a sequence that fails
						// it now is skipped without a message, while the others still start and
						// each start is logged.
						if(sequence.CheckToPrepare_Run())
						{
							sequence.Run();
							AddModiLog(Sequence.enum_ModiLog_Type.Run_RunMultiSequences.ToString(), sequence.Name);
						}
					}
				}
			}
		}
		private void barButtonItem_ReplayDemo_MultiSequences_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if(this.accessesOpened.instrumentConnections == false)
			{
				MessageBox.Show(this.phraseList["Instrument Connections"] + ", " + 
					this.phraseList["Access have to be Opened"]);
				return;
			}

			// The user must confirm with OK before any check runs; the same phrase serves as both
			// the text and the caption.
			if(MessageBox.Show(null, this.phraseList["Please make sure to remove All Chromatograms without recovery ?"], 
				this.phraseList["Please make sure to remove All Chromatograms without recovery ?"], 
				MessageBoxButtons.OKCancel) != DialogResult.OK)
				return;

			bool b_Ok = this.RequestUserTo_Run_RunMultiSequences();
			if(!b_Ok)
				return;

			for(int i = 0; i < this.openedFormList.Count; i++)
			{
				if(this.openedFormList[i].obj.GetType().Name == "Sequence")
				{
					Sequence sequence = (Sequence)this.openedFormList[i].obj;

					if(sequence.stepsScheduler == null)
					{
						if(sequence.CheckToPrepare_Run())
						{
							// The flag is set before Run so the run starts in simulation; it is
							// logged with the same type as a real multi-run.
							sequence.simulationTesting = true;
							sequence.Run();
							AddModiLog(Sequence.enum_ModiLog_Type.Run_RunMultiSequences.ToString(), sequence.Name);
						}
					}
				}
			}
		}
		/// <summary>
		/// Stops every sequence whose scheduler thread is still alive by calling its window's own
		/// Stop handler with null arguments, so the stop takes the same path as the button in that
		/// window. The sequence's linkedForm must be a Sequence_Form for the cast to hold.
		/// </summary>
		private void barButtonItem_Run_StopMultiSequences_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			for(int i = 0; i < this.openedFormList.Count; i++)
			{
				if(this.openedFormList[i].obj.GetType().Name == "Sequence")
				{
					Sequence sequence = (Sequence)this.openedFormList[i].obj;

					if(sequence.stepsScheduler != null)
					{
						if(sequence.stepsScheduler.IsAlive)
						{
							((Sequence_Form)sequence.linkedForm).barButtonItem_Run_Stop_ItemClick(null, null);
							AddModiLog(Sequence.enum_ModiLog_Type.Stop_MultiSequences.ToString(), sequence.Name);
						}
					}
				}
			}
		}

		private void barButtonItem_Run_Batched_Sequences_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
		
		}

		private void barButtonItem_DefaultSequenceColor_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			DefaultSequenceColor_Form defaultSequenceColor_Form = new DefaultSequenceColor_Form();
			defaultSequenceColor_Form.mainForm = this;
			
			defaultSequenceColor_Form.ShowDialog();
		}

		/// <summary>
		/// Refused while HaveSequenceRunning returns a non-empty string, which names what is
		/// running. The setting lives on the local instrument server; the check mark and every open
		/// sequence copy the new value, and nothing happens without a server.
		/// </summary>
		private void barCheckItem_AutoRawDataExport_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{

			string haveSequenceRunning = HaveSequenceRunning();

			if(haveSequenceRunning != "")
			{
				MessageBox.Show(this.phraseList["Some Sequence is running"] + ": " + haveSequenceRunning);
				return;
			}

			if(this.localInstrumentServer != null)
			{
				localInstrumentServer.AutoRawDataExport = !localInstrumentServer.AutoRawDataExport;
				barCheckItem_AutoRawDataExport.Checked = localInstrumentServer.AutoRawDataExport;

				for(int i = 0; i < this.openedFormList.Count; i++)
				{
					if(this.openedFormList[i].obj.GetType().Name == "Sequence")
					{
						Sequence sequence = (Sequence)this.openedFormList[i].obj;
						sequence.autoRawDataExport = localInstrumentServer.AutoRawDataExport;
					}
				}
			}
		}

		/// <summary>
		/// Turning the backup on first asks for a folder; Cancel returns before the toggle, so the
		/// setting stays off and the plain caption comes back. The chosen path reaches the server
		/// and every open sequence before the flag flips. Turning it off keeps the stored path and
		/// only resets the caption.
		/// </summary>
		private void barCheckItem_ExternalDuplicatedBackup_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			string haveSequenceRunning = HaveSequenceRunning();

			if(haveSequenceRunning != "")
			{
				MessageBox.Show(this.phraseList["Some Sequence is running"] + ": " + haveSequenceRunning);
				return;
			}

			if(this.localInstrumentServer != null)
			{
				if(localInstrumentServer.ExternalDuplicatedBackup == false)
				{ 
					FolderBrowserDialog folderBrowser = new FolderBrowserDialog();
					folderBrowser.Description = phraseList["Please select or create a folder to Backup all files of saved Sequences"];
					// The default folder is created before the dialog so it can be preselected; it
					// stays on disk even when the user cancels.
					if(!System.IO.Directory.Exists(@"C:\ChromBackup"))
					{
						System.IO.Directory.CreateDirectory(@"C:\ChromBackup");
					}
					folderBrowser.SelectedPath = @"C:\ChromBackup";

					folderBrowser.ShowNewFolderButton = true;
					if(folderBrowser.ShowDialog() != DialogResult.OK)
					{
						this.barCheckItem_ExternalDuplicatedBackup.Caption = phraseList["External Duplicated Backup"];
						return;
					}
					localInstrumentServer.ExternalDuplicatedBackupPath = folderBrowser.SelectedPath;
					for(int i = 0; i < this.openedFormList.Count; i++)
					{
						if(this.openedFormList[i].obj.GetType().Name == "Sequence")
						{
							Sequence sequence = (Sequence)this.openedFormList[i].obj;
							sequence.ExternalDuplicatedBackupPath = localInstrumentServer.ExternalDuplicatedBackupPath;
						}
					}
					this.barCheckItem_ExternalDuplicatedBackup.Caption = phraseList["External Duplicated Backup"]
						 + ": " + localInstrumentServer.ExternalDuplicatedBackupPath;
				}
				else
				{
					this.barCheckItem_ExternalDuplicatedBackup.Caption = phraseList["External Duplicated Backup"];
				}

				// Reached only after a successful folder choice or when switching off, so the flag
				// and each sequence's copy always flip together.
				localInstrumentServer.ExternalDuplicatedBackup = !localInstrumentServer.ExternalDuplicatedBackup;
				barCheckItem_ExternalDuplicatedBackup.Checked = localInstrumentServer.ExternalDuplicatedBackup;

				for(int i = 0; i < this.openedFormList.Count; i++)
				{
					if(this.openedFormList[i].obj.GetType().Name == "Sequence")
					{
						Sequence sequence = (Sequence)this.openedFormList[i].obj;
						sequence.externalDuplicatedBackup = localInstrumentServer.ExternalDuplicatedBackup;
					}
				}
			}
		}
		/// <summary>
		/// Follows the same pattern as the other backup toggles: refused while anything runs, then
		/// flipped on the server and copied to the check mark and every open sequence.
		/// </summary>
		private void barCheckItem_SampleMapDisplayed_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			string haveSequenceRunning = HaveSequenceRunning();

			if(haveSequenceRunning != "")
			{
				MessageBox.Show(this.phraseList["Some Sequence is running"] + ": " + haveSequenceRunning);
				return;
			}

			if(this.localInstrumentServer != null)
			{
				this.localInstrumentServer.SampleMapDisplayed = !this.localInstrumentServer.SampleMapDisplayed;
				this.barCheckItem_SampleMapDisplayed.Checked = this.localInstrumentServer.SampleMapDisplayed;

				for(int i = 0; i < this.openedFormList.Count; i++)
				{
					if(this.openedFormList[i].obj.GetType().Name == "Sequence")
					{
						Sequence sequence = (Sequence)this.openedFormList[i].obj;
						sequence.SampleMapDisplayed = localInstrumentServer.SampleMapDisplayed;
					}
				}
			}
		}
	
		//---------------------------------------------------------//
		private void barButtonItem_UserAccount_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			UserAccount_Form userAccountDB_Form = new UserAccount_Form(this.securityDB);
			userAccountDB_Form.mainForm = this;

			userAccountDB_Form.ShowDialog(this);
		}
		private void barButtonItem_InstrumentDatings_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if(this.accessesOpened.instrumentDatings == false)
			{
				MessageBox.Show(this.phraseList["Instrument Datings"] + ", " + 
					this.phraseList["Access have to be Opened"]);
				return;
			}
		}

		private void barButtonItem_SystemModificationRecords_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			// call 另外一個表單
			ModiLogList_Form modiLogList_Form = new ModiLogList_Form(this);
			modiLogList_Form.ShowDialog();
		}

		private void barButtonItem_RemoteDataServerSettings_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			RemoteDataServerSettings_Form remoteDataServerSettings_Form = new RemoteDataServerSettings_Form(this);
			remoteDataServerSettings_Form.ShowDialog();
		}

		/// <summary>
		/// The stored path is read at the next start by
		/// Do_DefaultSequenceToRunWhileApplicationExecuted. OK sets a new folder, Cancel clears the
		/// setting, so cancelling this dialog is how auto-run is switched off. Nothing happens
		/// without a local instrument server.
		/// </summary>
		private void barButtonItem_DefaultSequenceToRunWhileApplicationExecuted_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if(localInstrumentServer != null)
			{
				FolderBrowserDialog folderBrowser = new FolderBrowserDialog();
				folderBrowser.Description = phraseList["Please select a Sequence folder"];
			
				// Preselects the stored folder only while it still exists.
				if(localInstrumentServer.DefaultSequenceToRunWhileApplicationExecutedPath != "" 
					&& System.IO.Directory.Exists(localInstrumentServer.DefaultSequenceToRunWhileApplicationExecutedPath))
				{
					folderBrowser.SelectedPath = localInstrumentServer.DefaultSequenceToRunWhileApplicationExecutedPath;
				}

				folderBrowser.ShowNewFolderButton = false;
				if(folderBrowser.ShowDialog() == DialogResult.OK)
				{
					// A folder inside the external backup path is refused, and the earlier choice
					// stays as it was.
					if(Sequence.IsLocatedIn_ExternalDuplicatedBackupPath(this, folderBrowser.SelectedPath) == true)
					{
						folderBrowser.Dispose();
						return;
					}

					localInstrumentServer.DefaultSequenceToRunWhileApplicationExecutedPath = folderBrowser.SelectedPath;
					this.barButtonItem_DefaultSequenceToRunWhileApplicationExecuted.Caption = phraseList["Sequence to Auto-Run"]
						 + ": " + localInstrumentServer.DefaultSequenceToRunWhileApplicationExecutedPath;
					return;
				}
				// Reached on Cancel: the auto-run path becomes empty and the caption loses its
				// path.
				localInstrumentServer.DefaultSequenceToRunWhileApplicationExecutedPath = "";
				this.barButtonItem_DefaultSequenceToRunWhileApplicationExecuted.Caption = phraseList["Sequence to Auto-Run"];
				return;
			}
		}

		/// <summary>
		/// The user may pick either a sequence folder or the folder that holds sequences. Each
		/// subfolder with both structure files is listed if its saved version fits, sorted by
		/// creation time; after the user confirms the list, the QC window gets the parent folder
		/// and the same collection.
		/// </summary>
		private void barButtonItem_QC_List_Over_Sequences_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			FolderBrowserDialog folderBrowser = new FolderBrowserDialog();
			folderBrowser.Description = phraseList["Please select a Sequence folder to be opened"];
			folderBrowser.ShowNewFolderButton = false;
			if(folderBrowser.ShowDialog() != DialogResult.OK)
			{
				folderBrowser.Dispose();
				return;
			}
			string fileName = folderBrowser.SelectedPath;
			folderBrowser.Dispose();

			string sequencesFolderPath = "";

			// A folder holding both structure files is itself a sequence, so its parent is used
			// instead; picking one sequence therefore lists it together with its siblings.
			if(System.IO.File.Exists(fileName + @"\sequence_structure.bin") == true
				&& System.IO.File.Exists(fileName + @"\sequence_structure_Backup.bin") == true)
			{
				sequencesFolderPath = Path.GetDirectoryName(fileName);
			}
			else
			{
				sequencesFolderPath = fileName;
			}
			
			TimedStringValueList sequenceCollection_ForSelection = new TimedStringValueList(null);
			string [] folders = System.IO.Directory.GetDirectories(sequencesFolderPath);
			for(int i = 0; i < folders.Length; i++)
			{
				if(System.IO.File.Exists(folders[i] + @"\sequence_structure.bin") == true
					&& System.IO.File.Exists(folders[i] + @"\sequence_structure_Backup.bin") == true)
				{
					MBRObj sequenceObj = null;
					Stream loadStream = null;
					try
					{
						loadStream = new FileStream(folders[i] + @"\sequence_structure.bin", 
							FileMode.Open, FileAccess.Read, FileShare.Read);
						// Only the MBRObj header of the structure is read here, with
						// SequenceSerializationBinder mapping the stored types;
						// version_DeSerialize is what the filter below needs.
						BinaryFormatter serializer = new BinaryFormatter();
						serializer.Binder = new SequenceSerializationBinder();
						sequenceObj = new MBRObj();
						sequenceObj.DeSerialize(loadStream, serializer);
						loadStream.Close();
					}
					catch
					{
						// A structure that cannot be read leaves sequenceObj null, and null passes
						// the filter below, so such folders are still listed.
						sequenceObj = null;
						if(loadStream != null)
							loadStream.Close();
					}

					// With version 693, folders saved as 692 or 693 are listed, while 691 or 694
					// are left out.
					if(sequenceObj == null || 
						(sequenceObj.version_DeSerialize >= 692 && sequenceObj.version_DeSerialize <= this.version) )
					{
						DateTime folderTime = System.IO.Directory.GetCreationTime(folders[i]);
						string dirName = Path.GetFileName(folders[i]);
						TimedStringValue timedStringValue = new TimedStringValue(sequenceCollection_ForSelection, dirName, 
							folderTime, folders[i]); 
	
						// Insertion by creation time: the entry goes before the first one that is
						// later, else at the end. For times b 09:00, a 10:00 and c 09:00 found in
						// the order a, b, c, the list becomes [b, c, a]; equal times keep the
						// order in which they were found.
						bool inserted = false;
						for(int j = 0; j < sequenceCollection_ForSelection.Count; j++)
						{
							if(folderTime < sequenceCollection_ForSelection[j].RecordedDateTime)
							{
								sequenceCollection_ForSelection.Insert(j, timedStringValue);
								inserted = true;
								break;
							}
						}
						if(!inserted)
							sequenceCollection_ForSelection.Add(timedStringValue);
					}
				}
			}
			
			SequenceList_Form sequenceList_Form = new SequenceList_Form(this, sequenceCollection_ForSelection);

			// Cancel ends here without opening the QC window.
			if(sequenceList_Form.ShowDialog() != DialogResult.OK)
				return;

			//=========================================================//
			// QC Package window
			QC_List_Form qcList_Form = new QC_List_Form(this, sequencesFolderPath, sequenceCollection_ForSelection);
			qcList_Form.ShowDialog();
			//=========================================================//
		}
	}
}
