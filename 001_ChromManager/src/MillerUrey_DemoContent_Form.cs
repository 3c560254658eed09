/*
 * Shows a full-screen, timed demo for one part of the apparatus, chosen by enum_DemoContents. On
 * load, a slide thread draws captions and photos straight onto the form. One helper thread loops
 * that part's sound effects, and a second blinks that part's digital output line on the MP9401
 * device; a third helper is started but does nothing. The threads share two ManualResetEvents kept
 * in opposite states, isNotAskedToStop polled as a run flag and isAskedToStop used as an
 * interruptible sleep, plus drawLock around each draw. Closing flips both events, waits out any
 * draw in progress and the three helpers, then reports back to mainForm, while the slide thread
 * asks the UI thread to close the form when its slides run out.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using System.IO.Ports;
namespace ChromManager
{
	/// <summary>
	/// The form is both the drawing surface and the holder of the run state; every worker thread
	/// reads enum_DemoContents, the two events and drawLock straight from these fields.
	/// </summary>
	public class MillerUrey_DemoContent_Form : System.Windows.Forms.Form
	{
		private System.ComponentModel.Container components = null;	
		/// <summary>
		/// Host window: its systemDirectory is the root of every image and sound path built below,
		/// and Closing writes the run time and resets beUsing_PlayOneDemoContent on it.
		/// </summary>
		public MainForm mainForm = null;
		/// <summary>
		/// Used in the constructor to look up MainForm, and its sequence_Form is maximized in Load.
		/// </summary>
		public Sequence sequence = null;
		/// <summary>
		/// Digital output card; the blink thread changes one entry of its dOutStates array and
		/// writes the array out through hDevice.
		/// </summary>
		public MP9401 mP9401 = null;
		public ObjectTimer runTimeTimer = null;
		/// <summary>
		/// Selects the slide branch, the sound loop and the output line; the constructor argument
		/// replaces this default.
		/// </summary>
		public MillerUrey_DemoSensorResponsor.enum_DemoContents enum_DemoContents = MillerUrey_DemoSensorResponsor.enum_DemoContents.MainReactor;
		/// <summary>
		/// Created signaled in Load and reset only by Closing; every thread tests it with
		/// WaitOne(0, true), which returns at once with the current state, so it works as a run
		/// flag.
		/// </summary>
		public ManualResetEvent isNotAskedToStop = null;
		/// <summary>
		/// Always the opposite of isNotAskedToStop: unsignaled while running and set by Closing, so
		/// WaitOne(ms) on it sleeps for ms but wakes at once on close, returning true in that case.
		/// </summary>
		public ManualResetEvent isAskedToStop = null;
		/// <summary>
		/// Stored so that Closing can poll IsAlive on each helper.
		/// </summary>
		public Thread startToRun_Auxillary_1 = null;
		public Thread startToRun_Auxillary_2 = null;
		public Thread startToRun_Auxillary_3 = null;
		/// <summary>
		/// Held around each stop check plus draw, and taken with an empty body by Closing after it
		/// resets isNotAskedToStop; once Closing holds it, no draw can begin, because every later
		/// check sees the reset event.
		/// </summary>
		private object drawLock = new object();
		/// <summary>
		/// The device argument is cast to MP9401, which throws InvalidCastException for any other
		/// non-null type, and the MainForm lookup is cast the same way. No thread starts here; they
		/// are all created in Load.
		/// </summary>
		public MillerUrey_DemoContent_Form(Sequence sequence, MillerUrey_DemoSensorResponsor.enum_DemoContents enum_DemoContents, Device device)
		{
			this.sequence = sequence;		
			this.enum_DemoContents = enum_DemoContents;
			this.mainForm = (MainForm)sequence.Get_ParentObject("MainForm");
			this.mP9401 = (MP9401)device;
			InitializeComponent();		
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only a call from Dispose() releases the designer container; the finalizer path goes
			// straight to the base class.
			if( disposing )
			{
				if(components != null)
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
			//
			// MillerUrey_DemoContent_Form
			//
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 15);
			this.ClientSize = new System.Drawing.Size(648, 438);
			this.Name = "MillerUrey_DemoContent_Form";
			this.Text = "MillerUrey_DemoContent_Form";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.MillerUrey_DemoContent_Form_Closing);
			this.SizeChanged += new System.EventHandler(this.MillerUrey_DemoContent_Form_SizeChanged);
			this.Load += new System.EventHandler(this.MillerUrey_DemoContent_Form_Load);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.MillerUrey_DemoContent_Form_Paint);

		}
		#endregion
		/// <summary>
		/// Maximizes and raises the host window, then the sequence window, then this form, so this
		/// form ends up on top, and only then creates the events and starts the threads.
		/// </summary>
		private void MillerUrey_DemoContent_Form_Load(object sender, System.EventArgs e)
		{
			this.mainForm.WindowState = FormWindowState.Maximized;
			this.mainForm.BringToFront();
			//////////////////////////////////////			
			this.sequence.sequence_Form.WindowState = FormWindowState.Maximized;
			this.sequence.BringToFront();

			//////
			this.WindowState = FormWindowState.Maximized;
			this.BringToFront();

			// The events must exist before any thread starts, because each thread reads them in
			// its first statement; they start in opposite states so one can be polled and the
			// other waited on.
			this.isNotAskedToStop = new ManualResetEvent(true);
			this.isAskedToStop = new ManualResetEvent(false);

			// The slide thread is a local that nothing joins; it ends on its own after its last
			// slide, or after running out its remaining pauses once a close has begun.
			Thread startTorun_Main = new Thread(new ThreadStart(StartToRun_Main));
			startTorun_Main.Start();

			//////////////////////////////////////////////////////////////////////
			this.startToRun_Auxillary_1 = new Thread(new ThreadStart(StartToRun_Auxillary_1));		
			this.startToRun_Auxillary_1.Start();
			//////////////////////////////////////////////////////////////////////
			this.startToRun_Auxillary_2 = new Thread(new ThreadStart(StartToRun_Auxillary_2));
			this.startToRun_Auxillary_2.Start();	
			//////////////////////////////////////////////////////////////////////
			this.startToRun_Auxillary_3 = new Thread(new ThreadStart(StartToRun_Auxillary_3));
			// StartToRun_Auxillary_3 has an empty body, so this thread ends almost at once and its
			// IsAlive check in Closing soon reads false.
			this.startToRun_Auxillary_3.Start();								
		}

		/// <summary>
		/// Nothing rescales on resize; each draw reads ClientRectangle when it runs, so only later
		/// slides pick up a new size.
		/// </summary>
		private void MillerUrey_DemoContent_Form_SizeChanged(object sender, System.EventArgs e)
		{
	
		}
		/// <summary>
		/// Loads the file before taking drawLock, so disk time is not spent under the lock, then,
		/// if no close has begun, stretches the image over the whole client area without keeping
		/// its aspect ratio. It does not pause; the caption drawn next over the photo carries the
		/// pause.
		/// </summary>
		public void DrawImage(Graphics gf, String fileName, int seconds)
		{			
			Image img = MainForm.Image_FromFile(fileName);
			lock(this.drawLock)
			{
				// Returns without drawing once Closing has reset the event, so nothing is painted
				// onto a closing form.
				if(!this.isNotAskedToStop.WaitOne(0, true)) return;
				gf.DrawImage(img, 0, 0, this.ClientRectangle.Width, this.ClientRectangle.Height);
			}
		}
		/// <summary>
		/// Draws a caption into the whole client rectangle, wrapping inside it, optionally on a
		/// solid fill that hides whatever was drawn before, then sleeps 1000 × seconds ms outside
		/// the lock. Example: seconds 5 gives a 5000 ms pause, and fontHeigh 48 means 48 pixels
		/// because GraphicsUnit.Pixel is passed.
		/// </summary>
		public void DrawString(Graphics gf, bool toFillRectangle, Color filledColor, int fontHeigh, Color textColor, string drawedString, int seconds)
		{
			RectangleF drawRect = new RectangleF(0, 0, this.ClientRectangle.Width, this.ClientRectangle.Height);
			lock(this.drawLock)
			{
			// After a close this returns without drawing, but the Sleep below still runs, so the
			// slide thread keeps pausing through its remaining steps before it ends.
			if(!this.isNotAskedToStop.WaitOne(0, true)) return;
			// true is passed for the first showing of a caption, where the fill wipes the previous
			// photo; false draws over the photo just shown, and filledColor is then not used.
			if(toFillRectangle)
			{				
				gf.FillRectangle(new SolidBrush(filledColor), drawRect);
			}
			Font font = new Font("Arial", fontHeigh, FontStyle.Regular, GraphicsUnit.Pixel, ((Byte)(136)));
			gf.DrawString(drawedString, font, new SolidBrush(textColor), drawRect);
			}
			// The pause sits outside the lock so that Closing, which takes drawLock, waits only
			// for the draw itself and not for the pause; isAskedToStop cannot cut this sleep
			// short.
			Thread.Sleep(1000*seconds);	
		}
		/// <summary>
		/// Runs on its own thread, plays the slides for the chosen part once, then has the UI thread call Close.
		/// Each text is shown twice: first on a solid fill that clears the previous photo, then
		/// over its photo with no fill. MainReactor takes 4 × (5 + 5) = 40 s, and VaporGenerator
		/// and UVLightSource add a final 3 s pause to that. A part with no branch shows nothing and
		/// closes at once.
		/// </summary>
		public void StartToRun_Main()		
		{
			////////////////////////////////////////////////////////////////////		
			Graphics gf = this.CreateGraphics();				
			// Every branch reuses these two for each slide, and each fileName is built under
			// mainForm.systemDirectory in the MillerUrey_DemoSystem folder.
			string drawedString;
			string fileName;

			// At most one branch runs, and each one falls through to the close request at the
			// bottom.
			if(this.enum_DemoContents == MillerUrey_DemoSensorResponsor.enum_DemoContents.MainReactor)
			{
				drawedString = "推測地球形成初期的大氣成份,包括CH4(甲烷), H2(氫), NH3(氨), CO2(二氧化碳), N2(氮), H2O(水蒸氣) 等混合氣體及H2O, 進行簡單氨基酸的生成的反應.";
				DrawString(gf, true, Color.Pink, 48, Color.Black, drawedString, 5);//1	
				fileName = this.mainForm.systemDirectory+"\\MillerUrey_DemoSystem\\MainReactor_1.jpg";
				DrawImage(gf, fileName, 0);//2
				// Second showing of the same text at half the height, drawn over the photo just
				// shown.
				DrawString(gf, false, Color.Pink, 24, Color.Yellow, drawedString, 5);//3
				//////////////////////////////////////////////////////////////////////	
				drawedString = "Mixed gases with proportion as that estimated in the early formation stage of the Earth, including CH4(Methane), H2(Hydrogen),NH3(Amonium), CO2 (Carbon Dioxede), N2 (Nitrogen) and H2O(Water vapor.) are filled, to simulate the formation of Amino Acids.";
				DrawString(gf, true, Color.Pink, 48, Color.Black, drawedString, 5);//4
				fileName = this.mainForm.systemDirectory+"\\MillerUrey_DemoSystem\\MillerUrey_DemoSystem.JPG";
				DrawImage(gf, fileName, 0);//5
				DrawString(gf, false, Color.Black, 24, Color.Blue, drawedString, 5);//6
				//////////////////////////////////////////////////////////////////////
				drawedString = "在地球上，碳 (C) 和氫 (H) 元素化學組成主宰一切的生命。 因為由 多環芳香碳氫化合物 (PAHs) 分子 豐富充斥於宇宙間 的每個角落， 天體生物學家懷疑它們可能是生命的組成部分， 且它們可以在 地球早期酷熱的惡劣環境下 存在。 那麼，這些 多環芳香碳氫化合物 是從那裡來的？ 這正是今日的天體生物學家迫切想知道的謎題。";
				DrawString(gf, true, Color.Pink, 24, Color.Black, drawedString, 5);//7
				fileName = this.mainForm.systemDirectory+"\\MillerUrey_DemoSystem\\MainReactor_2.jpg";
				DrawImage(gf, fileName, 0);//8
				DrawString(gf, false, Color.Pink, 24, Color.Yellow, drawedString, 5);//9
				//////////////////////////////////////////////////////////////////////
				drawedString = "美國航空暨太空總署 (NASA) 「 史匹哲太空望遠鏡 (Spitzer Space Telescope) (簡稱 Spitzer)」 2007 年 4 月的一項研究報告， 指出發現混亂的宇宙環境中多環芳香烴(PAHs)可在沒有 紫外光 照射的陰涼空間生成。 多環芳香烴(PAHs)是由多個環狀的碳(C)原子和外圍的氫(H)原子所構成，而「香」字意正是指明強烈化學鍵之間的碳原子。 天文學家透過對於有機物塵埃和它們是如何 散佈於太空 的瞭解， 希望揭開類似 地球 般的 行星 和 生命 是如何形成的奧秘。 左上圖示是天體藝術家心慕中多環芳香碳氫化合物散佈於太空中的想像繪圖， 右上圖是史匹哲紅外光太空望遠鏡量測到 IRAS F00183-7111 星系附近雲氣中的光譜圖。";
				DrawString(gf, true, Color.Pink, 24, Color.Black, drawedString, 5);//10				
				fileName = this.mainForm.systemDirectory+"\\MillerUrey_DemoSystem\\MainReactor_3.jpg";
				DrawImage(gf, fileName, 0);//11
				DrawString(gf, false, Color.Black, 24, Color.Yellow, drawedString, 5);//12				
			}
			else if(this.enum_DemoContents == MillerUrey_DemoSensorResponsor.enum_DemoContents.VaporGenerator)
			{						
				drawedString = "電磁加熱攪拌器加熱, 持續產生水蒸氣於反應氣中.";
				DrawString(gf, true, Color.LightBlue, 48, Color.Black, drawedString, 5);
				fileName = this.mainForm.systemDirectory+"\\MillerUrey_DemoSystem\\VaporGenerator_4.jpg";
				DrawImage(gf, fileName, 0);		
				DrawString(gf, false, Color.Pink, 24, Color.Yellow, drawedString, 5);
				//////////////////////////////////////////////////////////////////////
				drawedString = "It is heated to produce water vapor into the Main Reactor in all the reaction time.";
				DrawString(gf, true, Color.LightBlue, 48, Color.Black, drawedString, 5);
				fileName = this.mainForm.systemDirectory+"\\MillerUrey_DemoSystem\\VaporGenerator_3.jpg";
				DrawImage(gf, fileName, 0);
				DrawString(gf, false, Color.Black, 24, Color.LightBlue, drawedString, 5);
				//////////////////////////////////////////////////////////////////////
				drawedString = "NASA照片證實火星上真的有流水?! 那生命呢?";
				DrawString(gf, true, Color.LightBlue, 24, Color.Black, drawedString, 5);
				fileName = this.mainForm.systemDirectory+"\\MillerUrey_DemoSystem\\VaporGenerator_1.jpg";
				DrawImage(gf, fileName, 0);
				DrawString(gf, false, Color.Pink, 24, Color.Yellow, drawedString, 5);
				//////////////////////////////////////////////////////////////////////
				drawedString = "火星全球測量者號所拍攝的畫面， 其中可見許多侵蝕而成的渠道";
				DrawString(gf, true, Color.LightBlue, 24, Color.Black, drawedString, 5);
				fileName = this.mainForm.systemDirectory+"\\MillerUrey_DemoSystem\\VaporGenerator_2.jpg";
				DrawImage(gf, fileName, 0);
				DrawString(gf, false, Color.Black, 24, Color.Yellow, drawedString, 5);
				//////////////////////////////////////////////////////////////////////
				Thread.Sleep(3000);
			}//MillerUrey_DemoSensorResponsor.enum_DemoContents.VaporGenerator
			else if(this.enum_DemoContents == MillerUrey_DemoSensorResponsor.enum_DemoContents.UVLightSource)
			{
				drawedString = "紫外光激發主反應器內混合氣體的氨基酸合成反應.";
				DrawString(gf, true, Color.LightGreen, 48, Color.Black, drawedString, 5);
				fileName = this.mainForm.systemDirectory+"\\MillerUrey_DemoSystem\\UVLightSource_1.jpg";
				DrawImage(gf, fileName, 0);
				DrawString(gf, false, Color.Pink, 24, Color.Yellow, drawedString, 5);
				//////////////////////////////////////////////////////////////////////
				drawedString = "The Intense UV Light is used to excite reactions in the Main Reactor.";
				DrawString(gf, true, Color.LightGreen, 48, Color.Black, drawedString, 5);
				fileName = this.mainForm.systemDirectory+"\\MillerUrey_DemoSystem\\D2_Lamp_190nm_400nm.jpg";
				DrawImage(gf, fileName, 0);
				DrawString(gf, false, Color.Black, 24, Color.LightGreen, drawedString, 5);
				//////////////////////////////////////////////////////////////////////
				drawedString = "紫外光 (Ultraviolet)是一種 電磁波， 在電磁波譜中， 其範圍波長為 100 ～ 4000 埃 (1 A0 = 10-8 公分 = 10-4 微米) 的電磁波。 這一範圍開始於可見光的短波極限， 而與長波X射線的波長相重疊。紫外光是 J. W. Ritter 於 1801 年所發現的。 應用上，在測定氣體或液體中如氯、二氧化硫、二氧化氮、二硫化炭、臭氧、汞等特定分子， 以及各種未飽和化合物的成分的紫外吸收光譜，用途很大。";
				DrawString(gf, true, Color.LightGreen, 24, Color.Black, drawedString, 5);
				fileName = this.mainForm.systemDirectory+"\\MillerUrey_DemoSystem\\UVLightSource_2.jpg";
				DrawImage(gf, fileName, 0);
				DrawString(gf, false, Color.Pink, 24, Color.Yellow, drawedString, 5);
				//////////////////////////////////////////////////////////////////////
				drawedString = "紫外光在探索恆星大氣的熱輻射，以及對星球大氣的 元素組成 的瞭解有著極重要貢獻。 在 超新星爆發 、 中子星噴流 、 星系對碰 、 黑洞 吸入物質等過程所造成的高能量 X 光輻射現象。 就以對黑洞的探究來說，我們無法直接看到黑洞，但可以觀測到它對其他事物的影響。 當物體吸入時，會加速，並且變得越來越熱，直到進入黑洞並消失為止。 就在物體被吸進入之前的瞬間，它會因為高熱而放出 紫外線 和 X 光。這些最後的「邊緣訊息」是我們從黑洞獲得的唯一訊號。 上圖是 NASA 哈柏太空望遠鏡所攝得之 NGC 4038、NGC 4039 兩星系對碰， 可見到上千顆的恆星誕生於其間， 其實宇宙間，兩個星系對碰是很正常的事。";
				DrawString(gf, true, Color.LightGreen, 24, Color.Black, drawedString, 5);//7
				fileName = this.mainForm.systemDirectory+"\\MillerUrey_DemoSystem\\UVLightSource_3.jpg";
				DrawImage(gf, fileName, 0);//8
				DrawString(gf, false, Color.Black, 24, Color.Yellow, drawedString, 5);//9
				//////////////////////////////////////////////////////////////////////
				Thread.Sleep(3000);
			}
			else if(this.enum_DemoContents == MillerUrey_DemoSensorResponsor.enum_DemoContents.Condenser)
			{
				// Two captions at 5 + 5 s each, 20 s in all, then the close request follows with
				// no extra pause.
				drawedString = "凝結主反應器內含有反應產物的水蒸器於底部供樣分析.";
				DrawString(gf, true, Color.Orange, 48, Color.Black, drawedString, 5);
				fileName = this.mainForm.systemDirectory+"\\MillerUrey_DemoSystem\\CondensingExample_1.jpg";
				DrawImage(gf, fileName, 0);		
				DrawString(gf, false, Color.Pink, 24, Color.Blue, drawedString, 5);
				//////////////////////////////////////////////////////////////////////
				drawedString = "The Condensor is uses to cool the Water vapor with trace reaction products in the Main Reactor into liquid solution at the bottom tube that will be sampled.";
				DrawString(gf, true, Color.Orange, 48, Color.Black, drawedString, 5);
				fileName = this.mainForm.systemDirectory+"\\MillerUrey_DemoSystem\\DewDrops.JPG";
				DrawImage(gf, fileName, 0);
				DrawString(gf, false, Color.Black, 24, Color.Yellow, drawedString, 5);
			}//MillerUrey_DemoSensorResponsor.enum_DemoContents.Condenser
			else if(this.enum_DemoContents == MillerUrey_DemoSensorResponsor.enum_DemoContents.SolventReservoirs)
			{
				////////////////////////////////////////////////////////////
				drawedString = "進行反應產物樣品的分離及測定所需的溶液,包括H2O (水), CH3COONa (醋酸鈉), 及CH3OH(甲醇).";
				// 26 s in all: 5 s for this caption, then seven 3 s steps; from the pure-water
				// photo on, each photo gets its own short label instead of a repeated caption.
				DrawString(gf, true, Color.Pink, 48, Color.Black, drawedString, 5);
				fileName = this.mainForm.systemDirectory+"\\MillerUrey_DemoSystem\\SolventReservoirs_1.JPG";
				DrawImage(gf, fileName, 0);
				DrawString(gf, false, Color.Pink, 24, Color.Blue, drawedString, 3);
				fileName = this.mainForm.systemDirectory+"\\MillerUrey_DemoSystem\\TestTubes.JPG";
				DrawImage(gf, fileName, 0);
				DrawString(gf, false, Color.Pink, 24, Color.Blue, drawedString, 3);
				////////////////////////////////////////////////////////////
				drawedString = "Contain solvents as H2O(Water), CH3COONa (Sodium Acetate), and CH3OH (Methanol) that are necessary for the separation process of the sample components.";
				DrawString(gf, true, Color.Pink, 48, Color.Black, drawedString, 3);
				fileName = this.mainForm.systemDirectory+"\\MillerUrey_DemoSystem\\SolventReservoirs_2.JPG";
				DrawImage(gf, fileName, 0);
				DrawString(gf, false, Color.Black, 24, Color.Blue, drawedString, 3);
				fileName = this.mainForm.systemDirectory+"\\MillerUrey_DemoSystem\\PureWaterMachine.JPG";
				DrawImage(gf, fileName, 0);
				// drawedString is replaced after the photo is drawn, so the label appears without
				// a fill over that photo.
				drawedString = "H2O (水_超純水)";
				DrawString(gf, false, Color.Black, 24, Color.Blue, drawedString, 3);
				fileName = this.mainForm.systemDirectory+"\\MillerUrey_DemoSystem\\CH3COONa.JPG";
				DrawImage(gf, fileName, 0);
				drawedString = "CH3COONa (醋酸鈉_HPLC 級)";
				DrawString(gf, false, Color.Black, 24, Color.Blue, drawedString, 3);
				fileName = this.mainForm.systemDirectory+"\\MillerUrey_DemoSystem\\CH3OH.JPG";
				DrawImage(gf, fileName, 0);
				drawedString = "CH3OH(甲醇), 等)";
				DrawString(gf, false, Color.Black, 24, Color.Blue, drawedString, 3);
			}//MillerUrey_DemoSensorResponsor.enum_DemoContents.SolventReservoirs
			else if(this.enum_DemoContents == MillerUrey_DemoSensorResponsor.enum_DemoContents.SampleInjectionUnit)
			{
				////////////////////////////////////////////////////////////
				drawedString = "需要用於將主反應器內所得的反應物樣品, 導入分析儀中.";
				// 20 s in all: 5 s for the first caption and five 3 s steps; each caption is shown
				// once on a fill and then redrawn over two photos.
				DrawString(gf, true, Color.LightGreen, 48, Color.Black, drawedString, 5);
				fileName = this.mainForm.systemDirectory+"\\MillerUrey_DemoSystem\\SampleInjectionUnit_1.JPG";
				DrawImage(gf, fileName, 0);
				DrawString(gf, false, Color.Pink, 24, Color.Blue, drawedString, 3);
				fileName = this.mainForm.systemDirectory+"\\MillerUrey_DemoSystem\\SampleInjectionUnit_2.JPG";
				DrawImage(gf, fileName, 0);
				DrawString(gf, false, Color.Pink, 24, Color.Blue, drawedString, 3);
				////////////////////////////////////////////////////////////
				drawedString = "Used to introduce the reaction sample into the separation and detection systems.";
				DrawString(gf, true, Color.LightGreen, 48, Color.Black, drawedString, 3);
				fileName = this.mainForm.systemDirectory+"\\MillerUrey_DemoSystem\\SampleInjectionUnit_3.JPG";
				DrawImage(gf, fileName, 0);
				DrawString(gf, false, Color.Black, 24, Color.Blue, drawedString, 3);
				fileName = this.mainForm.systemDirectory+"\\MillerUrey_DemoSystem\\SampleInjectionUnit_4.JPG";
				DrawImage(gf, fileName, 0);
				DrawString(gf, false, Color.Black, 24, Color.Blue, drawedString, 3);
			}//MillerUrey_DemoSensorResponsor.enum_DemoContents.SampleInjectionUnit
			else if(this.enum_DemoContents == MillerUrey_DemoSensorResponsor.enum_DemoContents.SeparationAndDetection)
			{
				////////////////////////////////////////////////////////////
				drawedString = "運用高壓精密微流幫蒲, 高效能分離管及紫外光吸收偵檢器, 分離並偵測到反應物樣品的個別成份訊號.";
				// Same layout as the branch above: a 5 s filled caption, then five 3 s steps, 20 s
				// in all.
				DrawString(gf, true, Color.LightBlue, 48, Color.Black, drawedString, 5);
				fileName = this.mainForm.systemDirectory+"\\MillerUrey_DemoSystem\\SeparationAndDetection_1.JPG";
				DrawImage(gf, fileName, 0);
				DrawString(gf, false, Color.Pink, 24, Color.Blue, drawedString, 3);
				fileName = this.mainForm.systemDirectory+"\\MillerUrey_DemoSystem\\SeparationAndDetection_2.JPG";
				DrawImage(gf, fileName, 0);
				DrawString(gf, false, Color.Pink, 24, Color.Blue, drawedString, 3);
				////////////////////////////////////////////////////////////
				drawedString = "The sample with mixed components is separated in the separation column, then detected in the UV absorbance detector.";
				DrawString(gf, true, Color.LightBlue, 48, Color.Black, drawedString, 3);
				fileName = this.mainForm.systemDirectory+"\\MillerUrey_DemoSystem\\SeparationAndDetection_3.JPG";
				DrawImage(gf, fileName, 0);
				DrawString(gf, false, Color.Black, 24, Color.Blue, drawedString, 3);
				fileName = this.mainForm.systemDirectory+"\\MillerUrey_DemoSystem\\SeparationAndDetection_4.JPG";
				DrawImage(gf, fileName, 0);
				DrawString(gf, false, Color.Black, 24, Color.Blue, drawedString, 3);
			}//MillerUrey_DemoSensorResponsor.enum_DemoContents.SeparationAndDetection
			else if(this.enum_DemoContents == MillerUrey_DemoSensorResponsor.enum_DemoContents.SignalConversionAndDataProcessing)
			{
				////////////////////////////////////////////////////////////
				drawedString = "進行偵檢器成份訊號的高精度數位轉換, 並以自行研製的軟體系統進行數據的定行及定量等運算.";
				// The first six steps take 20 s, as in the two branches above; the last caption
				// then stays 10 s, 30 s in all.
				DrawString(gf, true, Color.Orange, 48, Color.Black, drawedString, 5);
				fileName = this.mainForm.systemDirectory+"\\MillerUrey_DemoSystem\\SignalConversionAndDataProcessing_1.JPG";
				DrawImage(gf, fileName, 0);
				DrawString(gf, false, Color.Pink, 24, Color.Blue, drawedString, 3);
				fileName = this.mainForm.systemDirectory+"\\MillerUrey_DemoSystem\\SignalConversionAndDataProcessing_2.JPG";
				DrawImage(gf, fileName, 0);
				DrawString(gf, false, Color.Pink, 24, Color.Blue, drawedString, 3);
				////////////////////////////////////////////////////////////
				drawedString = "Signal form detector is conversed into digital forms for data analysis and calculations.";
				DrawString(gf, true, Color.Orange, 48, Color.Black, drawedString, 3);
				fileName = this.mainForm.systemDirectory+"\\MillerUrey_DemoSystem\\SignalConversionAndDataProcessing_3.JPG";
				DrawImage(gf, fileName, 0);
				DrawString(gf, false, Color.Black, 24, Color.Blue, drawedString, 3);
				fileName = this.mainForm.systemDirectory+"\\MillerUrey_DemoSystem\\SignalConversionAndDataProcessing_4.JPG";
				DrawImage(gf, fileName, 0);
				DrawString(gf, false, Color.Black, 24, Color.Blue, drawedString, 3);
				//////////////////////////////////////////////////////////////////
				drawedString = "反應實作條件及儀器分析結果:  混合氣體比例 : CH4(甲烷, 15%)、H2 (氫, 15%)、NH 3(氨, 30%), CO2 (二氧化碳, 30%), N2 (氮, 10%)及H2O (水蒸氣, 攝式100-105度).反應時間: 6.5天(156小時).取樣品體積: 25微升(25uL).樣品前處理: 以PTC衍生試劑進行樣品分離前的衍生反應.分析方法: 高性能液相層析分離定量系統(HPLC),進樣品體積: 20微升(20uL).分析條件: 0.1 M(莫爾濃度的CH3COONa (醋酸鈉), 流速1毫升.分鐘(mL.min),紫外光吸收偵檢器波長 254奈米(254nm).訊號接收及數據運算軟硬體: ChromManager Version 6.5.實作: 示範實驗室(www.demo-lab.example) ";
				// After the 10 s pause the final photo is drawn with no caption and no pause, so
				// the close request follows straight after it.
				DrawString(gf, true, Color.Orange, 24, Color.Black, drawedString, 10);
				fileName = this.mainForm.systemDirectory+"\\MillerUrey_DemoSystem\\SignalConversionAndDataProcessing_5.JPG";
				DrawImage(gf, fileName, 0);
			}//MillerUrey_DemoSensorResponsor.enum_DemoContents.SignalConversionAndDataProcessing
			//////////////////////////////////////////////////////////////////////////////////
			lock(this.drawLock)
			{
				// The check and BeginInvoke run under drawLock, the same lock Closing takes; if
				// Closing has already reset the event, no Close is posted. BeginInvoke returns
				// without waiting. With Invoke, this thread would block while holding drawLock,
				// and the Closing handler running on the UI thread waits for that same lock, so
				// the two would deadlock.
				if(this.isNotAskedToStop.WaitOne(0, true)) this.BeginInvoke(new MethodInvoker(this.Close));
			}
		}
		/// <summary>
		/// Loops the chosen part's sound sequence until close; each sound starts asynchronously,
		/// and the isAskedToStop wait after it both spaces the sounds and ends the loop on close.
		/// One cycle lasts 23 s for MainReactor, 18 s for VaporGenerator, 12 s for UVLightSource,
		/// 15 s for Condenser, 23 s for SolventReservoirs, 33 s for SampleInjectionUnit, 21 s for
		/// SeparationAndDetection and 28 s for SignalConversionAndDataProcessing.
		/// </summary>
		public void StartToRun_Auxillary_1()
		{
			// Checked once per cycle; a break that is not inside a for loop ends this while loop
			// directly.
			while(this.isNotAskedToStop.WaitOne(0, true))
			{																	
				////////////////////////////////////////////////////////////////////////////					
				if(this.enum_DemoContents == MillerUrey_DemoSensorResponsor.enum_DemoContents.MainReactor)
				{
					//打雷-Thunder
					MainForm.PlaySound(
						this.mainForm.systemDirectory+"\\MillerUrey_DemoSystem\\Thunder-Nova-991.wav", 
						(IntPtr)0, 
						(MainForm.PlaySoundFlags.SND_ASYNC|MainForm.PlaySoundFlags.SND_NOWAIT|MainForm.PlaySoundFlags.SND_FILENAME));
					// With SND_ASYNC the call returns before the sound ends, so each wait sets
					// the gap until the next sound starts; a close ends the wait at once. A later
					// call may cut an unfinished sound short.
					if(this.isAskedToStop.WaitOne(2000, true)) break;

					//紫外光源照射-Red_alert_Klaxon					
					MainForm.PlaySound(
						this.mainForm.systemDirectory+"\\MillerUrey_DemoSystem\\UV_Radiation.wav", 
						(IntPtr)0, 
						(MainForm.PlaySoundFlags.SND_ASYNC|MainForm.PlaySoundFlags.SND_NOWAIT|MainForm.PlaySoundFlags.SND_FILENAME));
					if(this.isAskedToStop.WaitOne(3000, true)) break;

					//冒氣泡-Boiling pop
					MainForm.PlaySound(
						this.mainForm.systemDirectory+"\\MillerUrey_DemoSystem\\Bubbling-Orbex_--8127_hifi.wav", 
						(IntPtr)0, 
						(MainForm.PlaySoundFlags.SND_ASYNC|MainForm.PlaySoundFlags.SND_NOWAIT|MainForm.PlaySoundFlags.SND_FILENAME));
					// The 7 s gap is the longest in this cycle; no call here stops a sound that is
					// still playing when the loop ends.
					if(this.isAskedToStop.WaitOne(7000, true)) break;	
				
					//閃電-Thunder_and_Lightning_SFX_ThunderCrRv
					MainForm.PlaySound(
						this.mainForm.systemDirectory+"\\MillerUrey_DemoSystem\\Lightnin-Kim_Lo-1843.wav", 
						(IntPtr)0, 
						(MainForm.PlaySoundFlags.SND_ASYNC|MainForm.PlaySoundFlags.SND_NOWAIT|MainForm.PlaySoundFlags.SND_FILENAME));
					if(this.isAskedToStop.WaitOne(5000, true)) break;
	
					//紫外光源照射-Red_alert_Klaxon
					MainForm.PlaySound(
						this.mainForm.systemDirectory+"\\MillerUrey_DemoSystem\\UV_Radiation.wav", 
						(IntPtr)0, 
						(MainForm.PlaySoundFlags.SND_ASYNC|MainForm.PlaySoundFlags.SND_NOWAIT|MainForm.PlaySoundFlags.SND_FILENAME));
					if(this.isAskedToStop.WaitOne(2000, true)) break;

					//冒氣泡-Boiling pop
					MainForm.PlaySound(
						this.mainForm.systemDirectory+"\\MillerUrey_DemoSystem\\Bubbling-Robin_-737.wav", 
						(IntPtr)0, 
						(MainForm.PlaySoundFlags.SND_ASYNC|MainForm.PlaySoundFlags.SND_NOWAIT|MainForm.PlaySoundFlags.SND_FILENAME));
					if(this.isAskedToStop.WaitOne(4000, true)) break;				
				}//MillerUrey_DemoSensorResponsor.enum_DemoContents.MainReactor
				else if(this.enum_DemoContents == MillerUrey_DemoSensorResponsor.enum_DemoContents.VaporGenerator)
				{
					//冒氣泡-Boiling pop
					MainForm.PlaySound(
						this.mainForm.systemDirectory+"\\MillerUrey_DemoSystem\\Bubbling-Orbex_--8127_hifi.wav", 
						(IntPtr)0, 
						(MainForm.PlaySoundFlags.SND_ASYNC|MainForm.PlaySoundFlags.SND_NOWAIT|MainForm.PlaySoundFlags.SND_FILENAME));
					if(this.isAskedToStop.WaitOne(7000, true)) break;	

					//閃電-Thunder_and_Lightning_SFX_ThunderCrRv
					MainForm.PlaySound(
						this.mainForm.systemDirectory+"\\MillerUrey_DemoSystem\\Lightnin-Kim_Lo-1843.wav", 
						(IntPtr)0, 
						(MainForm.PlaySoundFlags.SND_ASYNC|MainForm.PlaySoundFlags.SND_NOWAIT|MainForm.PlaySoundFlags.SND_FILENAME));
					if(this.isAskedToStop.WaitOne(2000, true)) break;
					
					//水浪聲-Sea_on_the_rocks
					MainForm.PlaySound(
						this.mainForm.systemDirectory+"\\MillerUrey_DemoSystem\\Sea on the rocks.wav", 
						(IntPtr)0, 
						(MainForm.PlaySoundFlags.SND_ASYNC|MainForm.PlaySoundFlags.SND_NOWAIT|MainForm.PlaySoundFlags.SND_FILENAME));
					if(this.isAskedToStop.WaitOne(3000, true)) break;

					//冒氣泡-Boiling pop
					MainForm.PlaySound(
						this.mainForm.systemDirectory+"\\MillerUrey_DemoSystem\\Bubbling-Robin_-737.wav", 
						(IntPtr)0, 
						(MainForm.PlaySoundFlags.SND_ASYNC|MainForm.PlaySoundFlags.SND_NOWAIT|MainForm.PlaySoundFlags.SND_FILENAME));
					if(this.isAskedToStop.WaitOne(4000, true)) break;

					//流水聲_river
					MainForm.PlaySound(
						this.mainForm.systemDirectory+"\\MillerUrey_DemoSystem\\river_1.wav", 
						(IntPtr)0, 
						(MainForm.PlaySoundFlags.SND_ASYNC|MainForm.PlaySoundFlags.SND_NOWAIT|MainForm.PlaySoundFlags.SND_FILENAME));
					if(this.isAskedToStop.WaitOne(2000, true)) break;
				}//MillerUrey_DemoSensorResponsor.enum_DemoContents.VaporGenerator
				else if(this.enum_DemoContents == MillerUrey_DemoSensorResponsor.enum_DemoContents.UVLightSource)
				{
					//冒氣泡-Boiling pop
					MainForm.PlaySound(
						this.mainForm.systemDirectory+"\\MillerUrey_DemoSystem\\Bubbling-Orbex_--8127_hifi.wav", 
						(IntPtr)0, 
						(MainForm.PlaySoundFlags.SND_ASYNC|MainForm.PlaySoundFlags.SND_NOWAIT|MainForm.PlaySoundFlags.SND_FILENAME));
					if(this.isAskedToStop.WaitOne(7000, true)) break;	
					//閃電-Thunder_and_Lightning_SFX_ThunderCrRv
					MainForm.PlaySound(
						this.mainForm.systemDirectory+"\\MillerUrey_DemoSystem\\Lightnin-Kim_Lo-1843.wav", 
						(IntPtr)0, 
						(MainForm.PlaySoundFlags.SND_ASYNC|MainForm.PlaySoundFlags.SND_NOWAIT|MainForm.PlaySoundFlags.SND_FILENAME));
					if(this.isAskedToStop.WaitOne(5000, true)) break;
				}//MillerUrey_DemoSensorResponsor.enum_DemoContents.UVLightSource
				else if(this.enum_DemoContents == MillerUrey_DemoSensorResponsor.enum_DemoContents.Condenser)
				{					
					// Three drops 5 s apart make one cycle; the while condition then decides
					// whether to repeat it.
					for(int i=0; i<3; i++)
					{			
						// Here break leaves only the for loop, and the while condition then sees
						// the reset event and the thread ends.
						if(!isNotAskedToStop.WaitOne(0, true)) break;
						//噠噠噠_--_水珠聲1_SOUND
						MainForm.PlaySound(
							this.mainForm.systemDirectory+"\\MillerUrey_DemoSystem\\Spooky Water Drops-SoundBible.com-50164895.wav", 
							(IntPtr)0, 
							(MainForm.PlaySoundFlags.SND_ASYNC|MainForm.PlaySoundFlags.SND_NOWAIT|MainForm.PlaySoundFlags.SND_FILENAME));
						if(this.isAskedToStop.WaitOne(5000, true)) break;
					}
				}//MillerUrey_DemoSensorResponsor.enum_DemoContents.Condenser
				else if(this.enum_DemoContents == MillerUrey_DemoSensorResponsor.enum_DemoContents.SolventReservoirs)
				{			
					//倒液體聲-Pouring Drink-SoundBible.com-1812221659.wav
					MainForm.PlaySound(
						this.mainForm.systemDirectory+"\\MillerUrey_DemoSystem\\Pouring Drink-SoundBible.com-1812221659.wav", 
						(IntPtr)0, 
						(MainForm.PlaySoundFlags.SND_ASYNC|MainForm.PlaySoundFlags.SND_NOWAIT|MainForm.PlaySoundFlags.SND_FILENAME));
					// This break is outside the for loop, so a close during the pour wait ends the
					// thread directly.
					if(this.isAskedToStop.WaitOne(8000, true)) break;

					for(int i=0; i<3; i++)
					{							
						if(!isNotAskedToStop.WaitOne(0, true)) break;
						//噠噠噠_--_水珠聲1_SOUND
						MainForm.PlaySound(
							this.mainForm.systemDirectory+"\\MillerUrey_DemoSystem\\Spooky Water Drops-SoundBible.com-50164895.wav", 
							(IntPtr)0, 
							(MainForm.PlaySoundFlags.SND_ASYNC|MainForm.PlaySoundFlags.SND_NOWAIT|MainForm.PlaySoundFlags.SND_FILENAME));
						if(this.isAskedToStop.WaitOne(5000, true)) break;
					}
				}//MillerUrey_DemoSensorResponsor.enum_DemoContents.SolventReservoirs
				else if(this.enum_DemoContents == MillerUrey_DemoSensorResponsor.enum_DemoContents.SampleInjectionUnit)
				{
					// The stop event is checked before each of the two sounds.
					for(int i=0; i<3; i++)
					{			
						if(!isNotAskedToStop.WaitOne(0, true)) break;
						//倒液體聲-Pouring Drink-SoundBible.com-1812221659.wav
						MainForm.PlaySound(
							this.mainForm.systemDirectory+"\\MillerUrey_DemoSystem\\Pouring Drink-SoundBible.com-1812221659.wav", 
							(IntPtr)0, 
							(MainForm.PlaySoundFlags.SND_ASYNC|MainForm.PlaySoundFlags.SND_NOWAIT|MainForm.PlaySoundFlags.SND_FILENAME));
						if(this.isAskedToStop.WaitOne(8000, true)) break;
					
						if(!isNotAskedToStop.WaitOne(0, true)) break;
						//馬達運作聲-Pump_or_Compressor_SOUND			
						MainForm.PlaySound(
							this.mainForm.systemDirectory+"\\MillerUrey_DemoSystem\\Pump-SoundBible.com-1910879976.wav", 
							(IntPtr)0, 
							(MainForm.PlaySoundFlags.SND_ASYNC|MainForm.PlaySoundFlags.SND_NOWAIT|MainForm.PlaySoundFlags.SND_FILENAME));						
						if(this.isAskedToStop.WaitOne(3000, true)) break;
					}//for(int i=0; i<3; i++)(for because not so many sound waves, so make repeated runs.)
				}//MillerUrey_DemoSensorResponsor.enum_DemoContents.SampleInjectionUnit
				else if(this.enum_DemoContents == MillerUrey_DemoSensorResponsor.enum_DemoContents.SeparationAndDetection)
				{
					for(int i=0; i<3; i++)
					{			
						if(!isNotAskedToStop.WaitOne(0, true)) break;
						//噠噠噠_--_水珠聲1_SOUND
						MainForm.PlaySound(
							this.mainForm.systemDirectory+"\\MillerUrey_DemoSystem\\Spooky Water Drops-SoundBible.com-50164895.wav", 
							(IntPtr)0, 
							(MainForm.PlaySoundFlags.SND_ASYNC|MainForm.PlaySoundFlags.SND_NOWAIT|MainForm.PlaySoundFlags.SND_FILENAME));
						if(this.isAskedToStop.WaitOne(2000, true)) break;

						if(!isNotAskedToStop.WaitOne(0, true)) break;
						//馬達運作聲-Pump_or_Compressor_SOUND			
						MainForm.PlaySound(
							this.mainForm.systemDirectory+"\\MillerUrey_DemoSystem\\Pump-SoundBible.com-1910879976.wav", 
							(IntPtr)0, 
							(MainForm.PlaySoundFlags.SND_ASYNC|MainForm.PlaySoundFlags.SND_NOWAIT|MainForm.PlaySoundFlags.SND_FILENAME));						
						if(this.isAskedToStop.WaitOne(5000, true)) break;
					}//for(int i=0; i<3; i++)(for because not so many sound waves, so make repeated runs.)
				}//MillerUrey_DemoSensorResponsor.enum_DemoContents.SeparationAndDetection
				else if(this.enum_DemoContents == MillerUrey_DemoSensorResponsor.enum_DemoContents.SignalConversionAndDataProcessing)
				{
					// There is no inner loop in this branch, so every break ends the while loop
					// directly; the 12 s wait after the last sound is the gap before the cycle
					// starts over.
					if(!isNotAskedToStop.WaitOne(0, true)) break;
					//電腦開機音-Windows_95_Startup-Microsoft-2077254053.wav
					MainForm.PlaySound(
						this.mainForm.systemDirectory+"\\MillerUrey_DemoSystem\\Windows_95_Startup-Microsoft-2077254053.wav", 
						(IntPtr)0, 
						(MainForm.PlaySoundFlags.SND_ASYNC|MainForm.PlaySoundFlags.SND_NOWAIT|MainForm.PlaySoundFlags.SND_FILENAME));		
					if(this.isAskedToStop.WaitOne(8000, true)) break;

					if(!isNotAskedToStop.WaitOne(0, true)) break;
					//噠噠噠_--_水珠聲1_SOUND
					MainForm.PlaySound(
						this.mainForm.systemDirectory+"\\MillerUrey_DemoSystem\\Spooky Water Drops-SoundBible.com-50164895.wav", 
						(IntPtr)0, 
						(MainForm.PlaySoundFlags.SND_ASYNC|MainForm.PlaySoundFlags.SND_NOWAIT|MainForm.PlaySoundFlags.SND_FILENAME));
					if(this.isAskedToStop.WaitOne(8000, true)) break;

					if(!isNotAskedToStop.WaitOne(0, true)) break;
					//電子傳輸干擾聲-electronicinterference-2
					MainForm.PlaySound(
						this.mainForm.systemDirectory+"\\MillerUrey_DemoSystem\\electronicinterference-2.wav", 
						(IntPtr)0, 
						(MainForm.PlaySoundFlags.SND_ASYNC|MainForm.PlaySoundFlags.SND_NOWAIT|MainForm.PlaySoundFlags.SND_FILENAME));
					if(this.isAskedToStop.WaitOne(12000, true)) break;
				}//MillerUrey_DemoSensorResponsor.enum_DemoContents.SignalConversionAndDataProcessing
			}//while
		}//end sub

		/// <summary>
		/// Blinks one digital output line for the chosen part until close. The index follows the
		/// order of the chain below, 0 to 6, with SeparationAndDetection and
		/// SignalConversionAndDataProcessing both on 6; a part matching no branch keeps 0. Every
		/// write of 1 is followed by a write of 0 before the thread can leave, so the line's last
		/// write is 0.
		/// </summary>
		public void StartToRun_Auxillary_2()
		{			
			while(this.isNotAskedToStop.WaitOne(0, true))
			{		
				////////////////////////////////////////////////////////////////////////////
				int dOutPortIndex = 0;
				////////////////////////////////////////////////////////////////////////////					
				if(this.enum_DemoContents == MillerUrey_DemoSensorResponsor.enum_DemoContents.MainReactor)
				{
					dOutPortIndex = 0;
				}
				else if(this.enum_DemoContents == MillerUrey_DemoSensorResponsor.enum_DemoContents.VaporGenerator)
				{
					dOutPortIndex = 1;
				}
				else if(this.enum_DemoContents == MillerUrey_DemoSensorResponsor.enum_DemoContents.UVLightSource)
				{
					dOutPortIndex = 2;
				}
				else if(this.enum_DemoContents == MillerUrey_DemoSensorResponsor.enum_DemoContents.Condenser)
				{
					dOutPortIndex = 3;
				}
				else if(this.enum_DemoContents == MillerUrey_DemoSensorResponsor.enum_DemoContents.SolventReservoirs)
				{
					dOutPortIndex = 4;
				}
				else if(this.enum_DemoContents == MillerUrey_DemoSensorResponsor.enum_DemoContents.SampleInjectionUnit)
				{
					dOutPortIndex = 5;
				}
				else if(this.enum_DemoContents == MillerUrey_DemoSensorResponsor.enum_DemoContents.SeparationAndDetection )
				{
					dOutPortIndex = 6;
				}
				else if(this.enum_DemoContents == MillerUrey_DemoSensorResponsor.enum_DemoContents.SignalConversionAndDataProcessing )
				{
					dOutPortIndex = 6;
				}
				////////////////////////////////////////
				if(!isNotAskedToStop.WaitOne(0, true)) break;
				///////////////////////////////////////////////////////////////////						
				this.mP9401.dOutStates[dOutPortIndex] = 1;
				// Only this part's entry in dOutStates changes, but the whole array is passed to
				// GetDoutState_Port and written in one MP9401_DO call, so the other entries go out
				// with whatever values they hold.
				MP9401.MP9401_DO(
					this.mP9401.hDevice, 							
					this.mP9401.GetDoutState_Port(this.mP9401.dOutStates));	

				// One blink cycle is on 0.5 s, off 1 s, on 2 s, off 3 s, which is 6.5 s in all. A
				// close ends each wait at once, and an "on" wait still goes on to write 0.
				this.isAskedToStop.WaitOne(500, true);			
					
				// The 0 is written even when the on-wait ended early because of a close, which
				// keeps the line from being left on.
				this.mP9401.dOutStates[dOutPortIndex] = 0;
				MP9401.MP9401_DO(
					this.mP9401.hDevice, 							
					this.mP9401.GetDoutState_Port(this.mP9401.dOutStates));	
				////////////////////////////////////////						
				this.isAskedToStop.WaitOne(1000, true);		
				////////////////////////////////////////
				if(!isNotAskedToStop.WaitOne(0, true)) break;
				///////////////////////////////////////////////////////////////////						
				this.mP9401.dOutStates[dOutPortIndex] = 1;
				MP9401.MP9401_DO(
					this.mP9401.hDevice, 							
					this.mP9401.GetDoutState_Port(this.mP9401.dOutStates));	

				this.isAskedToStop.WaitOne(2000, true);			
					
				this.mP9401.dOutStates[dOutPortIndex] = 0;
				MP9401.MP9401_DO(
					this.mP9401.hDevice, 							
					this.mP9401.GetDoutState_Port(this.mP9401.dOutStates));	

				// A close during this wait ends the thread through the while condition, again with
				// the line off.
				this.isAskedToStop.WaitOne(3000, true);	
			}//while
		}//end sub
		
		/// <summary>
		/// Left empty; Closing still polls this thread's IsAlive, so the field must be assigned in
		/// Load before any close.
		/// </summary>
		public void StartToRun_Auxillary_3()
		{
	
		}

		/// <summary>
		/// Slides are drawn only by the slide thread through CreateGraphics; this handler draws
		/// nothing.
		/// </summary>
		private void MillerUrey_DemoContent_Form_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
		}

		/// <summary>
		/// If the form was shown with ShowDialog, setting DialogResult to a value other than None
		/// closes it, which runs the Closing handler; the signature matches the Elapsed event of
		/// System.Timers.Timer.
		/// </summary>
		public virtual void OnTimedEvent_runTimeTimer(object source, System.Timers.ElapsedEventArgs e)
		{
			this.DialogResult = DialogResult.OK;
		}

		private void MillerUrey_DemoContent_Form_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// The helper loops poll isNotAskedToStop with WaitOne(0, true), and they wait between
			// steps on isAskedToStop, which ends those waits at once when it is set. This handler
			// then blocks, checking every 200 ms, until all three helper threads have ended. The
			// slide thread is not stored; only a slide being drawn is waited for.
			this.isNotAskedToStop.Reset();
			// Reset comes before Set, so a helper that wakes from isAskedToStop already finds the
			// run flag cleared on its next zero-timeout check.
			this.isAskedToStop.Set();
			// Taking and releasing drawLock with no body waits out a draw that has already passed
			// its stop check; any draw that checks later sees the reset event and returns.
			lock(this.drawLock)
			{
			}
			// The loop has no time limit and keeps the UI thread blocked while it polls.
			while(true)
			{
				// The helpers leave their waits as soon as isAskedToStop is set, so this waits only
				// for the step in progress: a sound being started or an output line being written.
				if(!this.startToRun_Auxillary_1.IsAlive && !this.startToRun_Auxillary_2.IsAlive && !this.startToRun_Auxillary_3.IsAlive)
				{
					break;
				}//if
				Thread.Sleep(200);
			}
			// Both host updates run only after all three helpers have ended, whether the close
			// came from the user or from the slide thread's own request.
			this.mainForm.runDateTime_PlayOneDemoContent = DateTime.Now;
			this.mainForm.beUsing_PlayOneDemoContent.Reset();
		}
	}//public class MillerUrey_DemoContent_Form : System.Windows.Forms.Form
}//namespace ChromManager
