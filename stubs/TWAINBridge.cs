// Stand-in for the TWAIN scanner, a device these machines lack: the "scan" is the image file that the
// environment variable TWAIN_IMAGE names.
using System;
using System.Drawing;

namespace Library
{
	public class TWAINBridge
	{
	//==========================================================================
	// Public functions

	public static IntPtr Image()
	{
		// IntPtr.Zero when TWAIN_IMAGE is unset, as when the user closes the scanner's window
		// without scanning; a file that cannot be read throws, as a TWAIN failure does.
		string file = Environment.GetEnvironmentVariable("TWAIN_IMAGE");
		if (file == null)
		{
			return IntPtr.Zero;
		}
		Bitmap b = new Bitmap(file);
		IntPtr h = b.GetHbitmap();
		b.Dispose();
		return h;
	}
	}
}
