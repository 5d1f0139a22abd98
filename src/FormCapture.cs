/*
 * A dialog that shows CtrlVideo's picture. OK grabs the current frame, writes it as BMP to the
 * file given at construction, and closes with DialogResult.OK. Its position is kept through
 * InitFile: read on Load, written on closing. The XmlElement constructor only builds the controls
 * so that LangManager can export their texts.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Xml;

namespace Library
{
	public class FormCapture : System.Windows.Forms.Form
	{
		private string       IName;
		private string       FName;
		public InitFile      Init;
		public CtrlVideo     Video;
		private Button       PushCancel;
		private Button       PushOK;

	//==========================================================================
	// Constructor

	public FormCapture(XmlElement e)
	{
		this.InitializeComponent();
		LangManager.PushControl(e,this);
	}

	/// <summary>
	/// Only this constructor sets Init and IName, which Load and FormClosing both use.
	/// </summary>
	public FormCapture(string file)
	{
		this.InitializeComponent();
		this.IName = "FormCapture.Init";
		this.Init = new InitFile();
		this.FName = file;
	}

	//==========================================================================
	// Event handlers

	private void FormCapture_Load(object sender, EventArgs e)
	{
		// Reads FormX and FormY before the form appears, from the file IName or from Init.Parent's
		// section when a caller set one.
		Init.FileLoad(IName);
		Init.FormLoad(this);
	}

	private void FormCapture_FormClosing(object sender, FormClosingEventArgs e)
	{
		Init.FormSave(this);
		Init.FileSave(IName);
	}

	private void PushOK_Click(object sender, EventArgs e)
	{
		// Saves the current frame; the button's DialogResult then closes the dialog.
		Bitmap b = this.Video.GrabFrame();
		// Written as BMP whatever FName's extension; SafeSave encodes in memory before it touches
		// the file.
		Picture.SafeSave(b,this.FName,ImageFormat.Bmp);
		b.Dispose();
	}

	//==========================================================================
	// Windows Form Designer generated code

	private void InitializeComponent()
	{
		this.Video = new Library.CtrlVideo();
		this.PushCancel = new System.Windows.Forms.Button();
		this.PushOK = new System.Windows.Forms.Button();
		this.SuspendLayout();
		// 
		// Video
		// 
		this.Video.Location = new System.Drawing.Point(8, 8);
		this.Video.Name = "Video";
		this.Video.Size = new System.Drawing.Size(320, 240);
		// 
		// PushCancel
		// 
		this.PushCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		this.PushCancel.Location = new System.Drawing.Point(253, 256);
		this.PushCancel.Name = "PushCancel";
		this.PushCancel.Size = new System.Drawing.Size(75, 23);
		this.PushCancel.TabIndex = 1;
		this.PushCancel.Text = "Cancel";
		// 
		// PushOK
		// 
		this.PushOK.DialogResult = System.Windows.Forms.DialogResult.OK;
		this.PushOK.Location = new System.Drawing.Point(172, 256);
		this.PushOK.Name = "PushOK";
		this.PushOK.Size = new System.Drawing.Size(75, 23);
		this.PushOK.TabIndex = 0;
		this.PushOK.Text = "OK";
		this.PushOK.Click += new System.EventHandler(this.PushOK_Click);
		// 
		// FormCapture
		// 
		this.AcceptButton = this.PushOK;
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
		this.CancelButton = this.PushCancel;
		this.ClientSize = new System.Drawing.Size(336, 287);
		this.ControlBox = false;
		this.Controls.Add(this.Video);
		this.Controls.Add(this.PushCancel);
		this.Controls.Add(this.PushOK);
		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
		this.Name = "FormCapture";
		this.ShowIcon = false;
		this.ShowInTaskbar = false;
		this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
		this.Text = "Video Capture";
		this.Load += new System.EventHandler(this.FormCapture_Load);
		this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormCapture_FormClosing);
		this.ResumeLayout(false);
	}
	}
}
