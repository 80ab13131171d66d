// Stand-in for SimHub's styled button (SimHub.Plugins.Styles.SHButtonPrimary): a plain WPF Button.
using System.Windows.Controls;

namespace SimHub.Plugins.Styles
{
	public class SHButtonPrimary : Button
	{
	}
}
