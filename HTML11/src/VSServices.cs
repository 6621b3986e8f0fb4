using EnvDTE;
using EnvDTE80;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.ComponentModelHost;
using Microsoft.VisualStudio.Editor;
using Microsoft.VisualStudio.Language.Intellisense;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Text.Editor;
using Microsoft.VisualStudio.TextManager.Interop;
using System;
using System.ComponentModel.Design;
using System.Globalization;
using System.Windows.Threading;

namespace HTML11
{
    //
    // VSServices
    //
    // An easier interface into the various Visual Studio services
    //
    public class VSServices
    {
        //
        // Construct
        //
        public VSServices(Package package_)
        {
            package = package_;
            serviceProvider = package;
            // These lookups may yield null when a service is unavailable; the MCS cast yields null
            // then too, and throws only for a service of another type.
            dte = serviceProvider.GetService(typeof(SDTE)) as DTE2;
            vsShell = serviceProvider.GetService(typeof(SVsShell)) as IVsShell;
            mcs = (OleMenuCommandService)serviceProvider.GetService(typeof(IMenuCommandService));
        }

        //
        // Return the DTE
        //
        public DTE2 GetDTE()
        {
            return dte;
        }

        //
        // Return the MCS
        //
        public OleMenuCommandService GetMCS()
        {
            return mcs;
        }

        //
        // Show the specified tool window
        //
        public void ShowToolWindow(Type windowType)
        {
            // Show window
            ToolWindowPane window = package.FindToolWindow(windowType, 0, true);

            // Show frame
            if ((window != null) && (window.Frame != null))
            {
                (window.Frame as IVsWindowFrame).Show();
            }
        }

        //
        // Return whether completion is active
        //
        public bool IsCompletionActive()
        {
            // Initialize
            IWpfTextView textView = GetActiveView();
            // No active text view, for example when a tool window has focus, counts as no
            // completion.
            if (textView == null)
            {
                return false;
            }

            // Return if completion is active
            return GetCompletionBroker().IsCompletionActive(textView);
        }

        //
        // Return the text of the specified document
        //
        public string DocumentText(Document document)
        {
            // Reads the whole document from start to end point, including unsaved edits in the
            // editor.
            TextDocument textDocument = (TextDocument)document.Object("TextDocument");
            return textDocument.StartPoint.CreateEditPoint().GetText(textDocument.EndPoint);
        }

        //
        // Output a string to the tool output
        //
        public void OutputLine(string msg)
        {
            // Writes nothing when no output pane can be obtained.
            GetOutputWindowPane()?.OutputString(msg + Environment.NewLine);
        }

        //
        // Output a diagnostic string to the tool output
        //
        public void OutputDiagLine(string msg)
        {
            // Initialize
            string now = DateTime.Now.ToString("HH:mm:ss.fff", CultureInfo.InvariantCulture);

            // Output message
            OutputLine("HTML11  " + now + " " + msg);
        }

        //
        // Invoke the specified action onto the specified dispatcher in background priority with exception handling
        //
        public static void BackgroundInvoke(Action action, Dispatcher dispatcher)
        {
            // Background priority runs the action after input and render work; any exception from
            // it is swallowed, so failures are silent.
            dispatcher.BeginInvoke(DispatcherPriority.Background, AddExceptionHandler(action));
        }

        //
        // Wrap action with exception handling
        //
        private static Action AddExceptionHandler(Action action)
        {
            return () =>
            {
                try
                {
                    action();
                }
                catch (Exception)
                {
                    // Do nothing
                }
            };
        }

        //
        // Return the IWpfTextView
        //
        private IWpfTextView GetActiveView()
        {
            // Initialize
            IVsTextManager textManager = (IVsTextManager)serviceProvider.GetService(typeof(SVsTextManager));

            // Get active view
            if (textManager.GetActiveView(1, null, out IVsTextView textView) != VSConstants.S_OK)
            {
                // The argument 1 asks only for a view that must have focus; no such view gives
                // null rather than an error.
                return null;
            }
            if (textView == null)
            {
                return null;
            }

            // Return as IWpfTextView
            return GetEditorAdaptersFactoryService().GetWpfTextView(textView);
        }

        //
        // Return the IVsEditorAdaptersFactoryService
        //
        private IVsEditorAdaptersFactoryService GetEditorAdaptersFactoryService()
        {
            // Resolved through MEF on each call rather than cached.
            return ((IComponentModel)serviceProvider.GetService(typeof(SComponentModel))).GetService<IVsEditorAdaptersFactoryService>();
        }

        //
        // Return the ICompletionBroker
        //
        private ICompletionBroker GetCompletionBroker()
        {
            return ((IComponentModel)serviceProvider.GetService(typeof(SComponentModel))).GetService<ICompletionBroker>();
        }

        //
        // Return the output window pane
        //
        private IVsOutputWindowPane GetOutputWindowPane()
        {
            // Initialize
            IVsOutputWindow outWindow = serviceProvider.GetService(typeof(SVsOutputWindow)) as IVsOutputWindow;

            // Access pane
            Guid paneGuid = VSConstants.GUID_OutWindowGeneralPane;
            // The General pane may not exist yet, so it is created once and looked up again.
            if (outWindow.GetPane(ref paneGuid, out IVsOutputWindowPane pane) != VSConstants.S_OK || pane == null)
            {
                // Create pane
                outWindow.CreatePane(ref paneGuid, "General", 1, 1);

                // Access again
                if (outWindow.GetPane(ref paneGuid, out pane) != VSConstants.S_OK || pane == null)
                {
                    // Null here makes OutputLine a silent no-op.
                    return null;
                }
            }

            // Return pane
            return pane;
        }

        // Locals
        Package package;
        IServiceProvider serviceProvider;
        DTE2 dte;
        IVsShell vsShell;
        OleMenuCommandService mcs;
    }
}
