/*
 * Reports an exception either in a blocking error message box with its full text, or as a
 * diagnostics output line when a controller exists.
 */
using System;
using System.Windows;
using static Core.Diagnostics;

namespace HTML11 {
    class ExceptionHandler {
        public static void UnhandledException(Exception e) {
            MessageBox.Show(e.ToString(), "[HTML 11] Unhandled exception", MessageBoxButton.OK, MessageBoxImage.Error);
        }

        public static void LogUnhandledException(Exception e) {
            VSPackage.GetController()?.GetDiagnostics().OutputLine(e.ToString());
        }
    }
}
