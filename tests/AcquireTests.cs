/*
 * Runs FormAcquire end to end with xunit. Each test calls Acquire on the UI thread while a
 * WinForms timer, ticking inside the modal dialogs, acts on each dialog in turn. The test then
 * checks the pixels of the saved BMP or the messages shown. Every test shares temp files,
 * environment variables and Application.OpenForms, so parallel runs are switched off.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Library;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	public class AcquireTests
	{
		/// <summary>
		/// BMP output; the constructor deletes it before each test.
		/// </summary>
		private string OutFile = Path.GetTempPath()+"LibFormAcquireOut.bmp";
		private string ImageFile = Path.GetTempPath()+"LibFormAcquireIn.png";
		private string TextFile = Path.GetTempPath()+"LibFormAcquireIn.txt";
		private List<string> Messages = new List<string>();

		public AcquireTests()
		{
			// 300x100: red on the left third, blue on the rest.
			Bitmap b = new Bitmap(300,100);
			Graphics g = Graphics.FromImage(b);
			g.Clear(Color.Blue);
			g.FillRectangle(Brushes.Red,0,0,100,100);
			b.Save(ImageFile,System.Drawing.Imaging.ImageFormat.Png);
			File.WriteAllText(TextFile,"no image");
			// Deleting OutFile means only this test's output is checked. The scanner failure test
			// relies on the file being absent.
			File.Delete(OutFile);
			Environment.SetEnvironmentVariable("TWAIN_IMAGE",null);
			Environment.SetEnvironmentVariable("VIDEO_IMAGE",null);
		}

	//==========================================================================
	// A timer acts on each dialog in turn, as a user would.

	private bool Acquire(FormAcquire a, Form owner, params Func<Form,bool>[] steps)
	{
		int idle = 0;
		List<Form> taken = new List<Form>();
		// A WinForms Timer ticks on the UI thread, so it runs inside Acquire's modal loops; its
		// default 100 ms interval makes 30 idle ticks about three seconds.
		Timer t = new Timer();
		t.Tick += delegate
		{
			List<Form> forms = Application.OpenForms.Cast<Form>().ToList();
			foreach (Form f in forms)
			{
				// Steps are matched in order: only steps[taken.Count] is tried against each
				// visible form, and a step that declines leaves the dialog for a later tick.
				if (taken.Count < steps.Length && f.Visible && steps[taken.Count](f))
				{
					taken.Add(f);
					idle = 0;
					// At most one step per tick, so the next dialog has time to open before the
					// next step looks for it.
					return;
				}
			}
			// Dialogs that no step takes for three seconds are cancelled: a broken job fails the
			// test instead of hanging it.
			if (++idle > 30)
			{
				forms.Where(f => f.Modal).ToList().ForEach(f => f.DialogResult = DialogResult.Cancel);
			}
		};
		t.Start();
		bool r = a.Acquire(owner);
		t.Dispose();
		// Each step must have found its dialog; a cancelled run that skipped steps fails here.
		Assert.Equal(steps.Length,taken.Count);
		// Every dialog of the library is disposed once Acquire returns.
		Assert.All(taken.Where(f => f.GetType().Assembly == typeof(FormAcquire).Assembly),f => Assert.True(f.IsDisposed));
		return r;
	}

	private static Func<Form,bool> On<T>(Action<T> act) where T : Form
	{
		// Matches by type alone; the returned bool tells Acquire's timer whether this step took
		// the form.
		return f => { if (f is T) { act((T)f); } return f is T; };
	}

	private static Func<Form,bool> Push<T>(string name) where T : Form
	{
		return On<T>(f => ((Button)f.Controls[name]).PerformClick());
	}

	private static Func<Form,bool> Source(int s)
	{
		// Sets the source before OK. In these tests 0 is the disk file, 1 the scanner and 2 the
		// video camera.
		return On<FormAcquireSource>(f => { f.Source = s; ((Button)f.Controls["PushOK"]).PerformClick(); });
	}

	private Func<Form,bool> Message()
	{
		// Records each message's text for the test to compare afterwards.
		return On<FormMessageBox>(f => { Messages.Add(f.Controls["LabelText"].Text); ((Button)f.Controls["PushOK"]).PerformClick(); });
	}

	private static Func<Form,bool> FileDialog(string path)
	{
		// Mono's OpenFileDialog: the path goes into its file name ComboBox, the one that can be
		// typed in, then "Open"; no path presses "Cancel".
		return f =>
		{
			// Only a form holding an "Open" control counts as the file dialog; other dialogs are
			// left for later steps.
			if (Find(f,c => c.Text == "Open") == null)
			{
				return false;
			}
			if (path != null)
			{
				Find(f,c => c is ComboBox && ((ComboBox)c).DropDownStyle == ComboBoxStyle.DropDown).Text = path;
			}
			((Button)Find(f,c => c.Text == (path != null ? "Open" : "Cancel"))).PerformClick();
			return true;
		};
	}

	private static Control Find(Control c, Predicate<Control> p)
	{
		foreach (Control k in c.Controls)
		{
			// Depth first, returning the first match in Controls order.
			Control r = p(k) ? k : Find(k,p);
			if (r != null)
			{
				return r;
			}
		}
		return null;
	}

	private void AssertRedBlue(int red_x, int blue_x, int width, int height)
	{
		Bitmap b = new Bitmap(OutFile);
		Assert.Equal(new Size(width,height),b.Size);
		// Both colours are sampled on the middle row.
		Assert.Equal(Color.Red.ToArgb(),b.GetPixel(red_x,height/2).ToArgb());
		Assert.Equal(Color.Blue.ToArgb(),b.GetPixel(blue_x,height/2).ToArgb());
		b.Dispose();
	}

	//==========================================================================
	// The progress window and the settings

	[Fact]
	public void SourceIsRememberedInTheSettingsFile()
	{
		// Removes the settings file beside the library, so the first run starts from the default
		// source.
		File.Delete(new AssemblyInfo().RPath+"LibFormAcquire.Init");
		Form owner = new Form();
		owner.Show();
		bool disabled = false;
		// Cancel on the source dialog makes Acquire return true. The owner is disabled while the
		// dialog is open and enabled again afterwards.
		Assert.True(Acquire(new FormAcquire(OutFile,Size.Empty),owner,
			On<FormAcquireSource>(f => { disabled = !owner.Enabled; f.Source = 1; ((Button)f.Controls["PushCancel"]).PerformClick(); })));
		Assert.True(disabled);
		Assert.True(owner.Enabled);

		int s = -1;
		// A fresh FormAcquire shows the source chosen in the first run, read back from the
		// settings file.
		Acquire(new FormAcquire(OutFile,Size.Empty),owner,
			On<FormAcquireSource>(f => { s = f.Source; ((Button)f.Controls["PushCancel"]).PerformClick(); }));
		Assert.Equal(1,s);
		owner.Dispose();
	}

	[Fact]
	public void MissingResourceFileThrows()
	{
		FormAcquire a = new FormAcquire(OutFile,Size.Empty);
		// A path that no test creates.
		a.RName = Path.GetTempPath()+"LibFormAcquire.NETRes";
		// Mono hands an exception in Load to Application.ThreadException, where .NET throws it
		// from Show: this handler throws it on.
		System.Threading.ThreadExceptionEventHandler h = (s,e) => { throw e.Exception; };
		Application.ThreadException += h;
		Exception x = Record.Exception(() => a.Acquire(null));
		Application.ThreadException -= h;
		// IsType requires exactly Exception, not a subclass; the message must name the missing
		// file.
		Assert.IsType<Exception>(x);
		Assert.Contains(a.RName,x.Message);
	}

	//==========================================================================
	// Disk file

	[Fact]
	public void DiskFileIsCroppedAndSaved()
	{
		// 640x480 takes the centred 133x100 crop (x 83 to 216) of the 300x100 image, scaled.
		Assert.False(Acquire(new FormAcquire(OutFile,new Size(640,480)),null,
			Source(0),FileDialog(ImageFile),Push<FormCrop>("PushOK")));
		// x 60 of 640 maps to about 83+60*133/640 = 95, still red; x 120 maps to about 108, blue.
		AssertRedBlue(60,120,640,480);

		// Without a size the crop keeps its own size: the whole image, as it opened.
		Assert.False(Acquire(new FormAcquire(OutFile,Size.Empty),null,
			Source(0),FileDialog(ImageFile),Push<FormCrop>("PushCancel"),FileDialog(ImageFile),Push<FormCrop>("PushOK")));
		// A 300x100 image with red up to x 100, so x 90 is red and x 110 blue.
		AssertRedBlue(90,110,300,100);
	}

	[Fact]
	public void FileThatIsNoImageShowsErrLoad()
	{
		// Disk source, a text file, the load error, then the file dialog cancelled back to the
		// source dialog, whose Cancel returns true.
		Assert.True(Acquire(new FormAcquire(OutFile,Size.Empty),null,
			Source(0),FileDialog(TextFile),Message(),FileDialog(null),Push<FormAcquireSource>("PushCancel")));
		Assert.Equal(new[] { "The file could not be loaded as an image." },Messages);
	}

	//==========================================================================
	// Scanner

	[Fact]
	public void ScannerImageIsCroppedAndSaved()
	{
		Environment.SetEnvironmentVariable("TWAIN_IMAGE",ImageFile);
		Assert.False(Acquire(new FormAcquire(OutFile,Size.Empty),null,
			Source(1),Push<FormCrop>("PushOK")));
		AssertRedBlue(90,110,300,100);
	}

	[Fact]
	public void ScannerFailureShowsErrScan()
	{
		// OutFile was deleted by the constructor, so reading the scan throws, and FormAcquire
		// shows the scanner error with the failure's details.
		Environment.SetEnvironmentVariable("TWAIN_IMAGE",OutFile);
		Assert.True(Acquire(new FormAcquire(OutFile,Size.Empty),null,
			Source(1),Message(),Push<FormAcquireSource>("PushCancel")));
		Assert.StartsWith("The scanner failed to deliver an image. (",Messages[0]);
	}

	//==========================================================================
	// Video camera

	[Fact]
	public void VideoFrameIsCroppedAndSaved()
	{
		Environment.SetEnvironmentVariable("VIDEO_IMAGE",ImageFile);
		Assert.False(Acquire(new FormAcquire(OutFile,Size.Empty),null,
			Source(2),Push<FormCapture>("PushOK"),Push<FormCrop>("PushCancel"),Push<FormCapture>("PushOK"),Push<FormCrop>("PushOK")));
		AssertRedBlue(90,110,300,100);
	}

	[Fact]
	public void NoVideoDeviceShowsErrNoDevice()
	{
		// The constructor cleared VIDEO_IMAGE, so the capture control lists no device.
		Assert.True(Acquire(new FormAcquire(OutFile,Size.Empty),null,
			Source(2),Message(),Push<FormAcquireSource>("PushCancel")));
		Assert.Equal(new[] { "No video capture device was found." },Messages);
	}

	//==========================================================================
	// Language documents

	[Fact]
	public void EditedTextsAreImported()
	{
		XmlDocument d = new XmlDocument();
		XmlElement e = (XmlElement)d.AppendChild(d.CreateElement("Lang"));
		// Only exports the dialogs' texts into e.
		new FormAcquire(e);
		((XmlElement)e.SelectSingleNode("//FormAcquireSource/RadioFile")).SetAttribute("Text","Datei");
		((XmlElement)e.SelectSingleNode("//TableMess/ErrLoad")).SetAttribute("Text","Kein Bild");
		((XmlElement)e.SelectSingleNode("//FormAcquireSource/PushOK")).RemoveAttribute("Text");

		FormAcquire a = new FormAcquire(OutFile,Size.Empty);
		// Imports the edited texts. PushOK's removed Text attribute leaves its designer text "OK"
		// in place.
		LangManager.PullControl(e,a);
		string texts = null;
		Assert.True(Acquire(a,null,
			On<FormAcquireSource>(f => texts = f.Controls["RadioFile"].Text+"|"+f.Controls["PushOK"].Text),
			Source(0),FileDialog(TextFile),Message(),FileDialog(null),Push<FormAcquireSource>("PushCancel")));
		Assert.Equal("Datei|OK",texts);
		Assert.Equal(new[] { "Kein Bild" },Messages);
	}
	}
}
