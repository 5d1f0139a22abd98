// Stand-in for the video capture control and its camera, a device these machines lack: the camera's
// picture is the image file that the environment variable VIDEO_IMAGE names.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Library
{
	public class CtrlVideo : Control
	{
		public List<string> ListDevice = new List<string>();

	//==========================================================================
	// Constructor

	public CtrlVideo()
	{
		// One device when VIDEO_IMAGE is set, none when it is unset.
		string file = Environment.GetEnvironmentVariable("VIDEO_IMAGE");
		if (file != null)
		{
			this.ListDevice.Add(file);
		}
	}

	//==========================================================================
	// Public functions

	public Bitmap GrabFrame()
	{
		return new Bitmap(new MemoryStream(File.ReadAllBytes(this.ListDevice[0])));
	}

	protected override void OnPaint(PaintEventArgs e)
	{
		if (this.ListDevice.Count > 0)
		{
			Bitmap b = GrabFrame();
			e.Graphics.DrawImage(b,this.ClientRectangle);
			b.Dispose();
		}
	}
	}
}
