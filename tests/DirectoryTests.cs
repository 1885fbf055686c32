using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using SylaVex.DatabaseObjects;
using SylaVex.Model;
using SylaVex.Utils;
using Xunit;

namespace SCS.Tests
{
    /// <summary>
    /// Starts the domain controller's stand-in (slapd with stubs/Directory) on a free port and points
    /// the console's directory access at it; stops it by its process id.
    /// </summary>
    public sealed class DirectoryFixture : IDisposable
    {
        private readonly int pid;

        public DirectoryFixture()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string script = Path.Combine(ProgramRunner.BinDir, "..", "stubs", "Directory", "start.sh");
            using (var start = Process.Start(new ProcessStartInfo("bash", "\"" + script + "\" " + port) { UseShellExecute = false, RedirectStandardOutput = true }))
            {
                pid = int.Parse(start.StandardOutput.ReadToEnd().Trim());
                start.WaitForExit();
            }
            Environment.SetEnvironmentVariable("SCS_AD_SERVER", "127.0.0.1:" + port);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("SCS_AD_SERVER", null);
            Process.GetProcessById(pid).Kill();
        }
    }

    /// <summary>
    /// The console's domain jobs through ActiveDirectoryManager against the directory stand-in; the OU
    /// picker's window runs with the console tests, one at a time.
    /// </summary>
    [Collection("WMI")]
    public class DirectoryTests : IClassFixture<DirectoryFixture>
    {
        [Fact]
        public void TheDomainsOrganizationalUnitsAreListedAsTheOuPickerExpandsThem()
        {
            // the domains as the console's background update lists them, once that update is done
            Assert.True(System.Threading.SpinWait.SpinUntil(() => Database.Me.DomainsUpdated, TimeSpan.FromSeconds(30)), "the domain update did not end");
            Database.Me.DomainsNodes.Clear();
            ActiveDirectoryManager.GetDomains(ref Database.Me.DomainsNodes);
            using (var picker = new Gui.Forms.SelectADOU())
            {
                var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
                var tree = (TreeView)typeof(Gui.Forms.SelectADOU).GetField("tvADOU", flags).GetValue(picker);
                TreeNode domain = Assert.Single(tree.Nodes.Cast<TreeNode>());
                Assert.Equal("LAB", domain.Text);

                typeof(Gui.Forms.SelectADOU).GetMethod("tvADOU_BeforeExpand", flags).Invoke(picker, new object[] { tree, new TreeViewCancelEventArgs(domain, false, TreeViewAction.Expand) });
                Assert.Equal(new[] { "ou=Engineering", "ou=Sales" }, domain.Nodes.Cast<TreeNode>().Select(node => node.Text).OrderBy(text => text).ToArray());
                tree.SelectedNode = domain.Nodes.Cast<TreeNode>().First(node => node.Text == "ou=Sales");
                Assert.Equal("ou=Sales,dc=lab,dc=example", picker.Path);
            }
        }

        [Fact]
        public void TheDomainsSecurityGroupsAreListed()
        {
            var groups = ActiveDirectoryManager.GetSecurityGroups(string.Empty);
            Assert.Equal(new[] { "AMT Operators", "Help Desk" }, groups.Values.OrderBy(name => name).ToArray());
            Assert.Equal("AMT Operators", ActiveDirectoryManager.GetSecurityGroups("lab.example")["CN=AMT Operators,DC=lab,DC=example"]);

            // a profile's group that the directory no longer lists still opens the picker, named by its CN
            Database.Me.SecurityGroups = groups;
            using (var picker = new Gui.Forms.SelectADSecGroups(new System.Collections.Generic.List<string> { "CN=Old Team,DC=lab,DC=example" }))
                Assert.Equal("CN=Old Team,DC=lab,DC=example", picker.SelectedGroups["Old Team"]);
            Database.Me.SecurityGroups = null;
        }

        [Fact]
        public void TheEnterpriseCaIsListedWithItsTemplatesForTheTlsPage()
        {
            var authorities = new BindingList<CertificateAuthority>();
            var roots = new BindingList<DisplayCertificate>();
            Assert.True(CertificateTemplateTableModel.GetAllCAsAndTrustedRoots(ref authorities, ref roots));
            CertificateAuthority authority = Assert.Single(authorities);
            Assert.Equal(@"ca.lab.example\LabCA", authority.NameForDB);
            Assert.Equal(CertificateAuthority.CAType.Enterprise, authority.Ca_type);
            Assert.Equal(new[] { "AMTClient", "WebServer" }, authority.Templates.Select(template => template.name).OrderBy(name => name).ToArray());
        }
    }
}
