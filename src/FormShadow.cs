/*
 * A borderless black window placed behind a form and offset 6 pixels down and right. Its opacity
 * follows half of that form's while the two fade. Start makes f its owner and shows it at opacity
 * 0, and ShadowTo matches its bounds to f. FadeIn and FadeOut step both opacities through eight
 * steps, about 160 ms in all, on the calling thread.
 */
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace Library
{
	public class FormShadow : System.Windows.Forms.Form
	{
		private const int Offset = 6;
		private const int Steps = 8;

	//==========================================================================
	// Constructor

	public FormShadow()
	{
		this.InitializeComponent();
	}

	//==========================================================================
	// Public functions

	public void Start(Form f)
	{
		this.Owner = f;
		this.Show();
	}

	public void ShadowTo(Form f)
	{
		// Behind f, a few pixels down and right.
		this.Bounds = new Rectangle(f.Left+Offset,f.Top+Offset,f.Width,f.Height);
	}

	public void FadeIn(Form f)
	{
		for (int i = 1; i <= Steps; i++)
		{
			Fade(f,(double)i/Steps);
		}
	}

	public void FadeOut(Form f)
	{
		for (int i = Steps-1; i >= 0; i--)
		{
			Fade(f,(double)i/Steps);
		}
	}

	public void Stop()
	{
		this.Hide();
	}

	private void Fade(Form f, double o)
	{
		f.Opacity = o;
		// The shadow stays at half the form's opacity: f at 0.5 puts the shadow at 0.25.
		this.Opacity = o/2;
		// The loop holds the message loop, so f is repainted here before each pause.
		f.Update();
		Thread.Sleep(20);
	}

	//==========================================================================
	// Windows Form Designer generated code

	private void InitializeComponent()
	{
		this.SuspendLayout();
		// 
		// FormShadow
		// 
		this.BackColor = System.Drawing.Color.Black;
		this.ClientSize = new System.Drawing.Size(100, 100);
		this.ControlBox = false;
		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
		this.Name = "FormShadow";
		this.Opacity = 0D;
		this.ShowIcon = false;
		this.ShowInTaskbar = false;
		this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
		this.ResumeLayout(false);
	}
	}
}
