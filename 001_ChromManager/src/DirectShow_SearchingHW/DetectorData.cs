/*
 * Holds one series of detector points and can fill it by scanning a text file for numbers.
 * ImportRawData reads the whole file and pulls out numeric tokens one character at a time. A token
 * may have an optional sign, one decimal point and an optional exponent. Consecutive numbers are
 * paired as a time and a response, and each pair becomes a point whose third coordinate is 1.
 * Points go into the owned DetectorPointList, which raises its own list events, and serialization
 * is handed to that list.
 */
namespace DirectShow_SearchingHW
{
	using System;
	using System.IO;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Runtime.CompilerServices;
	using System.Threading;
	using ChromManager;
	using CaliCurve;


	/// <summary>
	/// DetectorData 的摘要描述。
	/// </summary>
	[Serializable]
	public class DetectorData: MBRObj
	{
		public DetectorPointList detectorPointList=null;
		public Mutex tobeExclusivelyUsed=new Mutex();
		public Mutex tobeExclusivelyUsed_displayedCurveList=new Mutex();

		/// <summary>
		/// States of the number scanner: between numbers, inside the mantissa, or inside the
		/// exponent that starts at E or e.
		/// </summary>
		public enum enum_RawDataTextParsingStatus
		{
			None,
			MainPart,
			ExpPart
		}

		public string importRawData_FilaPathName="";
		public bool importingRawData=false;

		public void OnRecordChanged()
		{
			if(OwnerList!=null)
				OwnerList.OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, OwnerList.IndexOf(this)));
		}

		private DetectorDataList ownerList = null;


		public DetectorData(Object parent):base(parent)
		{
			this.detectorPointList=new DetectorPointList(this);
		}

		/// <summary>
		/// Builds a scaled copy. Each reference point becomes a new point whose x is multiplied by
		/// 1000 and whose y and z are multiplied by the given factors.
		/// </summary>
		public DetectorData(Object parent, DetectorData referenceDetectorData, float factor_Y, float factor_Z):base(parent)
		{
			this.detectorPointList=new DetectorPointList(this);
			for(int i=0; i<referenceDetectorData.detectorPointList.Count; i++)
			{
				this.detectorPointList.Add(new DetectorPoint(this.detectorPointList, referenceDetectorData.detectorPointList[i], factor_Y, factor_Z));
			}
		}
	
		internal DetectorDataList OwnerList
		{
			get
			{
				return this.ownerList;
			}
			set
			{
				this.ownerList = value;
			}
		}

		public int IndexInList
		{
			// Uses the parent, not OwnerList, so the parent passed to the constructor must be the
			// DetectorDataList holding this item. DetectorDataList.DeSerialize passes itself.
			get{return ((DetectorDataList)parent).IndexOf(this);}
		}

		public int IndexInList_1_Based
		{
			get{return ((DetectorDataList)parent).IndexOf(this)+1;}
		}

		public void Serialize(System.IO.Stream stream, System.Runtime.Serialization.IFormatter formatter)
		{
			this.detectorPointList.Serialize(stream, formatter);
		}

		public void DeSerialize(System.IO.Stream stream, System.Runtime.Serialization.IFormatter formatter)
		{
			this.detectorPointList.DeSerialize(stream, formatter);
		}

		public void ImportRawData()
		{
			// Existing points are cleared first, so a missing file or one with no numbers leaves
			// the list empty.
			this.detectorPointList.Clear();

			// Opened with FileShare.ReadWrite so the file can be read while another process still
			// has it open for writing.
			FileStream file=new FileStream(importRawData_FilaPathName,FileMode.Open,FileAccess.Read,FileShare.ReadWrite);

			StreamReader sr=new StreamReader(file);

			string recLine;
			bool setTimeValue=false;
			float timeToSet = (float)0;
			// The whole file is read into one string and scanned once. Line breaks are just
			// separators like any other character.
			recLine=sr.ReadToEnd();

			int charArrPos=0;
			enum_RawDataTextParsingStatus rawDataTextParsingStatus=enum_RawDataTextParsingStatus.None;
			string currentCharTobeAppended="";

			char currentChar;

			string tmpStringMainPart="";
			bool decimalPointAppearedInMainPart=false;
			bool signMarkAppearedInMainPart=false;

			string tmpStringExpPart="";
			bool decimalPointAppearedInExpPart=false;
			bool signMarkAppearedInExpPart=false;
			bool numStringDetermined=false;

			string numStringTobeParsed="";

			for(;charArrPos<recLine.Length;charArrPos++)
			{
				currentChar=recLine[charArrPos];
				currentCharTobeAppended=currentChar.ToString();
				// A sign starts a number when idle, or ends the current main part and starts the next;
				// in an exponent, a second sign or one after the decimal point ends the number.
				if(currentCharTobeAppended=="+" || currentCharTobeAppended=="-")
				{
					if(rawDataTextParsingStatus==enum_RawDataTextParsingStatus.None)
					{
						rawDataTextParsingStatus=enum_RawDataTextParsingStatus.MainPart;
						tmpStringMainPart+=currentCharTobeAppended;
						signMarkAppearedInMainPart=true;
					}
					else if(rawDataTextParsingStatus==enum_RawDataTextParsingStatus.MainPart)
					{
						// A sign after bare digits, as in 12-3, emits 12 and starts a new mantissa
						// with the sign.
						if(signMarkAppearedInMainPart==false && decimalPointAppearedInMainPart==false)
						{
							numStringTobeParsed=tmpStringMainPart;
							numStringDetermined=true;
							signMarkAppearedInMainPart=true;
							tmpStringMainPart=currentCharTobeAppended;
						}
						else
						{
							// A lone sign or point is not a number, so it is dropped. Otherwise
							// the mantissa so far is emitted, and the sign starts the next one.
							if(tmpStringMainPart!="." && tmpStringMainPart!="+" && tmpStringMainPart!="-")
							{
								numStringTobeParsed=tmpStringMainPart;
								numStringDetermined=true;
							}
							rawDataTextParsingStatus=enum_RawDataTextParsingStatus.MainPart;
							tmpStringMainPart=currentCharTobeAppended;
							signMarkAppearedInMainPart=true;
							decimalPointAppearedInMainPart=false;
						}
					}
					else if(rawDataTextParsingStatus==enum_RawDataTextParsingStatus.ExpPart)
					{
						// A sign is kept while the exponent has no sign or point yet, as in
						// 1.5E-3. Otherwise the number so far is emitted and this sign is
						// discarded.
						if(signMarkAppearedInExpPart==false && decimalPointAppearedInExpPart==false)
						{
							signMarkAppearedInExpPart=true;
							tmpStringExpPart+=currentCharTobeAppended;
						}
						else
						{
							if(tmpStringExpPart!="." && tmpStringExpPart!="+" && tmpStringExpPart!="-")
							{
								numStringTobeParsed=tmpStringMainPart + tmpStringExpPart;
								numStringDetermined=true;
							}
							rawDataTextParsingStatus=enum_RawDataTextParsingStatus.None;
							tmpStringMainPart="";
							signMarkAppearedInMainPart=false;
							decimalPointAppearedInMainPart=false;
						}
					}
				}
				else if(currentCharTobeAppended==".")
				{
					if(rawDataTextParsingStatus==enum_RawDataTextParsingStatus.None)
					{
						rawDataTextParsingStatus=enum_RawDataTextParsingStatus.MainPart;
						tmpStringMainPart+=currentCharTobeAppended;
						decimalPointAppearedInMainPart=true;
					}
					else if(rawDataTextParsingStatus==enum_RawDataTextParsingStatus.MainPart)
					{
						// A second point ends the number. For 1.2.3, the scanner emits 1.2, drops
						// the second point, and 3 starts a new number.
						if(decimalPointAppearedInMainPart==false)
						{
							decimalPointAppearedInMainPart=true;
							tmpStringMainPart+=currentCharTobeAppended;
						}
						else
						{
							if(tmpStringMainPart!="." && tmpStringMainPart!="+" && tmpStringMainPart!="-")
							{
								numStringTobeParsed=tmpStringMainPart;
								numStringDetermined=true;
							}
							rawDataTextParsingStatus=enum_RawDataTextParsingStatus.None;
							tmpStringMainPart="";
							signMarkAppearedInMainPart=false;
							decimalPointAppearedInMainPart=false;
						}
					}
					else if(rawDataTextParsingStatus==enum_RawDataTextParsingStatus.ExpPart)
					{
						if(decimalPointAppearedInExpPart==false)
						{
							decimalPointAppearedInExpPart=true;
							tmpStringExpPart+=currentCharTobeAppended;
						}
						else
						{
							if(tmpStringExpPart!="." && tmpStringExpPart!="+" && tmpStringExpPart!="-")
							{
								numStringTobeParsed=tmpStringMainPart + tmpStringExpPart;
								numStringDetermined=true;
							}
							rawDataTextParsingStatus=enum_RawDataTextParsingStatus.None;
							tmpStringMainPart="";
							signMarkAppearedInMainPart=false;
							decimalPointAppearedInMainPart=false;
						}
					}
				}
				else if(currentCharTobeAppended=="E" || currentCharTobeAppended=="e")
				{
					if(rawDataTextParsingStatus==enum_RawDataTextParsingStatus.None)
					{
						// An E with no mantissa before it is ignored like any other separator.
						rawDataTextParsingStatus=enum_RawDataTextParsingStatus.None;
						tmpStringMainPart="";
						signMarkAppearedInMainPart=false;
						decimalPointAppearedInMainPart=false;
					}
					else if(rawDataTextParsingStatus==enum_RawDataTextParsingStatus.MainPart)
					{
						// Any mantissa other than a lone sign or point can take an exponent. The
						// exponent text starts with the E itself, so on emission it can simply be
						// appended to the mantissa.
						if(tmpStringMainPart!="." && tmpStringMainPart!="+" && tmpStringMainPart!="-")
						{
							rawDataTextParsingStatus=enum_RawDataTextParsingStatus.ExpPart;
							tmpStringExpPart=currentCharTobeAppended;
							signMarkAppearedInExpPart=false;
							decimalPointAppearedInExpPart=false;
						}
						else
						{
							rawDataTextParsingStatus=enum_RawDataTextParsingStatus.None;
							tmpStringMainPart="";
							signMarkAppearedInMainPart=false;
							decimalPointAppearedInMainPart=false;
						}
					}
					else if(rawDataTextParsingStatus==enum_RawDataTextParsingStatus.ExpPart)
					{
						// A second E ends the exponent number. For example, 2e3e emits 2e3.
						if(tmpStringExpPart!="." && tmpStringExpPart!="+" && tmpStringExpPart!="-")
						{
							numStringTobeParsed=tmpStringMainPart + tmpStringExpPart;
							numStringDetermined=true;
						}
						rawDataTextParsingStatus=enum_RawDataTextParsingStatus.None;
						tmpStringMainPart="";
						signMarkAppearedInMainPart=false;
						decimalPointAppearedInMainPart=false;
					}
				}
				else if(Char.IsDigit(currentChar))
				{
					// Digits start a mantissa when no number is open, and otherwise extend
					// whichever part is open.
					if(rawDataTextParsingStatus==enum_RawDataTextParsingStatus.None)
					{
						rawDataTextParsingStatus=enum_RawDataTextParsingStatus.MainPart;
						tmpStringMainPart+=currentCharTobeAppended;
					}
					else if(rawDataTextParsingStatus==enum_RawDataTextParsingStatus.MainPart)
					{
						tmpStringMainPart+=currentCharTobeAppended;
					}
					else if(rawDataTextParsingStatus==enum_RawDataTextParsingStatus.ExpPart)
					{
						tmpStringExpPart+=currentCharTobeAppended;
					}
				}
				else
				{
					// Any other character, such as a space, comma, tab or line break, ends the
					// number being scanned. The number is emitted unless it is only a sign or a
					// point. For example, 1.5e-3 followed by a comma emits 1.5e-3.
					if(rawDataTextParsingStatus==enum_RawDataTextParsingStatus.None)
					{
						rawDataTextParsingStatus=enum_RawDataTextParsingStatus.None;
						tmpStringMainPart="";
						signMarkAppearedInMainPart=false;
						decimalPointAppearedInMainPart=false;
					}
					else if(rawDataTextParsingStatus==enum_RawDataTextParsingStatus.MainPart)
					{
						if(tmpStringMainPart!="." && tmpStringMainPart!="+" && tmpStringMainPart!="-")
						{
							numStringTobeParsed=tmpStringMainPart;
							numStringDetermined=true;
						}
						rawDataTextParsingStatus=enum_RawDataTextParsingStatus.None;
						tmpStringMainPart="";
						signMarkAppearedInMainPart=false;
						decimalPointAppearedInMainPart=false;
					}
					else if(rawDataTextParsingStatus==enum_RawDataTextParsingStatus.ExpPart)
					{
						if(tmpStringExpPart!="." && tmpStringExpPart!="+" && tmpStringExpPart!="-")
						{
							numStringTobeParsed=tmpStringMainPart + tmpStringExpPart;
							numStringDetermined=true;
						}
						rawDataTextParsingStatus=enum_RawDataTextParsingStatus.None;
						tmpStringMainPart="";
						signMarkAppearedInMainPart=false;
						decimalPointAppearedInMainPart=false;
					}
				}
				// At most one number is completed per character. Numbers alternate between time
				// and response: the first of each pair waits in timeToSet, and the second creates
				// the point. For 0.5,12.3 followed by a line break, 0.5 becomes the time at the
				// comma and 12.3 the response at the line break.
				if(numStringDetermined==true)
				{
					float convertedNumber=(float)Convert.ToDouble(numStringTobeParsed);
					if(setTimeValue==false)
					{
						timeToSet=convertedNumber;
						setTimeValue=true;
					}
					else
					{
						// The time and response become x and y of the point, and z is fixed at 1.
						DetectorPoint detectorPoint=new DetectorPoint(this.detectorPointList, timeToSet, convertedNumber, 1);
						this.detectorPointList.Add(detectorPoint);

						// Reading stops once the list holds 2048 points, and the rest of the file
						// is ignored.
						if(this.detectorPointList.Count>=2048)
							break;
						setTimeValue=false;
					}
					numStringTobeParsed="";
					numStringDetermined=false;
				}

			}
			// A number still open when the text ends has no following character to close it, so it
			// is not emitted. A time value left without a response is not stored.
			sr.Close();

			file.Close();
		}

	}
}
