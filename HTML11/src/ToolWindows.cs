using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace HTML11
{
    //
    // ToolWindows
    //
    // Creates and manages the tool windows
    //
    public class ToolWindows
    {
        //
        // Construct
        //
        public ToolWindows(Action refresh)
        {
            // Remember parameters
            this.refresh = refresh;

            // Initialize
            toolWindowControl = new ToolWindowControl(false);
            // Two separate controls are created up front, one for desktop and one for mobile, so
            // the getters never return null even before either window is shown.
            mobileToolWindowControl = new ToolWindowControl(true);
        }

        //
        // Show DevTools
        //
        public async Task ShowDevToolsAsync()
        {
            // Only visible windows get DevTools; a hidden window is skipped rather than queued, so
            // it shows nothing until refreshed.
            await VisibleToolWindowsAsync(async (w) => await w.ShowDevToolsAsync());
        }

        //
        // Load the specified page in the ToolWindows
        //
        public async Task LoadPageAsync(MemoryPage page)
        {
            // Hidden windows do not load the page; they catch up through the refresh callback when
            // they become visible.
            await VisibleToolWindowsAsync(async (w) => await w.LoadAsync(page));
        }

        //
        // Refresh the page currently loaded in the ToolWindows
        //
        public async Task RefreshCurrentPageAsync()
        {
            await VisibleToolWindowsAsync(async (w) => await w.RefreshCurrentDocumentAsync());
        }

        //
        // Return the ToolWindowControl for the desktop ToolWindow
        //
        public ToolWindowControl GetToolWindowControl()
        {
            return toolWindowControl;
        }

        //
        // Return the ToolWindowControl for the mobile ToolWindow
        //
        public ToolWindowControl GetMobileToolWindowControl()
        {
            return mobileToolWindowControl;
        }

        //
        // Called when the desktop ToolWindow becomes visible or hidden
        //
        public void OnToolWindowVisibilityChanged(bool visible)
        {
            // Update ToolWindow
            OnVisibilityChanged(visible, ref toolWindowVisible);
        }

        //
        // Called when the mobile ToolWindow becomes visible or hidden
        //
        public void OnMobileToolWindowVisibilityChanged(bool visible)
        {
            // Update ToolWindow
            OnVisibilityChanged(visible, ref mobileToolWindowVisible);
        }

        //
        // Handle visibility change of the Window
        //
        private void OnVisibilityChanged(bool visible, ref bool visibleState)
        {
            // Only a hidden-to-visible transition counts; repeated "visible" notifications or
            // hiding never trigger a refresh.
            bool visibilityChanged = (visible && !visibleState);
            // The state is written before refresh runs, so a refresh that reads visibility already
            // sees this window as visible.
            visibleState = visible;

            // Check for becoming visible
            if (visibilityChanged)
            {
                // Refresh page
                refresh();
            }
        }

        //
        // Execute toolWindowAction for each visible ToolWindow instance
        //
        private async Task VisibleToolWindowsAsync(Func<ToolWindowControl, Task> toolWindowAction)
        {
            // Initialize
            List<Task> tasks = new List<Task>();

            // Both windows run concurrently; with neither visible the task list is empty and
            // WhenAll completes at once.
            if (toolWindowVisible)
            {
                tasks.Add(toolWindowAction(toolWindowControl));
            }

            if (mobileToolWindowVisible)
            {
                tasks.Add(toolWindowAction(mobileToolWindowControl));
            }

            // If both actions fail, awaiting WhenAll rethrows only the first exception.
            await Task.WhenAll(tasks);
        }

        // Locals
        Action refresh;
        ToolWindowControl toolWindowControl;
        ToolWindowControl mobileToolWindowControl;
        bool toolWindowVisible;
        bool mobileToolWindowVisible;
    }
}
