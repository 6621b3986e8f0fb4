using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using System.Web;

namespace HTML11.WebServer
{
    //
    // StaticHTMLServer
    //
    // Serves files by the addresses FileRequestResolver.ToUrl gives them, so that a static page opened
    // on the Android emulator loads with its stylesheets, scripts and images
    //
    class StaticHTMLServer : LocalServer
    {
        //
        // Construct
        //
        public StaticHTMLServer(int port) : base(port)
        {
        }

        //
        // Send the file the request's path names
        //
        protected override async Task RespondAsync(Request request, Stream stream)
        {
            string file = Core.FileRequestResolver.ToFile(request.target);
            if (!File.Exists(file))
            {
                await WriteResponseAsync(stream, 404, "Not Found", new List<KeyValuePair<string, string>>(), Encoding.UTF8.GetBytes("Not Found"));
                return;
            }
            var headers = new List<KeyValuePair<string, string>>()
            {
                new KeyValuePair<string, string>("Content-Type", MimeMapping.GetMimeMapping(file))
            };
            await WriteResponseAsync(stream, 200, "OK", headers, File.ReadAllBytes(file));
        }
    }
}
