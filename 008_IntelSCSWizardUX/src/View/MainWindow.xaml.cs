using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using System.Windows.Interop;
using Intel.SCS.WizardUX.ViewModel;
using System.Windows.Controls;

namespace Intel.SCS.WizardUX.View
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow
    {
        #region Static Ctor Function

        /// <summary>
        /// Static ctor.
        /// </summary>
        static MainWindow()
        {
            UseEmbeddedAssemblies();
        }


        /// <summary>
        /// This is also registered here because a host can create the window before any App exists.
        /// App's static constructor runs only once App is first used.
        /// </summary>
        private static void UseEmbeddedAssemblies()
        {
            AppDomain.CurrentDomain.AssemblyResolve += delegate(object sender, ResolveEventArgs args)
            {
                string resourceName = args.Name.Split(new char[] { ',' })[0] + ".dll";
                var resource =
                Assembly.GetExecutingAssembly().GetManifestResourceStream(
                    string.Format("Intel.SCS.WizardUX.Resources.{0}",
                          resourceName));

                if (resource == null)
                {
                    return null;
                }

                var buffer = new byte[resource.Length];
                resource.Read(buffer, 0, (int)resource.Length);
                return Assembly.Load(buffer);
            };

        }

        #endregion Static Ctor Function

        #region Ctor Functions

        /// <summary>
        /// An Application is ensured first so resources exist. The view model is wired before
        /// InitializeComponent so bindings find their DataContext. RequestClose closes this window.
        /// </summary>
        public MainWindow(StepsGeneratorBase pGenerator)
        {
            EnsureApplicationResources();
            DataContext = new MainViewModel();
            var vm = (MainViewModel)DataContext;
            vm.RequestClose += (x, y) => Close();
            vm.SetStepsGenerator(pGenerator);
            InitializeComponent();
        }

        /// <summary>
        /// Call after construction. It shows the first step.
        /// </summary>
        public void Start()
        {
            ((MainViewModel)DataContext).Start();
        }

        /// <summary>
        /// Only height and width are taken from the settings.
        /// </summary>
        public MainWindow(StepsGeneratorBase pGenerator, MainWindowSettings pSettings)
            : this(pGenerator)
        {
            Height = pSettings.Height;
            Width = pSettings.Width;
        }


        /// <summary>
        /// Initializes the environment and makes sure that all static resources that we use
        /// will be ready before we need them.
        /// </summary>
        public void EnsureApplicationResources()
        {
            //See if the App object has been instantiated and construct one if not--this will load the resources
            //If you're using App.xaml, you should construct it here instead of this object
            if (Application.Current == null)
            {
                // Constructing App sets Application.Current, which the next line relies on.
                new App();
                Application.Current.MainWindow = this;
            }
        }

        private static void CreateApp()
        {
            var myApp = new App { ShutdownMode = ShutdownMode.OnExplicitShutdown };
            myApp.Run();
        }

        #endregion Ctor Functions

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            ucIntelHeader.MetroChromeButtonVisibility = Visibility.Hidden;
            // The native handle is available once the window has loaded. It is kept statically for
            // code that needs the window handle.
            var helper = new WindowInteropHelper(this);
            App.hWnd = helper.Handle;
            App.Window = this;

            // Turning Topmost on and then off brings the window to the front without keeping it
            // above other windows.
            Topmost = true;
            Topmost = false;
        }

        private void Window_Closed(object sender, EventArgs e)
        {
        }


        #region Nested Classes

        /// <summary>
        /// window size settings.
        /// </summary>
        public class MainWindowSettings
        {
            public int Height { get; set; }
            public int Width { get; set; }
        }
        #endregion

        /// <summary>
        /// The window closes when the step and the steps allow it; otherwise the closing is
        /// cancelled and the steps are told of the attempt.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            var vm = (MainViewModel)DataContext;
            if (vm.ClosingCommand.CanExecute(null))
            {
                vm.ClosingCommand.Execute(null);
                return;
            }
            e.Cancel = true;
            vm.CancelClosingCommand.Execute(null);
        }
    }
}
