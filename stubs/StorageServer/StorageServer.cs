// Stand-in for the app's cloud storage account: an HTTP server on 127.0.0.1 that serves the files
// under stubs/storage/ as they are, ignores the query string and answers 404 for a missing file.
// Run: dotnet run --project stubs/StorageServer [-- PORT]   (default port 8090)
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace StorageServer
{
    /// <summary>
    /// Serves the files under a root folder over HTTP on a loopback port and answers each request
    /// on its own task. A port of 0 takes a free port, found by briefly opening a TCP listener. Any
    /// path that resolves outside the root, or to no file, gets 404.
    /// </summary>
    public class StorageHost : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly string _root;

        /// <summary>The address to put in DataConstants.StorageBaseUrl, e.g. http://127.0.0.1:8090.</summary>
        public string BaseUrl { get; }

        public StorageHost(string root, int port = 0)
        {
            _root = Path.GetFullPath(root);
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            BaseUrl = "http://127.0.0.1:" + port;
            _listener.Prefixes.Add(BaseUrl + "/");
            _listener.Start();
            Task.Run(Serve);
        }

        /// <summary>stubs/storage, found from this program's folder or the current one upwards.</summary>
        public static string FindStorageRoot()
        {
            foreach (var start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
            {
                for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                {
                    var candidate = Path.Combine(dir.FullName, "stubs", "storage");
                    if (Directory.Exists(candidate))
                        return candidate;
                }
            }
            throw new DirectoryNotFoundException("stubs/storage not found");
        }

        private async Task Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await _listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                _ = Task.Run(() => Answer(context));
            }
        }

        private void Answer(HttpListenerContext context)
        {
            using (var response = context.Response)
            {
                var relative = Uri.UnescapeDataString(context.Request.Url.AbsolutePath).TrimStart('/');
                var path = Path.GetFullPath(Path.Combine(_root, relative));
                if (!path.StartsWith(_root + Path.DirectorySeparatorChar) || !File.Exists(path))
                {
                    response.StatusCode = 404;
                    return;
                }
                var body = File.ReadAllBytes(path);
                response.ContentType = path.EndsWith(".json") ? "application/json" : "application/octet-stream";
                response.ContentLength64 = body.Length;
                response.OutputStream.Write(body, 0, body.Length);
            }
        }

        public void Dispose()
        {
            _listener.Close();
        }

        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8090;
            using (var host = new StorageHost(FindStorageRoot(), port))
            {
                Console.WriteLine("Serving " + host._root + " at " + host.BaseUrl + " (Ctrl+C to stop)");
                var stop = new System.Threading.ManualResetEventSlim();
                Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
                AppDomain.CurrentDomain.ProcessExit += (s, e) => stop.Set();
                stop.Wait();
            }
        }
    }
}
