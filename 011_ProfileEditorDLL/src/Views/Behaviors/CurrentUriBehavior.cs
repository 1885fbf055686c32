/*
 * Attached property that drives a WebBrowser's location from a binding: a change to a different
 * URI navigates there, and a change carrying an equal URI refreshes the current page.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace ProfileEditorDLL.Views.Behaviors
{
  public class CurrentUriBehavior
  {
    public static readonly DependencyProperty CurrentUriProperty = DependencyProperty.RegisterAttached(
        "CurrentUri", typeof(Uri),
        typeof(CurrentUriBehavior), new PropertyMetadata(OnPropertyChanged));

    public static string GetCurrentUri(WebBrowser wBrowser)
    {
      return (string)wBrowser.GetValue(CurrentUriProperty);
    }

    public static void SetCurrentUri(WebBrowser wBrowser, string url)
    {
      wBrowser.SetValue(CurrentUriProperty, url);
    }

    public static void OnPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
    {
      WebBrowser wBrowser = sender as WebBrowser;

      if (wBrowser != null)
      {
        // Uri's inequality operator compares by value rather than by reference.
        if ((Uri)e.NewValue != (Uri)e.OldValue)
        {
          wBrowser.Navigate((Uri)e.NewValue);
        }
        else
        {
          wBrowser.Refresh();
        }
      }
    }
  }
}
