using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars;

namespace ChromManager
{
	/// <summary>
	/// Mouse, paint and live-update handling of a sample run's chromatogram picture box, after
	/// CaliCurve.PictureBox_DetectorCurve_Tag, plus selection and editing of peaks: a left click
	/// selects the peak under the pointer (Ctrl adds to the selection), a left drag zooms to the
	/// rectangle, a right click opens the peak menu, the wheel zooms, a double click steps back to
	/// the previous ranges (or the initial ones).
	/// </summary>
	public class PictureBox_DetectorCurve_Tag
	{
		public enum enum_MouseStatus
		{
			Pointer,
			AfterLButtomDown, SelectRect,
			MoveCursor, MoveBaseLine, NewPeak, AddRemark,
			AddImage,
			Move_DisplayedObject_graphicsPath,
			Move_DisplayedObject_graphicsPath_Left,
			Move_DisplayedObject_graphicsPath_Top,
			Move_DisplayedObject_graphicsPath_Right,
			Move_DisplayedObject_graphicsPath_Bottom,
			Move_DisplayedObject_graphicsPath_LeftTop,
			Move_DisplayedObject_graphicsPath_RightTop,
			Move_DisplayedObject_graphicsPath_LeftBottom,
			Move_DisplayedObject_graphicsPath_RightBottom
		}
		public PictureBox pictureBox_DetectorCurve = null;
		public DetectorCurve_UserControl detectorCurve_UserControl = null;
		public GUI_TimeProgram_UserControl gUI_TimeProgram_UserControl = null;
		public GUI_TimeProgram gUI_TimeProgram = null;
		public Sequence sequence = null;
		public SampleRun sampleRun = null;
		public DetectorData detectorData = null;
		public DetectorDataList detectorDataList = null;
		/// <summary>
		/// Starts signaled so the first paint lays out the curve list; size, scroll and zoom
		/// changes set it again.
		/// </summary>
		public System.Threading.ManualResetEvent haveToReArrangeLayOut = new System.Threading.ManualResetEvent(true);
		public bool displayedCurveList_or_displayedTimeAxis = true;
		public DateTime latestTime_Display_PositionTips = DateTime.Now;

		public enum_MouseStatus mouseStatus = enum_MouseStatus.Pointer;
		public Cursor cursor_Default = null;
		public Cursor cursor_NewPeak = null;
		public Point mouseDownPoint = new Point();
		public System.Drawing.Drawing2D.GraphicsPath selectRectGraphicsPath = new System.Drawing.Drawing2D.GraphicsPath();
		public SelectedObjectList selectedObjectList = new SelectedObjectList(null);
		/// <summary>
		/// Set from mouse down to mouse up and during a wheel zoom; live updates draw nothing
		/// meanwhile.
		/// </summary>
		public System.Threading.ManualResetEvent inMouseProcessing = new System.Threading.ManualResetEvent(false);
		public float latest_endTime_detectorPoint = 0;
		public ContextMenu contextMenu_Peaks = null;

		public PictureBox_DetectorCurve_Tag(PictureBox pictureBox_DetectorCurve)
		{
			this.pictureBox_DetectorCurve = pictureBox_DetectorCurve;
		}

		public Cursor Cursor_NewPeak
		{
			get
			{
				if (cursor_NewPeak == null)
				{
					MainForm mainForm = (MainForm)detectorData.Get_ParentObject("MainForm");
					cursor_NewPeak = new Cursor(mainForm.systemDirectory + "\\Icons\\NewPeak.cur");
				}
				return cursor_NewPeak;
			}
		}

		MainForm MainForm_Used
		{
			get { return (MainForm)detectorData.Get_ParentObject("MainForm"); }
		}

		public void SampleRun_Form_Load()
		{
			haveToReArrangeLayOut.Set();
			pictureBox_DetectorCurve.Invalidate();
		}

		public void On_SizeChanged(object sender, EventArgs e)
		{
			haveToReArrangeLayOut.Set();
		}

		public void On_Paint(object sender, PaintEventArgs e)
		{
			if (detectorCurve_UserControl == null || !detectorCurve_UserControl.loaded || detectorData == null)
				return;
			if (cursor_Default == null)
				cursor_Default = pictureBox_DetectorCurve.Cursor;
			try
			{
				// The flag is cleared only after a layout succeeded, so a failed one is retried
				// on the next paint.
				if (haveToReArrangeLayOut.WaitOne(0, false))
				{
					int topStartsFrom = 0;
					if (!GraphicRelateds.ReArrangeLayOut_DisplayedCurveList(ref topStartsFrom, null, this, null, e.Graphics, null, pictureBox_DetectorCurve.ClientRectangle, detectorData))
					{
						detectorData.InitialDisplayedRanges(null);
						GraphicRelateds.ReArrangeLayOut_DisplayedCurveList(ref topStartsFrom, null, this, null, e.Graphics, null, pictureBox_DetectorCurve.ClientRectangle, detectorData);
					}
					detectorData.displayedCurveList.SetAll_haveToFillGraphPathOfPeaks();
					haveToReArrangeLayOut.Reset();
				}
				// A false paint means an axis reset its range: lay out again and paint once more.
				if (!GraphicRelateds.PaintObjects_DisplayedCurveList(null, this, e.Graphics, e.ClipRectangle, detectorData, Screen.PrimaryScreen.Bounds))
				{
					haveToReArrangeLayOut.Set();
					pictureBox_DetectorCurve.Invalidate();
				}
			}
			catch (OverflowException)
			{
				detectorData.InitialDisplayedRanges(null);
				haveToReArrangeLayOut.Set();
				pictureBox_DetectorCurve.Invalidate();
			}
		}

		/// <summary>
		/// Draws the newly acquired time span only; when the data pass the right edge the time
		/// axis scrolls on with its width kept. A time of -1 asks for a full redraw.
		/// </summary>
		public void On_DaqUpdate(Rectangle providedRectangle, Graphics gf, float beginTime_detectorPoint, float endTime_detectorPoint, DetectorData detectorData)
		{
			if (beginTime_detectorPoint > latest_endTime_detectorPoint)
				beginTime_detectorPoint = latest_endTime_detectorPoint;
			if (pictureBox_DetectorCurve.Disposing || inMouseProcessing.WaitOne(0, false))
				return;
			GraphicRelateds.Invisible_PositionTips(detectorData);
			DisplayedTimeAxis displayedTimeAxis = detectorData.displayedCurveList.displayedTimeAxis;
			Rectangle updateRectangle = pictureBox_DetectorCurve.ClientRectangle;
			if (beginTime_detectorPoint != -1 && endTime_detectorPoint != -1)
			{
				int left = (int)displayedTimeAxis.GetMappedDisplayedValue(beginTime_detectorPoint) + detectorData.displayedCurveList.locatedRectangle.Left;
				int right = (int)displayedTimeAxis.GetMappedDisplayedValue(endTime_detectorPoint) + detectorData.displayedCurveList.locatedRectangle.Left;
				if (left == right)
					return;
				if (right > displayedTimeAxis.locatedRectangle.Right)
				{
					float displayedWidth = displayedTimeAxis.displayedEnd - displayedTimeAxis.displayedBegin;
					displayedTimeAxis.displayedBegin = beginTime_detectorPoint;
					displayedTimeAxis.displayedEnd = beginTime_detectorPoint + displayedWidth;
					haveToReArrangeLayOut.Set();
				}
				else
					updateRectangle = new Rectangle(left, detectorData.displayedCurveList.locatedRectangle.Top, right - left, detectorData.displayedCurveList.locatedRectangle.Height);
				latest_endTime_detectorPoint = endTime_detectorPoint;
			}
			else
			{
				displayedTimeAxis.displayedBegin = displayedTimeAxis.minimum;
				displayedTimeAxis.displayedEnd = displayedTimeAxis.maximum;
				haveToReArrangeLayOut.Set();
			}
			// The strip is widened by 15 pixels each side so joins and labels are redrawn.
			pictureBox_DetectorCurve.Invalidate(new Rectangle(updateRectangle.Left - 15, updateRectangle.Top, updateRectangle.Width + 30, updateRectangle.Height));
			pictureBox_DetectorCurve.Update();
		}

		public void On_DetectorCurve_UserControl_Disposed()
		{
			GraphicRelateds.On_DetectorCurve_UserControl_Disposed(this, detectorData);
		}

		public void On_MouseEnter(object sender, EventArgs e)
		{
			pictureBox_DetectorCurve.Focus();
		}

		public void On_MouseLeave(object sender, EventArgs e)
		{
			GraphicRelateds.Invisible_PositionTips(detectorData);
		}

		public void On_LostFocus(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Steps back to the ranges shown before the last zoom or scroll; with no earlier range
		/// left, the initial ranges are shown.
		/// </summary>
		public void On_DoubleClick(object sender, EventArgs e)
		{
			if (!GraphicRelateds.BackToPreviuosDisplayedDataRanges(detectorData.displayedCurveList))
				detectorData.InitialDisplayedRanges(null);
			haveToReArrangeLayOut.Set();
			pictureBox_DetectorCurve.Refresh();
		}

		public void On_MouseDown(object sender, MouseEventArgs e)
		{
			inMouseProcessing.Set();
			selectRectGraphicsPath.Reset();
			mouseDownPoint = new Point(e.X, e.Y);
			if (e.Button != MouseButtons.Left)
				return;
			if (mouseStatus == enum_MouseStatus.NewPeak)
			{
				Graphics gf = pictureBox_DetectorCurve.CreateGraphics();
				// A click marks the start and a second click the end; a drag ends at its release.
				if (GraphicRelateds.CheckToAddNewPeakToPointedDetectorData(gf, pictureBox_DetectorCurve.ClientRectangle, detectorData, mouseDownPoint, selectedObjectList))
				{
					mouseStatus = enum_MouseStatus.Pointer;
					pictureBox_DetectorCurve.Cursor = cursor_Default;
					AfterPeakEdit();
				}
				gf.Dispose();
				return;
			}
			if (mouseStatus == enum_MouseStatus.AddRemark || mouseStatus == enum_MouseStatus.AddImage)
				return;
			mouseStatus = enum_MouseStatus.AfterLButtomDown;
		}

		public void On_MouseMove(object sender, MouseEventArgs e)
		{
			if (detectorData == null)
				return;
			if (e.Button == MouseButtons.Left && mouseStatus != enum_MouseStatus.NewPeak)
			{
				Rectangle rect = GraphicRelateds.GetNormalizedRectangle(mouseDownPoint.X, mouseDownPoint.Y, e.X, e.Y);
				// A drag of 2 pixels or less counts as a click.
				if (rect.Width > 2 || rect.Height > 2)
				{
					if (mouseStatus == enum_MouseStatus.AfterLButtomDown)
						mouseStatus = enum_MouseStatus.SelectRect;
					if (mouseStatus == enum_MouseStatus.SelectRect || mouseStatus == enum_MouseStatus.AddRemark || mouseStatus == enum_MouseStatus.AddImage)
					{
						Graphics gf = pictureBox_DetectorCurve.CreateGraphics();
						// The old rubber band is drawn again to erase it, then the new one.
						MainForm.Win32_DrawGraphicsPath(gf, selectRectGraphicsPath, true, "", "PS_SOLID", 1);
						selectRectGraphicsPath.Reset();
						selectRectGraphicsPath.AddRectangle(MainForm.GetNormalizedRectangle(mouseDownPoint.X, mouseDownPoint.Y, e.X, e.Y));
						MainForm.Win32_DrawGraphicsPath(gf, selectRectGraphicsPath, true, "", "PS_SOLID", 1);
						gf.Dispose();
					}
				}
			}
			// Tips alternate between the curve axes and the time axis.
			GraphicRelateds.Display_PositionTips(detectorData, new Point(e.X, e.Y), true, displayedCurveList_or_displayedTimeAxis);
			displayedCurveList_or_displayedTimeAxis = !displayedCurveList_or_displayedTimeAxis;
			latestTime_Display_PositionTips = DateTime.Now;
		}

		public void On_MouseWheel(object sender, MouseEventArgs e)
		{
			inMouseProcessing.Set();
			// Up zooms in (half the ranges), down zooms out.
			if (e.Delta > 0)
				GraphicRelateds.ExpandDisplayedDataRanges(this, 0.5f);
			else
				GraphicRelateds.ExpandDisplayedDataRanges(this, 2f);
			haveToReArrangeLayOut.Set();
			pictureBox_DetectorCurve.Refresh();
			inMouseProcessing.Reset();
		}

		public void On_MouseUp(object sender, MouseEventArgs e)
		{
			Graphics gf = pictureBox_DetectorCurve.CreateGraphics();
			Rectangle clientRectangle = pictureBox_DetectorCurve.ClientRectangle;
			if (mouseStatus == enum_MouseStatus.NewPeak && e.Button == MouseButtons.Left && (Math.Abs(e.X - mouseDownPoint.X) > 2 || Math.Abs(e.Y - mouseDownPoint.Y) > 2))
			{
				if (GraphicRelateds.CheckToAddNewPeak_EndPointMarked(gf, clientRectangle, detectorData, new Point(e.X, e.Y), selectedObjectList))
				{
					mouseStatus = enum_MouseStatus.Pointer;
					pictureBox_DetectorCurve.Cursor = cursor_Default;
					AfterPeakEdit();
				}
			}
			else if ((mouseStatus == enum_MouseStatus.AddRemark || mouseStatus == enum_MouseStatus.AddImage) && e.Button == MouseButtons.Left)
			{
				MainForm.Win32_DrawGraphicsPath(gf, selectRectGraphicsPath, true, "", "PS_SOLID", 1);
				selectRectGraphicsPath.Reset();
				// A click instead of a drag places an object of a fifth of the plot's width and height.
				Rectangle rect = MainForm.GetNormalizedRectangle(mouseDownPoint.X, mouseDownPoint.Y, e.X, e.Y);
				if (rect.Width <= 10 || rect.Height <= 10)
					rect.Size = new Size(detectorData.displayedCurveList.locatedRectangle.Width / 5, detectorData.displayedCurveList.locatedRectangle.Height / 5);
				DisplayedObject.enum_Usage usage = mouseStatus == enum_MouseStatus.AddRemark ? DisplayedObject.enum_Usage.MultiLineRemark : DisplayedObject.enum_Usage.Image;
				mouseStatus = enum_MouseStatus.Pointer;
				pictureBox_DetectorCurve.Cursor = cursor_Default;
				GraphicRelateds.AddDisplayedObject(gf, rect, detectorData, usage);
				pictureBox_DetectorCurve.Invalidate();
			}
			else if (mouseStatus == enum_MouseStatus.SelectRect)
			{
				MainForm.Win32_DrawGraphicsPath(gf, selectRectGraphicsPath, true, "", "PS_SOLID", 1);
				selectRectGraphicsPath.Reset();
				Rectangle rect = MainForm.GetNormalizedRectangle(mouseDownPoint.X, mouseDownPoint.Y, e.X, e.Y);
				// Only a rectangle larger than 10x10 pixels zooms.
				if (rect.Width > 10 && rect.Height > 10)
				{
					GraphicRelateds.UpdateDisplayedDataRanges(this, rect);
					haveToReArrangeLayOut.Set();
					pictureBox_DetectorCurve.Refresh();
				}
				mouseStatus = enum_MouseStatus.Pointer;
			}
			else if (mouseStatus == enum_MouseStatus.AfterLButtomDown)
			{
				// A click selects the pointed peak; Ctrl toggles it and keeps the others.
				bool toToggle = (Control.ModifierKeys & Keys.Control) == Keys.Control;
				if (!toToggle)
					ClearPeakSelection();
				selectedObjectList = GraphicRelateds.CheckToSelectPointedObjects(gf, clientRectangle, detectorData, new Point(e.X, e.Y), toToggle);
				mouseStatus = enum_MouseStatus.Pointer;
				pictureBox_DetectorCurve.Invalidate();
			}
			else if (e.Button == MouseButtons.Right)
			{
				// A right click on an unselected peak selects it, then the peak menu opens.
				if (GraphicRelateds.GetSelectedPeakCount(detectorData) == 0)
					selectedObjectList = GraphicRelateds.CheckToSelectPointedObjects(gf, clientRectangle, detectorData, new Point(e.X, e.Y), false);
				pictureBox_DetectorCurve.Invalidate();
				ShowPeakMenu(new Point(e.X, e.Y));
			}
			gf.Dispose();
			inMouseProcessing.Reset();
		}

		void ShowPeakMenu(Point point)
		{
			MainForm mainForm = MainForm_Used;
			contextMenu_Peaks = new ContextMenu();
			contextMenu_Peaks.MenuItems.Add(mainForm.phraseList["Accept peak(s)"], delegate { barButtonItem_AcceptPeaks_ItemClick(null, null); });
			contextMenu_Peaks.MenuItems.Add(mainForm.phraseList["Exclude peak(s)"], delegate { barButtonItem_ExcludePeaks_ItemClick(null, null); });
			contextMenu_Peaks.MenuItems.Add(mainForm.phraseList["Remove peak(s)"], delegate { barButtonItem_RemovePeaks_ItemClick(null, null); });
			contextMenu_Peaks.MenuItems.Add(mainForm.phraseList["Add manual peak"], delegate { barButtonItem_AddManualPeak_ItemClick(null, null); });
			contextMenu_Peaks.Show(pictureBox_DetectorCurve, point);
		}

		void ClearPeakSelection()
		{
			if (detectorData.peakList == null)
				return;
			for (int i = 0; i < detectorData.peakList.Count; i++)
				detectorData.peakList[i].Selected = false;
		}

		/// <summary>
		/// After a peak edit the peak grid is filled again and the curve repainted with rebuilt
		/// peak paths.
		/// </summary>
		void AfterPeakEdit()
		{
			selectedObjectList.Clear();
			detectorData.displayedCurveList.SetAll_haveToFillGraphPathOfPeaks();
			if (detectorData.detectorPeak_UserControl != null && !detectorData.detectorPeak_UserControl.Disposing)
				detectorData.detectorPeak_UserControl.Update_peakList_Filtered(DetectorPeak_UserControl.enum_Update_peakList_Filtered_Purposes.Retrieve_PeakList_Filtered, null, -1);
			pictureBox_DetectorCurve.Invalidate();
		}

		public void UpdatePeak(Peak peak)
		{
			Graphics gf = pictureBox_DetectorCurve.CreateGraphics();
			GraphicRelateds.CheckToUpdatePeak(gf, pictureBox_DetectorCurve.ClientRectangle, detectorData, peak, Screen.PrimaryScreen.Bounds);
			gf.Dispose();
			pictureBox_DetectorCurve.Invalidate(detectorData.displayedCurveList.locatedRectangle);
		}

		public void barButtonItem_AcceptPeaks_ItemClick(object sender, ItemClickEventArgs e)
		{
			Graphics gf = pictureBox_DetectorCurve.CreateGraphics();
			GraphicRelateds.CheckToAcceptSelectedPeaks(gf, pictureBox_DetectorCurve.ClientRectangle, detectorData);
			gf.Dispose();
			AfterPeakEdit();
		}

		public void barButtonItem_ExcludePeaks_ItemClick(object sender, ItemClickEventArgs e)
		{
			Graphics gf = pictureBox_DetectorCurve.CreateGraphics();
			GraphicRelateds.CheckToExcludeSelectedPeaks(gf, pictureBox_DetectorCurve.ClientRectangle, detectorData);
			gf.Dispose();
			AfterPeakEdit();
		}

		public void barButtonItem_RemovePeaks_ItemClick(object sender, ItemClickEventArgs e)
		{
			Graphics gf = pictureBox_DetectorCurve.CreateGraphics();
			GraphicRelateds.CheckToRemovePeaks(gf, pictureBox_DetectorCurve.ClientRectangle, detectorData);
			gf.Dispose();
			AfterPeakEdit();
		}

		/// <summary>
		/// The next left click on the curve marks the start of the new peak, the next click (or the release of a drag) the end.
		/// </summary>
		public void barButtonItem_AddManualPeak_ItemClick(object sender, ItemClickEventArgs e)
		{
			mouseStatus = enum_MouseStatus.NewPeak;
			pictureBox_DetectorCurve.Cursor = Cursor_NewPeak;
		}

		/// <summary>
		/// The next drag (or click) on the curve places the remark, then its dialog opens.
		/// </summary>
		public void barButtonItem_AddRemark_ItemClick(object sender, ItemClickEventArgs e)
		{
			mouseStatus = enum_MouseStatus.AddRemark;
			pictureBox_DetectorCurve.Cursor = Cursors.Cross;
		}

		public void barButtonItem_AddImage_ItemClick(object sender, ItemClickEventArgs e)
		{
			mouseStatus = enum_MouseStatus.AddImage;
			pictureBox_DetectorCurve.Cursor = Cursors.Cross;
		}

		public void barButtonItem_AddToStandardComponentList_ItemClick(object sender, ItemClickEventArgs e)
		{
			if (GraphicRelateds.GetSelectedPeakCount(detectorData) == 0)
				return;
			AddToStandardComponentList_Form addToStandardComponentList_Form = new AddToStandardComponentList_Form(this);
			if (addToStandardComponentList_Form.ShowDialog(pictureBox_DetectorCurve) == DialogResult.OK)
			{
				// The form has one row per selected peak, in peak order. A peak whose row names an
				// existing component stays with it; the others become new components. A row's
				// concentration becomes this sample's level in the peak's component.
				StdLevel_AddToStandardList rows = addToStandardComponentList_Form.stdLevel_AddToStandardList;
				System.Collections.ArrayList selectedPeaks = new System.Collections.ArrayList();
				System.Collections.ArrayList stdComponets = new System.Collections.ArrayList();
				for (int i = 0; i < detectorData.peakList.Count; i++)
				{
					if (detectorData.peakList[i].Selected)
					{
						StdComponet stdComponet_Existing = (rows[selectedPeaks.Count].Name != "") ? sequence.standards.stdComponetList[rows[selectedPeaks.Count].Name] : null;
						detectorData.peakList[i].Selected = (stdComponet_Existing == null);
						selectedPeaks.Add(detectorData.peakList[i]);
						stdComponets.Add(stdComponet_Existing);
					}
				}
				bool added_stdComponet_fixedTimeRange = false;
				Graphics gf = pictureBox_DetectorCurve.CreateGraphics();
				GraphicRelateds.AddToStandardComponentList(gf, pictureBox_DetectorCurve.ClientRectangle, detectorData, ref added_stdComponet_fixedTimeRange);
				gf.Dispose();
				for (int i = 0; i < selectedPeaks.Count; i++)
				{
					StdComponet stdComponet = (StdComponet)stdComponets[i];
					if (stdComponet == null)
						stdComponet = sequence.standards.Get_StdComponet_randomID_StdComponet(((Peak)selectedPeaks[i]).randomID_StdComponet);
					if (stdComponet != null && rows[i].Conc > 0 && stdComponet.stdLevelList.IsStdLevelExist(rows[i].Conc) == null)
						sequence.standards.AddOneStdLevel(stdComponet.IndexInList, rows[i].Conc, rows[i].randomID_Sample);
				}
				// Averages the sample's peaks of the new components and refits the curves it is a
				// level of.
				addToStandardComponentList_Form.sample.UpdateAll_MetaData(Sample.enum_CheckToSet_AveragedReadyPurposes.Generic, true, null);
			}
			addToStandardComponentList_Form.Dispose();
			AfterPeakEdit();
		}

		public void barButtonItem_AddToUnkownComponentList_ItemClick(object sender, ItemClickEventArgs e)
		{
			if (GraphicRelateds.GetSelectedPeakCount(detectorData) == 0)
				return;
			bool added_stdComponet_fixedTimeRange = false;
			Graphics gf = pictureBox_DetectorCurve.CreateGraphics();
			GraphicRelateds.AddToGPCUnkownComponentList(gf, pictureBox_DetectorCurve.ClientRectangle, detectorData, ref added_stdComponet_fixedTimeRange);
			gf.Dispose();
			// The run is searched again, now in the new component's fixed range, which gives the
			// peak its slices and molecular weights, as Data > Update peak identification does.
			detectorCurve_UserControl.UpdatePeakIdentification();
			AfterPeakEdit();
		}
	}
}
