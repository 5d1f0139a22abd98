using System.Drawing;
using System.Windows.Forms;

namespace Library
{
	public class PopupUtility
	{
	//==========================================================================
	// Public functions

	public static Point Location(Form owner, Form popup, int x, int y)
	{
		// Centres popup on owner, or on the primary screen's working area without one, then moves
		// it by x, y.
		Rectangle r = (owner != null) ? owner.Bounds : Screen.PrimaryScreen.WorkingArea;
		return new Point(r.X+(r.Width-popup.Width)/2+x,r.Y+(r.Height-popup.Height)/2+y);
	}
	}
}
