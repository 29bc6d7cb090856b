/*
 * Tests store bodies in Files under the path without its leading slash and request BaseUrl plus
 * that key. The first use of the class starts the server through BaseUrl's initializer. A
 * background thread accepts each request and queues it to the thread pool, so Answer calls run
 * concurrently against the shared dictionary.
 */
using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;

namespace torberix.Tests
{
    /// <summary>
    /// One HttpListener on 127.0.0.1 for all tests: serves Files by path, with HEAD, byte
    /// ranges (206) and 404 for a missing path.
    /// </summary>
    static class TestServer
    {
        public static readonly ConcurrentDictionary<string, byte[]> Files = new ConcurrentDictionary<string, byte[]>();
        /// <summary>
        /// Files is declared first, so it is initialized before Start begins serving.
        /// </summary>
        public static readonly string BaseUrl = Start();

        static string Start()
        {
            // Port 0 lets the OS choose a free port, which is read and released for the
            // HttpListener.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    var context = listener.GetContext();
                    ThreadPool.QueueUserWorkItem(_ => Answer(context));
                }
            }) { IsBackground = true }.Start();
            return $"http://127.0.0.1:{port}/";
        }

        static void Answer(HttpListenerContext context)
        {
            var response = context.Response;
            // For example, "/a/b.bin" looks up "a/b.bin".
            if (!Files.TryGetValue(context.Request.Url.AbsolutePath.TrimStart('/'), out byte[] body))
            {
                response.StatusCode = 404;
                response.Close();
                return;
            }
            int from = 0, to = body.Length - 1;
            // Only the closed form bytes=N-M matches; "bytes=5-" or suffix ranges get the whole
            // body with 200.
            Match range = Regex.Match(context.Request.Headers["Range"] ?? "", @"bytes=(\d+)-(\d+)");
            if (range.Success)
            {
                from = int.Parse(range.Groups[1].Value);
                // The end is clamped to the last index: for a 10-byte body and "bytes=2-99", to is
                // 9 and 8 bytes are sent.
                to = Math.Min(to, int.Parse(range.Groups[2].Value));
                response.StatusCode = 206;
            }
            // The length is set for HEAD too, so HEAD reports what GET would send.
            response.ContentLength64 = to - from + 1;
            if (context.Request.HttpMethod != "HEAD")
                response.OutputStream.Write(body, from, to - from + 1);
            response.Close();
        }
    }
}
