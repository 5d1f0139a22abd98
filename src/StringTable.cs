/*
 * A key-to-text map read from Key=Value lines. LangManager writes its keys out and replaces its
 * values.
 */
using System.Collections.Generic;

namespace Library
{
	public class StringTable
	{
		private Dictionary<string,string> Entries = new Dictionary<string,string>();

	//==========================================================================
	// Constructor

	public StringTable(string text)
	{
		// One Key=Value a line.
		foreach (string line in text.Split('\n'))
		{
			int i = line.IndexOf('=');
			// Splits at the first '=', so values may contain '='. Lines without '=', or starting
			// with it, are skipped, and a repeated key keeps its last value.
			if (i > 0)
			{
				// Trimming '\r' lets text with CRLF line ends read the same as with LF.
				this.Entries[line.Substring(0,i)] = line.Substring(i+1).TrimEnd('\r');
			}
		}
	}

	//==========================================================================
	// Public functions

	public string this[string key]
	{
		// A missing key throws KeyNotFoundException.
		get { return this.Entries[key]; }
		set { this.Entries[key] = value; }
	}

	public ICollection<string> Keys
	{
		get { return this.Entries.Keys; }
	}
	}
}
