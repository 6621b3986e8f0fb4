/*
 * Tool window that hosts the controller's shared mobile preview control. Its caption follows the
 * selected device name through the options' change event, and it forwards visibility changes to
 * ToolWindows.
 */
using System.Runtime.InteropServices;

namespace HTML11 {
    [Guid("9d1ea92d-b3c9-467a-9858-36fa5c1c1c26")]
    public class MobileToolWindow : BaseToolWindow {
        public MobileToolWindow() : base() {
            UpdateCaption();
            Content = VSPackage.GetController().GetToolWindows().GetMobileToolWindowControl();
            VSPackage.GetController().GetOptions().MobileSettingsChanged += UpdateCaption;
        }

        protected override void OnToolWindowVisibilityChanged(bool currentToolWindowVisible) {
            VSPackage.GetController().GetToolWindows().OnMobileToolWindowVisibilityChanged(currentToolWindowVisible);
        }

        void UpdateCaption() {
            Caption = "HTML 11 - " + VSPackage.GetController().GetSelectedMobileDevice().name;
        }
    }
}
