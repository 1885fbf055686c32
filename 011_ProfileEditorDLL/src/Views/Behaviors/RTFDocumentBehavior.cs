/*
 * Binds RTF text to a RichTextBox: each time the attached string changes, the text is turned into
 * a stream and loaded over the box's whole document.
 */
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace ProfileEditorDLL.Views.Behaviors
{
  public class RTFDocumentBehavior
  {
    public static readonly DependencyProperty RTFDocumentProperty = DependencyProperty.RegisterAttached(
        "RTFDocument", typeof(string), typeof(RTFDocumentBehavior),
          new PropertyMetadata(OnPropertyChanged));

    public static string GetRTFDocument(RichTextBox rtb)
    {
      return (string)rtb.GetValue(RTFDocumentProperty);
    }

    public static void SetRTFDocument(RichTextBox rtb, string content)
    {
      rtb.SetValue(RTFDocumentProperty, content);
    }

    /// <summary>
    /// Writes with StreamWriter's default UTF-8 encoding, then rewinds to position 0 so reading
    /// starts at the beginning.
    /// </summary>
    public static MemoryStream GenerateStreamFromString(string s)
    {
      MemoryStream stream = new MemoryStream();
      StreamWriter writer = new StreamWriter(stream);
      writer.Write(s);
      writer.Flush();
      stream.Position = 0;
      return stream;
    }

    public static void OnPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
    {
      RichTextBox rtb = sender as RichTextBox;
      
      if (rtb != null)
      {
        // The range spans ContentStart to ContentEnd, so loading replaces all existing content
        // rather than inserting.
        TextRange rtbTextRange = new TextRange(rtb.Document.ContentStart, rtb.Document.ContentEnd);

        using (MemoryStream rtfStream = GenerateStreamFromString(e.NewValue.ToString()))
        {
          rtbTextRange.Load(rtfStream, DataFormats.Rtf);
        }
      }
    }
  }
}
