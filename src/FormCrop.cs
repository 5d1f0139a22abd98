/*
 * Shows a bitmap scaled into a black panel, with the crop drawn in yellow over it. Dragging with
 * the left button sets the crop, held to Ratio when Ratio is above 0. Ratio must be set before
 * ImageLoad, because ImageLoad computes the first crop from it. ImageSave writes only the CRect
 * part of the image, and ImageDump frees the image. The window's position persists through
 * InitFile, as in FormCapture.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace Library
{
	public class FormCrop : System.Windows.Forms.Form
	{
		private string       IName;
		public InitFile      Init;
		public Bitmap        Bitmap;
		/// <summary>
		/// The crop in image pixels, not panel pixels.
		/// </summary>
		public Rectangle     CRect;
		/// <summary>
		/// Width over height; 0 or less leaves the crop's shape free.
		/// </summary>
		public float         Ratio;
		/// <summary>
		/// The image pixel where the left button went down; drags measure from here.
		/// </summary>
		private Point        DragStart;
		private Panel        PanelImage;
		private Button       PushCancel;
		private Button       PushOK;

	//==========================================================================
	// Constructor

	public FormCrop(XmlElement e)
	{
		this.InitializeComponent();
		LangManager.PushControl(e,this);
	}

	public FormCrop()
	{
		this.InitializeComponent();
		this.IName = "FormCrop.Init";
		this.Init = new InitFile();
	}

	//==========================================================================
	// Public functions

	public void ImageLoad(string file)
	{
		// Read into memory, so the file stays free; a file that is no image throws. The crop
		// starts as the largest rectangle of Ratio centred in the image.
		this.Bitmap = new Bitmap(new MemoryStream(File.ReadAllBytes(file)));
		Size s = Hold(this.Bitmap.Width,this.Bitmap.Height);
		// A 300x100 image with Ratio 640/480 gets 133x100 from Hold, placed at x (300-133)/2 = 83,
		// y 0.
		this.CRect = new Rectangle((this.Bitmap.Width-s.Width)/2,(this.Bitmap.Height-s.Height)/2,s.Width,s.Height);
	}

	public void ImageSave(string file, ImageFormat format)
	{
		// CRect stays inside the bitmap: ToImage clamps points to 0..Width and 0..Height, and the
		// drag builds the rectangle between two such points. Clone therefore gets a valid area.
		Bitmap b = this.Bitmap.Clone(this.CRect,this.Bitmap.PixelFormat);
		Picture.SafeSave(b,file,format);
		b.Dispose();
	}

	public void ImageDump()
	{
		// Does nothing before the first ImageLoad, while Bitmap is still null.
		if (this.Bitmap != null)
		{
			this.Bitmap.Dispose();
		}
	}

	//==========================================================================
	// Crop geometry

	private Size Hold(int w, int h)
	{
		// Shrinks w or h to keep Ratio (width/height); 0 leaves the crop free.
		if (this.Ratio > 0)
		{
			// A box too narrow for its height keeps w and shrinks h: 100x300 at Ratio 4/3 gives
			// 100x75. Otherwise h stays and w shrinks: 300x100 gives 133x100.
			if (w < h*this.Ratio)
			{
				h = (int)(w/this.Ratio);
			}
			else
			{
				w = (int)(h*this.Ratio);
			}
		}
		return new Size(w,h);
	}

	private RectangleF View()
	{
		// The image scaled to fit the panel and centred in it.
		float s = Math.Min((float)PanelImage.Width/this.Bitmap.Width,(float)PanelImage.Height/this.Bitmap.Height);
		float w = this.Bitmap.Width*s;
		float h = this.Bitmap.Height*s;
		return new RectangleF((PanelImage.Width-w)/2,(PanelImage.Height-h)/2,w,h);
	}

	private Point ToImage(Point p)
	{
		// A panel point in image pixels, held inside the image.
		RectangleF v = View();
		float s = v.Width/this.Bitmap.Width;
		// Undoes View's offset and scale. The clamp keeps a press in the black band, or a drag
		// past the edge, on the image's border.
		int x = Math.Max(0,Math.Min(this.Bitmap.Width,(int)((p.X-v.X)/s)));
		int y = Math.Max(0,Math.Min(this.Bitmap.Height,(int)((p.Y-v.Y)/s)));
		return new Point(x,y);
	}

	//==========================================================================
	// Event handlers

	private void FormCrop_Load(object sender, EventArgs e)
	{
		Init.FileLoad(IName);
		Init.FormLoad(this);
	}

	private void FormCrop_FormClosing(object sender, FormClosingEventArgs e)
	{
		Init.FormSave(this);
		Init.FileSave(IName);
	}

	private void PanelImage_Paint(object sender, PaintEventArgs e)
	{
		RectangleF v = View();
		float s = v.Width/this.Bitmap.Width;
		e.Graphics.DrawImage(this.Bitmap,v);
		// CRect is mapped to the panel with View's scale and offset.
		e.Graphics.DrawRectangle(Pens.Yellow,v.X+CRect.X*s,v.Y+CRect.Y*s,CRect.Width*s,CRect.Height*s);
	}

	private void PanelImage_MouseDown(object sender, MouseEventArgs e)
	{
		this.DragStart = ToImage(e.Location);
	}

	private void PanelImage_MouseMove(object sender, MouseEventArgs e)
	{
		// Dragging sets the crop from where the button went down, held to Ratio.
		if (e.Button != MouseButtons.Left)
		{
			// Only left-button drags change the crop; plain moves leave it.
			return;
		}
		Point p = ToImage(e.Location);
		Size s = Hold(Math.Abs(p.X-DragStart.X),Math.Abs(p.Y-DragStart.Y));
		// A zero width or height, from a click without movement or from Hold rounding down, keeps
		// the previous crop.
		if (s.Width > 0 && s.Height > 0)
		{
			// Dragging left or up puts the far corner at DragStart, so the box grows toward the
			// pointer: DragStart.X 200 and width 50 give x 150.
			int x = (p.X < DragStart.X) ? DragStart.X-s.Width : DragStart.X;
			int y = (p.Y < DragStart.Y) ? DragStart.Y-s.Height : DragStart.Y;
			this.CRect = new Rectangle(new Point(x,y),s);
			PanelImage.Invalidate();
		}
	}

	//==========================================================================
	// Windows Form Designer generated code

	private void InitializeComponent()
	{
		this.PanelImage = new System.Windows.Forms.Panel();
		this.PushCancel = new System.Windows.Forms.Button();
		this.PushOK = new System.Windows.Forms.Button();
		this.SuspendLayout();
		// 
		// PanelImage
		// 
		this.PanelImage.BackColor = System.Drawing.Color.Black;
		this.PanelImage.Cursor = System.Windows.Forms.Cursors.Cross;
		this.PanelImage.Location = new System.Drawing.Point(8, 8);
		this.PanelImage.Name = "PanelImage";
		this.PanelImage.Size = new System.Drawing.Size(384, 288);
		this.PanelImage.Paint += new System.Windows.Forms.PaintEventHandler(this.PanelImage_Paint);
		this.PanelImage.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PanelImage_MouseDown);
		this.PanelImage.MouseMove += new System.Windows.Forms.MouseEventHandler(this.PanelImage_MouseMove);
		// 
		// PushCancel
		// 
		this.PushCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		this.PushCancel.Location = new System.Drawing.Point(317, 304);
		this.PushCancel.Name = "PushCancel";
		this.PushCancel.Size = new System.Drawing.Size(75, 23);
		this.PushCancel.TabIndex = 1;
		this.PushCancel.Text = "Cancel";
		// 
		// PushOK
		// 
		this.PushOK.DialogResult = System.Windows.Forms.DialogResult.OK;
		this.PushOK.Location = new System.Drawing.Point(236, 304);
		this.PushOK.Name = "PushOK";
		this.PushOK.Size = new System.Drawing.Size(75, 23);
		this.PushOK.TabIndex = 0;
		this.PushOK.Text = "OK";
		// 
		// FormCrop
		// 
		this.AcceptButton = this.PushOK;
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
		this.CancelButton = this.PushCancel;
		this.ClientSize = new System.Drawing.Size(400, 335);
		this.ControlBox = false;
		this.Controls.Add(this.PanelImage);
		this.Controls.Add(this.PushCancel);
		this.Controls.Add(this.PushOK);
		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
		this.Name = "FormCrop";
		this.ShowIcon = false;
		this.ShowInTaskbar = false;
		this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
		this.Text = "Crop Image";
		this.Load += new System.EventHandler(this.FormCrop_Load);
		this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormCrop_FormClosing);
		this.ResumeLayout(false);
	}
	}
}
