// Stand-in for the game's version server (a server of the game, not rebuilt): a small HTTP server on this machine, on the
// port it is given, that answers every GET with the latest game version it holds, on the first line. Tests start and
// stop it themselves.
using System.Net;
using System.Text;

namespace StandIn
{
    public class VersionServer : LocalHttpServer
    {
        /// <summary>Listens on 127.0.0.1 at the port, answering with the given version, such as "1.2.0".</summary>
        public VersionServer(int port, string latestVersion) : base(port)
        {
            LatestVersion = latestVersion;
        }

        /// <summary>The version a new release publishes.</summary>
        public string LatestVersion { get; set; }

        protected override void Answer(HttpListenerContext context)
        {
            byte[] reply = Encoding.UTF8.GetBytes(LatestVersion + "\n");
            context.Response.ContentType = "text/plain";
            context.Response.OutputStream.Write(reply, 0, reply.Length);
        }
    }
}
