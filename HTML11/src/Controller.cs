/*
 * Builds and wires the package's parts: Visual Studio services, options, preview tracking, tool
 * windows, menu commands, the license check, local web servers for the Android emulator, and the
 * CefSharp runtime. Menu command events and PreviewManager's page events are routed to handlers
 * here. Each handler that loads, reloads, shows DevTools or opens a page on Android first passes
 * CanRun, which runs the registration check once and then asks the license manager. Global and
 * project options are saved when their dialogs are accepted, and the preview is then refreshed.
 * The two web servers are created on first need and closed in Close.
 */
using System;
using System.Windows;
using EnvDTE;
using Microsoft.VisualStudio.Shell;
using CefSharp.Wpf;
using HTML11.DevTools;
using HTML11.Android;
using Core;
using static Core.Diagnostics;
using static Core.PathUtils;
using CefSharp;
using HTML11.WebServer;
using static System.Environment;
using static Core.FileRequestResolver;
using static Core.RequestUtils;

namespace HTML11 {
    public class Controller {
        VSServices vs;
        Options options;
        Diagnostics diagnostics;
        DeviceDescriptors deviceDescriptors;
        PreviewManager previewManager;
        ToolWindows toolWindows;
        Commands commands;
        LicenseManager licenseManager;
        StaticHTMLServer staticHTMLServer;
        ForwardingServer forwardingServer;
        Emulator androidEmulator;
        CommandEventsListener commandEventsListener;
        /// <summary>
        /// Set on the first CanRun call, so the registration check runs once per Controller.
        /// </summary>
        bool licenseManagerInitialized = false;
        /// <summary>
        /// Stays -1 until InitializeCef picks a port at the end of the constructor.
        /// </summary>
        int cefDebuggingPort = -1;

        public Controller(Package package) {
            vs = new VSServices(package);
            deviceDescriptors = new DeviceDescriptors();
            licenseManager = new LicenseManager();
            androidEmulator = new Emulator();
            commandEventsListener = new CommandEventsListener(vs.GetDTE());
            // Saving all documents reloads whatever page the emulator shows.
            commandEventsListener.SaveAll += () => { androidEmulator.RefreshPage(); };

            // Falls back to new Options when nothing is stored. When the stored device name gets
            // no descriptor, the name is reset to the default so later GetSelectedMobileDevice
            // calls find one.
            options = Storage.LoadGlobalSettings() ?? new Options();
            if (GetSelectedMobileDevice() == null) {
                options.mobileDeviceName = Options.defaultMobileDeviceName;
            }

            diagnostics = new Diagnostics(vs);
            previewManager = new PreviewManager(vs);
            // The callback given to ToolWindows only restarts the preview manager's timers.
            toolWindows = new ToolWindows(() => {
                previewManager.Refresh();
            });
            commands = new Commands(vs, licenseManager);
            commands.ShowToolWindow += () => { vs.ShowToolWindow(typeof(ToolWindow)); };
            commands.ShowMobileToolWindow += () => { vs.ShowToolWindow(typeof(MobileToolWindow)); };
            commands.OpenOnAndroid += OnOpenOnAndroid;
            commands.Reload += OnReload;
            commands.ShowDevTools += OnShowDevTools;
            commands.Options += OnOptions;
            commands.ProjectOptions += OnProjectOptions;
            commands.OnlineHelp += () => { Utils.StartShellCommand("https://product.example/html11/"); };
            commands.EmailSupport += () => { Utils.StartShellCommand("mailto:support@product.example?Subject=HTML 11"); };
            commands.Registration += OnRegistration;
            previewManager.RefreshCurrentPage += OnRefreshCurrentPage;
            previewManager.LoadPage += OnLoadPage;
            InitializeCef();
        }

        public ToolWindows GetToolWindows() {
            return toolWindows;
        }

        public Options GetOptions() {
            return options;
        }

        public VSServices GetVS() {
            return vs;
        }

        public int GetCefDebuggingPort() {
            return cefDebuggingPort;
        }

        public DeviceDescriptor GetSelectedMobileDevice() {
            return deviceDescriptors.GetDescriptor(options.mobileDeviceName);
        }

        public Diagnostics GetDiagnostics() {
            return diagnostics;
        }

        /// <summary>
        /// The servers are closed only if OnOpenOnAndroid created them; either may still be null.
        /// </summary>
        public void Close() {
            commandEventsListener.Close();
            previewManager.Close();
            if (staticHTMLServer != null) {
                staticHTMLServer.Close();
            }
            if (forwardingServer != null) {
                forwardingServer.Close();
            }
        }

        void OnOptions() {
            // The dialog works on the same options object, so the old device name is copied first
            // to detect a change after it closes.
            string previousMobileDeviceName = options.mobileDeviceName;
            if (new OptionsDialog(deviceDescriptors.GetNames(), options) {
                    Owner = Application.Current.MainWindow,
                    WindowStartupLocation = WindowStartupLocation.CenterOwner
                }.ShowDialog() == true) {
                Storage.SaveGlobalSettings(options);
                if (options.mobileDeviceName != previousMobileDeviceName) {
                    // Browsers built for the previous device are dropped so the next load creates
                    // them for the new one. Listeners such as the mobile window caption are told
                    // of the change.
                    toolWindows.GetMobileToolWindowControl().Clear();
                    options.NotifyMobileSettingsChanged();
                }
                previewManager.Refresh();
            }
        }

        void OnProjectOptions() {
            // Uses the project of the active document. A document outside any project gets a
            // message and no dialog.
            ProjectInfo project = DocumentUtils.GetProjectInfo(DocumentUtils.GetActiveDocument(vs.GetDTE()));
            if (project == null) {
                MessageBox.Show("The current document doesn't belong to a project.",
                    "Project Options", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            ProjectOptions projectOptions = WebServer.Utils.GetProjectOptions(project);
            if (new ProjectOptionsDialog(projectOptions, project.name) {
                Owner = Application.Current.MainWindow,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            }.ShowDialog() == true) {
                Storage.SaveProjectOptions(projectOptions, project);
                previewManager.Refresh();
            }
        }

        /// <summary>
        /// These async void event handlers have no caller awaiting them, so any exception from the
        /// tool windows is discarded here.
        /// </summary>
        async void OnRefreshCurrentPage() {
            try {
                if (CanRun()) {
                    await toolWindows.RefreshCurrentPageAsync();
                }
            }
            catch (Exception) { }
        }

        async void OnLoadPage(MemoryPage page) {
            try {
                if (CanRun()) {
                    await toolWindows.LoadPageAsync(page);
                }
            }
            catch (Exception) { }
        }

        async void OnShowDevTools() {
            try {
                if (CanRun()) {
                    await toolWindows.ShowDevToolsAsync();
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Builds a URL the emulator can reach and hands it to the emulator, after the license
        /// check and an active-page check.
        /// </summary>
        void OnOpenOnAndroid() {
            if (!CanRun()) {
                return;
            }
            MemoryPage page = previewManager.GetActivePage();
            if (page == null) {
                MessageBox.Show("The current document is not a web page.",
                    "Open on Android", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            string url = null;
            // A static file is served by a static server created on first use; its URL is the
            // server's scheme, localhost, its port and ToUrl of the file path.
            if (page.IsStatic()) {
                if (staticHTMLServer == null) {
                    staticHTMLServer = new StaticHTMLServer(NetworkUtils.GetAvailablePort(49999));
                }
                url = staticHTMLServer.GetScheme() + "://localhost:" + staticHTMLServer.GetPort() + ToUrl(page.path);
            }
            if (page.IsDynamic()) {
                string host = GetHost(page.path);
                if (host == "127.0.0.1") {
                    url = page.path;
                }
                else {
                    if (forwardingServer == null) {
                        forwardingServer = new ForwardingServer(NetworkUtils.GetAvailablePort(49988));
                    }
                    // Set on every call, so the single forwarding server targets the most recent
                    // dynamic page. Forward then rewrites the page URL against the forwarding
                    // server's scheme, localhost and port.
                    forwardingServer.SetForwarding(CreateForwardParameters(page.path));
                    url = Forward(page.path, new ForwardParameters(forwardingServer.GetScheme(), "localhost", forwardingServer.GetPort()));
                }
            }
            androidEmulator.OpenPage(url);
        }

        void OnReload() {
            if (!CanRun()) {
                return;
            }
            // Drops every desktop and mobile browser so the restarted preview timers build fresh
            // ones. The emulator page is reloaded as well.
            toolWindows.GetToolWindowControl().Clear();
            toolWindows.GetMobileToolWindowControl().Clear();
            previewManager.Refresh();
            androidEmulator.RefreshPage();
        }

        /// <summary>
        /// The first call runs CheckRegistration; every call then returns the license manager's
        /// CanRun result.
        /// </summary>
        bool CanRun() {
            if (!licenseManagerInitialized) {
                licenseManagerInitialized = true;
                licenseManager.CheckRegistration();
            }
            return licenseManager.CanRun();
        }

        void OnRegistration() {
            licenseManager.StartRegistration(null);
            // After the registration flow, the preview is refreshed only if the license now
            // reports registered.
            if (licenseManager.IsRegistered()) {
                previewManager.Refresh();
            }
        }

        void InitializeCef() {
            // Cef.Initialize is given a free port for remote debugging, and the port is kept so
            // GetCefDebuggingPort can hand it out.
            cefDebuggingPort = NetworkUtils.GetAvailablePort(49994);
            Cef.Initialize(new CefSettings() {
                RemoteDebuggingPort = cefDebuggingPort
            });
        }
    }
}
