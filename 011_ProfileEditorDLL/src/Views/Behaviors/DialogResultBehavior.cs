/*
 * Lets a view model close a window through a bound bool?: a non-null value becomes the window's
 * DialogResult and the window closes.
 */
using System.Windows;

namespace ProfileEditorDLL.Views.Behaviors
{
  public class DialogResultBehavior
  {
    public static DependencyProperty DialogResultProperty = DependencyProperty.RegisterAttached("DialogResult", typeof(bool?),
        typeof(DialogResultBehavior), new PropertyMetadata(OnDialogResultChanged));

    public static void OnDialogResultChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
    {
      var window = obj as Window;
      var result = e.NewValue as bool?;
      
      // A null value or a non-window target is ignored, so nothing closes.
      if (window != null && result != null)
      {
        window.DialogResult = result;
        window.Close();
      }
    }

    public static void SetDialogResult(Window target, bool? value) =>
      target.SetValue(DialogResultProperty, value);
  }
}
