// Starts the host: `dotnet run --project example [-- vibration] [--data DIR]`, then reads input lines.
using System;

public static class Program
{
	public static int Main(string[] args)
	{
		string data = "./data", scene = "mainmenu";
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
			else if (args[i] == "vibration") scene = "vibration";
		}
		Host host = new Host(data, Console.Out);
		host.Start(scene);
		string line;
		while ((line = Console.ReadLine()) != null && host.Run(line)) { }
		if (line == null) host.Run("quit");
		return 0;
	}
}
