// The stand-in servers' common part: an HTTP server on 127.0.0.1 at the port it is given, answering each request on a
// background thread until it is disposed.
using System;
using System.Net;
using System.Threading;

namespace StandIn
{
    public abstract class LocalHttpServer : IDisposable
    {
        readonly HttpListener listener = new HttpListener();

        protected LocalHttpServer(int port)
        {
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
        }

        public void Dispose() { listener.Close(); }

        /// <summary>Writes the response to the request; the server closes it afterwards.</summary>
        protected abstract void Answer(HttpListenerContext context);

        void Listen()
        {
            while (true)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                Answer(context);
                context.Response.Close();
            }
        }
    }
}
