using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using ProfileEditorDLL.Models;
using Xunit;

namespace SCS.Tests
{
    /// <summary>
    /// What of the profile editor (011) runs without WPF: recent files, profile files, plug-ins.
    /// </summary>
    public class ProfileEditorTests
    {
        [Fact]
        public void RecentFilesKeepFiveASolutionAndDropMissingFiles()
        {
            string dir = ProgramRunner.NewTempDir();
            var solution = new SolutionRecentFiles(Guid.NewGuid());
            var files = Enumerable.Range(1, 6).Select(i => Path.Combine(dir, "profile" + i + ".xml")).ToList();
            files.ForEach(f => File.WriteAllText(f, "<Profile/>"));
            files.ForEach(solution.AddFile);
            Assert.Equal(5, solution.RecentFiles.Count);
            Assert.Equal(files[5], solution.RecentFiles[0].FilePath);

            RecentFiles.Instance.RecentFilesList.Clear();
            RecentFiles.Instance.RecentFilesList.Add(solution);
            File.Delete(files[3]);
            MemoryStream written = RecentFiles.Serialize();

            written.Position = 0;
            RecentFiles.Deserialize(written);
            var back = RecentFiles.Instance.GetAndUpdateRecentFiles().Single();
            Assert.Equal(solution.Solution, back.Solution);
            Assert.Equal(new[] { files[5], files[4], files[2], files[1] }, back.RecentFiles.Select(f => f.FilePath).ToArray());

            // a solution whose files are all gone keeps no file
            files.ForEach(File.Delete);
            written = RecentFiles.Serialize();
            written.Position = 0;
            RecentFiles.Deserialize(written);
            Assert.Empty(RecentFiles.Instance.GetAndUpdateRecentFiles().Single().RecentFiles);
        }

        [Fact]
        public void AProfileNamesItsSolutionByComponentId()
        {
            var document = new XmlDocument();
            document.LoadXml("<Profile><ManagedElement component-id='\"0b93a9cb-64b1-43ed-bc33-e5b0b8692694\"'/></Profile>");
            Assert.Equal(new Guid("0b93a9cb-64b1-43ed-bc33-e5b0b8692694"), new Profile(document).Solution);

            document.LoadXml("<Profile><Other/></Profile>");
            Assert.Throws<Exception>(() => new Profile(document));
        }

        [Fact]
        public void PluginsOfTheHostsFolderAreRefusedUnsigned()
        {
            string plugins = Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), "Plugins");
            Assert.False(Directory.Exists(plugins), "the host's Plugins folder is the test's");
            Directory.CreateDirectory(plugins);
            try
            {
                // what ProfileEditor.EnumerateSolutions lists (ProfileEditor itself needs WPF)
                Plugins.LoadPlugins();
                Assert.Empty(Plugins.PluginsList);

                string folder = Path.Combine(plugins, "Unsigned");
                Directory.CreateDirectory(folder);
                File.Copy(typeof(ProfileEditorCommons.SolutionFramework).Assembly.Location, Path.Combine(folder, "UnsignedProfileEditor.dll"));

                Plugins.LoadPlugins();
                var plugin = Plugins.PluginsList.Single();
                Assert.False(plugin.Valid);
                Assert.Equal(ProfileEditorDLL.Properties.Resources.LoadPluginSignatureError, plugin.ValidationErrorMessage);
            }
            finally
            {
                Plugins.PluginsList.Clear();
                Directory.Delete(plugins, true);
            }
        }
    }
}
