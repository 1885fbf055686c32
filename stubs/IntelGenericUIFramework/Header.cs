// Stand-in: the header bar of the maker's generic WPF UI framework (assembly IntelGenericUIFramework),
// which can't be had here. The installer's main window shows it at its top and hides its chrome
// buttons; this plain bar shows the window's title and a minimize and a close button.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace IntelGenericUIFramework.UserControls
{
    public class Header : UserControl
    {
        private readonly StackPanel chromeButtons = new StackPanel { Orientation = Orientation.Horizontal };

        public Header()
        {
            var title = new TextBlock { Margin = new Thickness(12, 8, 12, 8), FontSize = 16 };
            title.SetBinding(TextBlock.TextProperty, new Binding("Title") { RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor, typeof(Window), 1) });
            var minimize = new Button { Content = "_", Width = 24 };
            minimize.Click += (s, e) => Window.GetWindow(this).WindowState = WindowState.Minimized;
            var close = new Button { Content = "X", Width = 24 };
            close.Click += (s, e) => Window.GetWindow(this).Close();
            chromeButtons.Children.Add(minimize);
            chromeButtons.Children.Add(close);
            var bar = new DockPanel();
            DockPanel.SetDock(chromeButtons, Dock.Right);
            bar.Children.Add(chromeButtons);
            bar.Children.Add(title);
            Content = bar;
        }

        /// <summary>
        /// Visibility of the minimize and close buttons.
        /// </summary>
        public Visibility MetroChromeButtonVisibility
        {
            get { return chromeButtons.Visibility; }
            set { chromeButtons.Visibility = value; }
        }
    }
}
