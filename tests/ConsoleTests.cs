using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Gui.Forms;
using Gui.ProfileWizard;
using Gui.Program;
using Gui.WizardState;
using SylaVex.DatabaseObjects;
using SylaVex.Utils;
using Xunit;

namespace SCS.Tests
{
    /// <summary>
    /// The console (001) under Xvfb: its two windows as the start opens them, and the rules of the
    /// profile wizard.
    /// </summary>
    [Collection("WMI")]
    public class ConsoleTests
    {
        /// <summary>
        /// Every control shows, and no two shown siblings overlap.
        /// </summary>
        private static void AssertLaidOut(Control parent)
        {
            Control[] shown = parent.Controls.Cast<Control>().Where(c => c.Visible && c.Dock == DockStyle.None).ToArray();
            for (int i = 0; i < shown.Length; i++)
            {
                Assert.True(shown[i].Width > 0 && shown[i].Height > 0, shown[i].Name);
                for (int j = i + 1; j < shown.Length; j++)
                    Assert.False(shown[i].Bounds.IntersectsWith(shown[j].Bounds), shown[i].Name + " overlaps " + shown[j].Name);
                AssertLaidOut(shown[i]);
            }
        }

        [Fact]
        public void StartShowsWelcomeFormAndTheDesignerOnAFolder()
        {
            WizardFlow.EXEType = GUIType.STAND_ALONE;
            using (var welcome = new WelcomeForm())
            {
                welcome.Show();
                Application.DoEvents();
                AssertLaidOut(welcome);
                Assert.Contains(welcome.Controls.Cast<Control>(), c => c is GroupBox && c.Controls.OfType<LinkLabel>().Any(l => l.Text.Length > 0));
                welcome.Close();
            }

            // DESIGNER: ProfileEditing on the folder that the console last used
            string folder = ProgramRunner.NewTempDir();
            string settings = SylaVex.DatabaseObjects.Database.GetLocalUserAppPath();
            Directory.CreateDirectory(Path.GetDirectoryName(settings));
            Assert.True(ConfigManager.Me.SetParam(settings, "LastProfilesFolder", folder));
            WizardFlow.Mode = WizardMode.DESIGNER;
            using (var editing = new ProfileEditing())
            {
                Assert.False(editing.hasProblem);
                editing.Show();
                Application.DoEvents();
                var txtFolder = (TextBox)typeof(ProfileEditing).GetField("txtFolder", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(editing);
                Assert.Equal(folder, txtFolder.Text);
                editing.Close();
            }
        }

        [Fact]
        public void ProfileWizardPagesChainThroughTheAccessControlList()
        {
            WizardFlow.WIPProfile = new Profile();
            Assert.Same(ProfileAclPage.Me(), ProfileADPage.Me().GetNextPage(true));
            Assert.Same(ProfileDomainsPage.Me(), ProfileAclPage.Me().GetNextPage(true));
            Assert.Same(ProfileADPage.Me(), ProfileAclPage.Me().GetPreviousPage(true));
            Assert.Same(ProfileAclPage.Me(), ProfileDomainsPage.Me().GetPreviousPage(true));

            // an access control list that is on needs a user
            WizardFlow.WIPProfile.ACLEnabled = true;
            Assert.False(ProfileAclPage.Me().ValidateData());
            WizardFlow.WIPProfile.AclList.Add(new AclEntry { UserName = "operator", Digest = true });
            Assert.True(ProfileAclPage.Me().ValidateData());
            ProfileAclPage.Me().KillPage();
        }

        private static T Field<T>(object page, string name)
        {
            return (T)page.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(page);
        }

        [Fact]
        public void ProfileGeneralPageRefusesWeakPasswords()
        {
            WizardFlow.WIPProfile = new Profile();
            WizardFlow.Mode = WizardMode.DESIGNER;
            ProfileGeneralPage page = ProfileGeneralPage.Me(true);
            Field<RadioButton>(page, "rbtnFixed").Checked = true;
            Field<TextBox>(page, "txbPassword").Text = "Mebx!Pass1";
            Field<TextBox>(page, "DigestPasswordTextBox").Text = "admin";
            Assert.False(page.ValidateData());
            Field<TextBox>(page, "DigestPasswordTextBox").Text = "Adm1n!Password";
            Assert.True(page.ValidateData());

            // a KVM password, when given, must be strong too
            Field<CheckBox>(page, "EnableKVM").Checked = true;
            Field<TextBox>(page, "RFBPasswordTextBox").Text = "kvm";
            Assert.False(page.ValidateData());
            Field<TextBox>(page, "RFBPasswordTextBox").Text = string.Empty;
            Assert.True(page.ValidateData());
            page.KillPage();
        }

        [Fact]
        public void ProfileInputRulesRefuseWrongValues()
        {
            Assert.False(SylaVex.Utils.Utils.IsStrongPassword(SecureStringUtil.String2SecureStr("Passw0rd_"), 32, true));   // '_' only where allowed
            Assert.True(SylaVex.Utils.Utils.ValidateFQDN("pc1.lab.example", false));
            Assert.False(SylaVex.Utils.Utils.ValidateFQDN("pc1", false));
            Assert.False(SylaVex.Utils.Utils.ValidateFQDN("-pc.lab.example", false));
            Assert.True(SylaVex.Utils.Utils.validateSubnet("255.255.255.0"));
            Assert.False(SylaVex.Utils.Utils.validateSubnet("255.0.255.0"));
            Assert.True(SylaVex.Utils.Utils.IsLegalSetupName("Office WiFi_1"));
            Assert.False(SylaVex.Utils.Utils.IsLegalSetupName("Office;WiFi"));
        }

        [Fact]
        public void SearchCriteriaBecomeWqlAndComeBack()
        {
            var criteria = new Criteria { Field = ScsStrings.Properties.Localised.UUID, Operator = ScsStrings.Properties.Localised.STARTS_WITH, Value = "AB'C" };
            string sql = SQLConverter.GetSystemsSQLQueryString(criteria);
            Assert.Equal("Name LIKE 'AB\\'C%'", sql);

            string letters = null;
            Assert.True(CustomSearchParser.ParseFilter("A AND (B OR C)", (id, post, op) => id == "A" ? sql : "X = " + id.Length, out letters));
            Assert.Equal("Name LIKE 'AB\\'C%' AND (X = 1 OR X = 1)", letters);
            string back;
            Assert.False(CustomSearchParser.ParseFilter("A AND OR B", (id, post, op) => id, out back));
            Assert.Equal(string.Empty, back);

            var read = new Criteria();
            Assert.Equal(0, SQLConverter.GetSystemsSearchCriteria(sql, ref read, null));
            Assert.Equal(criteria.Operator, read.Operator);
            Assert.Equal("AB'C", read.Value);
            var state = new Criteria();
            Assert.Equal(0, SQLConverter.GetSystemsSearchCriteria("ManagedState = 1", ref state, null));
            var more = new Criteria();
            Assert.Equal(2, SQLConverter.GetSystemsSearchCriteria("ManagedState = 0", ref more, state));
            Assert.Equal("(ManagedState = 1 OR ManagedState = 0)", SQLConverter.GetSystemsSQLQueryString(state));
            Assert.Equal(1, SQLConverter.GetSystemsSearchCriteria("Unknown = 1", ref more, null));
        }
    }
}
