using System;
using System.IO;

namespace Library
{
	public class AssemblyInfo
	{
		public string RPath;

	//==========================================================================
	// Constructor

	public AssemblyInfo()
	{
		// The folder of this library's assembly, ending with the directory separator. CodeBase is
		// where it was loaded from, also when a host runs a shadow copy of it.
		string file = new Uri(typeof(AssemblyInfo).Assembly.CodeBase).LocalPath;
		this.RPath = Path.GetDirectoryName(file)+Path.DirectorySeparatorChar;
	}
	}
}
