using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Security;
using System.Threading.Tasks;
using Core;

namespace HTML11.WebServer
{
    //
    // ForwardingServer
    //
    // Sends every request on to a page's server and returns its answer, so that the Android emulator
    // reaches a server that answers only to its own host name
    //
    class ForwardingServer : LocalServer
    {
        //
        // Construct
        //
        public ForwardingServer(int port) : base(port)
        {
            // The target may be https on localhost with the development certificate
            HttpClientHandler handler = new HttpClientHandler()
            {
                AllowAutoRedirect = false,
                UseCookies = false,
                ServerCertificateCustomValidationCallback = (message, certificate, chain, errors) =>
                    errors == SslPolicyErrors.None || message.RequestUri.IsLoopback
            };
            client = new HttpClient(handler);
        }

        //
        // Set the scheme, host and port that requests go on to
        //
        public void SetForwarding(ForwardParameters forwardParameters)
        {
            this.forwardParameters = forwardParameters;
        }

        //
        // Send the request on, with the target's host, and return the target's answer
        //
        protected override async Task RespondAsync(Request request, Stream stream)
        {
            HttpRequestMessage message = new HttpRequestMessage(new HttpMethod(request.method), RequestUtils.Forward("http://localhost" + request.target, forwardParameters));
            if (request.body.Length > 0)
            {
                message.Content = new ByteArrayContent(request.body);
            }
            foreach (var header in request.headers.Where(h => !IsConnectionHeader(h.Key)))
            {
                if (!message.Headers.TryAddWithoutValidation(header.Key, header.Value))
                {
                    message.Content?.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
            }

            using (HttpResponseMessage response = await client.SendAsync(message))
            {
                byte[] body = await response.Content.ReadAsByteArrayAsync();
                var headers = new List<KeyValuePair<string, string>>();
                foreach (var header in response.Headers.Concat(response.Content.Headers).Where(h => !IsConnectionHeader(h.Key)))
                {
                    headers.AddRange(header.Value.Select(value => new KeyValuePair<string, string>(header.Key, value)));
                }
                await WriteResponseAsync(stream, (int)response.StatusCode, response.ReasonPhrase, headers, body);
            }
        }

        //
        // Return whether the header belongs to one connection, or is written by HttpClient or LocalServer
        //
        private static bool IsConnectionHeader(string name)
        {
            return new[] { "Host", "Connection", "Keep-Alive", "Transfer-Encoding", "Content-Length" }.Contains(name, StringComparer.OrdinalIgnoreCase);
        }

        // Locals
        HttpClient client;
        ForwardParameters forwardParameters;
    }
}
