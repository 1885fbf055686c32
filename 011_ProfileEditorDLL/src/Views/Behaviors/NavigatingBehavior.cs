/*
 * Forwards a WebBrowser's Navigating event to a bound ICommand, passing the event args so the
 * command can inspect the target or cancel navigation.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;

namespace ProfileEditorDLL.Views.Behaviors
{
  public class NavigatingBehavior
  {
    public static readonly DependencyProperty NavigatingCommand = DependencyProperty.RegisterAttached("Navigating", typeof(ICommand), typeof(NavigatingBehavior),
      new PropertyMetadata(OnNavigatingChanged));

    public static ICommand GetNavigating(WebBrowser wBrowser)
    {
      return (ICommand)wBrowser.GetValue(NavigatingCommand);
    }

    public static void SetNavigating(WebBrowser wBrowser, ICommand cmd)
    {
      wBrowser.SetValue(NavigatingCommand, cmd);
    }

    public static void OnNavigatingChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
    {
      if (!(sender is WebBrowser wBrowser))
        return;

      // Subscribing only on null-to-command and unsubscribing on command-to-null keeps one handler
      // per browser; swapping commands needs no resubscription.
      if (e.OldValue == null && e.NewValue != null)
      {
        wBrowser.Navigating += executeCommand;
      }
      else if (e.OldValue != null && e.NewValue == null)
      {
        wBrowser.Navigating -= executeCommand;
      }
    }

    private static void executeCommand(object sender, NavigatingCancelEventArgs e)
    {
      // Read from the sender at event time, so one static handler serves every browser.
      ICommand cmd = (ICommand)((UIElement)sender).GetValue(NavigatingCommand);

      if (cmd.CanExecute(e))
        cmd.Execute(e);
    }
  }
}
