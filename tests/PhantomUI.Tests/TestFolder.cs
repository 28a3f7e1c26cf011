using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using TemplateServer;
using Xunit;

// The tests change the current directory, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PhantomUI.Tests
{
    /// <summary>
    /// Runs each test in a new temporary folder, the current directory, where the program's
    /// Windows paths are plain file names. Serve() starts the stand-in server on a folder there.
    /// </summary>
    public abstract class TestFolder : IDisposable
    {
        private readonly string previous = Directory.GetCurrentDirectory();
        private Server server;

        protected TestFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            Directory.SetCurrentDirectory(folder);
        }

        /// <summary>
        /// Starts the stand-in server, points TEMPLATES_SERVER_URL at it and returns the folder
        /// it serves.
        /// </summary>
        protected string Serve()
        {
            string served = Path.GetFullPath("served");
            Directory.CreateDirectory(Path.Combine(served, "zips"));
            string url = "http://localhost:" + FreePort() + "/phantomapi/";
            server = new Server(url, served);
            server.Start();
            Environment.SetEnvironmentVariable("TEMPLATES_SERVER_URL", url);
            return served;
        }

        protected static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Dispose()
        {
            server?.Stop();
            Environment.SetEnvironmentVariable("TEMPLATES_SERVER_URL", null);
            string folder = Directory.GetCurrentDirectory();
            Directory.SetCurrentDirectory(previous);
            Directory.Delete(folder, true);
        }
    }
}
