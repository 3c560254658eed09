/*
 * Holds release records made of a product name/version string, five boolean flags and a serial
 * number, loads them from key files and from device memory, and checks one against the others.
 * ReleaseManagerList is a change-tracking collection: its insert and remove hooks give each
 * ReleaseManager an owner and raise ListChanged. Each ReleaseManager property setter reports an
 * ItemChanged through that owner list and marks the record modified. A record is filled by
 * LoadFromBuffer, which parses a marker, five flag characters and a serial number. LoadFromFile
 * feeds it the bytes stored in a binary-formatted key file, and
 * ReadAndCheckToValidateDeviceReleaseData feeds it bytes read from the device.
 * CheckToValidateFrom_ChromManager_ReleaseKey_Files then loads every key file and sets validated
 * when any of them matches the record field for field.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraBars;
using System.IO.Ports;
using System.Text;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Resources;
using Microsoft.Win32;
using System.Security.Cryptography;
using System.Collections.Generic;


namespace ChromManager
{
    /// <summary>
    /// ReleaseManagerList
    /// 
    /// </summary>
    /// 

    [Serializable()]
    public class ReleaseManagerList : ChromManager.CC_CollectionBase, DevExpress.Data.IXtraListNotify
    {
        public ReleaseManagerList(Object parent)
            : base(parent)
        {

        }


        /// <summary>
        /// Writes the base data, then the item count, then each item in list order; DeSerialize
        /// reads in exactly this order, so both must change together.
        /// </summary>
        public override void Serialize(Stream stream, IFormatter formatter)
        {
            base.Serialize(stream, formatter);

            int totalCount = this.Count;
            formatter.Serialize(stream, totalCount);

            for (int i = 0; i < this.Count; i++)
                this[i].Serialize(stream, formatter);
        }

        public bool DeSerialize(Stream stream, IFormatter formatter)
        {
            base.DeSerialize(stream, formatter);

            // The list is emptied first so that the i-th item added below sits at index i, which
            // the DeSerialize call on this[i] relies on.
            Clear();

            int recordCount = (int)formatter.Deserialize(stream);
            for (int i = 0; i < recordCount; i++)
            {
                Add(new ChromManager.ReleaseManager(this));
                this[i].DeSerialize(stream, formatter);
            }

            // Clear and Add set MemberModified to true, so it is reset here to mark the freshly
            // loaded list as unmodified.
            this.MemberModified = false;
            return true;
        }

        protected override void OnInsertComplete(int index, object value)
        {
            base.OnInsertComplete(index, value);

            // Takes ownership of an inserted ReleaseManager so its own property setters can report
            // ItemChanged through this list; values of other types get no owner but still raise
            // ItemAdded.
            ChromManager.ReleaseManager releaseManager = value as ChromManager.ReleaseManager;
            if (releaseManager != null)
            {
                releaseManager.OwnerList = this;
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

        //////////////////////////////////////////////////////////////////////////////////////////////////////// OnRecordeChanged ///////////
        protected internal void OnRecordChanged(System.ComponentModel.ListChangedEventArgs e)
        {
            // Raises only when a handler is attached; with none, the change notification is
            // dropped.
            if (ListChanged != null)
                ListChanged(this, e);
        }

        public int Add(ReleaseManager cReleaseManager)
        {
            MemberModified = true;

            return List.Add(cReleaseManager);
        }

        public bool Contains(ReleaseManager cReleaseManager)
        {
            return List.Contains(cReleaseManager);
        }

        public void Remove(ReleaseManager cReleaseManager)
        {
            List.Remove(cReleaseManager);

            MemberModified = true;
        }

        public void Clear()
        {
            List.Clear();

            MemberModified = true;
        }

        public void Insert(int index, ReleaseManager cReleaseManager)
        {
            List.Insert(index, cReleaseManager);

            MemberModified = true;
        }

        /// <summary>
        /// Returns -1 when the value is not in the list, which NextReleaseManager,
        /// PreviousReleaseManager and IndexInList all depend on.
        /// </summary>
        public int IndexOf(Object value)
        {
            int findIndex = List.IndexOf(value);

            return findIndex;
        }

        /// <summary>
        /// Allows you to access the items of the list by the array [] syntax
        /// </summary>
        public ReleaseManager this[int index]
        {
            get
            {
                return (ReleaseManager)List[index];
            }
            set
            {
                List[index] = value;
            }
        }


        /// <summary>
        /// Returns the item after the given one, or null when it is last or not in the list; for a
        /// list of 3, index 2 gives null because 2 + 1 &lt; 3 fails.
        /// </summary>
        public ReleaseManager NextReleaseManager(ReleaseManager cReleaseManager)
        {
            int i = IndexOf(cReleaseManager);
            if ((i >= 0) && (i + 1 < this.Count))
            {
                ReleaseManager nextReleaseManager = this[i + 1];
                return nextReleaseManager;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the item before the given one, or null for the first item (0 - 1 &lt; 0) and for
        /// one not found (-1 - 1 = -2).
        /// </summary>
        public ReleaseManager PreviousReleaseManager(ReleaseManager cReleaseManager)
        {
            int i = IndexOf(cReleaseManager);
            if (i - 1 >= 0)
            {
                ReleaseManager preReleaseManager = this[i - 1];
                return preReleaseManager;
            }
            else
            {
                return null;
            }
        }



        public event ListChangedEventHandler ListChanged;

        /// <summary>
        /// Rebuilds the list from the SystemSettings folder under the main form's system directory,
        /// with one record per file whose name contains the key-file prefix anywhere; an entry is
        /// added whether or not its LoadFromFile call returns true.
        /// </summary>
        public void LoadFromFiles()
        {
            MainForm mainForm = (MainForm)Get_ParentObject("MainForm");

            string path2File = mainForm.systemDirectory + Path.DirectorySeparatorChar + "SystemSettings";

            // Clearing first means a repeated call replaces the entries rather than appending to
            // them.
            this.Clear();

            string[] entries = System.IO.Directory.GetFiles(path2File);
            for (int i = 0; i < entries.Length; i++)
            {
                string filePathName = entries[i];
                string fileSimpleName = System.IO.Path.GetFileName(filePathName);

                if (fileSimpleName.IndexOf("ChromManager_ReleaseKey_File_") >= 0)    // File name must contain 'ChromManager_ReleaseKey_File_'
                {
                    ReleaseManager cReleaseManager = new ReleaseManager(this);
                    cReleaseManager.LoadFromFile(entries[i]);
                    this.Add(cReleaseManager);
                }
            }
        }
    }




    /// <summary>
    /// ReleaseManager
    /// </summary>
    /// 

    [Serializable()]
    public class ReleaseManager : MBRObj
    {
        /// <summary>
        /// Reports this record as changed at its current index; a record with no owner raises
        /// nothing, which is the case while LoadFromFiles loads a record before adding it.
        /// </summary>
        public void OnRecordChanged()
        {
            if (OwnerList != null)
                OwnerList.OnRecordChanged(new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.ItemChanged, OwnerList.IndexOf(this)));
        }

        public string productNameVersions = "";
        public bool cEHVControl = false;
        public bool gPC = false;
        public bool tBPatternAnalysis = false;
        public bool hPLCPumpControl = false;
        public bool gCGradintControl = false;
        public string releaseSerialNumber = "";

        /// <summary>
        /// Result of the last CheckToValidateFrom_ChromManager_ReleaseKey_Files call; it is not
        /// written by Serialize.
        /// </summary>
        public bool validated = false;


        ReleaseManagerList ownerList = null;
        /// <summary>
        /// Starts as construction time and is replaced by the file creation time when LoadFromFile
        /// runs; not serialized either.
        /// </summary>
        DateTime creationTime = DateTime.Now;

        public string filePathName = "";


        public ReleaseManager(object parent)
            : base(parent)
        {

        }


        /// <summary>
        /// Writes the five flags between the two strings in a fixed order that DeSerialize must
        /// mirror; validated, creationTime and filePathName are not written.
        /// </summary>
        public override void Serialize(Stream stream, IFormatter formatter)
        {
            base.Serialize(stream, formatter);

            formatter.Serialize(stream, productNameVersions);
            formatter.Serialize(stream, cEHVControl);
            formatter.Serialize(stream, gPC);
            formatter.Serialize(stream, tBPatternAnalysis);
            formatter.Serialize(stream, hPLCPumpControl);
            formatter.Serialize(stream, gCGradintControl);
            formatter.Serialize(stream, releaseSerialNumber);
        }

        /// <summary>
        /// Assigns fields directly instead of through properties, so no ItemChanged is raised, and
        /// clears MemberModified afterwards.
        /// </summary>
        public override bool DeSerialize(Stream stream, IFormatter formatter)
        {
            base.DeSerialize(stream, formatter);

            productNameVersions = (string)formatter.Deserialize(stream);
            cEHVControl = (bool)formatter.Deserialize(stream);
            gPC = (bool)formatter.Deserialize(stream);
            tBPatternAnalysis = (bool)formatter.Deserialize(stream);
            hPLCPumpControl = (bool)formatter.Deserialize(stream);
            gCGradintControl = (bool)formatter.Deserialize(stream);
            releaseSerialNumber = (string)formatter.Deserialize(stream);

            this.MemberModified = false;
            return true;
        }


        /////////////////////////////////////// OwnerList /////////////////////////////////////////////////////////////

        internal ReleaseManagerList OwnerList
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


        /////////////////////////////////////// CreationTime /////////////////////////////////////////////////////////////

        public DateTime CreationTime
        {
            get
            {
                return creationTime;
            }
            set
            {
                // This and each setter below return early on an equal value, so only a real change
                // raises ItemChanged and sets MemberModified.
                if (CreationTime == value)
                    return;

                creationTime = value;
                OnRecordChanged();
                MemberModified = true;
            }
        }



        /////////////////////////////////////// productNameVersions /////////////////////////////////////////////////////////////

        public string ProductNameVersions
        {
            get
            {
                return productNameVersions;
            }
            set
            {
                if (ProductNameVersions == value)
                    return;

                productNameVersions = value;
                OnRecordChanged();
                MemberModified = true;
            }
        }

        /////////////////////////////////////// cEHVControl /////////////////////////////////////////////////////////////

        public bool CEHVControl
        {
            get
            {
                return cEHVControl;
            }
            set
            {
                if (CEHVControl == value)
                    return;

                cEHVControl = value;
                OnRecordChanged();
                MemberModified = true;
            }
        }

        /////////////////////////////////////// gPC /////////////////////////////////////////////////////////////

        public bool GPC
        {
            get
            {
                return gPC;
            }
            set
            {
                if (GPC == value)
                    return;

                gPC = value;
                OnRecordChanged();
                MemberModified = true;
            }
        }

        /////////////////////////////////////// tBPatternAnalysis /////////////////////////////////////////////////////////////

        public bool TBPatternAnalysis
        {
            get
            {
                return tBPatternAnalysis;
            }
            set
            {
                if (TBPatternAnalysis == value)
                    return;

                tBPatternAnalysis = value;
                OnRecordChanged();
                MemberModified = true;
            }
        }

        /////////////////////////////////////// hPLCPumpControl /////////////////////////////////////////////////////////////

        public bool HPLCPumpControl
        {
            get
            {
                return hPLCPumpControl;
            }
            set
            {
                if (HPLCPumpControl == value)
                    return;

                hPLCPumpControl = value;
                OnRecordChanged();
                MemberModified = true;
            }
        }


        /////////////////////////////////////// gCGradintControl /////////////////////////////////////////////////////////////

        public bool GCGradintControl
        {
            get
            {
                return gCGradintControl;
            }
            set
            {
                if (GCGradintControl == value)
                    return;

                gCGradintControl = value;
                OnRecordChanged();
                MemberModified = true;
            }
        }


        /////////////////////////////////////// releaseSerialNumber /////////////////////////////////////////////////////////////

        public string ReleaseSerialNumber
        {
            get
            {
                return releaseSerialNumber;
            }
            set
            {
                if (ReleaseSerialNumber == value)
                    return;

                releaseSerialNumber = value;
                OnRecordChanged();
                MemberModified = true;
            }
        }




        /////////////////////////////////////// IndexInList /////////////////////////////////////////////////////////////
        public int IndexInList
        {
            get
            {
                // Looks itself up in the constructor's parent rather than in OwnerList; gives -1
                // when not present.
                return ((ReleaseManagerList)parent).IndexOf(this);
            }
        }

        public int IndexInList_1_Based
        {
            get
            {
                // Adds one to the same lookup, so a record not in the list yields 0.
                return ((ReleaseManagerList)parent).IndexOf(this) + 1;
            }
        }












        /////////////////////////////////////// filePathName /////////////////////////////////////////////////////////////

        public string FilePathName
        {
            get
            {
                return filePathName;
            }
            set
            {
                if (FilePathName == value)
                    return;

                filePathName = value;
                OnRecordChanged();
                MemberModified = true;
            }
        }


        public void LoadFromBuffer(string buffer)
        {
            // The raw text is first transformed by GenericIOs.De_ReArrangeCodeString; all
            // positions below refer to the transformed string.
            string localBuffer = GenericIOs.De_ReArrangeCodeString(buffer);

            string head = "";
            bool dataGet = false;

            // head grows one character at a time from the start, so the marker is found only when
            // the buffer begins with CMR6.0; after the break, i is 5, the marker's last index.
            int i = 0;
            for (i = 0; i < localBuffer.Length; i++)
            {
                head = head + localBuffer[i];
                if (head == "CMR6.0")
                {
                    dataGet = true;
                    break;
                }
            }

            // Without the marker, the whole transformed buffer (or an empty string) becomes
            // ProductNameVersions, and the flags and serial number keep their previous values.
            if (!dataGet)
            {
                ProductNameVersions = head;
                return;
            }

            ProductNameVersions = head;

            // Positions 6 to 10 each hold one flag, which is true only for the exact letter
            // tested: E, N, C, R and I, in that order.
            i++;
            if (Convert.ToString(localBuffer[i]) == "E")
            {
                CEHVControl = true;
            }
            else
            {
                CEHVControl = false;
            }

            i++;
            if (Convert.ToString(localBuffer[i]) == "N")
            {
                GPC = true;
            }
            else
            {
                GPC = false;
            }

            i++;
            if (Convert.ToString(localBuffer[i]) == "C")
            {
                TBPatternAnalysis = true;
            }
            else
            {
                TBPatternAnalysis = false;
            }

            i++;
            if (Convert.ToString(localBuffer[i]) == "R")
            {
                HPLCPumpControl = true;
            }
            else
            {
                HPLCPumpControl = false;
            }

            i++;
            if (Convert.ToString(localBuffer[i]) == "I")
            {
                GCGradintControl = true;
            }
            else
            {
                GCGradintControl = false;
            }

            // Together with the increment below, these skip positions 11 to 13, so the serial
            // number starts at index 14; for CMR6.0ENCRI---AB1234 all five flags are true and the
            // serial number is AB1234.
            i++;
            i++;
            i++;

            string serialNumberStr = "";
            i++;
            for (int j = i; j < localBuffer.Length; j++)
            {
                serialNumberStr = serialNumberStr + localBuffer[j];
            }

            // Assigned through the property so the change is reported and marked; an empty tail
            // gives an empty serial number.
            ReleaseSerialNumber = serialNumberStr;
        }

        /// <summary>
        /// Compares against a newly built list, so the key files are re-read from disk on every
        /// call; the first entry equal in all seven fields sets validated to true, and no match
        /// sets it to false.
        /// </summary>
        public void CheckToValidateFrom_ChromManager_ReleaseKey_Files()
        {
            MainForm mainForm = (MainForm)Get_ParentObject("MainForm");
            ReleaseManagerList cHostReleaseManagerList = new ReleaseManagerList(mainForm);

            cHostReleaseManagerList.LoadFromFiles();
            for (int i = 0; i < cHostReleaseManagerList.Count; i++)
            {
                if (cHostReleaseManagerList[i].ProductNameVersions != this.ProductNameVersions) continue;
                if (cHostReleaseManagerList[i].ReleaseSerialNumber != this.ReleaseSerialNumber) continue;
                if (cHostReleaseManagerList[i].CEHVControl != this.CEHVControl) continue;
                if (cHostReleaseManagerList[i].GPC != this.GPC) continue;
                if (cHostReleaseManagerList[i].TBPatternAnalysis != this.TBPatternAnalysis) continue;
                if (cHostReleaseManagerList[i].HPLCPumpControl != this.HPLCPumpControl) continue;
                if (cHostReleaseManagerList[i].GCGradintControl != this.GCGradintControl) continue;

                validated = true;
                return;
            }

            validated = false;
            return;
        }

        /// <summary>
        /// Limits what the formatter may create while reading a key file to int and byte; any other
        /// type name throws SerializationException, which the catch in LoadFromFile turns into a
        /// false result.
        /// </summary>
        private sealed class ReleaseKeyBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                if (typeName == typeof(int).FullName || typeName == typeof(byte).FullName)
                    return Type.GetType(typeName);

                throw new SerializationException(typeName);
            }
        }

        public bool LoadFromFile(string filePathName)
        {
            // A key file holds an int count followed by that many individually serialized bytes,
            // which are decoded as ASCII text and parsed by LoadFromBuffer.
            try
            {
                Stream stream = File.Open(filePathName, FileMode.Open, FileAccess.Read, FileShare.Read);
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Binder = new ReleaseKeyBinder();

                // Set before parsing, so CreationTime changes even if the rest of the load fails.
                CreationTime = System.IO.File.GetCreationTime(filePathName);

                int byteCount = (int)formatter.Deserialize(stream);
                // Rejects negative counts, and counts larger than the bytes left in the stream,
                // before the array is allocated.
                if (byteCount < 0 || byteCount > stream.Length - stream.Position)
                {
                    stream.Close();
                    return false;
                }
                byte[] codes = new byte[byteCount];

                for (int i = 0; i < byteCount; i++)
                {
                    codes[i] = (byte)formatter.Deserialize(stream);
                }
                stream.Close();


                ASCIIEncoding enc = new ASCIIEncoding();
                String instrumentCode = enc.GetString(codes);

                LoadFromBuffer(instrumentCode);
                // FilePathName is set only once parsing has finished without an exception.
                FilePathName = filePathName;

                return true;
            }
            catch
            {
                // Any failure, including a type rejected by the binder, returns false.
                return false;
            }
        }

        public void ReadAndCheckToValidateDeviceReleaseData(Int32 hDevice, ChromManager.Device.enum_DeviceType deviceType)
        {
            MainForm mainForm = (MainForm)Get_ParentObject("MainForm");
            byte[] instrumentCodeBytes = new byte[24];
            string instrumentCode = "";

            // Only a CEHVFamilyControl device is read; for any other type instrumentCode stays
            // empty, so LoadFromBuffer sets ProductNameVersions to an empty string and validation
            // then compares against the flags already held.
            if (deviceType == ChromManager.Device.enum_DeviceType.CEHVFamilyControl)
            {
                // Reads 24 bytes starting at offset 0 into instrumentCodeBytes.
                MP9401.MP9401_ReadEEPROM(hDevice, 0, 24, instrumentCodeBytes);

                byte ch = Convert.ToByte(Convert.ToChar("%"));

                // The text ends at the first % byte or after all 24 bytes; each byte is taken as
                // one character.
                for (int i = 0; i < 24; i++)
                {
                    if (instrumentCodeBytes[i] == ch) break;
                    instrumentCode = instrumentCode + Convert.ToChar(instrumentCodeBytes[i]);
                }

                // descriptions records a message for the user instead of stopping; parsing and
                // validation still run below.
                if (instrumentCode == "")
                {
                    descriptions = mainForm.phraseList["Error reading MP9401 Release Data"] + ", " + mainForm.phraseList["The system is limited to least functionalities"];
                }
                else if (this.ProductNameVersions.IndexOf("CMR6.0") < 0)
                {
                    descriptions = mainForm.phraseList["The MP9401 Release Data is not initialized for use"] + ", " + mainForm.phraseList["The system is limited to least functionalities"];
                }
            }

            LoadFromBuffer(instrumentCode);

            CheckToValidateFrom_ChromManager_ReleaseKey_Files();
        }

        /// <summary>
        /// Accepts 6 to 8 characters, each a letter or digit by Char.IsLetter or Char.IsNumber; the
        /// first failing rule shows a localized message box and returns false, so AB12 fails on
        /// length and AB-123 fails on the hyphen.
        /// </summary>
        public bool ValidateReleaseSerialNumber()
        {
            MainForm mainForm = (MainForm)Get_ParentObject("MainForm");

            if (releaseSerialNumber.Length < 6 || releaseSerialNumber.Length > 8)
            {
                MessageBox.Show(mainForm.phraseList["Release Serial Number is limited be >= 6 and <= 8 charactors"]);
                return false;
            }

            for (int i = 0; i < releaseSerialNumber.Length; i++)
            {
                if (!Char.IsLetter(releaseSerialNumber[i]) && !Char.IsNumber(releaseSerialNumber[i]))
                {
                    MessageBox.Show(mainForm.phraseList["use only 0-9, A-Z, a-z, for Release Serial Number"]);
                    return false;
                }
            }

            return true;
        }







    }



}
