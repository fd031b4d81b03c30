// runs the web game server stand-in: dotnet run --project stubs/GameServer -- PORT [CATALOGUE.json [PACKS]]
using System;
using System.IO;
using System.Threading;
using LitJson;

namespace StandIn
{
    static class Program
    {
        static void Main(string[] args)
        {
            GameServer server = GameServer.Start(args.Length > 0 ? int.Parse(args[0]) : 0);
            if (args.Length > 1) server.Catalogue = JsonMapper.ToObject<GameCatalogue>(File.ReadAllText(args[1]));
            if (args.Length > 2) server.Packs = args[2];
            Console.WriteLine("game server on " + server.BaseURL);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
