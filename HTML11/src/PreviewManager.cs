/*
 * Watches Visual Studio for events that may change the preview and turns them into two events
 * through two one-tick timers. Activating a page window, or editing lines in the active static
 * HTML file, restarts the refresh timer. That timer's tick builds a MemoryPage for the active
 * document and raises LoadPage. Document saves restart the saved timer, whose tick raises
 * RefreshCurrentPage. Refresh, also called on app activation and deactivation, restarts both
 * timers, and Close removes every subscription the constructor made.
 */
using System;
using System.IO;
using EnvDTE;
using Microsoft.VisualStudio.Shell;
using HTML11.WebServer;
using static Core.Diagnostics;
using static Core.PathUtils;

namespace HTML11 {
    internal class PreviewManager {
        public delegate void EventHandler();
        public delegate void PageEventHandler(MemoryPage page);
        public event EventHandler RefreshCurrentPage;
        public event PageEventHandler LoadPage;

        VSServices vs;
        Events events;
        WindowEvents windowEvents;
        DocumentEvents documentEvents;
        TextEditorEvents textEditorEvents;
        OneTickTimer refreshTimer;
        OneTickTimer documentSavedTimer;

        public PreviewManager(VSServices vs) {
            this.vs = vs;
            // The event objects are kept in fields, or their subscriptions end when they are collected.
            events = vs.GetDTE().Events;
            windowEvents = events.get_WindowEvents(null);
            windowEvents.WindowActivated += OnWindowActivated;
            documentEvents = events.get_DocumentEvents(null);
            documentEvents.DocumentSaved += OnDocumentSaved;
            textEditorEvents = events.get_TextEditorEvents(null);
            textEditorEvents.LineChanged += OnLineChanged;
            System.Windows.Application.Current.Activated += OnAppActivated;
            System.Windows.Application.Current.Deactivated += OnAppDeactivated;
            // Events restart a timer instead of loading at once, so the load runs on the timer's
            // tick rather than inside the Visual Studio event handler.
            refreshTimer = new OneTickTimer(500);
            refreshTimer.Tick += OnRefreshTimer;
            documentSavedTimer = new OneTickTimer(500);
            documentSavedTimer.Tick += OnDocumentSavedTimer;
        }

        public void Close() {
            windowEvents.WindowActivated -= OnWindowActivated;
            documentEvents.DocumentSaved -= OnDocumentSaved;
            textEditorEvents.LineChanged -= OnLineChanged;
            System.Windows.Application.Current.Activated -= OnAppActivated;
            System.Windows.Application.Current.Deactivated -= OnAppDeactivated;
            refreshTimer.Tick -= OnRefreshTimer;
            refreshTimer.Stop();
            documentSavedTimer.Tick -= OnDocumentSavedTimer;
            documentSavedTimer.Stop();
        }

        public void Refresh() {
            refreshTimer.Restart();
            documentSavedTimer.Restart();
        }

        /// <summary>
        /// A static HTML document becomes a page holding its file path and editor text. A server
        /// page becomes a URL-only dynamic page. Anything else is logged as not a page and yields
        /// null. An exception also yields null and is written to the diagnostics output.
        /// </summary>
        public MemoryPage GetActivePage() {
            try {
                Document activeDocument = vs.GetDTE().ActiveDocument;
                if (IsHtmlDocument(activeDocument)) {
                    return new MemoryPage(activeDocument.FullName, vs.DocumentText(activeDocument));
                }
                if (WebServer.Properties.IsHtmlPage(activeDocument)) {
                    return new MemoryPage(WebServer.Properties.GetUrl(activeDocument));
                }
                DiagnosticsIsNotPage(activeDocument);
            }
            catch (Exception e) {
                ExceptionHandler.LogUnhandledException(e);
            }
            return null;
        }

        void OnWindowActivated(Window GotFocus, Window LostFocus) {
            try {
                // Moving to a window that is not a page does not clear the preview; it only writes
                // a diagnostics line.
                if (IsHtmlDocument(GotFocus.Document) || WebServer.Properties.IsHtmlPage(GotFocus.Document)) {
                    refreshTimer.Restart();
                }
                else {
                    DiagnosticsIsNotPage(GotFocus.Document);
                }
            }
            catch (Exception) { }
        }

        void OnAppActivated(object sender, EventArgs e) {
            try {
                Refresh();
            }
            catch (Exception) { }
        }

        void OnAppDeactivated(object sender, EventArgs e) {
            try {
                Refresh();
            }
            catch (Exception) { }
        }

        void OnLineChanged(TextPoint StartPoint, TextPoint EndPoint, int Hint) {
            try {
                if (VSPackage.GetController().GetOptions().enableLivePreviewForStaticPages) {
                    // Reacts only when the changed text belongs to the active document, compared
                    // by file name, and that document is static HTML. Edits in other open files
                    // are ignored.
                    if (IsHtmlDocument(vs.GetDTE().ActiveDocument) && AreFileNamesEqual(StartPoint.Parent.Parent.FullName, vs.GetDTE().ActiveDocument.FullName)) {
                        refreshTimer.Restart();
                    }
                }
            }
            catch (Exception) { }
        }

        void OnDocumentSaved(Document Document) {
            try {
                // A save of any document, page or not, restarts the saved timer.
                documentSavedTimer.Restart();
            }
            catch (Exception) { }
        }

        void OnRefreshTimer() {
            MemoryPage page = GetActivePage();
            // A null page loads nothing. While completion is active the timer is started again, so
            // the load is retried on later ticks until completion closes.
            if (page != null) {
                // don't cause a re-layout while the user is typing because it prevents the completion list from appearing in Visual Studio
                if (vs.IsCompletionActive() == false) {
                    LoadPage?.Invoke(page);
                }
                else {
                    refreshTimer.Start();
                }
            }
        }

        void OnDocumentSavedTimer() {
            RefreshCurrentPage?.Invoke();
        }

        bool IsHtmlDocument(Document document) {
            // An HTML document that is also a server page is excluded here, so GetActivePage
            // treats it as a dynamic page.
            return WebServer.Utils.IsHTML(document) && !WebServer.Properties.IsHtmlPage(document);
        }

        void DiagnosticsIsNotPage(Document doc) {
            // A null document, or one with an empty or blank name, is not reported.
            if (doc != null && string.IsNullOrWhiteSpace(doc.FullName) == false) {
                VSPackage.GetController().GetDiagnostics().OutputLine(Path.GetFileName(doc.FullName) + " is not a page.");
            }
        }
    }
}
