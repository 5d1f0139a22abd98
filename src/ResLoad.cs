using System.Collections;
using System.Drawing;
using System.IO;
using System.Resources;

namespace Library
{
	public class ResLoad
	{
	//==========================================================================
	// Public functions

	public Bitmap LoadImage(string name)
	{
		// name is "file|entry": an entry of a .NET resources file that holds the bytes of an image file.
		string[] s = name.Split('|');
		byte[] data = null;
		ResourceReader rr = new ResourceReader(s[0]);
		foreach (DictionaryEntry d in rr)
		{
			if ((string)d.Key == s[1])
			{
				data = (byte[])d.Value;
			}
		}
		rr.Close();
		return new Bitmap(new MemoryStream(data));
	}
	}
}
