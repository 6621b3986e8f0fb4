using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace HTML11.WebServer
{
    //
    // LocalServer
    //
    // A small HTTP/1.1 server on the loopback address, one request a connection. It listens on a socket
    // rather than on a registered URL, so it needs no administrator rights and answers any Host header,
    // such as the Android emulator's 10.0.2.2:<port>.
    //
    abstract class LocalServer
    {
        // A received request
        protected class Request
        {
            public string method;
            public string target;       // path and query
            public List<KeyValuePair<string, string>> headers = new List<KeyValuePair<string, string>>();
            public byte[] body;
        }

        //
        // Construct and start listening
        //
        protected LocalServer(int port)
        {
            this.port = port;
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Task.Run(AcceptAsync);
        }

        //
        // Return the scheme
        //
        public string GetScheme()
        {
            return "http";
        }

        //
        // Return the port
        //
        public int GetPort()
        {
            return port;
        }

        //
        // Stop listening
        //
        public void Close()
        {
            listener.Stop();
        }

        //
        // Answer the request
        //
        protected abstract Task RespondAsync(Request request, Stream stream);

        //
        // Write a whole response, and let the connection close after it
        //
        protected static async Task WriteResponseAsync(Stream stream, int status, string reason, List<KeyValuePair<string, string>> headers, byte[] body)
        {
            StringBuilder head = new StringBuilder("HTTP/1.1 " + status + " " + reason + "\r\n");
            foreach (var header in headers)
            {
                head.Append(header.Key + ": " + header.Value + "\r\n");
            }
            head.Append("Content-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
            byte[] headBytes = Encoding.UTF8.GetBytes(head.ToString());
            await stream.WriteAsync(headBytes, 0, headBytes.Length);
            await stream.WriteAsync(body, 0, body.Length);
        }

        //
        // Accept connections until closed
        //
        private async Task AcceptAsync()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = await listener.AcceptTcpClientAsync();
                }
                catch (Exception)
                {
                    // Closed
                    return;
                }
                var serving = ServeAsync(client);
            }
        }

        //
        // Serve one request
        //
        private async Task ServeAsync(TcpClient client)
        {
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                try
                {
                    Request request = await ReadRequestAsync(stream);
                    if (request != null)
                    {
                        await RespondAsync(request, stream);
                    }
                }
                catch (Exception e)
                {
                    ExceptionHandler.LogUnhandledException(e);
                }
            }
        }

        //
        // Read the request line, the headers and a body of Content-Length bytes (null when the connection closes first)
        //
        private static async Task<Request> ReadRequestAsync(Stream stream)
        {
            // Read up to the empty line that ends the head
            List<byte> received = new List<byte>();
            byte[] buffer = new byte[8192];
            int headLength;
            while ((headLength = IndexOfHeadEnd(received)) < 0)
            {
                int count = await stream.ReadAsync(buffer, 0, buffer.Length);
                if (count == 0)
                {
                    return null;
                }
                received.AddRange(new ArraySegment<byte>(buffer, 0, count));
            }

            // Parse the head
            string[] lines = Encoding.UTF8.GetString(received.ToArray(), 0, headLength).Split(new[] { "\r\n" }, StringSplitOptions.None);
            string[] requestLine = lines[0].Split(' ');
            Request request = new Request() { method = requestLine[0], target = requestLine[1] };
            int contentLength = 0;
            for (int i = 1; i < lines.Length; i++)
            {
                int colon = lines[i].IndexOf(':');
                string name = lines[i].Substring(0, colon).Trim();
                string value = lines[i].Substring(colon + 1).Trim();
                request.headers.Add(new KeyValuePair<string, string>(name, value));
                if (string.Equals(name, "Content-Length", StringComparison.OrdinalIgnoreCase))
                {
                    contentLength = int.Parse(value);
                }
            }

            // Read the rest of the body
            List<byte> body = received.GetRange(headLength + 4, received.Count - headLength - 4);
            while (body.Count < contentLength)
            {
                int count = await stream.ReadAsync(buffer, 0, buffer.Length);
                if (count == 0)
                {
                    break;
                }
                body.AddRange(new ArraySegment<byte>(buffer, 0, count));
            }
            request.body = body.ToArray();
            return request;
        }

        //
        // Return the index of "\r\n\r\n", or -1
        //
        private static int IndexOfHeadEnd(List<byte> received)
        {
            for (int i = 0; i + 3 < received.Count; i++)
            {
                if (received[i] == '\r' && received[i + 1] == '\n' && received[i + 2] == '\r' && received[i + 3] == '\n')
                {
                    return i;
                }
            }
            return -1;
        }

        // Locals
        int port;
        TcpListener listener;
    }
}
