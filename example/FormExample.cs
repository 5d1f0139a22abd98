/*
 * A small window whose button runs FormAcquire for the output file and size given on the command
 * line and, when that returns false, shows the bitmap just written. FormAcquire does the whole job
 * of choosing a source, cropping and saving; this form only starts it and reads back the result.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Library;

namespace Example
{
	public class FormExample : System.Windows.Forms.Form
	{
		private string       FName;
		private Size         FSize;
		private Button       PushAcquire;
		private PictureBox   PictureImage;

	//==========================================================================
	// Constructor

	public FormExample(string file_name, Size file_size)
	{
		this.InitializeComponent();
		this.FName = file_name;
		this.FSize = file_size;
	}

	// OUTPUT.bmp [WIDTH HEIGHT]
	[STAThread]
	public static void Main(string[] args)
	{
		// With exactly three arguments the second and third are width and height, so "out.bmp 640
		// 480" gives 640x480. Any other count gives Size.Empty, which lets the crop keep its own
		// size.
		Size s = (args.Length == 3) ? new Size(int.Parse(args[1]),int.Parse(args[2])) : Size.Empty;
		Application.Run(new FormExample(args[0],s));
	}

	//==========================================================================
	// Event handlers

	private void PushAcquire_Click(object sender, EventArgs e)
	{
		// false once an image is saved
		if (new FormAcquire(this.FName,this.FSize).Acquire(this) == false)
		{
			// Loading through a MemoryStream leaves no Bitmap holding FName open, so a later
			// acquire can overwrite the file.
			this.PictureImage.Image = new Bitmap(new MemoryStream(File.ReadAllBytes(this.FName)));
		}
	}

	//==========================================================================
	// Windows Form Designer generated code

	private void InitializeComponent()
	{
		this.PushAcquire = new System.Windows.Forms.Button();
		this.PictureImage = new System.Windows.Forms.PictureBox();
		this.SuspendLayout();
		// 
		// PushAcquire
		// 
		this.PushAcquire.Location = new System.Drawing.Point(8, 8);
		this.PushAcquire.Name = "PushAcquire";
		this.PushAcquire.Size = new System.Drawing.Size(100, 23);
		this.PushAcquire.Text = "Acquire...";
		this.PushAcquire.Click += new System.EventHandler(this.PushAcquire_Click);
		// 
		// PictureImage
		// 
		this.PictureImage.Location = new System.Drawing.Point(8, 40);
		this.PictureImage.Name = "PictureImage";
		this.PictureImage.Size = new System.Drawing.Size(640, 480);
		this.PictureImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
		// 
		// FormExample
		// 
		this.ClientSize = new System.Drawing.Size(656, 528);
		this.Controls.Add(this.PushAcquire);
		this.Controls.Add(this.PictureImage);
		this.Name = "FormExample";
		this.Text = "LibFormAcquire Example";
		this.ResumeLayout(false);
	}
	}
}
