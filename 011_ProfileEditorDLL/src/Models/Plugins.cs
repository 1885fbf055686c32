/*
 * Keeps a static registry of profile-editor plugins, each found as a subfolder of a Plugins folder
 * beside the entry executable and loaded into its own AppDomain. LoadPlugins walks those
 * subfolders through LoadPlugin, which requires exactly one matching DLL, runs the signature
 * check, finds a type implementing IPluginEditor_1_0 and creates it. Failures stay in the list as
 * invalid entries with a message. When two valid entries compare equal, the one whose editor
 * reports the higher version stays, and the other is unloaded and its folder deleted. AddPlugin
 * copies an outside plugin folder into the Plugins folder, replaces equal entries and reloads the
 * plugin from the copy.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Collections.Generic;
using System.Security;
using System.Security.Policy;

using Intel.SBA.Security.Authenticode;

using ProfileEditorCommons;

namespace ProfileEditorDLL.Models
{
    static class Plugins
    {
        /// <summary>
        /// Holds valid and invalid entries alike, and invalid entries are created without an
        /// Editor, so lookups filter on Valid before touching Editor.
        /// </summary>
        internal static List<PluginEditor> PluginsList = new List<PluginEditor>();

        static SafeCode safeCode = new SafeCode();
        internal const string plugins = "Plugins";
        /// <summary>
        /// Resolved once from the entry assembly's location, e.g. C:\App\App.exe gives
        /// C:\App\Plugins; every scan and install uses this folder.
        /// </summary>
        static readonly string _pluginsFolder = Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), plugins);
        /// <summary>
        /// Matched inside each plugin subfolder, so FooProfileEditor.dll qualifies while Foo.dll
        /// does not.
        /// </summary>
        const string _pluginsSearchPattern = "*ProfileEditor.dll";

        internal static void LoadPlugins()
        {
            if (!Directory.Exists(_pluginsFolder))
            {
                return;
            }

            // Only subfolders are candidates; DLLs lying directly in the Plugins folder are not
            // scanned.
            var dll_candidates = Directory.GetDirectories(_pluginsFolder).ToList();

            foreach (var dll_candidate in dll_candidates)
            {
                try
                {
                    var plugin_candidate = LoadPlugin(dll_candidate);
                    // A valid equal entry already exists, so only the one whose editor reports the
                    // higher version is kept; on a tie the entry loaded first wins.
                    if (PluginsList.Exists(p => p.Valid && p.Equals(plugin_candidate)))
                    {
                        var version1 = PluginsList.First(p => p.Valid && p.Equals(plugin_candidate));
                        if (plugin_candidate.Editor.GetVersion() > version1.Editor.GetVersion())
                        {
                            // Unloads the older entry and deletes its folder, then falls through
                            // so that the candidate is added.
                            RemovePlugins(version1.DllPath);
                        }
                        else
                        {
                            // The candidate loses: it is deinitialised, its AppDomain is unloaded
                            // and its whole subfolder is deleted from disk.
                            plugin_candidate.Deinit();
                            AppDomain.Unload(plugin_candidate.Domain);
                            Directory.Delete(dll_candidate, recursive: true);

                            continue;
                        }
                    }
                    PluginsList.Add(plugin_candidate);

                }
                catch (Exception ex)
                {
                    // Errors escaping LoadPlugin, such as a wrong DLL count or a failure during
                    // the version swap, become an invalid entry keyed by the folder path instead
                    // of stopping the scan.
                    PluginsList.Add(new PluginEditor() { DllPath = dll_candidate, Valid = false, ValidationErrorMessage = ex.Message });
                }
            }
        }

        public static void RemovePlugins(string pluginPath)
        {
            // Matches DllPath by exact, case-sensitive string comparison; an unknown path does
            // nothing.
            var plugin = (from y in PluginsList where y.DllPath == pluginPath select y).FirstOrDefault();

            if (plugin == null)
            {
                return;
            }
            else
            {
                RemovePlugins(plugin);
            }
        }

        /// <summary>
        /// Every entry equal to plugin is deinitialised, optionally deleted from disk, unloaded and
        /// dropped from the list; passing deleteplugin as false keeps the files, which AddPlugin
        /// does when installing in place.
        /// </summary>
        public static void RemovePlugins(PluginEditor plugin, bool deleteplugin = true)
        {
            PluginsList.Where(p => p.Equals(plugin)).ToList().ForEach(p =>
            {
                p.Deinit();

                if (deleteplugin)
                {
                    // DllPath may be a folder, as on invalid entries from LoadPlugins, or a DLL
                    // file, in which case the DLL's containing folder is deleted.
                    if (Directory.Exists(p.DllPath))
                    {
                        Directory.Delete(p.DllPath, recursive: true);
                    }
                    else if (File.Exists(p.DllPath))
                    {
                        Directory.Delete(Path.GetDirectoryName(p.DllPath), recursive: true);
                    }
                }
                try
                {
                    AppDomain.Unload(p.Domain);
                }
                catch
                {
                    // An unload failure is swallowed unless both plugin and entry are valid and
                    // share the same Solution; then it is rethrown and the remaining removals and
                    // the RemoveAll are skipped.
                    if (plugin.Valid && p.Valid && plugin.Editor.Solution.Equals(p.Editor.Solution))
                    {
                        throw;
                    }
                }
            });

            PluginsList.RemoveAll(y => y.Equals(plugin));
        }
        private static List<string> GetCandidatesFromSpecificFolder(string path)
        {
            return Directory.GetFiles(path, _pluginsSearchPattern).ToList();
        }

        /// <summary>
        /// Returns the editor of the first valid entry whose solution carries this plugin GUID, or
        /// null when none does.
        /// </summary>
        internal static IPluginEditor_1_0 GetPlugin(Guid pluginGuid)
        {
            var p = PluginsList.Where(x => x.Valid && x.Editor.Solution.PluginGuid == pluginGuid).FirstOrDefault();
            if (p == null)
            {
                return null;
            }

            return p.Editor;
        }

        /// <summary>
        /// The plugin passed in must have an Editor, because its Solution is read before filtering.
        /// </summary>
        internal static List<PluginEditor> GetPlugins(PluginEditor plugin)
        {
            var guid = plugin.Editor.Solution.PluginGuid;
            return PluginsList.Where(x => x.Valid && plugin.Equals(x)).ToList();
        }

        /// <summary>
        /// Failures after the AppDomain is created return an invalid entry keyed by the DLL path
        /// once that domain is unloaded, while a wrong DLL count throws.
        /// </summary>
        internal static PluginEditor LoadPlugin(string path)
        {
            var dll_candidates = GetCandidatesFromSpecificFolder(path);

            if (dll_candidates.Count() == 0)
            {
                throw new Exception(ProfileEditorDLL.Properties.Resources.NoCandidate);
            }

            if (dll_candidates.Count() > 1)
            {
                throw new Exception(ProfileEditorDLL.Properties.Resources.MoreThanOneDLLFound);
            }

            // Each plugin gets its own AppDomain named after its folder, so it can later be
            // unloaded on its own.
            var domain = AppDomain.CreateDomain(path, null,
                new AppDomainSetup
                {
                    ApplicationName = path,
                    LoaderOptimization = LoaderOptimization.SingleDomain,
                    ShadowCopyFiles = "true"
                });

            string file_dll = dll_candidates[0];
            try
            {
                // The signature check runs before any type from the DLL is instantiated; a
                // SecurityException from it becomes the signature-error entry below.
                CheckFileSignedWithIntelCert(file_dll, domain);

                var x = new PluginEditor { Editor = CreatePluginInsance(GetPluginEditor(file_dll, domain)), DllPath = file_dll, Domain = domain, Valid = true };
                x.Init();
                return x;
            }
            catch (SecurityException)
            {
                AppDomain.Unload(domain);

                return new PluginEditor() { DllPath = file_dll, Valid = false, ValidationErrorMessage = ProfileEditorDLL.Properties.Resources.LoadPluginSignatureError };
            }
            catch (Exception e)
            {
                AppDomain.Unload(domain);
                // Prefers the inner message, e.g. a plugin constructor failing under Activator
                // arrives wrapped in a TargetInvocationException.
                return new PluginEditor() { DllPath = file_dll, Valid = false, ValidationErrorMessage = e.InnerException != null ? e.InnerException.Message : e.Message };
            }
        }

        /// <summary>
        /// Copies files with overwrite, then recurses into each subfolder; files already in the
        /// destination but absent from the source are left in place.
        /// </summary>
        private static void RecursiveCopy(string source, string destination)
        {
            if (!Directory.Exists(destination))
            {
                Directory.CreateDirectory(destination);
            }

            foreach (var p in new DirectoryInfo(source).GetFiles())
            {
                p.CopyTo(Path.Combine(destination, p.Name), true);
            }

            foreach (var p in new DirectoryInfo(source).GetDirectories())
            {
                RecursiveCopy(p.FullName, Path.Combine(destination, p.Name));
            }

        }

        private static void CopyFolder(string source, string destination)
        {
            if (!Directory.Exists(source))
                throw new FileNotFoundException();

            // An exact string match, so the same folder written two different ways is not treated
            // as equal.
            if (source == destination)
            {
                return;
            }

            RecursiveCopy(source, destination);
        }

        /// <summary>
        /// E.g. DllPath D:\Dl\Foo\FooProfileEditor.dll gives destination Plugins\Foo, and the
        /// stored DllPath becomes Plugins\Foo\FooProfileEditor.dll.
        /// </summary>
        internal static void AddPlugin(PluginEditor plugin)
        {
            if (!plugin.Valid)
            {
                throw new Exception(ProfileEditorDLL.Properties.Resources.InvalidPlugin);
            }

            string destination = Path.Combine(_pluginsFolder, new FileInfo(plugin.DllPath).Directory.Name);
            string basedir = Path.GetDirectoryName(plugin.DllPath);

            // DllPath is rewritten before removal so that the installed location is the path kept
            // in the list.
            plugin.DllPath = Path.Combine(destination, Path.GetFileName(plugin.DllPath));

            // Equal entries are removed first, and their folders are deleted only when installing
            // from elsewhere, so a reinstall in place keeps the files it is about to reuse.
            RemovePlugins(plugin, destination != basedir);

            CopyFolder(basedir, destination);
            // The editor is recreated from the copied DLL in a fresh AppDomain, so the running
            // instance matches the installed files.
            ReloadPlugin(plugin);

            plugin.Init();

            PluginsList.Add(plugin);
        }

        /// <summary>
        /// Unloads the plugin's current domain, then builds a new one named after the DLL path and
        /// a new editor instance; Init is left to the caller.
        /// </summary>
        private static void ReloadPlugin(PluginEditor plugin)
        {
            AppDomain.Unload(plugin.Domain);

            plugin.Domain = AppDomain.CreateDomain(plugin.DllPath, null,
                 new AppDomainSetup
                 {
                     ApplicationName = plugin.DllPath,
                     LoaderOptimization = LoaderOptimization.SingleDomain,
                     ShadowCopyFiles = "true"
                 });
            plugin.Editor = CreatePluginInsance(GetPluginEditor(plugin.DllPath, plugin.Domain));
        }
        /// <summary>
        /// A loader created inside the plugin's domain reads the DLL; while its types are
        /// enumerated, this domain resolves dependencies from the DLL's own folder through
        /// AssemblyLoader.resolve and the static FolderPath.
        /// </summary>
        private static Type GetPluginEditor(string pathToDll, AppDomain domain)
        {
            var assemblyLoaderType = typeof(AssemblyLoader);
            var loader = (AssemblyLoader)domain.CreateInstanceAndUnwrap(assemblyLoaderType.Assembly.FullName, assemblyLoaderType.FullName);

            AppDomain.CurrentDomain.AssemblyResolve += AssemblyLoader.resolve;
            AssemblyLoader.FolderPath = Path.GetDirectoryName(pathToDll);

            var assembly = loader.GetAssembly(pathToDll);
            Type t = null;

            try
            {
                // The first type assignable to IPluginEditor_1_0 is used, so if there are several,
                // GetTypes order decides.
                t = assembly.GetTypes().Where(x =>
                typeof(IPluginEditor_1_0).IsAssignableFrom(x.UnderlyingSystemType)).FirstOrDefault();
            }
            catch (ReflectionTypeLoadException e)
            {
                // When some types fail to load, only the loaded ones are searched; a match among
                // them rethrows the load exception, otherwise t stays null and the not-an-editor
                // error is raised below.
                t = e.Types.Where(x =>
                x != null && typeof(IPluginEditor_1_0).IsAssignableFrom(x.UnderlyingSystemType)).FirstOrDefault();

                if (t != null)
                    throw e;
            }

            AppDomain.CurrentDomain.AssemblyResolve -= AssemblyLoader.resolve;

            if (t == null)
            {
                throw new Exception(ProfileEditorDLL.Properties.Resources.NotIProfileEditor);
            }

            return t;
        }

        /// <summary>
        /// Check that the dll is signed with Intel certificate
        /// </summary>
        /// <param name="path">Path to DLL to be checked</param>
        private static void CheckFileSignedWithIntelCert(string path, AppDomain domain)
        {
            // Loads the DLL reflection-only, so none of its code runs, and hands it with this
            // domain's base folder to safeCode's referenced-assembly signature validation.
            var assemblyLoaderType = typeof(AssemblyLoader);
            var loader = (AssemblyLoader)domain.CreateInstanceAndUnwrap(assemblyLoaderType.Assembly.FullName, assemblyLoaderType.FullName);
            AppDomain.CurrentDomain.AssemblyResolve += AssemblyLoader.resolve;
            AssemblyLoader.FolderPath = Path.GetDirectoryName(path);
            var assembly = loader.GetReflectionOnlyAssembly(path);

            AppDomain.CurrentDomain.AssemblyResolve -= AssemblyLoader.resolve;

            safeCode.ValidateReferencedAssembliesSignature(assembly, Path.GetDirectoryName(AppDomain.CurrentDomain.BaseDirectory), 0, path, false);
        }


        private static IPluginEditor_1_0 CreatePluginInsance(Type pluginType)
        {
            // Activator.CreateInstance needs a public parameterless constructor and builds the
            // instance in the calling domain.
            var x = Activator.CreateInstance(pluginType);
            var result = (IPluginEditor_1_0)x;
            return result;
        }
    }

    /// <summary>
    /// Created inside plugin domains through CreateInstanceAndUnwrap; as a MarshalByRefObject the
    /// caller gets a proxy, so its instance methods run in the plugin's domain.
    /// </summary>
    internal class AssemblyLoader : MarshalByRefObject
    {
        /// <summary>
        /// Static per domain: the folder resolve searches, set by Plugins just before each load.
        /// </summary>
        internal static string FolderPath;
        /// <summary>
        /// Reads the whole file and loads from bytes, so the loaded assembly is not tied to the
        /// file on disk.
        /// </summary>
        internal Assembly GetAssembly(string path)
        {
            byte[] assemblyBytes;
            using (var stream = File.OpenRead(path))
            {
                assemblyBytes = new byte[stream.Length];
                stream.Read(assemblyBytes, 0, (int)stream.Length);
            }
            return Assembly.Load(assemblyBytes);
        }

        internal Assembly GetReflectionOnlyAssembly(string path)
        {
            byte[] assemblyBytes;
            using (var stream = File.OpenRead(path))
            {
                assemblyBytes = new byte[stream.Length];
                stream.Read(assemblyBytes, 0, (int)stream.Length);
            }

            return Assembly.ReflectionOnlyLoad(assemblyBytes);
        }

        internal static Assembly resolve(object sender, ResolveEventArgs args)
        {
            string folderPath = string.IsNullOrEmpty(FolderPath) ? Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), "Plugins") : FolderPath;
            string assemblyPath = args.Name.Substring(0, args.Name.IndexOf(','));
            string filePath = Path.Combine(folderPath, assemblyPath + ".dll");
            if (File.Exists(filePath))
            {
                var assemblyBytes = new byte[] { };
                using (var stream = File.OpenRead(filePath))
                {
                    assemblyBytes = new byte[stream.Length];
                    stream.Read(assemblyBytes, 0, (int)stream.Length);
                }
                return Assembly.Load(assemblyBytes);
            }
            else
            {
                // Not on disk: the assembly holding AssemblyLoader answers when asked for by its
                // full name; any other request gets null and the normal load failure.
                if (Assembly.GetExecutingAssembly().FullName == args.Name)
                {
                    return Assembly.GetExecutingAssembly();
                }
            }

            return null;
        }
    }
}
