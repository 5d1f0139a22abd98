using System.Drawing;
using System.Drawing.Drawing2D;

namespace Library
{
	public class Effects
	{
	//==========================================================================
	// Public functions

	public static void Make3dEdge(Graphics g, Rectangle r)
	{
		// A raised border inside r: light top and left, dark bottom and right.
		int x2 = r.Right-1;
		int y2 = r.Bottom-1;
		Pen pl = new Pen(Color.FromArgb(200,200,200));
		Pen pd = new Pen(Color.FromArgb(32,32,32));
		g.DrawLine(pl,r.X,r.Y,x2,r.Y);
		g.DrawLine(pl,r.X,r.Y,r.X,y2);
		g.DrawLine(pd,r.X,y2,x2,y2);
		g.DrawLine(pd,x2,r.Y,x2,y2);
		pl.Dispose();
		pd.Dispose();
	}

	public static void Make3dFace(Graphics g, Rectangle r)
	{
		// A translucent gradient, light at the top fading out.
		Brush b = new LinearGradientBrush(r,Color.FromArgb(64,Color.White),Color.FromArgb(0,Color.White),LinearGradientMode.Vertical);
		g.FillRectangle(b,r);
		b.Dispose();
	}
	}
}
