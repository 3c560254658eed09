/*
 * Builds and holds the plotting data for one calibration curve: a point list of standard
 * measurements and sampled regression values, and a list of displayed curves that decides how and
 * where they are drawn. Update_caliCurveData, or its GPC variant, fills detectorPointList from the
 * sequence's standard samples. Update_displayedCurveList sets up one displayed curve per entry of
 * the parent list. InitialDisplayedRanges and SetDisplayedDataRanges size the axes from the
 * points, and Draw_DisplayedCurveList hands everything to GraphicRelateds for painting. Whether
 * area or height values are used depends on which Standards list is the parent.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Runtime.Serialization;
using System.Drawing;
using System.Windows.Forms;
using ChromManager;

namespace CaliCurve
{
	/// <summary>
	/// Data to display a dot line diagram for calibration curves
	/// </summary>
	[Serializable()] 
	public class DetectorData : MBRObj
	{
		#region define Enumarations
		public enum enum_RawDataTextParsingStatus
		{
			None,
			MainPart,
			ExpPart
		};
		/// <summary>
		/// Selects whether curve points take peak area or peak height values; Update_caliCurveData
		/// derives it from which of the two Standards lists owns this entry.
		/// </summary>
		public enum enum_Update_caliCurveData_ByArea_ByHeight
		{
			ByArea, ByHeight
		};
		#endregion
		#region define Members
		/// <summary>
		/// Points to plot; the Update_caliCurveData methods clear it before refilling it, and the
		/// range methods read its time and response extremes.
		/// </summary>
		public DetectorPointList detectorPointList = null;
		/// <summary>
		/// One DisplayedCurve per axis, rebuilt by the Update_displayedCurveList methods and sized
		/// by InitialDisplayedRanges and SetDisplayedDataRanges.
		/// </summary>
		public DisplayedCurveList displayedCurveList = null;
		public System.Threading.Mutex tobeExclusivelyUsed = new System.Threading.Mutex();
		public System.Threading.Mutex tobeExclusivelyUsed_displayedCurveList  = new System.Threading.Mutex();

		/// <summary>
		/// Control showing this curve, if any; SetDisplayedDataRanges asks it to refresh when it is
		/// set and not disposing.
		/// </summary>
		public DetectorCurve_UserControl detectorCurve_UserControl = null;
		#endregion
		#region define constructors
		/// <summary>
		/// Creates empty child lists owned by this object; parent must be the DetectorDataList
		/// holding it, because IndexInList casts it to that type.
		/// </summary>
		public DetectorData(object parent) : base(parent)
		{
			this.detectorPointList = new DetectorPointList(this);
			this.displayedCurveList = new DisplayedCurveList(this);
		}
		#endregion
		#region define separate functions for setting and getting members
		/// <summary>
		/// Raises ItemChanged on the owning list at this object's index; it does nothing until the
		/// list has set OwnerList on insertion.
		/// </summary>
		public void OnRecordChanged()
		{
			if(this.OwnerList != null) 
				this.OwnerList.OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, OwnerList.IndexOf(this)));
		}
		private DetectorDataList ownerList = null;
		/// <summary>
		/// Set by DetectorDataList.OnInsertComplete; stays null for an object that was never
		/// inserted.
		/// </summary>
		internal DetectorDataList OwnerList
		{
			set
			{
				ownerList = value;
			}
			get
			{
				return ownerList;
			}
		}
		/// <summary>
		/// Position within the parent list, or -1 if absent as IndexOf returns; the curve methods
		/// also use it to pick the matching entry of stdComponetList.
		/// </summary>
		public int IndexInList
		{
			get	{return ((DetectorDataList)this.parent).IndexOf(this);}
		}
		/// <summary>
		/// Same position counted from 1; an absent object gives 0.
		/// </summary>
		public int IndexInList_1_Based
		{
			get{return ((DetectorDataList)this.parent).IndexOf(this) + 1;}
		}
		#endregion
		#region define Serialization functions
		/// <summary>
		/// Writes randomID, then the point list, then the curve list; DeSerialize reads in exactly
		/// this order, so the two must change together.
		/// </summary>
		public void Serialize(Stream stream, IFormatter formatter)
		{
			formatter.Serialize(stream, this.randomID);
			this.detectorPointList.Serialize(stream, formatter);
			this.displayedCurveList.Serialize(stream, formatter);
		}
		/// <summary>
		/// Reads into the child lists the constructor already created, so it must be called on a
		/// constructed object.
		/// </summary>
		public void DeSerialize(Stream stream, IFormatter formatter)
		{
			this.randomID = (int)formatter.Deserialize(stream);
			this.detectorPointList.DeSerialize(stream, formatter);
			this.displayedCurveList.DeSerialize(stream, formatter);
		}
		#endregion
		#region define other functions
		/// <summary>
		/// Rebuilds one DisplayedCurve per entry of the parent list, taking names and flags from
		/// stdComponetList at the same index, so that list must hold at least as many entries.
		/// Every other entry's curve, and any internal component's curve, gets CurveDisplayed set
		/// to false.
		/// </summary>
		public void Update_displayedCurveList() 
		{
			MainForm theMainForm = (MainForm)this.Get_ParentObject("MainForm");
			// Disposed before Clear, while the old curves are still in the list and their controls
			// can be reached.
			this.displayedCurveList.DisposeZommingAndScrollingControls();
			this.displayedCurveList.Clear();
			DetectorDataList detectorDataList = (DetectorDataList)parent;
			Standards standard = (Standards)this.Get_ParentObject("Standards");
			for(int n=0; n<detectorDataList.Count; n++)
			{
				DisplayedCurve a = new DisplayedCurve(this.displayedCurveList);

				//define miniAxisText for each curves
				if(detectorDataList == standard.caliCurveList_ByArea)
				{
					// Label is the Area or Height phrase plus the component name; the ratio phrase
					// is used once the standard has an internal standard component.
					if(standard.GetFirstInternalStdComponet() == null)
						a.axisText = theMainForm.phraseList["Area"] + "," + standard.stdComponetList[n].Name;
					else
						a.axisText = theMainForm.phraseList["AreaRatio(to Internal)"] + "," + standard.stdComponetList[n].Name;
				}
				else if(detectorDataList == standard.caliCurveList_ByHeight)
				{
					if(standard.GetFirstInternalStdComponet() == null)
						a.axisText = theMainForm.phraseList["Height"] + "," + standard.stdComponetList[n].Name;
					else
						a.axisText = theMainForm.phraseList["HeightRatio(to Internal)"] + "," + standard.stdComponetList[n].Name;
				}

				a.sourceObjectTypeName = this.GetType().Name;
				a.sourceIndex = n;

				//define RadarCurveColor and iconType for each curves
				if (n==0)
				{
					// Colour and icon by position: index 0 is black with circles, 1 blue with
					// triangles, 2 green with squares, and every later index falls back to black
					// with circles. The second icon assignment in each branch is the value that
					// remains.
					a.AxisColor =Color.Black;
					a.CaliIconType_ForStdPoints = DisplayedCurve.enum_CaliIconType.Cicle;	
					a.CaliIconType_ForStdPoints = DisplayedCurve.enum_CaliIconType.FilledCicle;	
				}
				else if (n==1)
				{
					a.AxisColor =Color.Blue;
					a.CaliIconType_ForStdPoints = DisplayedCurve.enum_CaliIconType.Triangular;	
					a.CaliIconType_ForStdPoints = DisplayedCurve.enum_CaliIconType.FilledTriangular;	
				}
				else if (n==2)
				{
					a.AxisColor =Color.Green;
					a.CaliIconType_ForStdPoints = DisplayedCurve.enum_CaliIconType.Square;	
					a.CaliIconType_ForStdPoints = DisplayedCurve.enum_CaliIconType.FilledSquare;	
				}
				else 
				{
					a.AxisColor =Color.Black;
					a.CaliIconType_ForStdPoints = DisplayedCurve.enum_CaliIconType.Cicle;	
					a.CaliIconType_ForStdPoints = DisplayedCurve.enum_CaliIconType.FilledCicle;	
				}

				a.usage = DisplayedCurve.enum_Usages.DetectorCurve;

				// Wide fixed bounds of -1e6 to 1e6; InitialDisplayedRanges and
				// SetDisplayedDataRanges clamp response ranges into them.
				a.minimum = -1e6f;
				a.maximum =  1e6f;

				// Integer division alternates sides: n=2 gives 2/2*2=2, so left; n=3 gives
				// 3/2*2=2, which differs from 3, so right.
				if(n/2*2 == n)
				{
					a.AxisLocatedLeft = true;
				}
				else
				{
					a.AxisLocatedLeft = false;
				}
				if(standard.stdComponetList[n].IsInternal || detectorDataList[n]!=this)
				{
					a.CurveDisplayed = false;
				}

				// This object's own axis is then forced to the left, whatever its index parity.
				if(detectorDataList[n]==this)
				{
					a.AxisLocatedLeft = true;
				}

				displayedCurveList.Add(a);
			}
		}
		/// <summary>
		/// GPC variant that builds a single curve, labelled with the Time(RV) phrase and always on
		/// the left, with narrower bounds of -1e3 to 1e3. The label is only set when the parent is
		/// the by-area list.
		/// </summary>
		public void Update_displayedCurveList_GPC() 
		{
			MainForm theMainForm = (MainForm)this.Get_ParentObject("MainForm");
			this.displayedCurveList.DisposeZommingAndScrollingControls();
			this.displayedCurveList.Clear();
			DetectorDataList detectorDataList = (DetectorDataList)parent;
			Standards standard = (Standards)this.Get_ParentObject("Standards");
			for(int n=0; n<1; n++)
			{
				DisplayedCurve a = new DisplayedCurve(this.displayedCurveList);
				//define miniAxisText for each curves
				if(detectorDataList == standard.caliCurveList_ByArea)
				{
					a.axisText = theMainForm.phraseList["Time(RV)"];
				}

				a.sourceObjectTypeName = this.GetType().Name;
				a.sourceIndex = n;

				//define RadarCurveColor and iconType for each curves
				if (n==0)
				{
					a.AxisColor =Color.Black;
					a.CaliIconType_ForStdPoints = DisplayedCurve.enum_CaliIconType.Cicle;	
					a.CaliIconType_ForStdPoints = DisplayedCurve.enum_CaliIconType.FilledCicle;	
				}
				a.usage = DisplayedCurve.enum_Usages.DetectorCurve;

				a.minimum = -1e3f;
				a.maximum =  1e3f;

				a.AxisLocatedLeft = true;
				displayedCurveList.Add(a);
			}
		}
		/// <summary>
		/// Sets the shared time axis from this object's points, then gives every displayed curve
		/// one common response range. Each curve's minimum and maximum response are widened by a
		/// tenth of their span and clamped to the curve bounds, and the union of these ranges is
		/// taken. Returns without changes when this object has no points.
		/// </summary>
		public void InitialDisplayedRanges(DisplayedCurveList displayedCurveList)
		{
			DisplayedCurveList a = displayedCurveList;
			if(this.detectorPointList.Count == 0)
			{
				return;
			}

			ChromManager.Sequence sequence = (ChromManager.Sequence)this.Get_ParentObject("Sequence");
			ChromManager.Standards standards = sequence.standards;

			// Time starts at the axis minimum, except for GPC standards, where it starts at the
			// smallest point time; it ends at the largest point time, which also becomes the axis
			// maximum.
			a.displayedTimeAxis.displayedBegin = a.displayedTimeAxis.minimum;
			if(standards.usage == ChromManager.Standards.enum_Usage.GPC)
			{
				a.displayedTimeAxis.displayedBegin = detectorPointList.GetMinimumTime();
			}

			a.displayedTimeAxis.displayedEnd = detectorPointList.GetMaximumTime();
			a.displayedTimeAxis.maximum  = a.displayedTimeAxis.displayedEnd;

			//responses of curves
			a.tobeExclusivelyUsed.WaitOne();
			// minSelect and maxSelect use -1 as not yet set. The curve list's mutex, taken just
			// above, is released at the end; a Mutex belongs to the thread that acquired it, so
			// the release must happen on this same thread.
			float minSelect  = -1;
			float maxSelect  = -1;
			DetectorDataList detectorDataList = (DetectorDataList)this.parent;
			for(int n=0; n<a.Count; n++)
			{
				DisplayedCurve axis = a[n];
				DetectorData detectorData_Curve = this;
				// Generic curves take their points from the list entry at the curve's IndexInList;
				// other curves use this object's points.
				if(axis.purpose == DisplayedCurve.enum_Purposes.Generic)
					detectorData_Curve = detectorDataList[axis.IndexInList];
				if(detectorData_Curve.detectorPointList.Count != 0 && axis.CurveDisplayed)
				{
					float minX = detectorData_Curve.detectorPointList.GetMinimumResponse();
					float maxX = detectorData_Curve.detectorPointList.GetMaximumResponse();

					// Example: responses from 100 to 600 give a margin of 50, so begin is 50 and
					// end is 650 before clamping.
					float marginX = (maxX - minX) / 10f;
					// All-zero responses would give a zero-width range, so the axis bounds are
					// used instead; the margin stays 0 because it was computed before.
					if(minX==0 && maxX==0)
					{
						minX = axis.minimum;
						maxX = axis.maximum;
					}
					
					float begin = minX - marginX;
					if(begin < axis.minimum)
						begin = axis.minimum;

					float end   = maxX + marginX;
					if(end > axis.maximum)
						end = axis.maximum;

					if(minSelect == -1)
						minSelect = begin;
					else if(minSelect > begin)
						minSelect = begin;
					if(maxSelect == -1)
						maxSelect = end;
					else if(maxSelect < end)
						maxSelect = end;
				}
			}
			//set to each axis
			for(int n=0; n<a.Count; n++)
			{
				DisplayedCurve axis = a[n];
				DetectorData detectorData_Curve = this;
				if(axis.purpose == DisplayedCurve.enum_Purposes.Generic)
					detectorData_Curve = detectorDataList[axis.IndexInList];
				if(detectorData_Curve.detectorPointList.Count != 0 && axis.CurveDisplayed)
				{
					// Both passes test the same condition, so exactly the curves that fed the
					// union receive it, clamped again to their own bounds.
					axis.DisplayedBegin = minSelect;
					if(axis.DisplayedBegin < axis.minimum)
						axis.DisplayedBegin = axis.minimum;
					axis.DisplayedEnd	= maxSelect;
					if(axis.DisplayedEnd   > axis.maximum)
						axis.DisplayedEnd = axis.maximum;
				}
			}
			a.tobeExclusivelyUsed.ReleaseMutex();
		}
		/// <summary>
		/// Time-axis part of InitialDisplayedRanges only, without the GPC start: begin at the axis
		/// minimum, with end and maximum at the largest point time.
		/// </summary>
		public void InitialDisplayedRanges_displayedTimeAxis(DisplayedCurveList displayedCurveList)
		{
			DisplayedCurveList a = displayedCurveList;
			DetectorData detectorData = null;
			detectorData = this;
			if(detectorData.detectorPointList.Count == 0)
			{
				return;
			}

			a.displayedTimeAxis.displayedBegin = a.displayedTimeAxis.minimum;
			a.displayedTimeAxis.displayedEnd = detectorPointList.GetMaximumTime();
			a.displayedTimeAxis.maximum  = a.displayedTimeAxis.displayedEnd;
		}
		/// <summary>
		/// Applies a zoom in which any argument equal to -1 leaves that bound unchanged. Time
		/// bounds go to the shared time axis, and response bounds are clamped to the curve's
		/// limits. Nothing happens when there are no points.
		/// </summary>
		public void SetDisplayedDataRanges(float displayedBegin_Time, float displayedEnd_Time, float displayedBegin_Response, float displayedEnd_Response)
		{
			DisplayedCurveList a = null;

			a = this.displayedCurveList;

			DetectorDataList detectorDataList = (DetectorDataList)this.Get_ParentObject("DetectorDataList");
			if(this.detectorPointList.Count == 0)
			{
				return;
			}

			if(displayedBegin_Time != -1)
				a.displayedTimeAxis.displayedBegin = displayedBegin_Time;
			if(displayedEnd_Time != -1)
				a.displayedTimeAxis.displayedEnd = displayedEnd_Time;

			a.tobeExclusivelyUsed.WaitOne();
			for(int n=0; n<a.Count; n++)
			{
				DisplayedCurve axis = a[n];
				DetectorData detectorData_X = this;
				if(axis.purpose == DisplayedCurve.enum_Purposes.Generic)
					detectorData_X = detectorDataList[axis.IndexInList];
				if(detectorData_X.detectorPointList.Count > 0 && axis.CurveDisplayed)
				{
					if(displayedBegin_Response != -1)
					{
						if(displayedBegin_Response < axis.minimum)
							displayedBegin_Response = axis.minimum;
						axis.DisplayedBegin	= displayedBegin_Response;
					}
					if(displayedEnd_Response  != -1)
					{
						if(displayedEnd_Response > axis.maximum)
							displayedEnd_Response = axis.maximum;
						axis.DisplayedEnd = displayedEnd_Response;
					}
				}
				// The loop exits after its first pass, so only the curve at index 0 is examined
				// and given the response range.
				break;
			}
			a.tobeExclusivelyUsed.ReleaseMutex();

			// Queues the control's updateDisplayedDataRanges_Delegate through
			// Threadings.BeginInvoke so it picks up the new ranges; skipped while the control is
			// disposing.
			if(this.detectorCurve_UserControl != null && this.detectorCurve_UserControl.Disposing == false)
			{
				ChromManager.Threadings.BeginInvoke(this.detectorCurve_UserControl, this.detectorCurve_UserControl.updateDisplayedDataRanges_Delegate, new object[]{});
			}
		}
		/// <summary>
		/// Rebuilds the plotted points for the component at this object's index. It adds one marker
		/// per included standard level that has a sample, then regression responses sampled in
		/// tenths: from 0 to the first concentration, between each consecutive pair of
		/// concentrations, and from the last one toward 20% past the span. The list is left empty
		/// for internal components or until all standards are averaged.
		/// </summary>
		public void Update_caliCurveData()
		{
			//clear old data
			this.detectorPointList.Clear();
			ChromManager.Sequence sequence = (ChromManager.Sequence)this.Get_ParentObject("Sequence");
			ChromManager.Standards standards = sequence.standards;
			DetectorDataList detectorDataList = (DetectorDataList)this.Get_ParentObject("DetectorDataList");
			enum_Update_caliCurveData_ByArea_ByHeight byHow = enum_Update_caliCurveData_ByArea_ByHeight.ByArea;
			if(detectorDataList == standards.caliCurveList_ByArea)
			{
				byHow = enum_Update_caliCurveData_ByArea_ByHeight.ByArea;
			}
			else
			{
				byHow = enum_Update_caliCurveData_ByArea_ByHeight.ByHeight;
			} 
			// The component, and later its peaks, are found by this object's position, so list
			// order must match stdComponetList.
			ChromManager.StdComponet stdComponet = standards.stdComponetList[this.IndexInList];
			if(stdComponet.IsInternal) //we do not draw curve for internal component
			{
				return;
			}

			if( !stdComponet.allReferred_peak_Averaged_AveragedReady || !stdComponet.allReferred_peak_Averaged_AveragedReady_firstInternalStdComponet_Sequence) //we must calculate all standard samples first
			{
				return;
			}
			//we only draw after all standard samples are calculated
			ArrayList concentrationsStandardUsed = new ArrayList();
			for(int nIndex=0; nIndex < stdComponet.stdLevelList.Count; nIndex++)
			{
				ChromManager.StdLevel  stdLevel = stdComponet.stdLevelList[nIndex];
				// Skips levels with no linked sample (-1) or excluded from calculation, and links
				// to samples the sequence no longer returns.
				if(stdLevel.randomID_Sample != -1 && stdLevel.IncludedForCalc)
				{
					ChromManager.Sample standardSample = sequence.Get_Sample(stdLevel.randomID_Sample);
					if(standardSample != null)
					{
						standardSample.CheckToCreateDefaultMembers();
						// Loads the sample's calculations before the peak is read;
						// CheckToReleaseLargeArrayForIdle is called once the point has been taken.
						standardSample.calculations.CheckToDeSerializeFromIdle(sequence.Name); 
						// Peak for this component on the data channel the level was measured with.
						ChromManager.Peak peak = standardSample.calculations.stdComponetList[this.IndexInList].peakList[stdLevel.usedDataChannel];
						DetectorPoint caliCurvePoint = null;
						if(byHow == enum_Update_caliCurveData_ByArea_ByHeight.ByArea)
						{
							caliCurvePoint = new DetectorPoint(this.detectorPointList, stdLevel.conc, peak.metaData_ByArea);
							caliCurvePoint.caliIconUsage = DisplayedCurve.enum_CaliIconUsage.ForStdPoints;
							this.detectorPointList.Add(caliCurvePoint);
						}
						else
						{
							caliCurvePoint = new DetectorPoint(this.detectorPointList, stdLevel.conc, peak.metaData_ByHeight);
							caliCurvePoint.caliIconUsage = DisplayedCurve.enum_CaliIconUsage.ForStdPoints;
							this.detectorPointList.Add(caliCurvePoint);
						}

						standardSample.calculations.CheckToReleaseLargeArrayForIdle();
						// Concentrations are recorded in stdLevelList order, which sets the order
						// of the segments sampled below.
						concentrationsStandardUsed.Add(stdLevel.conc);
					}
				}
			}
			// A single LCGC standard gets 0 prepended, so sampling starts at the origin.
			if((concentrationsStandardUsed.Count == 1) && (standards.usage == ChromManager.Standards.enum_Usage.LCGC))
			{
				concentrationsStandardUsed.Insert(0, (float)0); //for a one point standard for quantitation, always can pass by origin.
			}

			// With no usable standard, the list [0] keeps the index lookups below valid, and every
			// sampled point falls at concentration 0.
			if(concentrationsStandardUsed.Count == 0)
			{
				concentrationsStandardUsed.Insert(0, (float)0); //no standard measured yet
			}

			float minConc = 0f;
			float maxConc = -1;
			float intervalConc = -1;
			// Example: used concentrations [1, 5] give a span of 4 and maxConc 5 + 0.8 = 5.8; a
			// single value c gives 1.2c.
			if(concentrationsStandardUsed.Count > 1)
			{
				intervalConc = (float)concentrationsStandardUsed[concentrationsStandardUsed.Count - 1] - (float)concentrationsStandardUsed[0];
				maxConc = (float)concentrationsStandardUsed[concentrationsStandardUsed.Count - 1] + intervalConc * 0.2f;
			}
			else
			{
				maxConc = (float)concentrationsStandardUsed[0] + (float)concentrationsStandardUsed[0] * 0.2f;
			}
			//draw smooth curve
			intervalConc = (float)concentrationsStandardUsed[0]-minConc;
			// The first ten samples run from 0 up to, but not including, the first concentration;
			// for [1, 5] they are 0, 0.1 and so on to 0.9.
			for(int n=0; n<10; n++)
			{
				float conc = minConc + intervalConc * (float)n / 10.0f; 
				float response = (float)-1;
				if(byHow == enum_Update_caliCurveData_ByArea_ByHeight.ByArea)
				{
					response = stdComponet.regressionMethod.GetCalibrated_MetaData_ByArea(conc);
				}
				else
				{
					response = stdComponet.regressionMethod.GetCalibrated_MetaData_ByHeight(conc);
				}
				DetectorPoint detectorPoint = new DetectorPoint(this.detectorPointList, conc, response);
				this.detectorPointList.Add(detectorPoint);
			}

			//draw distinct line segment between points
			for(int n=0; n<concentrationsStandardUsed.Count; n++)
			{
				// Each pair adds ten samples from its lower value up to just before the next,
				// giving 1, 1.4 and so on to 4.6 for [1, 5]. The last concentration instead steps
				// toward maxConc (5, 5.08 and so on to 5.72), and then the method returns.
				if(n+1 < concentrationsStandardUsed.Count)
				{
					intervalConc = (float)concentrationsStandardUsed[n+1]-(float)concentrationsStandardUsed[n];
					for(int m=0; m<10; m++)
					{
						float conc = (float)concentrationsStandardUsed[n] + intervalConc * (float)m / 10.0f; 
						float response = (float)-1;
						if(byHow == enum_Update_caliCurveData_ByArea_ByHeight.ByArea)
						{
							response = stdComponet.regressionMethod.GetCalibrated_MetaData_ByArea(conc);
						}
						else
						{
							response = stdComponet.regressionMethod.GetCalibrated_MetaData_ByHeight(conc);
						}
						DetectorPoint detectorPoint = new DetectorPoint(this.detectorPointList, conc, response);
						this.detectorPointList.Add(detectorPoint);
					}
				}
				else
				{
					intervalConc = maxConc - (float)concentrationsStandardUsed[concentrationsStandardUsed.Count-1];
					for(int m=0; m<10; m++)
					{
						float conc   = (float)concentrationsStandardUsed[concentrationsStandardUsed.Count-1] + intervalConc * (float)m / 10.0f; 
						float response = (float)-1;
						if(byHow == enum_Update_caliCurveData_ByArea_ByHeight.ByArea)
						{
							response = stdComponet.regressionMethod.GetCalibrated_MetaData_ByArea(conc);
						}
						else
						{
							response = stdComponet.regressionMethod.GetCalibrated_MetaData_ByHeight(conc);
						}
						DetectorPoint detectorPoint = new DetectorPoint(this.detectorPointList, conc, response);
						this.detectorPointList.Add(detectorPoint);
					}
					return;
				}
			}
		}
		/// <summary>
		/// GPC variant that walks all components from last to first. For each included level with a
		/// sample, it adds the measured point (GPCMpForCali with the peak time) and the by-area
		/// regression value at the same GPCMpForCali. With two or fewer standards used, only these
		/// points remain; otherwise endpoints are added 40% beyond the span on each side.
		/// </summary>
		public void Update_caliCurveData_GPC()
		{
			//clear old data
			this.detectorPointList.Clear();
			ChromManager.Sequence sequence = (ChromManager.Sequence)this.Get_ParentObject("Sequence");
			ChromManager.Standards standards = sequence.standards;

			// With no Gauss solutions there is no regression to sample, so the list is left empty.
			if(standards.regressionMethod.matrix_Cali_ByArea.gaussSolutionsAr.Count == 0)
			{
				return;
			}

			DetectorDataList detectorDataList = (DetectorDataList)this.Get_ParentObject("DetectorDataList");
			enum_Update_caliCurveData_ByArea_ByHeight byHow = enum_Update_caliCurveData_ByArea_ByHeight.ByArea;
			// byHow stays ByArea in either case; only the by-area regression is sampled in this
			// method.
			if(detectorDataList == standards.caliCurveList_ByArea)
			{
				byHow = enum_Update_caliCurveData_ByArea_ByHeight.ByArea;
			}
			//we only draw after all standard samples are calculated
			ArrayList concentrationsStandardUsed = new ArrayList();
			DetectorPoint detectorPoint = null;
			for(int nMWComponet= standards.stdComponetList.Count - 1; nMWComponet > -1; nMWComponet--)
			{
				ChromManager.StdComponet  stdComponet = standards.stdComponetList[nMWComponet];
				for(int nSample=0; nSample < stdComponet.stdLevelList.Count; nSample++)
				{
					ChromManager.StdLevel  stdLevel = stdComponet.stdLevelList[nSample];
					if(stdLevel.randomID_Sample != -1 && stdLevel.IncludedForCalc)
					{
						ChromManager.Sample standardSample = sequence.Get_Sample(stdLevel.randomID_Sample);
						if(standardSample != null)
						{
							standardSample.CheckToCreateDefaultMembers();
							standardSample.calculations.CheckToDeSerializeFromIdle(sequence.Name); 
							ChromManager.Peak peak = standardSample.calculations.stdComponetList[stdComponet.IndexInList].peakList[stdLevel.usedDataChannel];
							detectorPoint = null;
							if(byHow == enum_Update_caliCurveData_ByArea_ByHeight.ByArea)
							{
								detectorPoint = new DetectorPoint(this.detectorPointList, stdLevel.GPCMpForCali, peak.Time, stdLevel.Conc);
							}
							detectorPoint.caliIconUsage = DisplayedCurve.enum_CaliIconUsage.ForStdPoints;
							this.detectorPointList.Add(detectorPoint);

							detectorPoint = null;
							if(byHow == enum_Update_caliCurveData_ByArea_ByHeight.ByArea)
							{
								detectorPoint = new DetectorPoint(this.detectorPointList, stdLevel.GPCMpForCali, standards.regressionMethod.GetCalibrated_MetaData_ByArea(stdLevel.GPCMpForCali), stdLevel.Conc);
							}
							detectorPoint.caliIconUsage = DisplayedCurve.enum_CaliIconUsage.NotDefined;
							this.detectorPointList.Add(detectorPoint);

							standardSample.calculations.CheckToReleaseLargeArrayForIdle();
							concentrationsStandardUsed.Add(stdLevel.GPCMpForCali);
						}
					}
				}
			}

			float minGPCMp = 0f;
			float maxGPCMp = -1;
			float intervalGPCMp = -1;
			// The range is read back from the points just added. Example: times 2 to 12 give a
			// span of 10, extended to -2 and 16.
			minGPCMp = this.detectorPointList.GetMinimumTime();
			maxGPCMp = this.detectorPointList.GetMaximumTime();
			intervalGPCMp = (float)maxGPCMp - (float)minGPCMp;
			if(concentrationsStandardUsed.Count > 2)
			{
				minGPCMp = minGPCMp - intervalGPCMp*0.4f;
				maxGPCMp = maxGPCMp + intervalGPCMp*0.4f;
				intervalGPCMp = (float)maxGPCMp - (float)minGPCMp;
			}
			else
			{
				return;
			}

			//draw smooth curve
			float response_xx = (float)-1;
			response_xx = standards.regressionMethod.GetCalibrated_MetaData_ByArea(minGPCMp);
			detectorPoint = new DetectorPoint(this.detectorPointList, minGPCMp, response_xx);
			detectorPoint.caliIconUsage = DisplayedCurve.enum_CaliIconUsage.NotDefined;
			// The low endpoint goes to the front and the high endpoint to the end, so these
			// regression values bracket all other points.
			this.detectorPointList.Insert(0, detectorPoint);
			response_xx = standards.regressionMethod.GetCalibrated_MetaData_ByArea(maxGPCMp);
			detectorPoint = new DetectorPoint(this.detectorPointList, maxGPCMp, response_xx);
			detectorPoint.caliIconUsage = DisplayedCurve.enum_CaliIconUsage.NotDefined;
			this.detectorPointList.Add(detectorPoint);
		}

		#endregion

		#region define rendering engine related functions and events
		/// <summary>
		/// Paints the curve list into gf, rearranging the layout first only when asked; the
		/// caller's clip and transform are saved and restored around the helpers.
		/// </summary>
		public void Draw_DisplayedCurveList
			(
			DisplayedCurveList displayedCurveList, 
			PictureBox pictureBox_ToDisplay, 
			ChromManager.DisplayedObject displayedObject, 
			Rectangle providedRectangle, 
			Graphics gf, 
			Rectangle clippedRectangle,  
			bool haveToReArrangeLayOut, 
			bool haveToFillGraphPathOfPeaks, 
			System.Drawing.Rectangle primaryScreen_Bounds
			)
		{
			System.Drawing.Region regionOld = gf.Clip; 
			// The clip is replaced by a copy built from the region data, so changes made while
			// painting act on the copy and not on the region kept in regionOld.
			gf.Clip = new Region(regionOld.GetRegionData());
			System.Drawing.Drawing2D.Matrix matrixOld = gf.Transform;

			if(haveToReArrangeLayOut)
			{
                GraphicRelateds.ReArrangeLayOut_DisplayedCurveList(displayedCurveList, null, pictureBox_ToDisplay, gf, displayedObject, providedRectangle, this);
			}
            GraphicRelateds.PaintObjects_DisplayedCurveList(displayedCurveList, null, gf, clippedRectangle, this, primaryScreen_Bounds);

			gf.Clip = regionOld;
			gf.Transform = matrixOld;
		}
		#endregion
	}
}
