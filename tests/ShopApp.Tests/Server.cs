using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ShopApp.Tests
{
    // Serves stubs/server on 127.0.0.1:8765 for the tests, unless it is already running.
    public class Server : IDisposable {
        public const string Url = "http://127.0.0.1:8765/";
        Process python;

        public Server() {
            if(Listening()) {
                return;
            }
            string root = AppContext.BaseDirectory;
            while(!Directory.Exists(Path.Combine(root, "stubs", "server"))) {
                root = Path.GetDirectoryName(root.TrimEnd('/'));
            }
            python = Process.Start("bash", "-c \"exec python3 -m http.server 8765 --bind 127.0.0.1 --directory '" + Path.Combine(root, "stubs", "server") + "' 2>/dev/null\"");
            for(int i = 0; i < 100 && !Listening(); i++) {
                Thread.Sleep(100);
            }
        }

        static bool Listening() {
            try {
                new TcpClient("127.0.0.1", 8765).Dispose();
                return true;
            }
            catch(SocketException) {
                return false;
            }
        }

        public void Dispose() {
            python?.Kill();
            // The port takes connections until the server has gone; the next test class must not
            // find it still there and then lose it.
            python?.WaitForExit();
        }
    }
}
