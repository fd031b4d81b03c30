// stand-in for starting the Any servers: runs the brouter and the dedicated server on 127.0.0.1 until Ctrl+C
using System;
using System.Threading;

static class Program
{
    // arguments: brouter TCP and UDP ports, dedicated TCP and UDP ports (AnyClient's defaults: 1234 1235; then 1236 1237)
    static int Main(string[] args)
    {
        int[] ports = { 1234, 1235, 1236, 1237 };
        for (int i = 0; i < args.Length && i < ports.Length; i++) ports[i] = int.Parse(args[i]);
        using AnyServer server = new AnyServer(ports[0], ports[1], ports[2], ports[3]) { Log = Console.WriteLine };
        server.Start();
        Console.WriteLine("AnyServer: brouter 127.0.0.1:" + ports[0] + " (UDP " + ports[1] + "), dedicated 127.0.0.1:" + ports[2] + " (UDP " + ports[3] + "); Ctrl+C stops");
        ManualResetEventSlim quit = new ManualResetEventSlim();
        Console.CancelKeyPress += (sender, e) => { e.Cancel = true; quit.Set(); };
        quit.Wait();
        return 0;
    }
}
