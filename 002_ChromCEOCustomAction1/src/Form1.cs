/*
 * Copies install content from a source directory to a target directory while a small progress
 * window names the folder being copied. Main splits its single argument at the first comma into
 * sOURCEDIR and tARGETDIR, then runs ProgressingForm_Copy on a new thread. That method copies the
 * ChromManager_ReleaseKey_File files into SystemSettings. It then passes four folders to
 * CopyFolderAllContents, which recurses through their subfolders, and finally exits the
 * application.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using System.IO;

namespace ChromCEO_CustomAction1
{
	/// <summary>
	/// Summary description for Form1.
	/// </summary>
	public class Form1 : System.Windows.Forms.Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		
		/// <summary>
		/// Joined to folder names with no separator added, so it must end in one: the argument
		/// "C:\src\,D:\app\" gives "C:\src\" here and "D:\app\" in tARGETDIR.
		/// </summary>
		public string sOURCEDIR = "";
		public string tARGETDIR = "";

		public Form1()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 15);
			this.ClientSize = new System.Drawing.Size(448, 266);
			this.Name = "Form1";
			this.Text = "Form1";
		}
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main(string[] args) 
		{
			if (args.Length==0)
			{
				MessageBox.Show("args.Length == 0");
				return;
			}

			string para_string			 	= args[0].ToString();
			// With no comma, IndexOf returns -1 and the first Substring call below throws.
			int    comma_index		   		= para_string.IndexOf(",",0,para_string.Length);

			Form1 newForm 					= new Form1();
			newForm.sOURCEDIR				= para_string.Substring(0,comma_index+1-1);
			newForm.tARGETDIR				= para_string.Substring(comma_index+1,para_string.Length-(comma_index+1));

			// Main returns at once; this foreground thread keeps the process alive until the copy
			// calls Application.Exit.
			Thread task=new Thread(new ThreadStart(newForm.ProgressingForm_Copy));
			task.Start();
		}

		public void ProgressingForm_Copy()
		{
			//initial progressing form
			ProgressingForm progressingForm = new ProgressingForm();
			progressingForm.totalCount = 100;
			progressingForm.Show();


			progressingForm.Text = "Copying SystemSettings  .....";
			// With totalCount 100 this is 1%, under the 10% floor, so nothing is drawn yet.
			progressingForm.UpdateProgressingControls(1);
			//copy SystemSetting files
			string[] files = Directory.GetFiles(sOURCEDIR + "ChromManager_ReleaseKey_File");
			for(int i=0; i<files.Length; i++)
			{
				string fileName = Path.GetFileName(files[i]);
				//create file
				if (File.Exists(tARGETDIR+"SystemSettings\\"+fileName))
				{
					// Clearing attributes such as read-only lets the delete succeed; the copy is
					// set to Normal too, since File.Copy keeps the source file's attributes.
					File.SetAttributes(tARGETDIR+"SystemSettings\\"+fileName, FileAttributes.Normal);
					File.Delete(tARGETDIR+"SystemSettings\\"+fileName);
				}
				File.Copy(files[i], tARGETDIR+"SystemSettings\\"+fileName,true);
				File.SetAttributes(tARGETDIR+"SystemSettings\\"+fileName, FileAttributes.Normal);
			}

			progressingForm.progressPercent_Next = 0;
			progressingForm.UpdateProgressingControls(10);

			CopyFolderAllContents("Examples",progressingForm);
			CopyFolderAllContents("Manuals",progressingForm);
			CopyFolderAllContents("ValidationSourceData",progressingForm);
			CopyFolderAllContents("Chrom58_ForCDMakings",progressingForm);
			

			progressingForm.Dispose();

			Application.Exit();
		}


		public void  CopyFolderAllContents(string folderPatialString, ProgressingForm progressingForm)
		{
			progressingForm.Text = "Copying "+folderPatialString+".....";
			// Every call, including each recursive one, shows the bar at 25% and then 75%. Without
			// this reset, the parent's 75% step leaves the threshold at 85, so a nested call's 25%
			// step would not be drawn.
			progressingForm.progressPercent_Next = 0;
			progressingForm.UpdateProgressingControls(25);
			//copy folderPatialString files
			if (!Directory.Exists(tARGETDIR+folderPatialString))
			{
				//Create Folder
				Directory.CreateDirectory(tARGETDIR+folderPatialString);
			}

			string[] files = Directory.GetFiles(sOURCEDIR+folderPatialString);
			for(int i=0; i<files.Length; i++)
			{
				string fileName = Path.GetFileName(files[i]);
				//create file
				string destFile=tARGETDIR+folderPatialString+"\\"+fileName;
				if (File.Exists(destFile))
				{
					File.SetAttributes(destFile, FileAttributes.Normal);
					File.Delete(destFile);
				}
				File.Copy(files[i], destFile,true);
				File.SetAttributes(destFile, FileAttributes.Normal);
				progressingForm.Text = "Copying "+folderPatialString+" from "+files[i].ToString()+" To "+destFile;
			}

			progressingForm.progressPercent_Next = 0;
			progressingForm.UpdateProgressingControls(75);

			//copy folder
			string[] folders = Directory.GetDirectories(sOURCEDIR+folderPatialString);
			for(int i=0; i<folders.Length; i++)
			{
				string folderName = Path.GetFileName(folders[i]);
				// The path stays relative to both roots, so the subfolder tree is recreated under
				// tARGETDIR, depth first.
				CopyFolderAllContents(folderPatialString+"\\"+folderName, progressingForm);
			}
		}
	}
	
}
