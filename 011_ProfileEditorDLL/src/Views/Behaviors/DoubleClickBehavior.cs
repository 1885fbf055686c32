/*
 * Attaches an ICommand to a ListViewItem that runs when the item is double-clicked. The handler is
 * subscribed when a command is first set and unsubscribed when it is cleared, and the single
 * static handler reads the command back from the clicked item.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ProfileEditorDLL.Views.Behaviors
{
  public class DoubleClickBehavior
  {
    public static DependencyProperty DoubleClickCommandProperty = DependencyProperty.RegisterAttached(
        "DoubleClick", typeof(ICommand), typeof(DoubleClickBehavior),
            new FrameworkPropertyMetadata(null, DoubleClickChanged));
    public static void SetDoubleClick(DependencyObject pTargetObject, ICommand pValueToSet)
    {
      pTargetObject.SetValue(DoubleClickCommandProperty, pValueToSet);
    }

    public static ICommand GetDoubleClick(DependencyObject pTargetObject)
    {
      return (ICommand)pTargetObject.GetValue(DoubleClickCommandProperty);
    }

    private static void DoubleClickChanged(DependencyObject pTargetObject, DependencyPropertyChangedEventArgs e)
    {
      if (!(pTargetObject is ListViewItem item))
        return;
      
      // Replacing one non-null command with another keeps the existing subscription; the handler
      // reads the current command at click time.
      if (e.OldValue == null && e.NewValue != null)
      {
        item.MouseDoubleClick += new MouseButtonEventHandler(item_MouseDoubleClick);
      }
      else if (e.OldValue != null && e.NewValue == null)
      {
        item.MouseDoubleClick -= new MouseButtonEventHandler(item_MouseDoubleClick);
      }
    }

    private static void item_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
      var item = (UIElement)sender;
      ICommand command = (ICommand)item.GetValue(DoubleClickCommandProperty);

      if (command.CanExecute(item))
        command.Execute(null);
    }    
  }
}
