using System;
using System.Windows.Forms;
using System.Xml;

namespace Library
{
	public class CtrlLangDocument : Control
	{
		public XmlDocument Document = new XmlDocument();

	//==========================================================================
	// Constructor

	public CtrlLangDocument()
	{
		this.Document.AppendChild(this.Document.CreateElement("Document"));
	}

	//==========================================================================
	// Public functions

	public void Add(Type[] types)
	{
		// Each type's (XmlElement) constructor writes its texts on the root.
		foreach (Type t in types)
		{
			((IDisposable)Activator.CreateInstance(t,this.Document.DocumentElement)).Dispose();
		}
	}
	}
}
