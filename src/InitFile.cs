using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Library
{
	public class InitFile
	{
		public InitFile Parent;
		private Dictionary<string,string> Tokens = new Dictionary<string,string>();

	//==========================================================================
	// Public functions

	public void FileLoad(string name)
	{
		// Without a Parent, name is a file of key=value lines; with one, it is the section of the
		// Parent's tokens whose keys start with name.
		this.Tokens.Clear();
		if (this.Parent != null)
		{
			foreach (KeyValuePair<string,string> t in this.Parent.Tokens)
			{
				if (t.Key.StartsWith(name+"."))
				{
					this.Tokens[t.Key.Substring(name.Length+1)] = t.Value;
				}
			}
		}
		else if (File.Exists(name))
		{
			foreach (string line in File.ReadAllLines(name))
			{
				int i = line.IndexOf('=');
				if (i > 0)
				{
					this.Tokens[line.Substring(0,i)] = line.Substring(i+1);
				}
			}
		}
	}

	public void FileSave(string name)
	{
		if (this.Parent != null)
		{
			foreach (KeyValuePair<string,string> t in this.Tokens)
			{
				this.Parent.Tokens[name+"."+t.Key] = t.Value;
			}
		}
		else
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string,string> t in this.Tokens)
			{
				lines.Add(t.Key+"="+t.Value);
			}
			File.WriteAllLines(name,lines.ToArray());
		}
	}

	public int GetInt32(string key)
	{
		// A missing or bad token gives 0.
		string s;
		int v = 0;
		if (this.Tokens.TryGetValue(key,out s))
		{
			int.TryParse(s,out v);
		}
		return v;
	}

	public void TokenSet(string key, object value)
	{
		this.Tokens[key] = value.ToString();
	}

	public void FormLoad(Form f)
	{
		// A form with no stored position stays where it is.
		if (this.Tokens.ContainsKey("FormX") && this.Tokens.ContainsKey("FormY"))
		{
			f.Location = new Point(GetInt32("FormX"),GetInt32("FormY"));
		}
	}

	public void FormSave(Form f)
	{
		TokenSet("FormX",f.Location.X);
		TokenSet("FormY",f.Location.Y);
	}
	}
}
