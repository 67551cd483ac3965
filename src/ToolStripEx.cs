using System;
using System.Windows.Forms;

namespace SelveDor
{
  //We need to override the default ToolStrip to change the mouse behaviour.
  //When it is in False mode, WM_MOUSEACTIVATE returns 2 (MA_ACTIVATEANDEAT).
  //This means that it activates the parent form and then eats the event.
  //At True we want it to return 1 (MA_ACTIVATE) which activates the parent
  //form and passes the event on.

  /// <summary>
  /// This class provides a ToolStrip that can have the mouse pass through when the affected window is
  /// inactive.
  /// </summary>
  public class ToolStripEx : ToolStrip
  {
    /// <summary>
    /// Off by default, so the strip answers WM_MOUSEACTIVATE exactly like a plain ToolStrip until
    /// this is set.
    /// </summary>
    private bool clickThrough;

    /// <summary>
    /// When set to True, the mouse 'clicking' on the tool strip will cause the affected window to
    /// become active and pass the mouse message through to the control.
    /// </summary>
    public bool ClickThrough
    {
      get { return this.clickThrough; }
      // Read on every WM_MOUSEACTIVATE, so a change takes effect on the next click. Only an
      // MA_ACTIVATEANDEAT answer from the base handler is rewritten; any other result passes
      // unchanged.
      set { this.clickThrough = value; }
    }

    /// <summary>
    /// Override the default WndProc to rework the WM_MOUSEACTIVATE message
    /// </summary>
    /// <param name="m">Windows Message reference to message being processed</param>
    protected override void WndProc(ref Message m)
    {
      // Pass message to default handler
      base.WndProc(ref m);

      // Check for our rework case
      if (this.clickThrough && m.Msg == NativeConstants.WM_MOUSEACTIVATE && m.Result == (System.IntPtr)NativeConstants.MA_ACTIVATEANDEAT)
      {
        // Update message result code to show window and pass message through
        m.Result = (System.IntPtr)NativeConstants.MA_ACTIVATE;
      }
    }

    }
}
