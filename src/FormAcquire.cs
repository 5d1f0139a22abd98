/*
 * Runs a three-step wizard that gets an image from a disk file, a TWAIN scanner or a video capture
 * device, lets the user crop it and writes the result as a BMP to the output path. FormAcquire is
 * a borderless progress window that starts at zero opacity, is faded in by FormShadow and paints a
 * marker for each step. Acquire calls Start, then DoStep_1, then Stop. DoStep_1, DoStep_2 and
 * DoStep_3 nest: each returns true when the user backs out, so the caller shows its own dialog
 * again, and false once the image is saved, which ends every loop. FormAcquireSource is the
 * source-choice dialog and keeps its last choice in an InitFile.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Library;

namespace Library
{
	/// <summary>
	/// Modal dialog with three radio buttons that choose the image source; on load it restores the
	/// last choice from its settings file and on close it stores it again.
	/// </summary>
	public class FormAcquireSource : System.Windows.Forms.Form
	{
		private string       IName;
		public InitFile      Init;
		private IContainer   components;
		private Button       PushCancel;
		private Button       PushOK;
		private RadioButton  RadioFile;
		private RadioButton  RadioScan;
		private RadioButton  RadioVideo;

	//==========================================================================
	// Constructor

	public FormAcquireSource(XmlElement e)
	{
		this.InitializeComponent();
		LangManager.PushControl(e,this);
	}

	public FormAcquireSource()
	{
		this.InitializeComponent();
		this.IName = "FormAcquireSource.Init";
		this.Init = new InitFile();

		// Starts on Disk File until the Load handler restores the stored value.
		this.Source = 0;
	}

	//==========================================================================
	// Public functions

	public int Source
	{
		get 
		{
			// Maps the radio buttons to 0 for disk file, 1 for scanner and 2 for video camera, or
			// -1 when none is checked.
			int s = -1;
			if (RadioFile.Checked)
			{
				s = 0;
			}
			else if (RadioScan.Checked)
			{
				s = 1;
			}
			else if (RadioVideo.Checked)
			{
				s = 2;
			}
			return s;
		}
		set 
		{
			switch (value)
			{
			// -1 clears all three buttons, matching what the getter returns when nothing is
			// selected.
			case -1: 
				RadioFile.Checked  = false;
				RadioScan.Checked  = false;
				RadioVideo.Checked = false;
				break;
			case 0:
				RadioFile.Checked = true;
				break;
			case 1:
				RadioScan.Checked = true;
				break;
			case 2:
				RadioVideo.Checked = true;
				break;
			default:
				// Any value other than -1 to 2 is rejected, so callers must clamp stored values
				// first.
				throw(new Exception("Invalid \"Source\""));
			}
		}
	}

	//==========================================================================
	// Event handlers

	private void FormAcquireSource_Load
		(
		object sender, 
		System.EventArgs e
		)
	{
		Init.FileLoad(IName);
		Init.FormLoad(this);

		// A stored value outside 0 to 2 is clamped before it reaches the setter: 5 becomes 2 and
		// -3 becomes 0, so the default case never throws here.
		int s = Init.GetInt32("ImageSource");
		if (s < 0)
		{
			s = 0;
		}
		if (s > 2)
		{
			s = 2;
		}
		this.Source = s;
	}

	private void FormAcquireSource_FormClosing(
		object sender, 
		System.Windows.Forms.FormClosingEventArgs e
		)
	{
		// FormClosing is raised for both OK and Cancel, so the current selection is saved either
		// way.
		Init.TokenSet("ImageSource",this.Source);
		Init.FormSave(this);
		Init.FileSave(IName);
	}

	//==========================================================================
	// Windows Form Designer generated code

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
            this.PushCancel = new System.Windows.Forms.Button();
            this.PushOK = new System.Windows.Forms.Button();
            this.RadioFile = new System.Windows.Forms.RadioButton();
            this.RadioScan = new System.Windows.Forms.RadioButton();
            this.RadioVideo = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // PushCancel
            // 
            this.PushCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.PushCancel.Location = new System.Drawing.Point(96, 84);
            this.PushCancel.Name = "PushCancel";
            this.PushCancel.Size = new System.Drawing.Size(75, 23);
            this.PushCancel.TabIndex = 4;
            this.PushCancel.Text = "Cancel";
            this.PushCancel.UseVisualStyleBackColor = true;
            // 
            // PushOK
            // 
            this.PushOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.PushOK.Location = new System.Drawing.Point(16, 84);
            this.PushOK.Name = "PushOK";
            this.PushOK.Size = new System.Drawing.Size(75, 23);
            this.PushOK.TabIndex = 3;
            this.PushOK.Text = "OK";
            this.PushOK.UseVisualStyleBackColor = true;
            // 
            // RadioFile
            // 
            this.RadioFile.Location = new System.Drawing.Point(40, 12);
            this.RadioFile.Name = "RadioFile";
            this.RadioFile.Size = new System.Drawing.Size(100, 20);
            this.RadioFile.TabIndex = 0;
            this.RadioFile.TabStop = true;
            this.RadioFile.Text = "Disk File";
            this.RadioFile.UseVisualStyleBackColor = true;
            // 
            // RadioScan
            // 
            this.RadioScan.Location = new System.Drawing.Point(40, 32);
            this.RadioScan.Name = "RadioScan";
            this.RadioScan.Size = new System.Drawing.Size(100, 20);
            this.RadioScan.TabIndex = 1;
            this.RadioScan.TabStop = true;
            this.RadioScan.Text = "Scanner";
            this.RadioScan.UseVisualStyleBackColor = true;
            // 
            // RadioVideo
            // 
            this.RadioVideo.Location = new System.Drawing.Point(40, 52);
            this.RadioVideo.Name = "RadioVideo";
            this.RadioVideo.Size = new System.Drawing.Size(100, 20);
            this.RadioVideo.TabIndex = 2;
            this.RadioVideo.TabStop = true;
            this.RadioVideo.Text = "Video Camera";
            this.RadioVideo.UseVisualStyleBackColor = true;
            // 
            // FormAcquireSource
            // 
            this.AcceptButton = this.PushOK;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.PushCancel;
            this.ClientSize = new System.Drawing.Size(184, 112);
            this.ControlBox = false;
            this.Controls.Add(this.RadioVideo);
            this.Controls.Add(this.RadioScan);
            this.Controls.Add(this.RadioFile);
            this.Controls.Add(this.PushCancel);
            this.Controls.Add(this.PushOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormAcquireSource";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Image Source";
            this.Load += new System.EventHandler(this.FormAcquireSource_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormAcquireSource_FormClosing);
            this.ResumeLayout(false);

	}
	#endregion
	}

	/// <summary>
	/// Hidden-until-faded progress window that owns the acquisition wizard and shows which of the
	/// three steps is active.
	/// </summary>
	public class FormAcquire : System.Windows.Forms.Form
	{
	//==========================================================================
	// Additions to default form generated by Visual Studio .NET

	// Designer
		private IContainer components;

		private CtrlStringTable  TableMess;
		private CtrlLangDocument LangDocument;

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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormAcquire));
			this.TableMess = new Library.CtrlStringTable();
			this.LangDocument = new Library.CtrlLangDocument();
			this.SuspendLayout();
			// 
			// TableMess
			// 
			this.TableMess.Location = new System.Drawing.Point(180, 100);
			this.TableMess.Name = "TableMess";
			this.TableMess.Size = new System.Drawing.Size(52, 16);
			this.TableMess.TabIndex = 0;
			this.TableMess.Table = new StringTable(resources.GetString("TableMess.Table"));
			this.TableMess.TabStop = false;
			this.TableMess.Visible = false;
			// 
			// LangDocument
			// 
			this.LangDocument.Location = new System.Drawing.Point(236, 100);
			this.LangDocument.Name = "LangDocument";
			this.LangDocument.Size = new System.Drawing.Size(52, 16);
			this.LangDocument.TabIndex = 1;
			this.LangDocument.TabStop = false;
			this.LangDocument.Visible = false;
			// 
			// FormAcquire
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.ClientSize = new System.Drawing.Size(296, 124);
			this.ControlBox = false;
			this.Controls.Add(this.LangDocument);
			this.Controls.Add(this.TableMess);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormAcquire";
			this.Opacity = 0D;
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Load += new System.EventHandler(this.FormAcquire_Load);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.FormAcquire_Paint);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormAcquire_FormClosing);
			this.ResumeLayout(false);

		}
		#endregion
		
	//==========================================================================
	// Constructor

		public FormAcquire(XmlElement e)
		{
			// Designer
			InitializeComponent();

			// Fill library language document
			LangDocument.Add(new System.Type[] {
				typeof(FormMessageBox),
				typeof(FormAcquireSource),
				typeof(FormCapture),
				typeof(FormCrop)});

			// Configure window components
			LangManager.PushControl(e,this);
		}

	//==========================================================================
	// Members

		private string IName;
		/// <summary>
		/// Settings for this wizard; the child dialogs get it as their Init.Parent.
		/// </summary>
		public  InitFile Init;
		public  string RName;

		private Bitmap b_on;
		private Bitmap b_done;

		private Font f_head;
		private Font f_step;
		private Font f_text;

		/// <summary>
		/// Output BMP path written by DoStep_3.
		/// </summary>
		private string FName;
		/// <summary>
		/// Required output size in pixels; when empty, the cropped image is saved at its own size.
		/// </summary>
		private Size   FSize;

		/// <summary>
		/// Current step for painting: 0 marks no step, 1 to 3 mark the active one.
		/// </summary>
		private int Step;

	//==========================================================================
	// Constructor(s)/Destructor

	public FormAcquire(string file_name, Size file_size)
	{
		// Designer
		InitializeComponent();

		// Fill library language document
		LangDocument.Add(new System.Type[] {
			typeof(FormMessageBox),
			typeof(FormAcquireSource),
			typeof(FormCapture),
			typeof(FormCrop)});

		// Members
		AssemblyInfo ai = new AssemblyInfo();
		this.IName = ai.RPath+"LibFormAcquire.Init";
		this.Init = new InitFile();
		// Resource file whose bitmaps are loaded in FormAcquire_Load as "path|entry".
		this.RName = ai.RPath+"LibFormAcquire.NETRes";

		this.FName = file_name;
		this.FSize = file_size;

		this.Step = 0;
	}

	//==========================================================================
	// Public functions

	public void Start(
		System.Windows.Forms.Form f
		)
	{
		Start(f,0,0);
	}

	public void Start(
		System.Windows.Forms.Form f, 
		int x_pos,
		int y_pos
		)
	{
		// Settings are loaded before the window is shown and saved again by Stop.
		Init.FileLoad(IName);

		this.Owner = f;
		this.Location = PopupUtility.Location(f,this,x_pos,y_pos);
		this.Show();
		this.Activate();

		if (f != null)
		{
			// Disabling the owner keeps input on the wizard's dialogs until Stop enables it again.
			f.Enabled = false;
		}
	}

	private void Stop()
	{
		Form owner = this.Owner;
		if (owner != null)
		{
			// The owner is enabled and activated before this window hides, so focus goes back to
			// it.
			owner.Enabled = true;
			owner.Activate();
		}
		this.Hide();
		Init.FileSave(IName);
	}

	//==========================================================================

	private bool DoStep_1()
	{
		// Assume success
		bool ret_bool = true;

		// Display the image source window
		FormAcquireSource dlg_src = new FormAcquireSource();
		// The same dialog object is shown on every pass of the loop, so the user's last choice
		// stays selected after backing out of step 2.
		LangManager.PullControl(LangDocument.Document.DocumentElement, dlg_src);
		dlg_src.Init.Parent = Init;
		do
		{
			// Update progress window
			SetStep(1);

			// Display a dialog to select an image source
			if (dlg_src.ShowDialog(Form.ActiveForm) != DialogResult.OK)
			{
				// Cancel leaves ret_bool true, so Acquire reports true when the user abandons the
				// source dialog.
				break;
			}

			// Display the window for step 2
			ret_bool = DoStep_2(dlg_src.Source);
		} while(ret_bool == true);
		dlg_src.Dispose();

		return ret_bool;
	}

	private bool DoStep_2(int s)
	{
		// Assume success
		bool ret_bool = true;

		// Select image source
		switch (s)
		{
		case 0: // Disk File
			// Create an open file dialog
			OpenFileDialog ofd = new OpenFileDialog();
			// The filter accepts any file; DoStep_3 reports files it cannot load.
			ofd.Filter = "All Files|*.*";
			ofd.RestoreDirectory = true;
			do
			{
				// Update progress window
				SetStep(2);

				// Display a dialog to select the input file
				if (ofd.ShowDialog(Form.ActiveForm) != DialogResult.OK)
				{
					break;
				}

				// Display the window for step 3
				ret_bool = DoStep_3(ofd.FileName);
			} while(ret_bool == true);
			ofd.Dispose();
			break;
		case 1: // Scanner
			do
			{
				// Update progress window
				SetStep(2);

				// Select TWAIN image source
				System.IntPtr ip_img = System.IntPtr.Zero;
				try
				{
					// A thrown error is shown to the user and leaves ip_img at zero, which ends
					// the scanner loop just like a cancelled scan.
					ip_img = TWAINBridge.Image();
				}
				catch (Exception e)
				{
					string heading = TableMess.Table["ErrHeading"];
					string txt_err = TableMess.Table["ErrScan"];
					txt_err += " ("+e.Message+")";
					MyMessageBox.Show(this, txt_err, heading, 
						MessageBoxButtons.OK, MessageBoxIcon.Exclamation, 
						1.0F, LangDocument.Document.DocumentElement);
				}
				if (ip_img == IntPtr.Zero)
				{
					break;
				}

				// Convert scanned image to file
				string tmp = System.IO.Path.GetTempFileName();
				// The scanned handle is written to a temporary BMP so DoStep_3 can load every
				// source by path; the file is deleted after each pass.
				Bitmap t_bmp = Image.FromHbitmap(ip_img);
				t_bmp.Save(tmp,ImageFormat.Bmp);
				t_bmp.Dispose();

				// Display the window for step 3
				ret_bool = DoStep_3(tmp);

				// Remove temporary input file
				System.IO.File.Delete(tmp);
			} while(ret_bool == true);
			break;
		case 2: // Video Camera
			// Create a temporary file
			string tmpf = System.IO.Path.GetTempFileName();

			// Capture into the temporary file
			FormCapture c = new FormCapture(tmpf);
			LangManager.PullControl(LangDocument.Document.DocumentElement, c);
			c.Init.Parent = Init;
			// With no capture device the message is shown and ret_bool stays true, which sends the
			// user back to the source dialog.
			if (c.Video.ListDevice.Count == 0)
			{
				string heading = TableMess.Table["ErrHeading"];
				string txt_err = TableMess.Table["ErrNoDevice"];
				MyMessageBox.Show(this, txt_err, heading, 
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation, 
					1.0F, LangDocument.Document.DocumentElement);
			}
			else
			{
				do
				{
					// Update progress window
					SetStep(2);

					// Display a dialog to capture the input image
					if (c.ShowDialog(Form.ActiveForm) != DialogResult.OK)
					{
						// Each capture overwrites the same temporary file, which is deleted only
						// after the loop ends.
						break;
					}

					// Display the window for step 3
					ret_bool = DoStep_3(tmpf);
				} while(ret_bool == true);
			}
			c.Dispose();

			// Remove temporary input file
			System.IO.File.Delete(tmpf);

			break;
		}

		return ret_bool;
	}

	private bool DoStep_3(string in_file)
	{
		// Assume success
		bool ret_bool = true;

		// Display the image crop window
		FormCrop dlg_crop = new FormCrop();
		LangManager.PullControl(LangDocument.Document.DocumentElement, dlg_crop);
		dlg_crop.Init.Parent = Init;

		// If output file forces specific aspect ratio/size, then select size from input
		if (FSize.IsEmpty == false)
		{
			// The crop box is held to the output aspect ratio; for a 320 by 240 output the ratio
			// is 320/240, about 1.333.
			dlg_crop.Ratio = (float)FSize.Width/FSize.Height;
		}

		// Load the input file
		bool ok_load = false;
		try
		{
			// A load failure shows a message and returns true, so the caller shows its file,
			// scanner or capture dialog again.
			dlg_crop.ImageLoad(in_file);
			ok_load = true;
		}
		catch
		{
			string heading = TableMess.Table["ErrHeading"];
			string txt_err = TableMess.Table["ErrLoad"];
			MyMessageBox.Show(this, txt_err, heading, 
				MessageBoxButtons.OK, MessageBoxIcon.Exclamation, 
				1.0F, LangDocument.Document.DocumentElement);
		}
		if (ok_load == true)
		{
			do
			{
				// Update progress window
				SetStep(3);

				// Display a dialog to crop the image
				if (dlg_crop.ShowDialog(Form.ActiveForm) != DialogResult.OK)
				{
					break;
				}
				if (FSize.IsEmpty == false)
				{
					// The crop rectangle CRect is scaled into a bitmap of exactly FSize, for
					// example a 640 by 480 crop drawn into 320 by 240.
					Bitmap bmp = new Bitmap(FSize.Width,FSize.Height);
					Graphics g = Graphics.FromImage(bmp);
					g.DrawImage(dlg_crop.Bitmap,new Rectangle(0,0,FSize.Width,FSize.Height),dlg_crop.CRect,GraphicsUnit.Pixel);
					Picture.SafeSave(bmp,FName,ImageFormat.Bmp);
					g.Dispose();
					bmp.Dispose();
				}
				else
				{
					dlg_crop.ImageSave(FName,ImageFormat.Bmp);
				}

				// Success!
				ret_bool = false;
			} while(ret_bool == true);
		}
		dlg_crop.ImageDump();
		dlg_crop.Dispose();

		return ret_bool;
	}

	//==========================================================================

	public bool Acquire()
	{
		// Uses the currently active form as owner, which may be null.
		return(Acquire(Form.ActiveForm));
	}

	public bool Acquire(Form f)
	{
		FormShadow sf = new FormShadow();
		// The shadow is started on the owner before this window shows, then attached to it and
		// faded in.
		sf.Start(f);

		this.Start(f);
		sf.ShadowTo(this);
		sf.FadeIn(this);

		// False means an image was saved to FName; true means the user cancelled at the source
		// dialog.
		bool ret = DoStep_1();

		sf.FadeOut(this);
		sf.Stop();
		this.Stop();

		sf.Dispose();

		return ret;
	}

	//==========================================================================
	// Event handlers

	private void FormAcquire_Load(
		object sender,
		EventArgs e
		)
	{
		// Additional off-design components
		this.Cursor = Cursors.WaitCursor;

		if (File.Exists(RName))
		{
			ResLoad rl = new ResLoad();
			b_on = rl.LoadImage(RName+"|Arrow.BMP");
			// Black pixels in the arrow and check bitmaps become transparent so they sit on the
			// grey background.
			b_on.MakeTransparent(Color.Black);
			b_done = rl.LoadImage(RName+"|Check.BMP");
			b_done.MakeTransparent(Color.Black);
		}
		else
		{
			// The step bitmaps are required, so a missing resource file stops the form from
			// loading.
			throw new Exception("Library.FormAcquire - File \""+RName+"\" is missing");
		}

		// Fonts created here are disposed in FormAcquire_FormClosing.
		this.f_head = new Font("Microsoft Sans Serif",15.75F,FontStyle.Bold,GraphicsUnit.Point);
		this.f_step = new Font("Microsoft Sans Serif",12.75F,FontStyle.Bold,GraphicsUnit.Point);
		this.f_text = new Font("Microsoft Sans Serif",12F,FontStyle.Regular,GraphicsUnit.Point);

		this.Step = 0;
	}

	private void FormAcquire_FormClosing(
		object sender, 
		System.Windows.Forms.FormClosingEventArgs e
		)
	{
		b_on.Dispose();
		b_done.Dispose();

		this.f_head.Dispose();
		this.f_step.Dispose();
		this.f_text.Dispose();
	}

	//==========================================================================
	// ==========DRAW==========

	protected override void OnPaintBackground(PaintEventArgs pevent)
	{
		// Do Nothing
	}

	private void FormAcquire_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
	{
		// Define local image to draw into
		int w = this.ClientSize.Width;
		int h = this.ClientSize.Height;
		// Everything is drawn into an off-screen bitmap first and copied to the screen once; the
		// empty OnPaintBackground skips the separate erase because this fill covers the whole
		// client area.
		Bitmap lb = new Bitmap(w,h);
		Graphics lg = Graphics.FromImage(lb);

		// Draw form background
		Brush bb = new SolidBrush(Color.FromArgb(96,96,96));
		lg.FillRectangle(bb,0,0,w,h);
		bb.Dispose();

		// Define drawing attributes
		lg.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
		lg.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;
		lg.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;

		// Draw form border
		Effects.Make3dEdge(lg,new Rectangle(0,0,w,h));

		// Select brushes
		Brush bt = new SolidBrush(Color.FromArgb(240,240,240));

		Brush bs = new SolidBrush(Color.FromArgb(96,Color.Black));

		// Draw heading
		string txt = TableMess.Table["DrawHeading"];
		Size si = lg.MeasureString(txt,this.f_head).ToSize();
		// Centres the heading: with w 296 and a text width of 200, x is 48.
		int x = (w-si.Width)/2;
		int y = 4;
		int z = 2;
		// The shadow is drawn first, 2 pixels down and right in translucent black, then the light
		// text goes on top.
		lg.DrawString(txt,this.f_head,bs,x+z,y+z);
		lg.DrawString(txt,this.f_head,bt,x,y);

		// Draw steps - 1
		x = 8;
		// The steps sit 30 pixels apart at y 30, 60 and 90.
		y = 30;
		this.DrawStep(lg,bt,x,y,1,TableMess.Table["DrawSelect"]);

		// Draw steps - 2
		x = 8;
		y = 60;
		this.DrawStep(lg,bt,x,y,2,TableMess.Table["DrawCapture"]);

		// Draw steps - 3
		x = 8;
		y = 90;
		this.DrawStep(lg,bt,x,y,3,TableMess.Table["DrawCrop"]);

		// Clean-up selected brushes
		bt.Dispose();

		bs.Dispose();

		// Shade form background
		Effects.Make3dFace(lg,new Rectangle(0,0,w,h));

		// Draw the saved image
		lg.Dispose();
		// The local Graphics is disposed before lb is copied, so every drawing call above is
		// finished first.
		e.Graphics.DrawImage(lb,0,0);

		// Clean up temporaries
		lb.Dispose();
	}

	private void SetStep(int s)
	{
		this.Step = s;
		// Update repaints right away, so the new step shows before the next modal dialog opens.
		this.Invalidate();
		this.Update();
	}

	private void DrawStep(
		Graphics g_draw,
		Brush b_text,
		int dx,
		int dy,
		int s,
		string t
		)
	{
		// The current step gets the arrow, earlier steps get the check and later ones get none;
		// with Step 2, step 1 shows a check, step 2 an arrow and step 3 nothing.
		if (s == this.Step)  
		{
			g_draw.DrawImage(this.b_on,dx,dy+4);
		}
		else
		{
			if (s < this.Step)
			{
				g_draw.DrawImage(this.b_done,dx,dy+4);
			}
		}
		string ss = TableMess.Table["DrawStep"]+" "+s.ToString();
		// The "Step n" label starts 32 pixels right of the icon and the step text 96 pixels right
		// of it.
		g_draw.DrawString(ss,this.f_step,b_text,dx+32,dy+6);
		g_draw.DrawString(t,this.f_text,b_text,dx+96,dy+6);
	}
	}
}
