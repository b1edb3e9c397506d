using System;
using System.IO;
using Xunit;

// Engine state is static: no test runs beside another
[assembly: CollectionBehavior (DisableTestParallelization = true)]

static class Logs
{
	// What the game logs while the action runs
	public static string Of (Action action)
	{
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter ();
		Console.SetOut (log);
		// Console.Out is put back even if the action throws, so later output isn't lost.
		try {
			action ();
		} finally {
			Console.SetOut (console);
		}
		return log.ToString ();
	}
}
