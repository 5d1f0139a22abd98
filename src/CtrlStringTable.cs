/*
 * Carries a StringTable whose entries LangManager pushes and pulls along with the form's texts.
 */
using System.Windows.Forms;

namespace Library
{
	public class CtrlStringTable : Control
	{
		public StringTable Table { get; set; }
	}
}
