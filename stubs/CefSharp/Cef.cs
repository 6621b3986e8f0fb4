// Stand-in for the CefSharp.Wpf package (Chromium Embedded Framework), which the package registry here
// does not serve. It holds only the members HTML11 calls, under the real package's names and signatures,
// so that the same code compiles against the real package on Windows. It starts no browser engine.
namespace CefSharp
{
    //
    // CefSettingsBase
    //
    // Settings handed to Cef.Initialize
    //
    public abstract class CefSettingsBase
    {
        public int RemoteDebuggingPort { get; set; }
    }

    //
    // Cef
    //
    // Global initialization of the browser engine
    //
    public static class Cef
    {
        public static bool Initialize(CefSettingsBase settings)
        {
            return true;
        }
    }
}

namespace CefSharp.Wpf
{
    //
    // CefSettings
    //
    // WPF settings for Cef.Initialize
    //
    public class CefSettings : CefSharp.CefSettingsBase
    {
    }
}
