/*
 * Describes one peak property as a displayed column: its name, caption, character width, decimal
 * places, font, colours and share of the width. SetDefaultMemberValues fills the width and digits
 * from the property name. CopyFrom and the Serialize/DeSerialize pair carry the stored values. The
 * setters of TotalCharacters, FractionDigits, Caption and Selected report changes to the owning
 * DisplayedPeakPropertyList as ItemChanged records. The rectangle and the three GraphicsPath
 * fields are derived for drawing and for telling which portion is hovered: CreateGraphicsPaths
 * makes or empties them, UpdateSizingGraphicsPaths fills the left and right edge bands, and
 * ClearGraphicsPaths disposes of them.
 */
using System;
using System.IO;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Resources;
using System.Diagnostics;

namespace ChromManager
{
	[Serializable]
	public class DisplayedPeakProperty : MBRObj
	{
		//member values
		public string			propertyName;
		/// <summary>
		/// Character count the column is sized for; every name SetDefaultMemberValues recognises
		/// sets a non-zero count, so 0 after that means the name was not recognised.
		/// </summary>
		public int		totalCharacters;
		/// <summary>
		/// Decimal places for the value; stays 0 for names whose branch sets none, such as Name.
		/// </summary>
		public int		fractionDigits;
		public string		caption;
		public bool	selected;
		public Font		font;
		public Color			color;
		public Color			backColor;
		/// <summary>
		/// Share of the width given to this column, from 0.05 for the index column to 0.28 for Name
		/// among the defaults.
		/// </summary>
		public float			locationRatio_Width;
		public float			locationRatio_Width_SummaryReport; //this value is not used for now.
		//derived value
		public Rectangle		locationRectangle;
		public GraphicsPath graphicsPath;
		public GraphicsPath graphicsPath_Left;
		public GraphicsPath graphicsPath_Right;
		/// <summary>
		/// Define whether the hovered portion of DisplayedPeakProperty is graphicsPath, graphicsPath_Left or graphicsPath_Right
		/// </summary>

        public enum enum_HoveredPortion { DisplayedPeakProperty_graphicsPath, DisplayedPeakProperty_graphicsPath_Left, DisplayedPeakProperty_graphicsPath_Right }
		/// <summary>
		/// Starts as the whole path; the left and right values name the edge bands built by
		/// UpdateSizingGraphicsPaths.
		/// </summary>
		public enum_HoveredPortion hoveredPortion = enum_HoveredPortion.DisplayedPeakProperty_graphicsPath;

		/// <summary>
		/// link to DisplayedPeakPropertyList
		/// </summary>
		private DisplayedPeakPropertyList ownerList;

		//event function
		public void OnRecordChanged()
		{
			// Sends ItemChanged at this property's index only once it belongs to a list; before
			// that, changes raise nothing.
			if(ownerList!=null)
				ownerList.OnRecordChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, ownerList.IndexOf(this)));
		}

		public DisplayedPeakProperty(object parent) : base(parent)
		{
			propertyName = "";
			caption = "";
			// Each object gets its own 9-point Arial font, which CopyFrom replaces with a new Font
			// rather than sharing the source's.
			font = new Font("Arial", 9);
			color = Color.Black;
			backColor = Color.White;
		}
		/// <summary>
		/// A shown column for the named peak property, with that property's default width and digits;
		/// an empty caption shows the property's phrase. A property with no default of its own gets
		/// a width and digits that the column dialog offers, wide enough for a GPC molecular weight
		/// and the autosampler's longest method name.
		/// </summary>
		public DisplayedPeakProperty(object parent, string propertyName) : this(parent)
		{
			this.propertyName = propertyName;
			selected = true;
			// The defaults go through the TotalCharacters and FractionDigits setters; ownerList is
			// still null here, so no ItemChanged record is sent, but any changed value marks the
			// object modified.
			SetDefaultMemberValues();
			// Every branch of SetDefaultMemberValues sets a non-zero count, so only an
			// unrecognised name reaches this: GPC_Mw, for example, gets 24 characters and 2
			// digits. These fields are assigned directly, so no change is reported.
			if (totalCharacters == 0)
			{
				totalCharacters = 24;
				fractionDigits = 2;
			}
		}

		//private routines
		public void SetDefaultMemberValues()
		{
			// Exact names are tested first, then any name containing _SD or _RSD: Area_SD matches
			// no exact name and gets 0.15, 10 characters and 5 digits, while Area_RSD gets 0.15, 8
			// characters and 6 digits. A name that matches nothing changes nothing.
			if(propertyName=="IndexInList_Filtered_FromAll_1_Based")
			{
				locationRatio_Width=0.05f;
				TotalCharacters=2;
			}
			else if(propertyName=="SampleName")
			{
				locationRatio_Width=0.15f;
				TotalCharacters=15;
				
			}
			else if(propertyName=="RunDateTime")
			{
				locationRatio_Width=0.15f;
				TotalCharacters=26; //for Chinese characters, "____年__月__日 __:__:__"
			}
			else if(propertyName=="Name")
			{
				locationRatio_Width=0.28f;
				TotalCharacters=15;
			}
			else if(propertyName=="Time")
			{
				locationRatio_Width=0.12f;
				TotalCharacters=8;
				FractionDigits=2;
			}
			else if(propertyName=="Area")
			{
				locationRatio_Width=0.15f;

				TotalCharacters=10;
				FractionDigits=3;
			}
			else if(propertyName=="Assay_ByArea")
			{
				locationRatio_Width=0.15f;
				TotalCharacters=8;
				FractionDigits=3;
			}
			else if(propertyName=="PercentArea")
			{
				locationRatio_Width=0.125f;
				TotalCharacters=6;
				FractionDigits=2;
			}
			else if(propertyName=="Height")
			{
				locationRatio_Width=0.125f;
				
				TotalCharacters=8;
				FractionDigits=3;
			}
			else if(propertyName=="Assay_ByHeight")
			{
				locationRatio_Width=0.15f;
				TotalCharacters=8;
				FractionDigits=3;
			}
			else if(propertyName=="PercentHeight")
			{
				locationRatio_Width=0.125f;
				TotalCharacters=5;
				FractionDigits=2;
			}
			else if(propertyName=="TweentyHeightWidth")
			{
				locationRatio_Width=0.125f;
				TotalCharacters=5;
				FractionDigits=2;
			}
			else if(propertyName=="TenthHeightWidth")
			{
				locationRatio_Width=0.125f;
				TotalCharacters=5;
				FractionDigits=2;
			}
			else if(propertyName=="HalfHeightWidth")
			{
				locationRatio_Width=0.125f;
				TotalCharacters=5;
				FractionDigits=2;
			}
			else if(propertyName=="Asysmentry")
			{
				locationRatio_Width=0.125f;
				TotalCharacters=5;
				FractionDigits=3;
			}
			else if(propertyName=="PlateNumbers")
			{
				locationRatio_Width=0.125f;
				TotalCharacters=8;
				FractionDigits=0;
			}
			else if(propertyName=="Resolution")
			{
				locationRatio_Width=0.125f;
				TotalCharacters=4;
				FractionDigits=1;
			}
			else if(propertyName=="CapacityFactor")
			{
				locationRatio_Width=0.125f;
				TotalCharacters=4;
				FractionDigits=1;
			}
			else if(propertyName=="SignalToNoiseRatio")
			{
				locationRatio_Width=0.125f;
				TotalCharacters=5;
				FractionDigits=1;
			}
			else if(propertyName=="Time_Averaged")
			{
				locationRatio_Width=0.12f;
				TotalCharacters=8;
				FractionDigits=2;
			}
			else if(propertyName=="Area_Averaged")
			{
				locationRatio_Width=0.15f;
                TotalCharacters = 12;
				FractionDigits=3;
			}
			else if(propertyName=="Assay_ByArea_Averaged")
			{
				locationRatio_Width=0.15f;
				TotalCharacters=8;
				FractionDigits=3;
			}
			else if(propertyName=="PercentArea_Averaged")
			{
				locationRatio_Width=0.125f;
				TotalCharacters=5;
				FractionDigits=2;
			}
			else if(propertyName=="Height_Averaged")
			{
				locationRatio_Width=0.125f;
				TotalCharacters=8;
				FractionDigits=3;
			}
			else if(propertyName=="Assay_ByHeight_Averaged")
			{
				locationRatio_Width=0.15f;
				TotalCharacters=8;
				FractionDigits=3;
			}
			else if(propertyName=="PercentHeight_Averaged")
			{
				locationRatio_Width=0.125f;
				TotalCharacters=5;
				FractionDigits=2;
			}			
			else if(propertyName=="TweentyHeightWidth_Averaged")
			{
				locationRatio_Width=0.125f;
				TotalCharacters=5;
				FractionDigits=2;
			}
			else if(propertyName=="TenthHeightWidth_Averaged")
			{
				locationRatio_Width=0.125f;
				TotalCharacters=5;
				FractionDigits=2;
			}
			else if(propertyName=="HalfHeightWidth_Averaged")
			{
				locationRatio_Width=0.125f;
				TotalCharacters=5;
				FractionDigits=2;
			}
			else if(propertyName=="Asysmentry_Averaged")
			{
				locationRatio_Width=0.125f;
				TotalCharacters=5;
				FractionDigits=3;
			}
			else if(propertyName=="PlateNumbers_Averaged")
			{
				locationRatio_Width=0.125f;
				TotalCharacters=8;
				FractionDigits=0;
			}
			else if(propertyName=="Resolution_Averaged")
			{
				locationRatio_Width=0.125f;
				TotalCharacters=4;
				FractionDigits=1;
			}
			else if(propertyName=="CapacityFactor_Averaged")
			{
				locationRatio_Width=0.125f;
				TotalCharacters=4;
				FractionDigits=1;
			}
			else if(propertyName=="SignalToNoiseRatio_Averaged")
			{
				locationRatio_Width=0.125f;
				TotalCharacters=5;
				FractionDigits=1;
			}
			else if(propertyName.IndexOf("_SD")>-1)
			{
				locationRatio_Width=0.15f;

				TotalCharacters=10;
				FractionDigits=5;
			}
			else if(propertyName.IndexOf("_RSD")>-1)
			{
				locationRatio_Width=0.15f;

				TotalCharacters=8;
				FractionDigits=6;
			}
		}
		/// <summary>
		/// Copies the stored values, building a new Font from the source's family, point size and
		/// style so the two objects never share one Font. locationRatio_Width_SummaryReport,
		/// ownerList and the derived layout are not copied, and no change is reported.
		/// </summary>
		public void CopyFrom(DisplayedPeakProperty displayedPeakProperty)
		{
			selected=displayedPeakProperty.selected;
			propertyName=displayedPeakProperty.propertyName;
			totalCharacters=displayedPeakProperty.totalCharacters;
			fractionDigits=displayedPeakProperty.fractionDigits;
			caption=displayedPeakProperty.caption;
			font=new Font(displayedPeakProperty.font.FontFamily, displayedPeakProperty.font.SizeInPoints, displayedPeakProperty.font.Style);
			color=displayedPeakProperty.color;
			backColor=displayedPeakProperty.backColor;
			locationRatio_Width=displayedPeakProperty.locationRatio_Width;
		}

		/// <summary>
		/// The order of the values written here must match the order DeSerialize reads them in.
		/// </summary>
		public override void Serialize(Stream stream, System.Runtime.Serialization.IFormatter formatter)
		{
			base.Serialize(stream, formatter);

			formatter.Serialize(stream, selected);
			formatter.Serialize(stream, propertyName);
			formatter.Serialize(stream, totalCharacters);
			formatter.Serialize(stream, fractionDigits);
			formatter.Serialize(stream, caption);
			formatter.Serialize(stream, font);
			formatter.Serialize(stream, color);
			formatter.Serialize(stream, backColor);
			formatter.Serialize(stream, locationRatio_Width);
			
			//derived values don't need to be serialized 
		}
		
		public override bool DeSerialize(Stream stream, System.Runtime.Serialization.IFormatter formatter)
		{
			base.DeSerialize (stream, formatter);

			// MainForm is fetched first because the stored font is passed to its
			// CheckToAdjustToSystemFont by reference, so that call may replace it.
			MainForm mainForm=(MainForm)Get_ParentObject("MainForm");

			// Streams whose version_DeSerialize is below 61 hold no selected flag, so it is not
			// read and the property starts unselected.
			if(version_DeSerialize>=61)
				selected=(bool)formatter.Deserialize(stream);
			else
				selected=false;
			propertyName=(string)formatter.Deserialize(stream);
			totalCharacters=(int)formatter.Deserialize(stream);
			fractionDigits=(int)formatter.Deserialize(stream);
			caption=(string)formatter.Deserialize(stream);

			font=(Font)formatter.Deserialize(stream);
			mainForm.CheckToAdjustToSystemFont(ref font);

			color=(Color)formatter.Deserialize(stream);
			backColor=(Color)formatter.Deserialize(stream);
			locationRatio_Width=(float)formatter.Deserialize(stream);
			
			// The fields were assigned directly without events; clearing the flag records that the
			// object matches the stream.
			MemberModified=false;


			return true;
		
		}

		//properties	
		internal DisplayedPeakPropertyList OwnerList
		{
			get {return ownerList;}
			set {ownerList=value;}
		}
		public int IndexInList
		{
			get
			{
				// Looks this property up in its parent, which must be a DisplayedPeakPropertyList;
				// -1 when absent.
				return ((DisplayedPeakPropertyList)parent).IndexOf(this);
			}
		}
		public int IndexInList_1_Based
		{
			get
			{
				return ((DisplayedPeakPropertyList)parent).IndexOf(this)+1;
			}
		}

		public int TotalCharacters
		{
			get{return totalCharacters;}
			set
			{
				if(TotalCharacters==value)	return;

				totalCharacters=value;
				OnRecordChanged();
				MemberModified=true;
			}
		}
		public int FractionDigits
		{
			get{return fractionDigits;}
			set
			{
				if(FractionDigits==value)	return;

				fractionDigits=value;
				OnRecordChanged();
				MemberModified=true;
			}
		}
		public string Caption
		{
			get{return caption;}
			set
			{
				if(Caption==value)	return;

				caption=value;
				OnRecordChanged();
				MemberModified=true;
			}
		}
		public string PropertyName_PhraseList
		{
			get
			{
				// Looks for a MainForm ancestor first and otherwise uses the mainForm field of the
				// owning DisplayedPeakPropertyList ancestor; with neither, the getter returns the
				// fixed text "Incorrect propertyName" instead of a phrase.
				MainForm sth=(MainForm)Get_ParentObject("MainForm");

				if(sth==null)
				{
					DisplayedPeakPropertyList displayedPeakPropertyList=(DisplayedPeakPropertyList)Get_ParentObject("DisplayedPeakPropertyList");
					sth=displayedPeakPropertyList.mainForm;
				}

				if(sth!=null)
				{
					return sth.phraseList.GetDisplayedPeakPropertyPhrase(propertyName);
				}
				else
					return "Incorrect propertyName";
			}
		}

		public bool Selected
		{
			get{return selected;}
			set
			{
				// This setter reports ItemChanged but leaves MemberModified as it is.
				if(Selected==value)	return;

                selected = value;
				OnRecordChanged();
			}
		}

		//methods
		public void CreateGraphicsPaths()
		{
			// Paths that already exist are emptied with Reset and reused; otherwise rectangles
			// added by UpdateSizingGraphicsPaths would pile up from one layout to the next.
			if(graphicsPath==null)
				graphicsPath=new GraphicsPath();
			else
				graphicsPath.Reset();

			if(graphicsPath_Left==null)
				graphicsPath_Left=new GraphicsPath();
			else
				graphicsPath_Left.Reset();

			if(graphicsPath_Right==null)
				graphicsPath_Right=new GraphicsPath();
			else
				graphicsPath_Right.Reset();
		}
		public void ClearGraphicsPaths()
		{
			// Each path is disposed and set to null, so a later CreateGraphicsPaths builds new
			// ones.
			if(graphicsPath!=null)
			{
				graphicsPath.Dispose();
				graphicsPath=null;
			}

			if(graphicsPath_Left!=null)
			{
				graphicsPath_Left.Dispose();
				graphicsPath_Left=null;
			}

			if(graphicsPath_Right!=null)
			{
				graphicsPath_Right.Dispose();
				graphicsPath_Right=null;
			}
		}
		/// <summary>
		/// Needs CreateGraphicsPaths to have run, since it adds to the left and right paths without
		/// creating them; graphicsPath itself is not touched. Each band spans the full height and
		/// is twice Peak.graphicsPath_BaselineEdgesRadious wide: for a rectangle from x 100 to 300
		/// and radius r, the left band covers 100 to 100+2r and the right band 300-2r to 300.
		/// </summary>
		public void UpdateSizingGraphicsPaths(RectangleF drawedRectangleF)
		{
			// Each edge is the band that widening its line by 2 radii gives (GDI+ under Mono does not widen)
			float width=(float)(Peak.graphicsPath_BaselineEdgesRadious*2);

			//graphicsPath_Left
			graphicsPath_Left.AddRectangle(new RectangleF(
				drawedRectangleF.Left,
				drawedRectangleF.Top,
				width,
				drawedRectangleF.Height));

			//graphicsPath_Right
			graphicsPath_Right.AddRectangle(new RectangleF(
				drawedRectangleF.Right-width,
				drawedRectangleF.Top,
				width,
				drawedRectangleF.Height));
		}

	}
}
