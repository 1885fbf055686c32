/*
 * Sets up the WPF application object and, from its static constructor, hooks assembly resolution
 * so that a dependency not found on disk is loaded from a DLL embedded as a manifest resource. The
 * hook is registered before any instance exists, so it is in place before InitializeComponent
 * loads XAML.
 */
using System;
using System.Reflection;
using System.Windows;

namespace Intel.SCS.WizardUX
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Static state shared across the program; the main window stores its native handle and
        /// itself here when it has loaded.
        /// </summary>
        public static IntPtr hWnd { get; set; }
        public static Window Window { get; set; }

        static App()
        {
            UseEmbeddedAssemblies();
        }

        public App()
        {
            InitializeComponent();
        }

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
                    // Returning null tells the runtime this handler has no such assembly, so
                    // normal resolution carries on.
                    return null;
                }

                var buffer = new byte[resource.Length];
                resource.Read(buffer, 0, (int)resource.Length);
                return Assembly.Load(buffer);
            };
        }
    }
}
