/*
 * Wraps one loaded plugin editor: its interface object, the AppDomain it was loaded into, its DLL
 * path and its validation result. Init and Deinit call the editor's own Init and Deinit through
 * ThreadInvoker.RunWithTimeout, with limits of 10 and 30 seconds. The initialized flag lets Deinit
 * reach the editor only after Init's timed call has returned, and the finalizer calls Deinit if
 * that flag is still set. Equals treats two wrappers as the same plugin when their DLLs share a
 * directory, or when both are valid and their editors report equal solutions.
 */
using System;
using System.IO;

namespace ProfileEditorDLL.Models
{
    class PluginEditor
    {
        internal const int InitTimeout = 10; // in seconds
        internal const int DeinitTimeout = 30; // in seconds
        internal const int ValidateTimeout = 5; // in seconds

        /// <summary>
        /// Set only after Init's timed call returns without throwing. Deinit clears it even when
        /// its own call fails, so a second Deinit does nothing.
        /// </summary>
        private bool initialized;

        internal PluginEditor()
        {
            Valid = false;
            initialized = false;
        }
        ~PluginEditor()
        {
            if (initialized)
            {
                Deinit();
            }
        }

        internal ProfileEditorCommons.IPluginEditor_1_0 Editor { get; set; }
        internal AppDomain Domain { get; set; }
        internal string DllPath { get; set; }
        internal bool Valid { get; set; }
        internal string ValidationErrorMessage { get; set; }

        public override bool Equals(object obj)
        {
            if (!(obj is PluginEditor))
            {
                return false;
            }

            PluginEditor p = obj as PluginEditor;
            // The directory check runs first, so invalid plugins can still match by location.
            // Editor.Solution is only compared when both wrappers are Valid.
            return (Path.GetDirectoryName(p.DllPath) == Path.GetDirectoryName(DllPath) || (p.Valid && Valid && p.Editor.Solution.Equals(Editor.Solution)));
        }

        internal void Init()
        {
            if (Editor != null)
            {
                ThreadInvoker ti = new ThreadInvoker();
                ti.RunWithTimeout(delegate
                {
                    Editor.Init();
                }, InitTimeout);
                // Not reached if RunWithTimeout throws, so a failed Init leaves the plugin
                // uninitialized and Deinit skips it.
                initialized = true;
            }
        }

        // in case of timeout - do not call deinit again
        // will cause exception
        internal void Deinit()
        {
            if (Editor != null && initialized)
            {
                try
                {
                    ThreadInvoker ti = new ThreadInvoker();
                    ti.RunWithTimeout(delegate
                    {
                        Editor.Deinit();
                    }, DeinitTimeout);
                }
                catch
                { }
            }
            // Reset even after an exception or when there is no editor. This is what keeps Deinit
            // from being called again on the editor.
            initialized = false;
        }
    }
}
