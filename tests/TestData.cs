using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace HTML11.Tests
{
    // Helpers shared by the tests
    static class TestData
    {
        public static string NewDirectory()
        {
            string directory = Path.Combine(Path.GetTempPath(), "html11-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(directory);
            return directory;
        }

        // A fresh local application data folder (Mono reads it from XDG_DATA_HOME); tests that use it
        // share the collection "LocalData", so that they do not run at once
        public static string NewLocalData()
        {
            string directory = NewDirectory();
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", directory);
            return directory;
        }

        public static string Stub(string name)
        {
            string directory = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(directory, "stubs")))
            {
                directory = Path.GetDirectoryName(directory.TrimEnd('/'));
            }
            return Path.Combine(directory, "stubs", name);
        }

        public static Process Start(string file, string arguments)
        {
            return Process.Start(new ProcessStartInfo(file, arguments) { UseShellExecute = false, RedirectStandardOutput = true });
        }

        public static bool WaitFor(Func<bool> condition, int seconds = 20)
        {
            for (var watch = Stopwatch.StartNew(); watch.Elapsed.TotalSeconds < seconds; Thread.Sleep(100))
            {
                try
                {
                    if (condition())
                    {
                        return true;
                    }
                }
                catch (Exception) { }
            }
            return false;
        }

        // Sends a raw HTTP request to the port on this machine and returns the whole response
        public static string Send(int port, string request)
        {
            using (TcpClient client = new TcpClient("localhost", port))
            using (NetworkStream stream = client.GetStream())
            {
                byte[] bytes = Encoding.UTF8.GetBytes(request);
                stream.Write(bytes, 0, bytes.Length);
                return new StreamReader(stream).ReadToEnd();
            }
        }
    }
}
