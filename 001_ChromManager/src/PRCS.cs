/*
 * Holds the peak recognition settings of one detector channel and turns the noise settings into
 * the slope band that the peak search compares against. Values change through the property setters
 * or the CopyFrom_ group methods, and both raise MemberModified; DeSerialize loads values and
 * clears that flag. Serialize and DeSerialize must handle the same fields in the same order and
 * with the same types. Within this class, beginSlope and endSlope are set only by UpdateSlopes, so
 * it has to run after the noise values change before the slopes are read.
 */
namespace ChromManager
{
	using System;
	using System.Runtime.Serialization;
	using System.IO;

	/// <summary>
	/// Peak recognition settings of one detector channel: noise levels, peak search, peak size and
	/// peak time filters. The peak search reads them on every pass. The parent may be null (the
	/// paste handlers read a copy into a PRCS without owner).
	/// </summary>
	[Serializable]
	public class PRCS : MBRObj
	{
		// Noise levels
		public float noiseAmplititude = 0.5f; // mV
		public float factorAutoRead_NoiseAmplititude = 1f;
		public float noiseFrequency = 30; // 30/min
		public float factorAutoRead_NoiseFrequency = 1f;
		public float baseLineDrift = 0; // mV/min
		public float factorAutoRead_BaseLineDrift = 1f;
		public bool autoReadDataWhileStart_NoiseAndDrift = false;
		// Peak search
		public int peakSearchWindow = 5; // % of the peak time
		public float relativePeakTimeToSearchPeak = 0; // min
		public bool useRelativePeakTimeToSearchPeak = false;
		// Peak size filters
		public float minPeakArea = 1; // mV*s
		public float maxPeakArea = 10000000000f;
		public float minPeakWidth = 0.001f; // min
		public float maxPeakWidth = 100;
		public float minPeakHeight = 1; // mV
		public float maxPeakHeight = 100000;
		// Peak time filters
		public float minPeakTime = 0; // min
		public float maxPeakTime = 50000; // past any run
		public bool onlyRecognizedPeaksLocatedAsPeaksInGlobalConstituentTable = false;
		/// <summary>
		/// Replaced in the constructor. The CopyFrom, Serialize and DeSerialize paths call into
		/// this list without a null check, so it must stay assigned.
		/// </summary>
		public ExcludedRange_PRCSList excludedRange_PRCSList = null;
		// Derived by UpdateSlopes, not stored
		public float beginSlope = 0.5f; // mV/s
		public float endSlope = -0.5f; // mV/s

		public PRCS(object parent) : base(parent)
		{
			// The list is created with this PRCS as its parent. Later copies go into this same
			// object rather than replacing it.
			this.excludedRange_PRCSList = new ExcludedRange_PRCSList(this);
		}

		/// <summary>
		/// Slope thresholds (mV/s) of the peak search, compared with the first derivative of the
		/// conditioned signal. Between two noise nodes (NoiseFrequency nodes/min, so 60/f s apart)
		/// the noise rises or falls by up to NoiseAmplititude; its steepest slope is up to pi/2
		/// times that mean slope (a sine), so 2*A*f/60 bounds it. The band is centred on the
		/// baseline slope BaseLineDrift/60: a peak opens above it and its tail ends once the slope
		/// is back above its lower edge. Noise alone stays inside the band.
		/// </summary>
		public void UpdateSlopes()
		{
			// Example: amplitude 1 mV and frequency 60/min give 2*1*60/60 = 2 mV/s. With a drift
			// of 30 mV/min the band runs from 0.5 - 2 = -1.5 to 0.5 + 2 = 2.5 mV/s.
			float noiseSlope = 2 * this.noiseAmplititude * this.noiseFrequency / 60f;
			this.beginSlope = this.baseLineDrift / 60f + noiseSlope;
			this.endSlope = this.baseLineDrift / 60f - noiseSlope;
		}

		/// <summary>
		/// True when the apex of the peak lies in an excluded time range; the peak is then
		/// rejected by the filters.
		/// </summary>
		public bool IsIncluded_excludedRange_PRCSList(Peak peak, DetectorPointList detectorPointList)
		{
			// The peak is judged only by the time of its maximum point. peak.indexInMatrix_Max
			// must be a valid index into detectorPointList.
			return this.excludedRange_PRCSList.IsIncluded(detectorPointList[peak.indexInMatrix_Max].Time);
		}

		/// <summary>
		/// Each CopyFrom_ method copies one settings group, matching the groups of the fields. It
		/// sets MemberModified even when every copied value was already equal.
		/// </summary>
		public void CopyFrom_NoiseLevels(PRCS pRCS)
		{
			this.noiseAmplititude = pRCS.noiseAmplititude;
			this.factorAutoRead_NoiseAmplititude = pRCS.factorAutoRead_NoiseAmplititude;
			this.noiseFrequency = pRCS.noiseFrequency;
			this.factorAutoRead_NoiseFrequency = pRCS.factorAutoRead_NoiseFrequency;
			this.baseLineDrift = pRCS.baseLineDrift;
			this.factorAutoRead_BaseLineDrift = pRCS.factorAutoRead_BaseLineDrift;
			// beginSlope and endSlope are not recomputed here. They keep their old values until
			// UpdateSlopes runs.
			this.autoReadDataWhileStart_NoiseAndDrift = pRCS.autoReadDataWhileStart_NoiseAndDrift;
			this.MemberModified = true;
		}
		/// <summary>
		/// Copies only the peak search group; the other groups keep their current values.
		/// </summary>
		public void CopyFrom_PeakSearch(PRCS pRCS)
		{
			this.peakSearchWindow = pRCS.peakSearchWindow;
			this.relativePeakTimeToSearchPeak = pRCS.relativePeakTimeToSearchPeak;
			this.useRelativePeakTimeToSearchPeak = pRCS.useRelativePeakTimeToSearchPeak;
			this.MemberModified = true;
		}
		/// <summary>
		/// Copies only the size filters; no check is made here that a minimum stays below its
		/// maximum.
		/// </summary>
		public void CopyFrom_PeakSizeFilters(PRCS pRCS)
		{
			this.minPeakArea = pRCS.minPeakArea;
			this.maxPeakArea = pRCS.maxPeakArea;
			this.minPeakWidth = pRCS.minPeakWidth;
			this.maxPeakWidth = pRCS.maxPeakWidth;
			this.minPeakHeight = pRCS.minPeakHeight;
			this.maxPeakHeight = pRCS.maxPeakHeight;
			this.MemberModified = true;
		}
		public void CopyFrom_PeakTimeFilters(PRCS pRCS)
		{
			this.minPeakTime = pRCS.minPeakTime;
			this.maxPeakTime = pRCS.maxPeakTime;
			this.onlyRecognizedPeaksLocatedAsPeaksInGlobalConstituentTable = pRCS.onlyRecognizedPeaksLocatedAsPeaksInGlobalConstituentTable;
			// Copies the ranges into this object's own list, so the list keeps this PRCS as its
			// parent.
			this.excludedRange_PRCSList.CopyFrom(pRCS.excludedRange_PRCSList);
			this.MemberModified = true;
		}

		/// <summary>
		/// Order: base, noise group, search group, size group, time group with the excluded
		/// ranges. DeSerialize reads the same order.
		/// </summary>
		public override void Serialize(Stream stream, IFormatter formatter)
		{
			// The base data comes first, and DeSerialize reads it first as well.
			base.Serialize(stream, formatter);
			formatter.Serialize(stream, this.noiseAmplititude);
			formatter.Serialize(stream, this.factorAutoRead_NoiseAmplititude);
			formatter.Serialize(stream, this.noiseFrequency);
			formatter.Serialize(stream, this.factorAutoRead_NoiseFrequency);
			formatter.Serialize(stream, this.baseLineDrift);
			formatter.Serialize(stream, this.factorAutoRead_BaseLineDrift);
			formatter.Serialize(stream, this.autoReadDataWhileStart_NoiseAndDrift);
			// peakSearchWindow is the only int among these values, and DeSerialize casts it back
			// with (int). Any change to a type or to the order here breaks the reading of streams
			// written before the change.
			formatter.Serialize(stream, this.peakSearchWindow);
			formatter.Serialize(stream, this.relativePeakTimeToSearchPeak);
			formatter.Serialize(stream, this.useRelativePeakTimeToSearchPeak);
			formatter.Serialize(stream, this.minPeakArea);
			formatter.Serialize(stream, this.maxPeakArea);
			formatter.Serialize(stream, this.minPeakWidth);
			formatter.Serialize(stream, this.maxPeakWidth);
			formatter.Serialize(stream, this.minPeakHeight);
			formatter.Serialize(stream, this.maxPeakHeight);
			formatter.Serialize(stream, this.minPeakTime);
			formatter.Serialize(stream, this.maxPeakTime);
			formatter.Serialize(stream, this.onlyRecognizedPeaksLocatedAsPeaksInGlobalConstituentTable);
			// The excluded ranges are written last, after all the scalar values.
			this.excludedRange_PRCSList.Serialize(stream, formatter);
		}
		public override bool DeSerialize(Stream stream, IFormatter formatter)
		{
			// Each cast below unboxes the object the formatter returns. It throws if the stored
			// type differs, for example a float where a bool is expected.
			base.DeSerialize(stream, formatter);
			this.noiseAmplititude = (float) formatter.Deserialize(stream);
			this.factorAutoRead_NoiseAmplititude = (float) formatter.Deserialize(stream);
			this.noiseFrequency = (float) formatter.Deserialize(stream);
			this.factorAutoRead_NoiseFrequency = (float) formatter.Deserialize(stream);
			this.baseLineDrift = (float) formatter.Deserialize(stream);
			this.factorAutoRead_BaseLineDrift = (float) formatter.Deserialize(stream);
			this.autoReadDataWhileStart_NoiseAndDrift = (bool) formatter.Deserialize(stream);
			this.peakSearchWindow = (int) formatter.Deserialize(stream);
			this.relativePeakTimeToSearchPeak = (float) formatter.Deserialize(stream);
			this.useRelativePeakTimeToSearchPeak = (bool) formatter.Deserialize(stream);
			this.minPeakArea = (float) formatter.Deserialize(stream);
			this.maxPeakArea = (float) formatter.Deserialize(stream);
			this.minPeakWidth = (float) formatter.Deserialize(stream);
			this.maxPeakWidth = (float) formatter.Deserialize(stream);
			this.minPeakHeight = (float) formatter.Deserialize(stream);
			this.maxPeakHeight = (float) formatter.Deserialize(stream);
			this.minPeakTime = (float) formatter.Deserialize(stream);
			this.maxPeakTime = (float) formatter.Deserialize(stream);
			this.onlyRecognizedPeaksLocatedAsPeaksInGlobalConstituentTable = (bool) formatter.Deserialize(stream);
			// DeSerialize leaves beginSlope and endSlope untouched, because they are not part of
			// the stream. Callers must run UpdateSlopes to match the loaded noise values.
			this.excludedRange_PRCSList.DeSerialize(stream, formatter);
			// Cleared last, because the values just read equal the stored state and nothing is
			// pending to save.
			this.MemberModified = false;
			return true;
		}

		public float NoiseAmplititude
		{
			get { return this.noiseAmplititude; }
			// Each setter compares through its getter and writes only on a real change. Assigning
			// the current value leaves MemberModified as it was. The comparison is an exact float
			// equality.
			set { if(this.NoiseAmplititude != value) { this.noiseAmplititude = value; this.MemberModified = true; } }
		}
		public float FactorAutoRead_NoiseAmplititude
		{
			get { return this.factorAutoRead_NoiseAmplititude; }
			set { if(this.FactorAutoRead_NoiseAmplititude != value) { this.factorAutoRead_NoiseAmplititude = value; this.MemberModified = true; } }
		}
		public float NoiseFrequency
		{
			get { return this.noiseFrequency; }
			// Changing a noise value through a setter does not refresh the slope band;
			// UpdateSlopes does that.
			set { if(this.NoiseFrequency != value) { this.noiseFrequency = value; this.MemberModified = true; } }
		}
		public float FactorAutoRead_NoiseFrequency
		{
			get { return this.factorAutoRead_NoiseFrequency; }
			set { if(this.FactorAutoRead_NoiseFrequency != value) { this.factorAutoRead_NoiseFrequency = value; this.MemberModified = true; } }
		}
		public float BaseLineDrift
		{
			get { return this.baseLineDrift; }
			set { if(this.BaseLineDrift != value) { this.baseLineDrift = value; this.MemberModified = true; } }
		}
		public float FactorAutoRead_BaseLineDrift
		{
			get { return this.factorAutoRead_BaseLineDrift; }
			set { if(this.FactorAutoRead_BaseLineDrift != value) { this.factorAutoRead_BaseLineDrift = value; this.MemberModified = true; } }
		}
		public bool AutoReadDataWhileStart_NoiseAndDrift
		{
			get { return this.autoReadDataWhileStart_NoiseAndDrift; }
			set { if(this.AutoReadDataWhileStart_NoiseAndDrift != value) { this.autoReadDataWhileStart_NoiseAndDrift = value; this.MemberModified = true; } }
		}
		public int PeakSearchWindow
		{
			get { return this.peakSearchWindow; }
			// The value is stored as given; no range check is made here.
			set { if(this.PeakSearchWindow != value) { this.peakSearchWindow = value; this.MemberModified = true; } }
		}
		public float RelativePeakTimeToSearchPeak
		{
			get { return this.relativePeakTimeToSearchPeak; }
			// Stored independently of UseRelativePeakTimeToSearchPeak; setting one does not change
			// the other.
			set { if(this.RelativePeakTimeToSearchPeak != value) { this.relativePeakTimeToSearchPeak = value; this.MemberModified = true; } }
		}
		public bool UseRelativePeakTimeToSearchPeak
		{
			get { return this.useRelativePeakTimeToSearchPeak; }
			set { if(this.UseRelativePeakTimeToSearchPeak != value) { this.useRelativePeakTimeToSearchPeak = value; this.MemberModified = true; } }
		}
		public float MinPeakArea
		{
			get { return this.minPeakArea; }
			set { if(this.MinPeakArea != value) { this.minPeakArea = value; this.MemberModified = true; } }
		}
		public float MaxPeakArea
		{
			get { return this.maxPeakArea; }
			set { if(this.MaxPeakArea != value) { this.maxPeakArea = value; this.MemberModified = true; } }
		}
		public float MinPeakWidth
		{
			get { return this.minPeakWidth; }
			set { if(this.MinPeakWidth != value) { this.minPeakWidth = value; this.MemberModified = true; } }
		}
		public float MaxPeakWidth
		{
			get { return this.maxPeakWidth; }
			set { if(this.MaxPeakWidth != value) { this.maxPeakWidth = value; this.MemberModified = true; } }
		}
		public float MinPeakHeight
		{
			get { return this.minPeakHeight; }
			set { if(this.MinPeakHeight != value) { this.minPeakHeight = value; this.MemberModified = true; } }
		}
		public float MaxPeakHeight
		{
			get { return this.maxPeakHeight; }
			set { if(this.MaxPeakHeight != value) { this.maxPeakHeight = value; this.MemberModified = true; } }
		}
		/// <summary>
		/// The time filters hold no ordering rule between MinPeakTime and MaxPeakTime here.
		/// </summary>
		public float MinPeakTime
		{
			get { return this.minPeakTime; }
			set { if(this.MinPeakTime != value) { this.minPeakTime = value; this.MemberModified = true; } }
		}
		public float MaxPeakTime
		{
			get { return this.maxPeakTime; }
			set { if(this.MaxPeakTime != value) { this.maxPeakTime = value; this.MemberModified = true; } }
		}
		public bool OnlyRecognizedPeaksLocatedAsPeaksInGlobalConstituentTable
		{
			get { return this.onlyRecognizedPeaksLocatedAsPeaksInGlobalConstituentTable; }
			set { if(this.OnlyRecognizedPeaksLocatedAsPeaksInGlobalConstituentTable != value) { this.onlyRecognizedPeaksLocatedAsPeaksInGlobalConstituentTable = value; this.MemberModified = true; } }
		}
		/// <summary>
		/// Read-only; the value changes only when UpdateSlopes recomputes it from the noise
		/// settings.
		/// </summary>
		public float BeginSlope
		{
			get { return this.beginSlope; }
		}
		/// <summary>
		/// Below the baseline drift slope by the same margin by which BeginSlope is above it.
		/// </summary>
		public float EndSlope
		{
			get { return this.endSlope; }
		}
	}
}
