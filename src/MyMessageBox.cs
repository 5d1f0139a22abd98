/*
 * Builds a FormMessageBox, applies the language texts from e, sets the caption, text, icon and
 * buttons, and shows it modally over owner at the given opacity. It returns the DialogResult of
 * the button pressed.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace Library
{
	public class MyMessageBox
	{
	//==========================================================================
	// Public functions

	public static DialogResult Show(
		IWin32Window owner,
		string text,
		string caption,
		MessageBoxButtons buttons,
		MessageBoxIcon icon,
		float opacity,
		XmlElement e
		)
	{
		FormMessageBox f = new FormMessageBox();
		// Pulled first, so the caption and text passed here override any from e; e may still
		// rename the buttons.
		LangManager.PullControl(e,f);
		f.Text = caption;
		f.LabelText.Text = text;

		// MessageBoxIcon counts in sixteens: None, Hand, Question, Exclamation, Asterisk.
		Icon[] icons = {null,SystemIcons.Hand,SystemIcons.Question,SystemIcons.Exclamation,SystemIcons.Asterisk};
		// Hand (16) gives index 1 and Asterisk (64) gives 4. Error and Stop share Hand's value,
		// Warning shares Exclamation's, and Information shares Asterisk's.
		if (icons[(int)icon/16] != null)
		{
			f.PictureIcon.Image = icons[(int)icon/16].ToBitmap();
		}

		// The buttons asked for, in MessageBoxButtons' order, right-aligned at the bottom.
		string[] sets = {"OK","OK Cancel","Abort Retry Ignore","Yes No Cancel","Yes No","Retry Cancel"};
		string[] names = sets[(int)buttons].Split(' ');
		int x = f.ClientSize.Width;
		// Placed right to left with 8 pixel gaps. For YesNo in the 360x116 client, No lands at x
		// 277 and Yes at 194, both at y 85.
		for (int i = names.Length-1; i >= 0; i--)
		{
			Control b = f.Controls["Push"+names[i]];
			x -= b.Width+8;
			b.Location = new Point(x,f.ClientSize.Height-b.Height-8);
			b.Visible = true;
		}

		f.Opacity = opacity;
		DialogResult r = f.ShowDialog(owner);
		// Disposed here; the caller receives only the result.
		f.Dispose();
		return r;
	}
	}
}
