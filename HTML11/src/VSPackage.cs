using Microsoft.VisualStudio.Shell;
using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using Task = System.Threading.Tasks.Task;

namespace HTML11
{
    //
    // VSPackage
    //
    // Visual Studio package entry point
    //
    [PackageRegistration(UseManagedResourcesOnly = true, AllowsBackgroundLoading = true)]
    [Guid(GuidList.guidPkgString)]
    [ProvideMenuResource("Menus.ctmenu", 1)]
    [ProvideToolWindow(typeof(ToolWindow))]
    [ProvideToolWindow(typeof(MobileToolWindow))]
    public sealed class VSPackage : AsyncPackage
    {
        //
        // Init
        //
        protected override async Task InitializeAsync(CancellationToken cancellationToken, IProgress<ServiceProgressData> progress)
        {
            // Switch to main thread
            await JoinableTaskFactory.SwitchToMainThreadAsync(cancellationToken);

            // Create controller
            try
            {
                // A failure here leaves controller null, which GetController reports to callers
                // instead of failing package load.
                controller = new Controller(this);
            }
            catch (Exception e)
            {
                // Handle unhandled exception
                ExceptionHandler.UnhandledException(e);
            }
        }

        //
        // Return controller (or null if failed to get initialized)
        //
        public static Controller GetController()
        {
            // The field is static, so every caller shares one controller per process, and it may
            // be null.
            return controller;
        }

        //
        // Handle disposal
        //
        protected override void Dispose(bool disposing)
        {
            // Check for dispose
            if (disposing && (controller != null))
            {
                // Errors while closing are ignored so base disposal always runs.
                try
                {
                    // Close controller
                    controller.Close();
                }
                catch (Exception)
                {
                    // Do nothing
                }
            }

            // Dispose
            base.Dispose(disposing);
        }

        // Locals
        static Controller controller;
    }
}
