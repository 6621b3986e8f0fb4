using System.Net;
using System.Threading.Tasks;

namespace HTML11.WebServer
{
    //
    // Monitor
    //
    // Asynchronously monitors the web server while the extension object exists
    //
    class Monitor
    {
        //
        // Return whether the server is running, asynchronously
        //
        public static async Task<bool> IsServerRunningAsync(string url)
        {
            // Check for server answering
            using (WebClient wc = new WebClient())
            {
                // Any non-blank response body counts as running; an empty body counts as not
                // running.
                try
                {
                    string s = await wc.DownloadStringTaskAsync(url);
                    return !string.IsNullOrWhiteSpace(s);
                }
                catch (WebException e)
                {
                    // Log network exceptions
                    VSPackage.GetController().GetDiagnostics().OutputLine(url + " - " + e.Message);
                }
                catch (System.Exception e)
                {
                    // Log other exceptions
                    ExceptionHandler.LogUnhandledException(e);
                }
            }

            // We failed to get a suitable response
            return false;
        }
    }
}
