// Stands in for TorriRo's Windows Phone plugin: its debug log exists only on Windows devices, so here it does nothing.
namespace TorriRo.WindowsPlugin
{
	public class Utility
	{
		public static void DebugLog(string tag, string message)
		{
		}
	}
}
