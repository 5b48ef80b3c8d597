using System;
using System.IO;

/// <summary>
/// The console start: dotnet run --project host [-- WebLoader] [--script FILE]. Commands come one a line from
/// standard input or the script; the game quits on quit or at their end.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		string firstScene = "Loader";
		TextReader input = Console.In;
		bool echo = false;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--script" && i + 1 < args.Length)
			{
				input = new StreamReader(args[++i]);
				echo = true;
			}
			else if (args[i] == "Loader" || args[i] == "WebLoader")
			{
				firstScene = args[i];
			}
			else
			{
				Console.Error.WriteLine("usage: Host [Loader|WebLoader] [--script FILE]");
				return 2;
			}
		}

		Host host = new Host(Console.Out);
		host.Start(firstScene);
		string line;
		while ((line = input.ReadLine()) != null)
		{
			if (echo)
			{
				Console.WriteLine("> " + line);
			}
			if (!host.Run(line))
			{
				return 0;
			}
		}
		host.Run("quit");
		return 0;
	}
}
