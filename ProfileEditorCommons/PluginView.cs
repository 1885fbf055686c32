using System.Windows.Controls;

namespace ProfileEditorCommons
{
    /// <summary>
    /// A view that a plug-in gives the profile editor; Refresh redraws it from the profile.
    /// </summary>
    public class PluginView : UserControl
    {
        public virtual void Refresh()
        {
        }
    }
}
