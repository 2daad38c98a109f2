// Game-server stand-in (no game rules): the console program. Arguments: [port or http://127.0.0.1:port] [seed.json].
// Prints what the stand-in logs and runs the console commands read on stdin until "quit" or Ctrl+C.
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Custode.Server;

var url = args.Length > 0 ? args[0] : "http://127.0.0.1:3000";
if (url.All(char.IsDigit)) url = "http://127.0.0.1:" + url;
var server = new GameServer();
server.Logged += Console.WriteLine;
try
{
    server.Start(url, args.Length > 1 ? args[1] : null);
}
catch (Exception e)
{
    Console.Error.WriteLine("error: " + e.Message);
    return 1;
}
var input = Task.Run(async () =>
{
    string? line;
    while ((line = Console.ReadLine()) != null)
    {
        if (line.Trim() == "quit") return;
        server.Command(line);
    }
    await Task.Delay(Timeout.Infinite); // no console: runs until stopped
});
await Task.WhenAny(input, Task.Delay(Timeout.Infinite, server.Stopping));
await server.StopAsync();
return 0;
