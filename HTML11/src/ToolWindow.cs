/*
 * Tool window for the desktop preview; its content is the controller's shared desktop control, and
 * visibility changes are forwarded to ToolWindows.
 */
using System.Runtime.InteropServices;

namespace HTML11 {
    [Guid("e9d26e9f-2060-4aa2-bec3-2a9e07c66900")]
    public class ToolWindow : BaseToolWindow {
        public ToolWindow() : base() {
            Caption = "HTML 11 - Desktop";
            Content = VSPackage.GetController().GetToolWindows().GetToolWindowControl();
        }

        protected override void OnToolWindowVisibilityChanged(bool currentToolWindowVisible) {
            VSPackage.GetController().GetToolWindows().OnToolWindowVisibilityChanged(currentToolWindowVisible);
        }
    }
}
