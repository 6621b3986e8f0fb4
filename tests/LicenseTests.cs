/*
 * Runs LicenseManager against a Python licence server that logs each request it gets to a file.
 * The server prints its port as its first output line, and the setting is pointed at that port.
 * One test shows that a stored key is sent once to /validate and the product stays unregistered;
 * the other shows that with no key nothing is sent.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace HTML11.Tests
{
    [Collection("LocalData")]
    public class LicenseTests
    {
        // Starts the licence server stand-in, which refuses every key, and points the setting at it
        static Process StartLicenseServer(string log)
        {
            Process server = TestData.Start("python3", TestData.Stub("license-server.py") + " " + log);
            // ReadLine waits for the port line, so the setting is only made once the server is up.
            Environment.SetEnvironmentVariable("HTML11_LICENSE_SERVER", "http://localhost:" + server.StandardOutput.ReadLine() + "/");
            return server;
        }

        [Fact]
        public void StoredKeyThatTheServerRefusesLeavesTheProductUnregistered()
        {
            string log = Path.Combine(TestData.NewLocalData(), "requests.log");
            Process server = StartLicenseServer(log);
            try
            {
                // The key is saved under the fresh local data folder from NewLocalData, so this
                // test sees no key left by another.
                Storage.SaveLicenseKey("ABCD-1234");
                LicenseManager licenseManager = new LicenseManager();
                licenseManager.CheckRegistration();
                Assert.False(licenseManager.IsRegistered());
                Assert.False(licenseManager.CanRun());
                Assert.Equal("POST /validate\n", File.ReadAllText(log));
            }
            finally
            {
                // Kill is in finally so that a failed assert does not leave the server running.
                server.Kill();
            }
        }

        [Fact]
        public void WithoutAStoredKeyTheServerIsNotAsked()
        {
            string log = Path.Combine(TestData.NewLocalData(), "requests.log");
            Process server = StartLicenseServer(log);
            try
            {
                LicenseManager licenseManager = new LicenseManager();
                licenseManager.CheckRegistration();
                Assert.False(licenseManager.IsRegistered());
                Assert.False(licenseManager.CanRun());
                // The log file is only created by a request, so its absence shows the server was
                // never contacted.
                Assert.False(File.Exists(log));
            }
            finally
            {
                server.Kill();
            }
        }
    }
}
