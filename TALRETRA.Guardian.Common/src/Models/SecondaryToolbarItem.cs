/*
 * A toolbar entry with an icon image, an icon description and the command it runs.
 */
using System.Windows.Input;

namespace TALRETRA.Guardian.Common.Models
{
	public class SecondaryToolbarItem
	{
		public string IconImage { get; set; }

		public string IconDescription { get; set; }

		public ICommand ToolbarCmd { get; set; }
	}
}
