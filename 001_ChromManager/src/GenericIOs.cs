/*
 * Static helpers for export and file handling: late-bound spreadsheet cell writes, a two-stage
 * reordering of ASCII strings with its counterpart, folder size, folder copy, and opening a file
 * with its associated program. In the forward reordering, characters are first moved to stride-3
 * positions. The bytes are then cut into three sections, each section is reordered once more, and
 * the sections are rotated. The De_ methods undo the byte stage and then the character stage.
 * WriteExcelCell relies on GetASCIIChar to turn a zero-based column index into column letters.
 */
using System;
using System.Text;
using System.IO;
using System.Reflection;
using System.Windows.Forms; 
namespace ChromManager
{
    /// <summary>
    /// Summary description for GenericIOs.
    /// </summary>
    public class GenericIOs
    {
        public static string GetASCIIChar(int startIndex)
        {
            string asciis = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
            // Indexes 0 to 25 give A to Z, and 26 or more give multi-letter names such as "AA". A
            // negative index makes the Substring call throw, which is caught in WriteExcelCell.
            if (startIndex < asciis.Length)
            {
                return asciis.Substring(startIndex, 1);
            }
            else
            {
                // Traced: 27 gives GetASCIIChar(0) plus "B", which is "AB". 701 gives "ZZ", and
                // 702 gives GetASCIIChar(26) plus "A", which is "AAA".
                return GetASCIIChar(startIndex / asciis.Length - 1) + asciis.Substring(startIndex % asciis.Length, 1);
            }
        }

        // 将一个字符串写入到Excel的一个单元格中
        public static bool WriteExcelCell(
            object objSheet_Late,
            int cellColumnIndex,
            int cellRowIndex,
            string cellContent)
        {
            try
            {
                object[] args = new object[2];

                // Builds an A1-style address from zero-based indices, so column 2 and row 0 give
                // "C1". Missing.Value fills the optional second argument of Range.
                args[0] = GetASCIIChar(cellColumnIndex) + (cellRowIndex + 1).ToString();
                args[1] = System.Reflection.Missing.Value;
                // The sheet is late-bound, so Range and Value are resolved by name at run time.
                // Any failure, including an invalid address, lands in the catch and returns false.
                object objRange = objSheet_Late.GetType().InvokeMember("Range", BindingFlags.GetProperty, null, objSheet_Late, args);

                // 写入 
                args = new object[1];
                args[0] = cellContent;
                objRange.GetType().InvokeMember("Value", BindingFlags.SetProperty, null, objRange, args);

            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Character stage: character i goes to position 3*i mod length, so "ABCDE" becomes "ACEBD"
        /// (A to 0, B to 3, C to 1, D to 4, E to 2). The result then passes through the byte stage,
        /// and ASCIIEncoding turns any non-ASCII character into '?'.
        /// </summary>
        public static string ReArrangeCodeString(string asciiCodeString)
        {            
            // 带安放的序列
            string unprocessedString=asciiCodeString;
            string[] rearrangedSequenceArray=
                new string[unprocessedString.Length];

            int unrepeativeAndUnrestrictiveBlockIndexPeriod=3;
            int restrictedBlockIndex=0;
            for(int i=0;i<unprocessedString.Length;i++)
            {
                restrictedBlockIndex=i*unrepeativeAndUnrestrictiveBlockIndexPeriod;
                // Repeated subtraction computes 3*i mod length. An empty string skips the loop and
                // gives an empty result.
                while(restrictedBlockIndex>=unprocessedString.Length)
                    restrictedBlockIndex-=unprocessedString.Length;
                rearrangedSequenceArray[restrictedBlockIndex]=
                    unprocessedString[i].ToString();
            }
            string rearrangedSequenceString="";
            for(int i=0;i<rearrangedSequenceArray.Length;i++)
            {
                rearrangedSequenceString=rearrangedSequenceString
                    +rearrangedSequenceArray[i];
            }
            ASCIIEncoding asciiEncoding=new ASCIIEncoding();
            byte[] rearrangedSequenceBytes=
                ReArrangeCodeString(rearrangedSequenceString,
                true, null);
            string reArrangedCodeString=asciiEncoding.GetString(
                rearrangedSequenceBytes);
            return reArrangedCodeString;
        }

        /// <summary>
        /// Byte stage. With the flag true, the string's ASCII bytes are split into three sections:
        /// length n/3, half of that, and the rest, so 10 bytes give 3, 1 and 6. Each section is
        /// passed back in with the flag false, which reorders it once more without recursing
        /// further. With the flag false, the given array is filled in place and returned.
        /// </summary>
        public static byte[] ReArrangeCodeString(
            string asciiCodeString,
            bool reArrangeSubByteArrays,
            byte[] subEncodedBytes)
        {            
            ASCIIEncoding asciiEncoding=new ASCIIEncoding();
            byte[] bytes=null;
            if(reArrangeSubByteArrays)
            {
                bytes=asciiEncoding.GetBytes(asciiCodeString);

            }else
            {
                bytes=subEncodedBytes;
            }            
            int array1Length=bytes.Length/3;
            int array2Length=array1Length/2;
            int array3Length=bytes.Length-(array1Length+array2Length);
            byte[] mark_1_Protection_Array=new byte[array1Length];
            byte[] mark_2_Protection_Array=new byte[array2Length];
            byte[] mark_3_Protection_Array=new byte[array3Length];
            byte[] currentAssignedArray=mark_1_Protection_Array;         
			int nextChangedIndex=mark_1_Protection_Array.Length;
            // At each section boundary the target array switches and i-- revisits the same index.
            // This also steps over zero-length sections when there are fewer than six bytes.
            for(int i=0;i<bytes.Length;i++)
            {
                if(i==nextChangedIndex)
                {
                    if(currentAssignedArray==mark_1_Protection_Array)
                    {
                        currentAssignedArray=mark_2_Protection_Array;
						nextChangedIndex+=mark_2_Protection_Array.Length;
                        i--;
                    }else	if(currentAssignedArray==mark_2_Protection_Array)
                    {
                        currentAssignedArray=mark_3_Protection_Array;                        
						nextChangedIndex+=mark_3_Protection_Array.Length;
                        i--;
                    }
                }else
                {                    
                    // nextChangedIndex minus the section length is where the current section
                    // starts, so this expression is the offset inside the section.
                    currentAssignedArray[i-(nextChangedIndex-currentAssignedArray.Length)]=bytes[i];
                }
            }
            if(reArrangeSubByteArrays)
            {
                mark_1_Protection_Array=ReArrangeCodeString("",false,mark_1_Protection_Array);
                mark_2_Protection_Array=ReArrangeCodeString("",false,mark_2_Protection_Array);
                mark_3_Protection_Array=ReArrangeCodeString("",false,mark_3_Protection_Array);
            }
            // Rotate the three sections
            byte[] rechangedMark_3_Protection_Array=mark_2_Protection_Array;
            byte[] rechangedMark_2_Protection_Array=mark_1_Protection_Array;           
            byte[] rechangedMark_1_Protection_Array=mark_3_Protection_Array;
            mark_1_Protection_Array=rechangedMark_1_Protection_Array;
            mark_2_Protection_Array=rechangedMark_2_Protection_Array;
            mark_3_Protection_Array=rechangedMark_3_Protection_Array;
            currentAssignedArray=mark_1_Protection_Array;         
			nextChangedIndex=mark_1_Protection_Array.Length;
	        for(int i=0;i<bytes.Length;i++)
	        {
				if(i==nextChangedIndex)
				{
					if(currentAssignedArray==mark_1_Protection_Array)
					{
						currentAssignedArray=mark_2_Protection_Array;
						nextChangedIndex+=mark_2_Protection_Array.Length;
						i--;
					}else	if(currentAssignedArray==mark_2_Protection_Array)
					{
						currentAssignedArray=mark_3_Protection_Array;                        
						nextChangedIndex+=mark_3_Protection_Array.Length;
						i--;
					}
				}else
				{                    
					bytes[i]=currentAssignedArray[i-(nextChangedIndex-currentAssignedArray.Length)];	            
				}
	        }
            
            return bytes;
        }


        /// <summary>
        /// Undoes the byte stage on the ASCII bytes. It then reads output character i from position
        /// 3*i mod length, the position where the character stage wrote character i.
        /// </summary>
        public static string De_ReArrangeCodeString(string  reArrangeCodeString)
        {
            ASCIIEncoding asciiEncoding=new ASCIIEncoding();
            
            string arrangedString=asciiEncoding.GetString(
                De_ReArrangeCodeString(true,asciiEncoding.GetBytes(reArrangeCodeString)));
            string rearrangedSequenceString=arrangedString;
            string[] unprocessedArray=
                new string[arrangedString.Length];
            int unrepeativeAndUnrestrictiveBlockIndexPeriod=3;
            int restrictedBlockIndex=0;
            for(int i=0;i<arrangedString.Length;i++)
            {
                restrictedBlockIndex=i*unrepeativeAndUnrestrictiveBlockIndexPeriod;
                while(restrictedBlockIndex>=arrangedString.Length)
                    restrictedBlockIndex-=arrangedString.Length;
                unprocessedArray[i]=
                    rearrangedSequenceString[restrictedBlockIndex].ToString();
            }
            string unprocessedString="";
            for(int i=0;i<unprocessedArray.Length;i++)
            {
                unprocessedString=unprocessedString
                    +unprocessedArray[i];
            }
            return unprocessedString;            
        }


        /// <summary>
        /// The section lengths are computed as in the forward method and then rotated, because the
        /// encoded bytes hold the third section first. With 10 bytes, the segments are 6, 3 and 1
        /// long.
        /// </summary>
        public static byte[] De_ReArrangeCodeString(bool reArrangeSubByteArrays,byte[] encodedBytes)
        {
            int array1Length=encodedBytes.Length/3;
            int array2Length=array1Length/2;
            int array3Length=encodedBytes.Length-(array1Length+array2Length);

            int array1Length_Cached=array1Length;
            int array2Length_Cached=array2Length;
            int array3Length_Cached=array3Length;

			array1Length=array3Length_Cached;
			array2Length=array1Length_Cached;
			array3Length=array2Length_Cached;

            byte[] mark_1_Protection_Array=new byte[array1Length];
            byte[] mark_2_Protection_Array=new byte[array2Length];
            byte[] mark_3_Protection_Array=new byte[array3Length];
			byte[] currentAssignedArray=mark_1_Protection_Array;         
			int nextChangedIndex=mark_1_Protection_Array.Length;
	        for(int i=0;i<encodedBytes.Length;i++)
	        {
				if(i==nextChangedIndex)
				{
					if(currentAssignedArray==mark_1_Protection_Array)
					{
						currentAssignedArray=mark_2_Protection_Array;                        
						nextChangedIndex+=mark_2_Protection_Array.Length;
						i--;
					}else	if(currentAssignedArray==mark_2_Protection_Array)
					{
						currentAssignedArray=mark_3_Protection_Array;   
						nextChangedIndex+=mark_3_Protection_Array.Length;
						i--;
					}
				}else
				{                    
					currentAssignedArray[i-(nextChangedIndex-currentAssignedArray.Length)]=encodedBytes[i];
				}
	        }
	        
            // Puts the sections back in first, second, third order, reversing the forward
            // rotation.
            byte[] rechangedMark_3_Protection_Array=mark_1_Protection_Array;        
            byte[] rechangedMark_2_Protection_Array=mark_3_Protection_Array;        
            byte[] rechangedMark_1_Protection_Array=mark_2_Protection_Array;
            mark_1_Protection_Array=rechangedMark_1_Protection_Array;
            mark_2_Protection_Array=rechangedMark_2_Protection_Array;
            mark_3_Protection_Array=rechangedMark_3_Protection_Array;

            if(reArrangeSubByteArrays)            
            {                
                // Each inner call restores its section in place, so its return value is not
                // needed.
                De_ReArrangeCodeString(false,mark_1_Protection_Array);
                De_ReArrangeCodeString(false,mark_2_Protection_Array);
                De_ReArrangeCodeString(false,mark_3_Protection_Array);
            }
           
            currentAssignedArray=mark_1_Protection_Array;         
			nextChangedIndex=mark_1_Protection_Array.Length;
	        // Writes the restored sections back into encodedBytes, which is changed in place and
	        // also returned.
	        for(int i=0;i<encodedBytes.Length;i++)
	        {
				if(i==nextChangedIndex)
				{
					if(currentAssignedArray==mark_1_Protection_Array)
					{
						currentAssignedArray=mark_2_Protection_Array;                        
						nextChangedIndex+=mark_2_Protection_Array.Length;
						i--;
					}else	if(currentAssignedArray==mark_2_Protection_Array)
					{
						currentAssignedArray=mark_3_Protection_Array;                        
						nextChangedIndex+=mark_3_Protection_Array.Length;
						i--;
					}
				}else
				{                    
					encodedBytes[i]=currentAssignedArray[i-(nextChangedIndex-currentAssignedArray.Length)];
				}
	        }
            
            return encodedBytes;
        }

        public enum enum_FileFormats
        {
            ASCII,
            Excel,
			Check_ToExportSearchedPeaksFile_While_SampleDataCollected,
			Check_ToExportAllSearchedPeaksFiles_AfterAll_SampleDataCollected,
			Check_ToExportSummaryReportFile_WhileEach_SampleDataCollected,
        }     
        public GenericIOs()
        {            
        }

        /// <summary>
        /// Adds the lengths of all files in the folder and, recursively, in every subfolder. An
        /// unreadable folder throws out of the whole call.
        /// </summary>
        public static long GetDirectoryInfoSize(string folder)
        {
            long size=0;
            string[] allFiles=Directory.GetFiles(folder);
            for(int i=0;i<allFiles.Length;i++)
            {
                FileInfo fileInfo=new FileInfo(allFiles[i]);
                size+=fileInfo.Length;
            }
            string[] allFolders=Directory.GetDirectories(folder);
            for(int i=0;i<allFolders.Length;i++)
            {
                size+=GetDirectoryInfoSize(allFolders[i]);
            }            
            return size;
        }


        /// <summary>
        /// Opens a written file with the program that the desktop associates with it; where no
        /// program opens it (Mono refuses with Win32Exception) the file stays as written.
        /// </summary>
        public static void OpenWithAssociatedProgram(string fileName)
        {
            try { System.Diagnostics.Process.Start(fileName); }
            catch (System.ComponentModel.Win32Exception) { }
        }

        /// <summary>
        /// Copies the files and then the subfolders recursively, creating the target folder when it
        /// is missing. Each recursion level shows its own ProgressingForm while it runs.
        /// </summary>
        public static void CopyDirectory(string folderToCopyFrom,string folderToSaveTo)
        {
            ProgressingForm proressingForm=new ProgressingForm();
            proressingForm.Show();
            if(Directory.Exists(folderToSaveTo)==false)
            {
                Directory.CreateDirectory(folderToSaveTo);
            }
            string[] filePathes=Directory.GetFiles(folderToCopyFrom);
            proressingForm.totalCount=filePathes.Length;
            for(int i=0;i<filePathes.Length;i++)
            {
                string fileName=Path.GetFileName(filePathes[i]);
                // An existing target file is deleted first, because File.Copy without the
                // overwrite flag throws when the destination already exists.
                if(File.Exists(folderToSaveTo+"\\"+fileName)==true)
                {
                    File.Delete(folderToSaveTo+"\\"+fileName);
                }
                proressingForm.Text="Copying file ..."+
                    folderToCopyFrom+"\\"+fileName+
                    " to \\"+fileName;
                File.Copy(folderToCopyFrom+"\\"+fileName,
                    folderToSaveTo+"\\"+fileName);
            }

            string[] folderPathes=Directory.GetDirectories(folderToCopyFrom);
            for(int i=0;i<folderPathes.Length;i++)
            {
                string folderName=Path.GetFileName(folderPathes[i]);
                CopyDirectory(folderPathes[i],folderToSaveTo+"\\"+folderName);
            }

            proressingForm.Dispose();
        }
    }
}
