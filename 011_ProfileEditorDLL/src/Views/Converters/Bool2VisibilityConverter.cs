/*
 * One-way conversion of a bool to Visibility: true gives Visible, false gives Hidden, which keeps
 * the element's layout space, and any other value throws.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace ProfileEditorDLL.Views.Converters
{
  public class Bool2VisibilityConverter : IValueConverter
  {
    #region IValueConverter Members
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      if (value is bool)
      {
        bool flag = System.Convert.ToBoolean(value);
        if (flag)
          return Visibility.Visible;
        else
          return Visibility.Hidden;
      }
      else
        throw new Exception("Can only convert from boolean to Visibility");
    }

    /// <summary>
    /// Back-conversion always throws, so bindings using this converter must be one-way.
    /// </summary>
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      throw new NotImplementedException();
    }
    #endregion
  }
}
