// Stand-in for the maker's web services. Starts TelvoFenServer on the prefix given as the
// argument, for example http://*:80/, and runs until Enter is pressed.
using System;

namespace TelvoFenServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            TelvoFenServer server = new TelvoFenServer(args.Length > 0 ? args[0] : "http://*:80/");
            server.Start();

            Console.WriteLine("Listening. Press Enter to stop.");
            Console.ReadLine();

            server.Stop();
        }
    }
}
