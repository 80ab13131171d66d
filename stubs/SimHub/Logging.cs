// Stand-in for SimHub's log (SimHub.Logging.Current): writes Info and Error lines to the console.
using System;

namespace SimHub.Logging
{
	public static class Current
	{
		public static void Info(string message)
		{
			Console.WriteLine("INFO  " + message);
		}

		public static void Error(string message)
		{
			Console.WriteLine("ERROR " + message);
		}
	}
}
