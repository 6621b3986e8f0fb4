/*
 * A Visual Studio tool window pane that registers itself as its frame's view helper, so that the
 * frame sends it IVsWindowFrameNotify3 notifications. It reduces the frame's show codes to one
 * visible or hidden callback that subclasses override. Move, size, dock and close notifications
 * are accepted with S_OK and ignored.
 */
using System;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;

namespace HTML11
{
    //
    // BaseToolWindow
    //
    // A tool window pane that is told when its frame is shown or hidden
    //
    public class BaseToolWindow : ToolWindowPane, IVsWindowFrameNotify3
    {
        //
        // Construct
        //
        public BaseToolWindow() : base(null)
        {
        }

        //
        // Register for the frame's notifications once the frame exists
        //
        public override void OnToolWindowCreated()
        {
            // Setting the pane as VSFPROPID_ViewHelper is what routes OnShow and the other
            // notifications below to this object.
            base.OnToolWindowCreated();
            ((IVsWindowFrame)Frame).SetProperty((int)__VSFPROPID.VSFPROPID_ViewHelper, this);
        }

        //
        // Called when the frame is shown or hidden
        //
        protected virtual void OnToolWindowVisibilityChanged(bool visible)
        {
        }

        //
        // IVsWindowFrameNotify3
        //
        public int OnShow(int fShow)
        {
            // Nothing here removes repeats, so WinShown followed by TabActivated calls the
            // override with true twice. Codes not listed call nothing.
            switch ((__FRAMESHOW)fShow)
            {
                case __FRAMESHOW.FRAMESHOW_WinShown:
                case __FRAMESHOW.FRAMESHOW_TabActivated:
                case __FRAMESHOW.FRAMESHOW_WinRestored:
                case __FRAMESHOW.FRAMESHOW_WinMaximized:
                case __FRAMESHOW.FRAMESHOW_AutoHideSlideBegin:
                    OnToolWindowVisibilityChanged(true);
                    break;
                case __FRAMESHOW.FRAMESHOW_WinHidden:
                case __FRAMESHOW.FRAMESHOW_TabDeactivated:
                case __FRAMESHOW.FRAMESHOW_WinMinimized:
                case __FRAMESHOW.FRAMESHOW_WinClosed:
                    OnToolWindowVisibilityChanged(false);
                    break;
            }
            return VSConstants.S_OK;
        }

        /// <summary>
        /// S_OK accepts the notification without acting on it. OnClose leaves pgrfSaveOptions
        /// unchanged.
        /// </summary>
        public int OnMove(int x, int y, int w, int h)
        {
            return VSConstants.S_OK;
        }

        public int OnSize(int x, int y, int w, int h)
        {
            return VSConstants.S_OK;
        }

        public int OnDockableChange(int fDockable, int x, int y, int w, int h)
        {
            return VSConstants.S_OK;
        }

        public int OnClose(ref uint pgrfSaveOptions)
        {
            return VSConstants.S_OK;
        }
    }
}
