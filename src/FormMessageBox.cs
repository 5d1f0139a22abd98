/*
 * A dialog with a text label, an icon box and seven hidden buttons, each set to return its own
 * DialogResult. MyMessageBox fills the texts and icon, then places and shows only the buttons it
 * needs.
 */
using System.Windows.Forms;
using System.Xml;

namespace Library
{
	public class FormMessageBox : System.Windows.Forms.Form
	{
		/// <summary>
		/// Internal so that MyMessageBox can set these directly.
		/// </summary>
		internal Label       LabelText;
		internal PictureBox  PictureIcon;
		internal Button      PushOK;
		internal Button      PushCancel;
		internal Button      PushAbort;
		internal Button      PushRetry;
		internal Button      PushIgnore;
		internal Button      PushYes;
		internal Button      PushNo;

	//==========================================================================
	// Constructor

	public FormMessageBox(XmlElement e)
	{
		this.InitializeComponent();
		// Builds the controls only to export their texts into e.
		LangManager.PushControl(e,this);
	}

	public FormMessageBox()
	{
		this.InitializeComponent();
	}

	//==========================================================================
	// Windows Form Designer generated code

	private void InitializeComponent()
	{
		this.LabelText = new System.Windows.Forms.Label();
		this.PictureIcon = new System.Windows.Forms.PictureBox();
		this.PushOK = new System.Windows.Forms.Button();
		this.PushCancel = new System.Windows.Forms.Button();
		this.PushAbort = new System.Windows.Forms.Button();
		this.PushRetry = new System.Windows.Forms.Button();
		this.PushIgnore = new System.Windows.Forms.Button();
		this.PushYes = new System.Windows.Forms.Button();
		this.PushNo = new System.Windows.Forms.Button();
		this.SuspendLayout();
		// 
		// LabelText
		// 
		this.LabelText.Location = new System.Drawing.Point(56, 12);
		this.LabelText.Name = "LabelText";
		this.LabelText.Size = new System.Drawing.Size(292, 64);
		// 
		// PictureIcon
		// 
		this.PictureIcon.Location = new System.Drawing.Point(12, 12);
		this.PictureIcon.Name = "PictureIcon";
		this.PictureIcon.Size = new System.Drawing.Size(32, 32);
		// 
		// PushOK
		// 
		this.PushOK.DialogResult = System.Windows.Forms.DialogResult.OK;
		this.PushOK.Name = "PushOK";
		this.PushOK.Size = new System.Drawing.Size(75, 23);
		this.PushOK.Text = "OK";
		this.PushOK.Visible = false;
		// 
		// PushCancel
		// 
		this.PushCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		this.PushCancel.Name = "PushCancel";
		this.PushCancel.Size = new System.Drawing.Size(75, 23);
		this.PushCancel.Text = "Cancel";
		this.PushCancel.Visible = false;
		// 
		// PushAbort
		// 
		this.PushAbort.DialogResult = System.Windows.Forms.DialogResult.Abort;
		this.PushAbort.Name = "PushAbort";
		this.PushAbort.Size = new System.Drawing.Size(75, 23);
		this.PushAbort.Text = "Abort";
		this.PushAbort.Visible = false;
		// 
		// PushRetry
		// 
		this.PushRetry.DialogResult = System.Windows.Forms.DialogResult.Retry;
		this.PushRetry.Name = "PushRetry";
		this.PushRetry.Size = new System.Drawing.Size(75, 23);
		this.PushRetry.Text = "Retry";
		this.PushRetry.Visible = false;
		// 
		// PushIgnore
		// 
		this.PushIgnore.DialogResult = System.Windows.Forms.DialogResult.Ignore;
		this.PushIgnore.Name = "PushIgnore";
		this.PushIgnore.Size = new System.Drawing.Size(75, 23);
		this.PushIgnore.Text = "Ignore";
		this.PushIgnore.Visible = false;
		// 
		// PushYes
		// 
		this.PushYes.DialogResult = System.Windows.Forms.DialogResult.Yes;
		this.PushYes.Name = "PushYes";
		this.PushYes.Size = new System.Drawing.Size(75, 23);
		this.PushYes.Text = "Yes";
		this.PushYes.Visible = false;
		// 
		// PushNo
		// 
		this.PushNo.DialogResult = System.Windows.Forms.DialogResult.No;
		this.PushNo.Name = "PushNo";
		this.PushNo.Size = new System.Drawing.Size(75, 23);
		this.PushNo.Text = "No";
		this.PushNo.Visible = false;
		// 
		// FormMessageBox
		// 
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
		this.ClientSize = new System.Drawing.Size(360, 116);
		this.ControlBox = false;
		this.Controls.Add(this.LabelText);
		this.Controls.Add(this.PictureIcon);
		this.Controls.Add(this.PushOK);
		this.Controls.Add(this.PushCancel);
		this.Controls.Add(this.PushAbort);
		this.Controls.Add(this.PushRetry);
		this.Controls.Add(this.PushIgnore);
		this.Controls.Add(this.PushYes);
		this.Controls.Add(this.PushNo);
		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
		this.Name = "FormMessageBox";
		this.ShowIcon = false;
		this.ShowInTaskbar = false;
		this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
		this.ResumeLayout(false);
	}
	}
}
