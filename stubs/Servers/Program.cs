// Stand-in-only entry (no vendor counterpart): starts a replacement server by hand.
using System;
using System.Linq;
using System.Threading;

namespace Servers
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port;
            LoopbackServer server;
            if (args.Length >= 3 && args[0] == "docs" && int.TryParse(args[1], out port))
                server = new DocsServer(args[2]);
            else if (args.Length >= 4 && args[0] == "trello" && int.TryParse(args[1], out port))
                server = new TrelloServer().AddBoard(args[2], args.Skip(3).ToArray());
            else
            {
                Console.WriteLine("usage: Servers docs PORT FILE | Servers trello PORT BOARD LIST...");
                return 1;
            }
            server.Start(port);
            Console.WriteLine("[{0}] listening on {1}", server.GetType().Name, server.Address);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
