// Replacement for the test host's operator-prompt service: shows the prompt in a Windows Forms
// message box and hands back the button the operator pressed.
using System.Windows.Forms;
using Agilent.Apa.MfgTools.MfgUtils;

namespace Stubs
{
    public class MessageBoxConnect : IConnect
    {
        public void TryConnect(string connection, string message, string caption, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton, out DialogResult result)
        {
            result = MessageBox.Show(message, caption, buttons, MessageBoxIcon.None, defaultButton);
        }

        public void TryReconnect(string connection, string message, string caption, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton, out DialogResult result)
        {
            TryConnect(connection, message, caption, buttons, defaultButton, out result);
        }
    }
}
