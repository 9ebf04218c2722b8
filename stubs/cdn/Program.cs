// Part of the CDN's stand-in: the console start. Usage (from the project's root, so that Resources/ is found):
//   dotnet run --project stubs/cdn [-- port]      (default 8080, on 127.0.0.1)
// then start the program with http_proxy=http://127.0.0.1:<port>. Runs until killed or "quit" is typed.
using System;

public static class CdnProgram
{
	public static int Main(string[] args)
	{
		CdnServer cdn = new CdnServer().Start(args.Length > 0 ? int.Parse(args[0]) : CdnServer.DefaultPort);
		Console.WriteLine("CDN stand-in on 127.0.0.1:{0} ({1} files); point the client at it: http_proxy=http://127.0.0.1:{0}", cdn.Port, cdn.Files.Count);
		string line;
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit") { }
		// Without a console (stdin closed, started in the background) it keeps serving until killed.
		if (line == null) System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
		cdn.Stop();
		return 0;
	}
}
