/*
 * Forwards WM_HOTKEY messages to the main form's ButtonPressed with the WParam value, and hands
 * every other message to the base MessageWindow handling.
 */
using Microsoft.WindowsCE.Forms;

namespace WellaNo
{
  public class MsgWindow : MessageWindow
  {
    public const int WM_HOTKEY = 0x0312;

    frmMain mainForm;

    public MsgWindow(frmMain mainForm)
    {
      this.mainForm = mainForm;
    }

    protected override void WndProc(ref Message msg)
    {
      switch (msg.Msg)
      {
        case WM_HOTKEY:
          mainForm.ButtonPressed(msg.WParam.ToInt32());
          break;
        default:
          base.WndProc(ref msg);
          break;
      }
    }

  }
}
