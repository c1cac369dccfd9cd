// Stand-in for the game's version server (a server of the game, not rebuilt): a small HTTP server on this machine, on the
// port it is given, that answers every GET with the latest game version it holds, on the first line. Tests start and
// stop it themselves.
using System;
using System.Net;
using System.Text;
using System.Threading;

namespace StandIn
{
    public class VersionServer : IDisposable
    {
        readonly HttpListener listener = new HttpListener();

        /// <summary>Listens on 127.0.0.1 at the port, answering with the given version, such as "1.2.0".</summary>
        public VersionServer(int port, string latestVersion)
        {
            LatestVersion = latestVersion;
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
        }

        /// <summary>The version a new release publishes.</summary>
        public string LatestVersion { get; set; }

        public void Dispose() { listener.Close(); }

        void Listen()
        {
            while (true)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                byte[] reply = Encoding.UTF8.GetBytes(LatestVersion + "\n");
                context.Response.ContentType = "text/plain";
                context.Response.OutputStream.Write(reply, 0, reply.Length);
                context.Response.Close();
            }
        }
    }
}
