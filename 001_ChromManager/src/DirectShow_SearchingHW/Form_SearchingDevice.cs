using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using System.Globalization;
using ChromManager;

namespace DirectShow_SearchingHW
{
	/// <summary>
	/// Splash window shown while the hardware device is being searched for.
	/// </summary>
	public partial class Form_SearchingDevice : System.Windows.Forms.Form
    {
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components;

		public DateTime startTime = DateTime.Now;				// for the timers when the program starts
		public System.Timers.Timer frameTimer = null;			// frame time

		Device device = null;					// our rendering device
		bool deviceLost = false;				// true when the device was lost
		PresentParameters pres = new PresentParameters();	// presentation params

		// framerate
		int frames;							// frames in the last second
		string frameratemsg = "";			// elapsed seconds message (updated every frame)
		int lastTickCount;					// tickcount when the last measurement was taken
	
		
		public MainForm mainForm = null;



		public DetectorDataList curDetectorDataList = null;
		
		
		VertexBuffer vertices = null;
		VertexBuffer vertices_Tests = null;
		VertexBuffer vertices_BkImage = null;

		Texture texture;

		public float min_X;
		float max_X;
		float min_Y;
		float max_Y;
		float min_Z;
		float max_Z;

		public int calcVertexCount_detectorPointList = -1;
		public int calcVertexCount_BkImage = -1;

		System.Drawing.Font meshWinFont_TotalCicleString;

		System.Drawing.Font frameRateWinFont;              // our windowing font
		Microsoft.DirectX.Direct3D.Font frameRateD3DFont; // our D3D font

		Mesh mesh_TotalCicleString = null;				// our 3d text object
		SizeF meshBounds_TotalCicleString = new SizeF();// height and width of the 3d text
		public GlyphMetricsFloat[] glyphMetrics_TotalCicleString = new GlyphMetricsFloat[0];
		public string text_Circle = "SOLLETEC";

		Mesh mesh_ChromManagerString = null;				// our 3d text object
		SizeF meshBounds_ChromManagerString = new SizeF();// height and width of the 3d text
		public GlyphMetricsFloat[] glyphMetrics_ChromManagerString = new GlyphMetricsFloat[0];
		public string text_ChromManagerString = "ChromManager";
		
		Mesh mesh_SearchingDeviceString = null;				// our 3d text object
		SizeF meshBounds_SearchingDeviceString = new SizeF();// height and width of the 3d text
		public GlyphMetricsFloat[] glyphMetrics_SearchingDeviceString = new GlyphMetricsFloat[0];
		public string text_SearchingDeviceString = "Searching Device  ...  ... ...";


		public Mesh[] fontMeshes_Circle = new Mesh[0];					// our 3d text objects
		public SizeF[] meshBoundsMeshes_Circle = new SizeF[0];			// height and width of the 3d text objects
		/// <summary>
		/// True once a letter has been parked in the row at the bottom of the circle.
		/// </summary>
		public bool[] depleted_meshBoundsMeshes_Circle = new bool[0];
		/// <summary>
		/// -1 until the first letter is parked.
		/// </summary>
		public float prevRadian_depleted_TotalCicleString = -1;

		public float radian_isAllMeshDepleted_TotalCicleString = -1;

		/// <summary>
		/// Latched when letter 1 first reaches the bottom, and never cleared.
		/// </summary>
		public bool secondCharRun_TotalCicleString = false;

		public float translate_ChromManagerString_X = -28;
		public float animationTime_ChromManagerString_X = 3;

		public int animationFrameCount = 0;

		

        public Form_SearchingDevice(MainForm mainForm)
        {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.mainForm = mainForm;
			// The localized text must be set before InitializeGraphics, because CreateObjects
			// builds its mesh from it.
			text_SearchingDeviceString = mainForm.phraseList["Searching Device"] + "  ...  ... ...";
			// The device is created here, before Load, because Do_Import needs it for vertex
			// buffers and the texture.
			InitializeGraphics();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// The frame timer stops, and a frame being drawn is waited for, before the device
				// is released; disposing the device releases the buffers, texture, meshes and
				// Direct3D font made on it.
				if( frameTimer != null )
					frameTimer.Dispose();
				paused = true;
				usingRender.WaitOne();
				if( device != null )
					device.Dispose();
				usingRender.ReleaseMutex();
				frameRateWinFont.Dispose();
				meshWinFont_TotalCicleString.Dispose();
				if( components != null )
					components.Dispose();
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Form_SearchingDevice));
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 15);
			this.ClientSize = new System.Drawing.Size(680, 406);
			this.ControlBox = false;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "Form_SearchingDevice";
			this.Text = "Wellcome  to ChromManager 6.0";
			this.Click += new System.EventHandler(this.Form1_Click);
			this.Load += new System.EventHandler(this.Form1_Load);

		}
		#endregion

		#region Main

		private void Form1_Load(object sender, System.EventArgs e)
		{
			this.WindowState = FormWindowState.Maximized;
			// Buffers and the texture must exist before the timer starts, because Render uses them
			// on its first tick.
			Do_Import();
			
			
			// make frame timer go off at 10 frames per second
			frameTimer = new System.Timers.Timer(100);
			
			// Hook up the Elapsed event for the timer.
			frameTimer.AutoReset = true;
			frameTimer.Elapsed += new System.Timers.ElapsedEventHandler(this.On_TimeElapsed_frameTimer);
			frameTimer.Enabled = true;
			this.WindowState = FormWindowState.Maximized;
		}


		/// <summary>
		/// This event is called on every frame time
		/// </summary>
		public void On_TimeElapsed_frameTimer(Object source, System.Timers.ElapsedEventArgs e) 
		{
			Render(); // repaint our app
		}

		/// <summary>
		/// Initializes Direct3D for use.
		/// </summary>
        protected bool InitializeGraphics() 
		{
			pres.Windowed = true;
			pres.AutoDepthStencilFormat = DepthFormat.D16;
			// The depth buffer is required by ZBufferEnable in SetupDevice.
			pres.EnableAutoDepthStencil = true;
			pres.SwapEffect = SwapEffect.Discard;
			device = new Device(0, DeviceType.Hardware, 
				this, CreateFlags.SoftwareVertexProcessing, 
				new PresentParameters[] {pres});

			
			// hook up some event handlers
			device.DeviceReset += new System.EventHandler(this.OnDeviceReset);
			device.DeviceLost += new System.EventHandler(this.OnDeviceLost);
			
			// create our font
			frameRateWinFont = new System.Drawing.Font(FontFamily.GenericSerif, 40);


			meshWinFont_TotalCicleString = new System.Drawing.Font(FontFamily.GenericSansSerif, 36);
			meshWinFont_TotalCicleString = new System.Drawing.Font(FontFamily.GenericSansSerif, 36, FontStyle.Italic);
			
			// setup the device for 3D
			SetupDevice();

			return true;
		}

		/// <summary>
		/// calculates framerate
		/// </summary>
        protected void CalculateFrameRate() 
		{
			++frames;
			int tickCount = System.Environment.TickCount;
			int diff = tickCount - lastTickCount;
			if (diff > 1000) 
			{
				frames = 0;
				lastTickCount = tickCount;
			}
		}

		/// <summary>
		/// OnDeviceReset eventRequired to allow pre-Render() state to be set up
		/// </summary>
        protected void OnDeviceReset(object sender, EventArgs e) 
		{
			// Reset re-runs setup, recreating the fonts and text meshes and reapplying render
			// states.
			SetupDevice();
		}

		/// <summary>
		/// Event called when the device is lost
		/// </summary>
        protected void OnDeviceLost(object sender, EventArgs e) 
		{
		}

		/// <summary>
		/// sets up the device to be used
		/// </summary>
        protected void SetupDevice()
		{
			CreateObjects(device);
			
			// With culling off, text and surface triangles show from both sides regardless of
			// winding.
			device.RenderState.CullMode = Cull.None;
			device.RenderState.ZBufferEnable = true;
		}

		/// <summary>
		/// Sets up lighting for the device. This only works for D3DFVF_NORMAL since
		/// they contain the vertex normal
		/// </summary>
        protected void SetupLights_TotalCicleString() 
		{
			// setup some default lighting
			device.RenderState.Lighting = true;
			device.Lights[0].Diffuse = Color.White;
			device.Lights[0].Specular = Color.White;
			device.Lights[0].Type = LightType.Directional;
			device.Lights[0].Direction = new Vector3(-1, -1, 3);
			device.Lights[0].Update();
			device.Lights[0].Enabled = true;
			device.RenderState.Ambient = Color.FromArgb(0x60, 0x60, 0x60);
		}

		/// <summary>
		/// Sets up lighting for the device. This only works for D3DFVF_NORMAL since
		/// they contain the vertex normal
		/// </summary>
        protected void SetupLights_ChromManagerString() 
		{
			// setup some default lighting
			device.RenderState.Lighting = true;
			device.Lights[0].Diffuse = Color.White;
			device.Lights[0].Specular = Color.White;
			device.Lights[0].Type = LightType.Directional;
			device.Lights[0].Direction = new Vector3(-1, -1, 3);
			device.Lights[0].Update();
			device.Lights[0].Enabled = true;
			device.RenderState.Ambient = Color.FromArgb(0, 0, 0);
		}

		/// <summary>
		/// Sets up the material properties that will be used
		/// </summary>
        protected void SetupMaterials_TotalCicleString() 
		{

			Material mtrlObj = new Material();
			mtrlObj.Diffuse = Color.Blue;
			mtrlObj.Specular = Color.LightGray;
			mtrlObj.SpecularSharpness = 25.0f;
			device.Material = mtrlObj;
			device.RenderState.SpecularEnable = true;
		}

		protected void SetupMaterials_TotalCicleString(Color color_Diffuse) 
		{

			Material mtrlObj = new Material();
			mtrlObj.Diffuse = color_Diffuse;
			mtrlObj.Specular = Color.LightGray;
			mtrlObj.SpecularSharpness = 25.0f;
			device.Material = mtrlObj;
			device.RenderState.SpecularEnable = true;
		}

		protected void SetupMaterials_ChromManagerString() 
		{

			Material mtrlObj = new Material();
			mtrlObj.Diffuse = Color.Yellow;
			mtrlObj.Specular = Color.LightGray;
			mtrlObj.SpecularSharpness = 25.0f;
			device.Material = mtrlObj;
			device.RenderState.SpecularEnable = true;
		}
		

		protected void SetupMaterials_detectorDataList() 
		{

			Material mtrlObj = new Material();
			device.Material = mtrlObj;
			device.RenderState.SpecularEnable = false;
		}

		private void Do_Import() 
		{
			mainForm.systemDirectory = Directory.GetCurrentDirectory();
			curDetectorDataList = new DetectorDataList(this);
			DetectorData detectorData = new DetectorData(null);
			detectorData.importRawData_FilaPathName = mainForm.systemDirectory + @"\RawDataFiles_TXT_ToBeImported\Fat_88minutes.txt";
			detectorData.ImportRawData();
			curDetectorDataList.Add(new DetectorData(curDetectorDataList, detectorData, 50, 8000));
			curDetectorDataList.Add(new DetectorData(curDetectorDataList, detectorData, 20, 7000));
			curDetectorDataList.Add(new DetectorData(curDetectorDataList, detectorData, 20, 6000));
			curDetectorDataList.Add(new DetectorData(curDetectorDataList, detectorData, 20, 5000));
			curDetectorDataList.Add(new DetectorData(curDetectorDataList, detectorData, 50, 4000));
			curDetectorDataList.Add(new DetectorData(curDetectorDataList, detectorData, 20, 3000));
			curDetectorDataList.Add(new DetectorData(curDetectorDataList, detectorData, 20, 2000));
			curDetectorDataList.GetRange_X_Y_Z();
			min_X = curDetectorDataList.min_X;
			max_X = curDetectorDataList.max_X;
			min_Y = curDetectorDataList.min_Y;
			max_Y = curDetectorDataList.max_Y;
			min_Z = curDetectorDataList.min_Z;
			max_Z = curDetectorDataList.max_Z;
			vertices = UpdateVertexBuffer_detectorPointList(device);
			texture = TextureLoader.FromFile(device, mainForm.systemDirectory + @"\Images\Bliss.bmp");
			vertices_BkImage = UpdateVertexBuffer_BkImage(device);
		}


		public VertexBuffer UpdateVertexBuffer_detectorPointList(Device device) 
		{
			

			// One band lies between each pair of neighbouring lists, with two triangles per point
			// step and three vertices per triangle. For example, 101 points and 7 lists give
			// 100*2*7*3 = 4200 vertices. Every list is assumed to have at least as many points as
			// list 0.
			calcVertexCount_detectorPointList = ((curDetectorDataList[0].detectorPointList.Count-1)*2 * curDetectorDataList.Count)*3;
			VertexBuffer vertices = new VertexBuffer(typeof(CustomVertex.PositionNormalColored), calcVertexCount_detectorPointList, device, 0, CustomVertex.PositionNormalColored.Format, Pool.Default);
			PopulateVertexBuffer_detectorPointList(vertices);
			return vertices;
		}
		
		/// <summary>
		/// Fills the vertex buffer with triangles joining neighbouring detector point lists
		/// </summary>
        protected void PopulateVertexBuffer_detectorPointList(VertexBuffer vertices) 
		{
			CustomVertex.PositionNormalColored[] verts = 
				(CustomVertex.PositionNormalColored[])vertices.Lock(0, 0);

			int count = curDetectorDataList[0].detectorPointList.Count;
			int index = 0;
			
			DetectorPoint curDetectorPoint;	 
			Vector3 curV3;
			Vector3 nextV3;
			Vector3 serV3;
			// Colours follow the band index; bands past index 6 stay green.
			for (int x = 0 ; x < curDetectorDataList.Count-1; x++) {
				
				Color clr = Color.Green;
				if (x==0) {
					clr = Color.Red;
				} else if (x==1) {
					clr = Color.Green;
				} else if (x==2) {
					clr = Color.Blue;
				} else if (x==3) {
					clr = Color.Pink;
				} else if (x==4) {
					clr = Color.Yellow;
				} else if (x==5) {
					clr = Color.LightBlue;
				} else if (x==6) {
					clr = Color.Purple;
				}


				

				DetectorData curDetectorData = curDetectorDataList[x];
				DetectorData lastDetectorData = curDetectorDataList[x+1];
				
				// Each point step adds two triangles: (cur[y], cur[y+1], next[y]) for every y but
				// the last, and (cur[y], next[y], next[y-1]) for every y but the first. Together
				// they tile the quad strip between the two lists with 2*(count-1) triangles.
				for (int y=0; y<count ; y++) {
					if (y<count-1) {
						curDetectorPoint = curDetectorData.detectorPointList[y] ;
						curV3 = new Vector3(curDetectorPoint.x, curDetectorPoint.y, curDetectorPoint.z);
						curDetectorPoint = curDetectorData.detectorPointList[y+1] ;
						nextV3 = new Vector3(curDetectorPoint.x, curDetectorPoint.y, curDetectorPoint.z);
						curDetectorPoint = lastDetectorData.detectorPointList[y] ;
						serV3 = new Vector3(curDetectorPoint.x, curDetectorPoint.y, curDetectorPoint.z);
						NewCustomVertex_Trangle(ref index, verts,curV3, nextV3, serV3 ,clr);
					}

					if (y>0) {
						curDetectorPoint = curDetectorData.detectorPointList[y] ;
						curV3 = new Vector3(curDetectorPoint.x, curDetectorPoint.y, curDetectorPoint.z);
						curDetectorPoint = lastDetectorData.detectorPointList[y] ;
						nextV3 = new Vector3(curDetectorPoint.x, curDetectorPoint.y, curDetectorPoint.z);
						curDetectorPoint = lastDetectorData.detectorPointList[y-1] ;
						serV3 = new Vector3(curDetectorPoint.x, curDetectorPoint.y, curDetectorPoint.z);
						NewCustomVertex_Trangle(ref index, verts,curV3, nextV3, serV3 ,clr);
					}

				}
			}

			vertices.Unlock();
		}


		public int Get_usedArgbColor(float curValue, float minValue, float maxValue) 
		{
			// Maps curValue to 0..1 within the range; for example, 5 in 0..10 gives 0.5, halfway
			// between the colours. With minValue equal to maxValue, the float division yields NaN
			// or Infinity rather than throwing.
			float val = (curValue - minValue)/(maxValue - minValue);
			Color clFrom = Color.LightBlue;
			Color clTo = Color.LightYellow;
			Color cl = ColorOperator.Lerp(clFrom, clTo, val);
			int argb = cl.ToArgb();

			return argb;
		}

		public VertexBuffer UpdateVertexBuffer_BkImage(Device device) 
		{
			device.VertexFormat = CustomVertex.PositionNormalTextured.Format;
			// Six vertices make two triangles for one quad, matching the two primitives drawn in
			// Render_BkImage.
			calcVertexCount_BkImage = 6;
			VertexBuffer vertices = new VertexBuffer(typeof(CustomVertex.PositionNormalTextured), calcVertexCount_BkImage, device, 0, CustomVertex.PositionNormalTextured.Format, Pool.Default);
			PopulateVertexBuffer_BkImage(vertices);
			return vertices;
		}
		
		/// <summary>
		/// Creates the fonts and the 3d text meshes
		/// </summary>
		protected void CreateObjects(Device device)
		{
			frameRateD3DFont = new Microsoft.DirectX.Direct3D.Font(device,frameRateWinFont);
			
			
			glyphMetrics_TotalCicleString = new GlyphMetricsFloat[text_Circle.Length];
			mesh_TotalCicleString = Mesh.TextFromFont(
				device, 
				meshWinFont_TotalCicleString,
				text_Circle,
				.04f, 
				.85f,
				out glyphMetrics_TotalCicleString);
			meshBounds_TotalCicleString = ComputeMeshBounds(glyphMetrics_TotalCicleString);


			glyphMetrics_ChromManagerString = new GlyphMetricsFloat[text_ChromManagerString.Length];
			mesh_ChromManagerString = Mesh.TextFromFont(
				device, 
				meshWinFont_TotalCicleString,
				text_ChromManagerString,
				.04f, 
				.85f,
				out glyphMetrics_ChromManagerString);
			meshBounds_ChromManagerString = ComputeMeshBounds(glyphMetrics_ChromManagerString);


			glyphMetrics_SearchingDeviceString = new GlyphMetricsFloat[text_SearchingDeviceString.Length];
			mesh_SearchingDeviceString = Mesh.TextFromFont(
				device, 
				meshWinFont_TotalCicleString,
				text_SearchingDeviceString,
				.01f, 
				.25f,
				out glyphMetrics_SearchingDeviceString);
			meshBounds_SearchingDeviceString = ComputeMeshBounds(glyphMetrics_SearchingDeviceString);


			
			fontMeshes_Circle = new Mesh[text_Circle.Length];
			meshBoundsMeshes_Circle = new SizeF[text_Circle.Length];
			depleted_meshBoundsMeshes_Circle = new bool[text_Circle.Length];
			
			// One mesh per letter lets each letter be placed on the circle independently. gms is
			// overwritten on each pass, and only its bounds are kept.
			GlyphMetricsFloat[] gms = new GlyphMetricsFloat[text_Circle.Length];
			for (int i = 0; i < text_Circle.Length; i++) {
				fontMeshes_Circle[i] = Mesh.TextFromFont(
					device, 
					meshWinFont_TotalCicleString,
					text_Circle[i].ToString(),
					.01f, 
					.25f,
					out gms);
				meshBoundsMeshes_Circle[i] = ComputeMeshBounds(gms);
				depleted_meshBoundsMeshes_Circle[i] = false;
			}
		}

		protected void SetupMatrices_detectorPointList()
		{
			Matrix world = new Matrix();
			{
				float yyy = 0f;
				world = Matrix.Translation(new Vector3(-curDetectorDataList.center.X, -50000, yyy));
				device.Transform.World = world;
				float radious = curDetectorDataList.radious;
				device.Transform.View = Matrix.LookAtLH(new Vector3(0,radious*2,-radious*2), new Vector3(0,0,0), new Vector3(0,1,0));
			}
			device.Transform.Projection = Matrix.PerspectiveFovLH((float)Math.PI/4, 1.0f, 0.1f, 15.0f);
		}

		public void Render_detectorPointList() 
		{
			device.RenderState.Lighting = false;

			device.VertexFormat = CustomVertex.PositionNormalColored.Format;
			SetupMatrices_detectorPointList();
			SetupMaterials_detectorDataList();
			device.SetStreamSource(0, vertices, 0);
			// The surface is revealed over time as (Count-1)*t/3 bands, one band between each
			// pair of lists, so 7 lists grow by 2 bands per second. After
			// hardWareDetectionTimeOut the whole surface is drawn.
			float totalCount = curDetectorDataList.Count - 1;
			if (timeElapesed.TotalSeconds < hardWareDetectionTimeOut) {
				totalCount = (curDetectorDataList.Count - 1) * ((float) timeElapesed.TotalSeconds );
				totalCount = totalCount / 3.0f;
				
			}
			if (totalCount < 1) {
				totalCount = 1;
			} else {
				// Before the timeout, t < 10 s caps the value near 20 for 7 lists, and it is
				// wrapped back into 1..Count-1. For example, 9.1 becomes 3.1.
				while (totalCount > curDetectorDataList.Count - 1) {
					totalCount -= curDetectorDataList.Count - 1;
				}
			}
			// DrawPrimitives takes a triangle count, not vertices: two per point step per band, a
			// fraction of a band included. For example, 101 points and 2.5 bands give 500
			// triangles.
			int vertexCount = (int)((curDetectorDataList[0].detectorPointList.Count-1)*2 * totalCount);
			device.DrawPrimitives(PrimitiveType.TriangleList, 0, vertexCount);
		}
		#endregion

		#region mesh helper

		/// <summary>
		/// Our local mesh helper. There is a mesh helper in C# that does all this,
		/// but it is not very clear as to what it is doing.
		/// </summary>
		private SizeF ComputeMeshBounds(GlyphMetricsFloat[] gmfs) 
		{
			// get bounds of overall mesh
			float width = 0;
			float height = 0;
			float yMax = 0;
			float yTempMax = 0;

			// loop through all the tranform & bounds
			foreach (GlyphMetricsFloat gmf in gmfs) {
				// increase the overall width by adding the cell increment
				// which is how far to move before drawing the net character
				width += gmf.CellIncX;
				// calculate the overall height by adding the blackbox
				// to the cell increment, seeing if its bigger, and taking that 
				// value. Then adding the cell increment for the next move
				yTempMax = yMax + gmf.BlackBoxY;
				if (yTempMax > height) 
					height = yTempMax;
				yMax += gmf.CellIncY;
			}

			// return a SizeF class with the size of the mesh
			return new SizeF(width, height);
		}

		public SizeF Compute_MeshBounds_Accumulated(GlyphMetricsFloat[] gmfs, int curIndex) 
		{
			int count = 0;
			for (int i = 0; i < depleted_meshBoundsMeshes_Circle.Length; i++) {
				if (depleted_meshBoundsMeshes_Circle[i] == true) {
					count = i;
				}
			}
			int div = depleted_meshBoundsMeshes_Circle.Length;
			return new SizeF(meshBounds_TotalCicleString.Width/div*(count - curIndex), meshBounds_TotalCicleString.Height);
		}

		public bool isAllMeshDepleted() 
		{
			for (int i = 0; i < depleted_meshBoundsMeshes_Circle.Length; i++) {
				if (depleted_meshBoundsMeshes_Circle[i] == false) {
					return false;
				}
			}
			return true;
		}

		
		protected void SetupMatrices_TotalCicleString(int count_Mesh)
		{
			// The circle radius is one third of the larger side of the whole word.
			float d = (float)Math.Max(meshBounds_TotalCicleString.Width, meshBounds_TotalCicleString.Height);
			d = d / 3.0f;

			// Letters are spaced as if the circle held 1.5 times as many. For 8 letters this is
			// 2π/12 = π/6, so the word covers two thirds of the circle.
			float perRadian = (float) Math.PI * 2 / (fontMeshes_Circle.Length * 1.5f);
			float newradian = curRadian + count_Mesh * perRadian  ;
			Matrix g = Matrix.Translation( 
				-meshBoundsMeshes_Circle[count_Mesh].Width / 2.0f + 1.5f,
				-meshBoundsMeshes_Circle[count_Mesh].Height / 2.0f + 4.0f,
				0);

			
			float yyy = 2.0f;
			if (timeElapesed.TotalSeconds < hardWareDetectionTimeOut) {
				// The ring flies in from depth 50 to depth 2 over the timeout. For example, at 5 s
				// of 10 it is at 26.
				yyy = 50.0f - 48.0f* ((float) timeElapesed.TotalSeconds ) /hardWareDetectionTimeOut  ;
			}
			Matrix j = Matrix.Translation( 
				0,
				0,
				yyy
				);

			
			// The letter is centred first, then pushed to its depth, then placed on the circle.
			g = Matrix.Multiply(g, j);


			Matrix m = Matrix.Translation((float)Math.Cos(newradian * 1) * d, 
				(float)Math.Sin(newradian * 1) * d,
				 0);

			if (depleted_meshBoundsMeshes_Circle[count_Mesh] == false) {


				device.Transform.World = Matrix.Multiply(g,m);
				// A letter within π/15 (12°) of 3π/2, the bottom of the circle, is drawn red. It
				// is only parked (depleted) once letter 1 has passed the bottom, and only letter 0
				// or a letter after letter 0 is parked, so the word is laid down starting from its
				// first letter.
				if (Math.Abs(newradian - 3 * (float)Math.PI / 2.0f)<(float) Math.PI/15) {
					if (count_Mesh == 1) {
						secondCharRun_TotalCicleString = true;
					}
					if (secondCharRun_TotalCicleString == true) {
						if (count_Mesh == 0 || depleted_meshBoundsMeshes_Circle[0] == true) {
							depleted_meshBoundsMeshes_Circle[count_Mesh] = true;
							// The angle of the latest parking; the parked row slides by the
							// rotation made since then.
							prevRadian_depleted_TotalCicleString = curRadian;
						}
					}
					SetupMaterials_TotalCicleString(Color.Red);
				} else {
					SetupMaterials_TotalCicleString();
				}
			} else {
				// A parked letter stays at the bottom of the circle and is shifted left by the
				// glyphs parked after it, plus one glyph width per perRadian of rotation since the
				// last parking, minus half a glyph.
				float curClickRadian = 3 * (float)Math.PI / 2.0f;
				m = Matrix.Translation((float)Math.Cos(curClickRadian * 1) * d, 
					(float)Math.Sin(curClickRadian * 1) * d,
					0);
				SizeF accSize = this.Compute_MeshBounds_Accumulated(glyphMetrics_TotalCicleString, count_Mesh);
				float glyphWidth = (meshBounds_TotalCicleString.Width / (depleted_meshBoundsMeshes_Circle.Length));
				float tmpTranslateRadian = curRadian;
				// -1 means not every letter is parked yet. Once all are, the angle is frozen so
				// the finished word stops sliding.
				if (radian_isAllMeshDepleted_TotalCicleString != -1) 
				{
					tmpTranslateRadian = radian_isAllMeshDepleted_TotalCicleString;
				}
				else if (isAllMeshDepleted()) 
				{
					radian_isAllMeshDepleted_TotalCicleString = curRadian;
					tmpTranslateRadian = curRadian;
				}
				Matrix j1 = Matrix.Translation(-(
					accSize.Width + 
					(float) glyphWidth * 
					Math.Abs((prevRadian_depleted_TotalCicleString) - (tmpTranslateRadian)) / perRadian
					- glyphWidth / 2.0f), 0, 0);
				m = Matrix.Multiply(m, j1);
				device.Transform.World = Matrix.Multiply(g,m);
			}
			device.Transform.View = Matrix.LookAtLH(new Vector3(2,0.5f,-10), new Vector3(0,0.5f,0), new Vector3(0,1,0));
			device.Transform.Projection = Matrix.PerspectiveFovLH((float)Math.PI/4, 1.0f, 1, 100.0f);
		}

		protected void SetupMatrices_ChromManagerString()
		{
			// The ChromManager word starts animationTime_ChromManagerString_X seconds before the
			// timeout, at 7 s for 10 and 3. X runs linearly from -16 and is clamped at 1.1, which
			// it reaches after about 1.76 s.
			if (timeElapesed.TotalSeconds > hardWareDetectionTimeOut - animationTime_ChromManagerString_X) {
				translate_ChromManagerString_X = -16.0f + 
					 (29.1f * ((float) timeElapesed.TotalSeconds - (float) (hardWareDetectionTimeOut - animationTime_ChromManagerString_X)) /
					animationTime_ChromManagerString_X )
					;
			}
			if (translate_ChromManagerString_X > 1.1f) {
				translate_ChromManagerString_X = 1.1f;
			}

			float zPos = 50.0f;
			// Depth runs from 50 to 15 over the same window. It reaches 15 exactly as the timeout
			// arrives, and the clamp holds it there afterwards.
			if (timeElapesed.TotalSeconds > hardWareDetectionTimeOut - animationTime_ChromManagerString_X) {
				zPos = zPos - 
					35.0f * ((float) timeElapesed.TotalSeconds - (float) (hardWareDetectionTimeOut - animationTime_ChromManagerString_X)) /
					animationTime_ChromManagerString_X;
			}
			if (zPos < 15.0f) {
				zPos = 15.0f;
			}
			
			Matrix g = Matrix.Translation( 
				translate_ChromManagerString_X,
				-meshBounds_ChromManagerString.Height / 2.0f + 2.0f,
				zPos);
			device.Transform.World = g;
			device.Transform.View = Matrix.LookAtLH(new Vector3(2,0.5f,-10), new Vector3(0,0.5f,0), new Vector3(0,1,0));
			device.Transform.Projection = Matrix.PerspectiveFovLH((float)Math.PI/4, 1.0f, 1, 100.0f);
		}

		protected void SetupMatrices_SearchingDeviceString()
		{
			Matrix g = Matrix.Translation( 
				-5,
				-5,
				10);
			device.Transform.World = g;
			device.Transform.View = Matrix.LookAtLH(new Vector3(0,0.0f,-10), new Vector3(0,0.0f,0), new Vector3(0,1,0));
			device.Transform.Projection = Matrix.PerspectiveFovLH((float)Math.PI/4, 1.0f, 1, 100.0f);
		}

		/// <summary>
		/// Set by Render each frame, in (0, 2π].
		/// </summary>
		float curRadian = -1;
		protected void SetupMatrices_BkImage()
		{
			Matrix scale = Matrix.Scaling(1.3f,1.3f,1.3f) ;
			Matrix translate = Matrix.Translation(0f, 0.6f, 0f) ;
			translate = Matrix.Multiply(scale, translate);
			device.Transform.World = translate;
			device.Transform.View = Matrix.LookAtLH(new Vector3(0,0.5f,-3), new Vector3(0,0.5f,0), new Vector3(0,1,0));
			device.Transform.Projection = Matrix.PerspectiveFovLH((float)Math.PI/4, 1.0f, 0.1f, 5.5f);
		}
		#endregion
		bool paused = false;


		TimeSpan timeElapesed;

		public float cyclePeriod = 1; // in seconds
		public float hardWareDetectionTimeOut = 10; // seconds to simulate no HW
		public System.Threading.Mutex usingRender = new System.Threading.Mutex();

		protected void Render() 
		{
			if (paused) {
				return;
			}

			// Elapsed is raised on thread-pool threads, so overlapping ticks and DeviceNotFound
			// are serialized here. The mutex is recursive, which lets DeviceNotFound call Render
			// while holding it.
			usingRender.WaitOne();

			animationFrameCount ++;
			timeElapesed = DateTime.Now - startTime;
			// The angle advances a quarter turn per cyclePeriod seconds and is wrapped into [0,
			// 2π). It is then mirrored, so it runs backwards and lies in (0, 2π]. For example, at
			// t = 1 s it is π/2, mirrored to 3π/2.
			curRadian = (float) timeElapesed.TotalSeconds / (cyclePeriod) * (float) Math.PI / 2.0f;
			while (curRadian >= ((float) Math.PI * 2)) {
				curRadian -= (float) Math.PI * 2;
			}
			curRadian = (float) Math.PI * 2 - curRadian;

            if(deviceLost)
                AttemptRecovery();

            // Every early return must release the mutex, or the next tick and DeviceNotFound block
            // for good.
            if(deviceLost) {
				usingRender.ReleaseMutex ();
                return; // if were lost, just bail early
			}
			
			CalculateFrameRate();



			device.BeginScene();

			{
				NumberFormatInfo nf = new NumberFormatInfo();
				nf.NumberDecimalDigits = 0;
				// With zero decimal digits this shows whole elapsed seconds, for example "7".
				this.frameratemsg = timeElapesed.TotalSeconds.ToString("N", nf);
			}
	
			RenderFrameRate();
			
			Render_TotalCicleString();
			// Same threshold as SetupMatrices_ChromManagerString, so the word is drawn only while
			// it is animating or parked.
			if (timeElapesed.TotalSeconds > hardWareDetectionTimeOut - animationTime_ChromManagerString_X) {
				Render_ChromManagerString();
			}

			Render_SearchingDeviceString();

			
			// Lighting is off for the background and surface, which carry their own texture or
			// vertex colour.
			device.RenderState.Lighting = false;
			
			
			
			
			Render_BkImage();
			Render_detectorPointList();

			device.EndScene();
			// Present reports loss by throwing. The flag makes the next Render try AttemptRecovery
			// before drawing.
			try {
				device.Present(); // update the canvas
			} catch (DeviceLostException) {
				// if the devices been lost, set the deviceLost boolean to true
				deviceLost = true;
				usingRender.ReleaseMutex ();
				return;
			}
			// clear the scene
			device.Clear(ClearFlags.Target | ClearFlags.ZBuffer, Color.Black, 1.0f, 0);
			
			usingRender.ReleaseMutex ();


		}

		public void DeviceNotFound() 
		{
			while (!usingRender.WaitOne(1000, true)) ;
				
			text_SearchingDeviceString = mainForm.phraseList["Device Not Available"] + "  ...  ... ...";
			// The old mesh is disposed before it is replaced. This is safe only because the mutex
			// is held and Render cannot be using it.
			mesh_SearchingDeviceString.Dispose();
			mesh_SearchingDeviceString = Mesh.TextFromFont(
				device, 
				meshWinFont_TotalCicleString,
				text_SearchingDeviceString,
				.01f, 
				.25f,
				out glyphMetrics_SearchingDeviceString);
			meshBounds_SearchingDeviceString = ComputeMeshBounds(glyphMetrics_SearchingDeviceString);


			this.Render();
			// This release pairs with the WaitOne above; Render released its own nested
			// acquisition.
			usingRender.ReleaseMutex ();
		}

		

		/// <summary>
		/// writes the frame rate
		/// </summary>
        protected void RenderFrameRate() {
			frameRateD3DFont.DrawText(null, frameratemsg, this.ClientRectangle, DrawTextFormat.Center | DrawTextFormat.Bottom | DrawTextFormat.WordBreak, Color.Maroon);
		}
		/// <summary>
		/// routine to draw our 3d text (sets up lighting & materials)
		/// </summary>
        protected void Render_TotalCicleString() 
		{
			
			SetupLights_TotalCicleString();
			SetupMaterials_TotalCicleString();
			device.RenderState.Lighting = true;

			for (int i = 0; i < fontMeshes_Circle.Length; i++) {
				SetupMatrices_TotalCicleString(i);

				Mesh curMesh = fontMeshes_Circle[i];
				// and then draw the subset for our desired mesh, which is number 0
				curMesh.DrawSubset(0);
			}
		}

		protected void Render_ChromManagerString()
		{
			SetupLights_ChromManagerString();
			SetupMaterials_ChromManagerString();
			device.RenderState.Lighting = true;
			SetupMatrices_ChromManagerString();

			mesh_ChromManagerString.DrawSubset(0);
			
		}

		protected void Render_SearchingDeviceString()
		{
			SetupLights_ChromManagerString();
			SetupMaterials_ChromManagerString();
			device.RenderState.Lighting = true;
			SetupMatrices_SearchingDeviceString();

			mesh_SearchingDeviceString.DrawSubset(0);
			
		}
		

		protected void Render_BkImage() 
		{
			device.SetTexture(0, texture);
			device.VertexFormat = CustomVertex.PositionNormalTextured.Format;
			SetupMatrices_BkImage();
			device.SetStreamSource(0, vertices_BkImage, 0);

			device.DrawPrimitives(PrimitiveType.TriangleList, 0, 2);
		}

	


		/// <summary>
		/// Attempt recover on a lost device
		/// </summary>
        protected void AttemptRecovery() 
		{
			// test the cooperative mode of the device to see if it can be reset
			int result;
			// DeviceLost means reset is not possible yet, so the next frame retries.
			// DeviceNotReset means Reset may be called now.
			device.CheckCooperativeLevel(out result);
			ResultCode coopResult = (ResultCode)result;

			// the device has been lost but cannot be reset at this time
			if(coopResult == ResultCode.DeviceLost)
			{
				// skip rendering
				return;
			}

			// the device can be reset
			if(coopResult == ResultCode.DeviceNotReset)
			{
				try
				{
					// reset the device
					device.Reset(new PresentParameters[]{pres});
					deviceLost = false;
				}
				catch (DeviceLostException)
				{ // ignore the exception - the device was declared lost erroneously.
				}
			}
		}

		private void Form1_Click(object sender, System.EventArgs e)
		{
			// While paused, Render returns without drawing. Time still comes from DateTime.Now, so
			// the animation jumps ahead on resume.
			paused = !paused;
		}

		
	}
}
