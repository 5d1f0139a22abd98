using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace Library
{
	public class Picture
	{
	//==========================================================================
	// Public functions

	public static void SafeSave(Image img, string file, ImageFormat format)
	{
		// Encodes into memory first, so file may be the image that img was read from.
		MemoryStream ms = new MemoryStream();
		img.Save(ms,format);
		File.WriteAllBytes(file,ms.ToArray());
	}
	}
}
