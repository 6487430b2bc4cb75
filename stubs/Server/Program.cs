// Runs the site stand-in on its own: dotnet run --project stubs/Server -- --urls http://127.0.0.1:5080
using System;
using SeldaNor.Server;

var url = "http://127.0.0.1:5080";
for (int i = 0; i + 1 < args.Length; i++)
    if (args[i] == "--urls")
        url = args[i + 1];

using var server = SiteServer.Start(url);
Console.WriteLine("site stand-in on " + server.Url + " (Ctrl+C stops it)");
server.WaitForShutdown();
