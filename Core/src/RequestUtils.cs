/*
 * Thin wrappers over Uri and UriBuilder. Except in IsAbsolute, invalid input throws from those
 * constructors.
 */
using System;

namespace Core
{
    public class RequestUtils
    {
        public static bool IsSameFile(string fileUri, string filePath)
        {
            // Converts the file URI to a local path first, then compares the two paths ignoring
            // case.
            return PathUtils.AreFileNamesEqual(LocalPath(fileUri), filePath);
        }

        public static bool IsSameRoot(string fileUri, string filePath)
        {
            return PathUtils.AreRootsEqual(LocalPath(fileUri), filePath);
        }

        public static bool IsFile(string uri)
        {
            return new Uri(uri).IsFile;
        }

        public static bool IsAbsolute(string uri)
        {
            try 
            {
                // Relative strings such as "Shop/Cart" make the constructor throw, and the catch
                // turns that into false.
                return new Uri(uri).IsAbsoluteUri;
            }
            catch(Exception) {}
            return false;
        }

        public static string ReplaceHost(string uri, string newHost)
        {
            return new UriBuilder(uri) { Host = newHost }.ToString();
        }

        public static string Forward(string uri, ForwardParameters parameters)
        {
            // Replaces scheme, host and port while keeping the path and query.
            return new UriBuilder(uri) { Scheme = parameters.scheme, Host = parameters.host, Port = parameters.port }.ToString();
        }

        public static string GetHost(string uri)
        {
            return new Uri(uri).Host;
        }

        public static ForwardParameters CreateForwardParameters(string uri)
        {
            Uri candidate = new Uri(uri);
            return new ForwardParameters(candidate.Scheme, candidate.Host, candidate.Port);
        }

        private static string LocalPath(string fileUri)
        {
            return new Uri(fileUri).LocalPath;
        }
    }
}
