/*
 * Registers the package's menu commands with the Visual Studio menu command service and turns each
 * click into a parameterless event that other code subscribes to. Every command ID is paired with
 * the shared command-set GUID. All commands but registration are plain MenuCommands. The
 * registration command is an OleMenuCommand whose status query hides it once the license is
 * registered. Exceptions thrown by subscribers are caught in each click handler and shown through
 * ExceptionHandler.UnhandledException, so a failing handler shows a message box instead of
 * propagating into the shell.
 */
using System;
using System.ComponentModel.Design;
using Microsoft.VisualStudio.Shell;

namespace HTML11 {
    internal class Commands {
        public delegate void EventHandler();
        /// <summary>
        /// Events are raised with ?.Invoke, so clicking a command that has no subscriber does
        /// nothing.
        /// </summary>
        public event EventHandler ShowToolWindow;
        public event EventHandler ShowMobileToolWindow;
        public event EventHandler OpenOnAndroid;
        public event EventHandler Reload;
        public event EventHandler ShowDevTools;
        public event EventHandler Options;
        public event EventHandler ProjectOptions;
        public event EventHandler Registration;
        public event EventHandler OnlineHelp;
        public event EventHandler EmailSupport;
        VSServices vs;
        LicenseManager licenseManager;
        OleMenuCommandService mcs;
        /// <summary>
        /// Each ID is cast to int and combined with guidCmdSet to form the CommandID that the shell
        /// routes clicks by.
        /// </summary>
        const uint cmdidShowToolWindow = 0x100;
        const uint cmdidShowMobileToolWindow = 0x102;
        const uint cmdidShowDevTools = 0x101;
        const uint cmdidOptions = 0x103;
        const uint cmdidRegistration = 0x104;
        const uint cmdidOnlineHelp = 0x105;
        const uint cmdidEmailSupport = 0x106;
        const uint cmdidOpenOnAndroid = 0x107;
        const uint cmdidReload = 0x108;
        const uint cmdidProjectOptions = 0x109;

        public Commands(VSServices vs, LicenseManager licenseManager) {
            this.vs = vs;
            this.licenseManager = licenseManager;
            // The service must be obtained before any AddCommand call, since every registration
            // goes through it.
            mcs = vs.GetMCS();

            // Each lambda reads the event at click time, so handlers subscribed after
            // construction, as the Controller does, still run.
            AddCommand(() => { ShowToolWindow?.Invoke(); }, cmdidShowToolWindow);
            AddCommand(() => { ShowMobileToolWindow?.Invoke(); }, cmdidShowMobileToolWindow);
            AddCommand(() => { OpenOnAndroid?.Invoke(); }, cmdidOpenOnAndroid);
            AddCommand(() => { Reload?.Invoke(); }, cmdidReload);
            AddCommand(() => { ShowDevTools?.Invoke(); }, cmdidShowDevTools);
            AddCommand(() => { Options?.Invoke(); }, cmdidOptions);
            AddCommand(() => { ProjectOptions?.Invoke(); }, cmdidProjectOptions);
            AddCommand(() => { OnlineHelp?.Invoke(); }, cmdidOnlineHelp);
            AddCommand(() => { EmailSupport?.Invoke(); }, cmdidEmailSupport);
            // Registration is the only command built with a query-status handler, which lets its
            // visibility change without registering it again.
            mcs.AddCommand(CreateDynamicMenuCommand(
                (sender, e) => { OnRegistration(); },
                (sender, e) => { OnRegistrationQueryStatus(sender); },
                cmdidRegistration));
        }

        void OnRegistration() {
            try {
                Registration?.Invoke();
            }
            catch (Exception e) {
                ExceptionHandler.UnhandledException(e);
            }
        }

        /// <summary>
        /// The shell calls this before showing the command. The command is visible only while the
        /// license manager reports it unregistered. A sender that is not an OleMenuCommand is
        /// ignored.
        /// </summary>
        void OnRegistrationQueryStatus(object sender) {
            try {
                OleMenuCommand command = sender as OleMenuCommand;
                if (command != null) {
                    command.Visible = !licenseManager.IsRegistered();
                }
            }
            catch (Exception e) {
                ExceptionHandler.UnhandledException(e);
            }
        }

        /// <summary>
        /// Wraps the action so that any exception it throws is reported in a message box instead of
        /// leaving the click handler.
        /// </summary>
        void AddCommand(Action command, uint cmdid) {
            mcs.AddCommand(CreateMenuCommand(
                (sender, args) => {
                    try {
                        command();
                    }
                    catch (Exception e) {
                        ExceptionHandler.UnhandledException(e);
                    }
                },
                cmdid));
        }

        MenuCommand CreateMenuCommand(System.EventHandler onClick, uint id) {
            CommandID commandId = new CommandID(GuidList.guidCmdSet, (int)id);
            return new MenuCommand(onClick, commandId);
        }

        OleMenuCommand CreateDynamicMenuCommand(System.EventHandler onClick, System.EventHandler onQueryStatus, uint id) {
            CommandID commandId = new CommandID(GuidList.guidCmdSet, (int)id);
            OleMenuCommand command = new OleMenuCommand(onClick, commandId);
            // BeforeQueryStatus is attached before the command is returned and added, so the first
            // status query already reaches the handler.
            command.BeforeQueryStatus += onQueryStatus;
            return command;
        }
    }
}
