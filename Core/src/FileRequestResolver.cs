/*
 * Converts between local file paths and a request-path form. ToUrl drops the file scheme and marks
 * network-share paths with "/:", and ToFile reverses both steps.
 */
using System;

namespace Core
{
    public class FileRequestResolver
    {
        private static readonly string prefix = "file://";
        private static readonly string networkSharePrefix = "/:";

        public static string ToFile(string url)
        {
            if (url.StartsWith(networkSharePrefix))
            {
                url = url.Substring(networkSharePrefix.Length);
            }

            return new Uri(prefix + url).LocalPath;
        }

        public static string ToUrl(string file)
        {
            string convertedUrl = new Uri(file).AbsoluteUri.Substring(prefix.Length);

            if (!convertedUrl.StartsWith("/"))
            {
                convertedUrl = networkSharePrefix + convertedUrl;
            }

            return convertedUrl;
        }
    }
}
