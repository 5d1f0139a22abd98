using System.Windows.Forms;
using System.Xml;

namespace Library
{
	public class LangManager
	{
	//==========================================================================
	// Public functions

	public static void PushControl(XmlElement e, Control c)
	{
		// Appends an element named after the control, with its Text and one such element for each
		// named child control; a string table adds its entries, a language document its root.
		XmlElement x = (XmlElement)e.AppendChild(e.OwnerDocument.CreateElement(c.Name));
		x.SetAttribute("Text",c.Text);
		if (c is CtrlStringTable)
		{
			StringTable st = ((CtrlStringTable)c).Table;
			foreach (string k in st.Keys)
			{
				((XmlElement)x.AppendChild(e.OwnerDocument.CreateElement(k))).SetAttribute("Text",st[k]);
			}
		}
		if (c is CtrlLangDocument)
		{
			x.AppendChild(e.OwnerDocument.ImportNode(((CtrlLangDocument)c).Document.DocumentElement,true));
		}
		foreach (Control k in c.Controls)
		{
			if (k.Name != "")
			{
				PushControl(x,k);
			}
		}
	}

	public static void PullControl(XmlElement e, Control c)
	{
		// The reverse of PushControl; what the element lacks stays as it is.
		XmlElement x = e[c.Name];
		if (x == null)
		{
			return;
		}
		if (x.HasAttribute("Text"))
		{
			c.Text = x.GetAttribute("Text");
		}
		if (c is CtrlStringTable)
		{
			StringTable st = ((CtrlStringTable)c).Table;
			foreach (XmlElement k in x.SelectNodes("*[@Text]"))
			{
				st[k.Name] = k.GetAttribute("Text");
			}
		}
		if (c is CtrlLangDocument)
		{
			XmlElement root = ((CtrlLangDocument)c).Document.DocumentElement;
			if (x[root.Name] != null)
			{
				Merge(root,x[root.Name]);
			}
		}
		foreach (Control k in c.Controls)
		{
			if (k.Name != "")
			{
				PullControl(x,k);
			}
		}
	}

	private static void Merge(XmlElement to, XmlElement from)
	{
		foreach (XmlAttribute a in from.Attributes)
		{
			to.SetAttribute(a.Name,a.Value);
		}
		foreach (XmlElement k in from.SelectNodes("*"))
		{
			if (to[k.Name] == null)
			{
				to.AppendChild(to.OwnerDocument.CreateElement(k.Name));
			}
			Merge(to[k.Name],k);
		}
	}
	}
}
