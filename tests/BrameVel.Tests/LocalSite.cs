/*
 * Serves HTTP on a loopback port. FreePort asks the system for an unused port, and the listener
 * takes that prefix. A background thread then hands each request in turn to the given handler
 * until Dispose closes the listener.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace BrameVel.Tests
{
    /// <summary>
    /// A small web site on a free port of 127.0.0.1 for the tests: the handler given answers each
    /// request.
    /// </summary>
    public sealed class LocalSite : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();

        public LocalSite(Action<HttpListenerContext> answer)
        {
            Root = "http://127.0.0.1:" + FreePort();
            listener.Prefixes.Add(Root + "/");
            listener.Start();
            // Requests are answered one at a time on this single thread; IsBackground keeps it
            // from holding the test process open.
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try
                    {
                        context = listener.GetContext();
                    }
                    catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException)
                    {
                        // Closing the listener makes GetContext throw one of these, which ends the
                        // thread.
                        return;
                    }
                    // The handler must write and close the response itself.
                    answer(context);
                }
            }) { IsBackground = true }.Start();
        }

        /// <summary>
        /// The site's address, without the closing slash.
        /// </summary>
        public string Root { get; private set; }

        public static int FreePort()
        {
            // Port 0 lets the system choose; the port is read and then released so the
            // HttpListener can bind it.
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            return port;
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
