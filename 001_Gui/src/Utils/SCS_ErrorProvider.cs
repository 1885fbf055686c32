using System.ComponentModel;
using System.Windows.Forms;

namespace Gui.Utils
{
    /// <summary>
    /// The console's error provider: its icon stays without blinking.
    /// </summary>
    public class SCS_ErrorProvider : ErrorProvider
    {
        public SCS_ErrorProvider()
        {
            BlinkStyle = ErrorBlinkStyle.NeverBlink;
        }

        public SCS_ErrorProvider(IContainer container) : this()
        {
            if (container != null)
                container.Add(this);
        }
    }
}
