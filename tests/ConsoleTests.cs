using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Gui.Forms;
using Gui.ProfileWizard;
using Gui.Program;
using Gui.Utils;
using Gui.WizardState;
using SylaVex.DatabaseObjects;
using SylaVex.Model;
using SylaVex.Utils;
using Xunit;

namespace SCS.Tests
{
    /// <summary>
    /// The console (001) under Xvfb: its two windows as the start opens them, and the rules of the
    /// profile wizard.
    /// </summary>
    [Collection("WMI")]
    public class ConsoleTests : IDisposable
    {
        /// <summary>
        /// The user's console settings as they were before the test, put back when it ends; where
        /// there were none, the file that the test made goes.
        /// </summary>
        private static readonly string settingsFile = Database.GetLocalUserAppPath();
        private readonly string userSettings = File.Exists(settingsFile) ? File.ReadAllText(settingsFile) : null;

        public void Dispose()
        {
            if (userSettings != null)
                File.WriteAllText(settingsFile, userSettings);
            else
                File.Delete(settingsFile);
        }

        [Fact]
        public void StartShowsWelcomeFormWithItsTwoChoices()
        {
            WizardFlow.EXEType = GUIType.STAND_ALONE;
            using (var welcome = new WelcomeForm())
            {
                welcome.Show();
                Application.DoEvents();
                string[] choices = welcome.Controls.OfType<GroupBox>().SelectMany(box => box.Controls.OfType<LinkLabel>()).Where(link => link.Visible).Select(link => link.Text).ToArray();
                Assert.Contains("Configure this system", choices);
                Assert.Contains("Create and edit profiles", choices);
                welcome.Close();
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

            // stored directory attributes that don't parse come back as they were, not as groups
            WizardFlow.WIPProfile.ADCustomAttributes = "dn:CN=pc1\n";
            ProfileADPage.Me().SetData();
            ProfileADPage.Me().GetData();
            Assert.Equal("dn:CN=pc1\n", WizardFlow.WIPProfile.ADCustomAttributes);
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
        public void SystemsSearchFilterLoadsIntoTheSearchControlAndComesBack()
        {
            const string sql = "(Name LIKE 'AB%' AND (AMTFqdn LIKE '%lab%' OR ManagedState = 1))";
            using (var form = new Form())
            {
                var search = new AdvancedPlatformSearch(new PlatformFilter { SQLFilter = sql }, form);
                Assert.True(search.Legal);
                Assert.Equal(sql, search.GetFilter().SQLFilter);
            }
        }

        [Fact]
        public void ASystemsSearchShowsItsRowsAcrossTheResultArea()
        {
            LogIn();
            WizardFlow.EXEType = GUIType.INSTALLED;
            WizardFlow.Mode = WizardMode.DESIGNER;
            CloseMessages();
            using (var editing = new ProfileEditing())
            {
                editing.Show();
                Application.DoEvents();
                Action<string> click = name => typeof(ProfileEditing).GetMethod(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(editing, new object[] { null, EventArgs.Empty });
                click("gbwbMachines_Click");
                click("btnSearch_Click");
                Field<TextBox>(editing, "txbAMTFqdn").Text = "pc";
                click("btnDoSearch_Click");

                var area = Field<Panel>(editing, "pnlSystems");
                var container = Field<Panel>(editing, "pnlPlatformDGVContainer");
                var grid = (DataGridView)Field<SplitContainer>(editing, "splcntnrPlatforms").Panel1.Controls[0];
                Assert.Equal(2, grid.RowCount);
                Assert.True(container.Right <= area.ClientSize.Width, "container " + container.Right + " in " + area.ClientSize.Width);
                Assert.Equal(container.ClientSize.Width, grid.Width);

                // a click on a header sorts the rows the way its arrow points
                DataGridViewColumn uuid = grid.Columns.Cast<DataGridViewColumn>().Single(c => c.HeaderText == "UUID");
                typeof(DataGridView).GetMethod("OnColumnHeaderMouseClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(grid, new object[] { new DataGridViewCellMouseEventArgs(uuid.Index, -1, 5, 5, new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0)) });
                string[] uuids = grid.Rows.Cast<DataGridViewRow>().Select(r => ((Platform)r.DataBoundItem).UUID).ToArray();
                Assert.Equal(uuid.HeaderCell.SortGlyphDirection == SortOrder.Descending ? uuids.OrderByDescending(u => u, StringComparer.Ordinal) : uuids.OrderBy(u => u, StringComparer.Ordinal), uuids);
                editing.Close();
            }
        }

        [Fact]
        public void ProfilePreviewShowsEachCertificateKindsLines()
        {
            var text = new RichTextBox();
            var profile = new Profile { Name = "Preview" };
            profile.TLSData.Type = TLS.TLS_TYPE.SERVER;
            CertificateGenProps cert = profile.TLSData.CertGenProps;
            cert.CertGenType = new CertificateGenProps.CertGenDesc(CertificateGenProps.CertGenDesc.CertGenType.CA_GENERATED);
            cert.CA = new CertificateAuthority { Ca_name = "LabCA", Location = "ca.lab.example", Ca_type = CertificateAuthority.CAType.Enterprise };
            cert.Template = "WebServer";
            cert.CNFields = new[] { CertCNField.FQDN };

            ProfilePreviewInRichtxt.FillProfileText(text, profile);
            Assert.Contains("template: WebServer", text.Text);

            cert.CA.Ca_type = CertificateAuthority.CAType.Standalone;
            ProfilePreviewInRichtxt.FillProfileText(text, profile);
            Assert.Contains("CA: " + cert.CA.NameForDB + ", common names:", text.Text);

            cert.CertGenType = new CertificateGenProps.CertGenDesc(CertificateGenProps.CertGenDesc.CertGenType.MEDIATION_CA);
            cert.CertPath = "mediator.lab.example";
            ProfilePreviewInRichtxt.FillProfileText(text, profile);
            Assert.Contains("Mediation location: mediator.lab.example", text.Text);
            Assert.DoesNotContain("template:", text.Text);
        }

        private static System.Collections.Generic.List<string> messageTexts;

        /// <summary>
        /// Closes the message boxes that the console shows while a test runs, keeping their texts
        /// in the list of the latest call.
        /// </summary>
        private static System.Collections.Generic.List<string> CloseMessages()
        {
            messageTexts = new System.Collections.Generic.List<string>();
            var timer = new Timer { Interval = 200, Enabled = true };
            timer.Tick += (s, e) =>
            {
                foreach (var message in Application.OpenForms.OfType<AMT_SW_GUI.MessageForm>().ToArray())
                {
                    messageTexts.Add(string.Join(" ", AllControls(message).Select(c => c.Text)));
                    message.Close();
                }
            };
            return messageTexts;
        }

        private static System.Collections.Generic.IEnumerable<Control> AllControls(Control parent)
        {
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(AllControls(c)));
        }

        private static ProfileEditing StandAloneOn(string folder)
        {
            WizardFlow.EXEType = GUIType.STAND_ALONE;
            WizardFlow.Mode = WizardMode.DESIGNER;
            Directory.CreateDirectory(Path.GetDirectoryName(settingsFile));
            Assert.True(ConfigManager.Me.SetParam(settingsFile, "LastProfilesFolder", folder));
            // a new process: the profile behaviors keep the first ProfileEditing that they are given
            typeof(ProfileEditing).GetNestedType("XMLProfilesBehavior", System.Reflection.BindingFlags.NonPublic).GetField("instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
            var editing = new ProfileEditing();
            Assert.False(editing.hasProblem);
            editing.Show();
            Application.DoEvents();
            return editing;
        }

        [Fact]
        public void StandAloneListsXmlProfilesOfBothSpellingsAndDuplicatesBesideThem()
        {
            string folder = ProgramRunner.NewTempDir();
            foreach (string name in new[] { "lab.xml", "office.XML" })
            {
                var profile = new XMLFileProfile { Path = Path.Combine(folder, name), Name = name, TargetSolution = SylaVex.Common.KnownSolutions.AMT };
                string message = string.Empty;
                Assert.True(ProfileXMLTableModel.SaveProfileAsXML(ref profile, SecureStringUtil.String2SecureStr(string.Empty), ref message), message);
            }

            using (var editing = StandAloneOn(folder))
            {
                Assert.Equal(folder, Field<TextBox>(editing, "txtFolder").Text);
                Assert.Contains(SylaVex.Common.KnownSolutions.AMT, editing.Plugins);
                var list = Field<ListBox>(editing, "listBoxProfiles");
                var profiles = list.Items.OfType<XMLFileProfile>().ToList();
                Assert.Equal(new[] { "lab.xml", "office.XML" }, profiles.Select(p => Path.GetFileName(p.Path)).OrderBy(n => n).ToArray());

                list.SelectedItem = profiles.Single(p => p.Path.EndsWith("lab.xml"));
                Field<Button>(editing, "btnDuplicate").PerformClick();
                Assert.True(File.Exists(Path.Combine(folder, "Copy of lab.xml")));
                editing.Close();
            }
        }

        [Fact]
        public void AWrongPasswordIsSaidAndTheRightOneOpensTheFile()
        {
            string path = Path.Combine(ProgramRunner.NewTempDir(), "secret.xml");
            var profile = new XMLFileProfile { Path = path, Name = "secret", TargetSolution = SylaVex.Common.KnownSolutions.AMT };
            string message = string.Empty;
            Assert.True(ProfileXMLTableModel.SaveProfileAsXML(ref profile, SecureStringUtil.String2SecureStr("Enc!Pass12"), ref message), message);

            using (var dialog = new EnterPassword(path, false))
            {
                var texts = CloseMessages();
                Field<TextBox>(dialog, "txtPassword").Text = "wrong";
                Assert.False(dialog.Apply());
                Assert.Contains(texts, t => t.Contains(ScsStrings.Properties.Localised.XML_PASSWORD_BAD));

                Field<TextBox>(dialog, "txtPassword").Text = "Enc!Pass12";
                Assert.True(dialog.Apply());
            }
        }

        /// <summary>
        /// Runs the welcome screen's help in a domain whose base is the console's folder, as the
        /// console runs it; the message texts that it shows come back.
        /// </summary>
        public class HelpProbe : MarshalByRefObject
        {
            public string[] ClickHelp()
            {
                var texts = CloseMessages();
                using (var welcome = new WelcomeForm())
                {
                    typeof(WelcomeForm).GetMethod("RunHelp", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(welcome, null);
                }
                return texts.ToArray();
            }
        }

        [Fact]
        public void AHelpButtonOpensTheHelpPageOfItsIdUnderHelpfiles()
        {
            AppDomain console = AppDomain.CreateDomain("console", null, new AppDomainSetup { ApplicationBase = ProgramRunner.BinDir });
            var probe = (HelpProbe)console.CreateInstanceFromAndUnwrap(typeof(HelpProbe).Assembly.Location, typeof(HelpProbe).FullName);
            Assert.DoesNotContain(probe.ClickHelp(), t => t.Contains(ScsStrings.Properties.Localised.ERR_HELP_BROW_CAN_NOT_FIND_FILES));

            // Mono's WebBrowser has no engine, so the page is followed as helpRedirection.htm follows
            // it: the topic that the folder's csh.js names for the welcome screen's id 2500
            string folder = Path.Combine(ProgramRunner.BinDir, "helpfiles", "en-us");
            Assert.True(File.Exists(Path.Combine(ProgramRunner.BinDir, "helpRedirection.htm")));
            var topic = System.Text.RegularExpressions.Regex.Match(File.ReadAllText(Path.Combine(folder, "csh.js")), "\"2500\": \"([^\"]+)\"");
            Assert.True(topic.Success && File.Exists(Path.Combine(folder, topic.Groups[1].Value)), topic.Value);
        }

        [Fact]
        public void TheLoginDialogTakesAnotherComputersFQDNAndRefusesANameWithASpace()
        {
            using (var login = new AutoLogin())
            {
                Field<RadioButton>(login, "rbtnDomain").Checked = true;
                Field<TextBox>(login, "txbFQDN").Text = "rcs-server.lab.example";
                Assert.True(Field<Button>(login, "btnLogin").Enabled);
                Field<TextBox>(login, "txbFQDN").Text = "rcs server.lab.example";
                Assert.False(Field<Button>(login, "btnLogin").Enabled);
            }
        }

        private static void LogIn()
        {
            string error;
            bool profiles, systems;
            Assert.True(SylaVex.Controls.WMIManager.Login(out error, out profiles, out systems), error);
            // as the login form keeps them
            ServiceSettings settings;
            Assert.True(SylaVex.Model.ServiceSettingsTableModel.GetServiceSettings(out settings, out error), error);
            SylaVex.DatabaseObjects.Database.Me.serviceSettings = settings;
        }

        [Fact]
        public void ASystemsLogSortsOnAClickOnAHeaderAndTheNextClickReversesIt()
        {
            LogIn();
            Platform system = null;
            Assert.True(SylaVex.Model.PlatformTableModel.GetPlatform("UUID-1", ref system));
            var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
            var orders = new System.Collections.Generic.List<DateTime[]>();
            var arrows = new System.Collections.Generic.List<SortOrder>();
            using (var details = new PlatformItemUserControl(system))
            using (var timer = new Timer { Interval = 200, Enabled = true })
            {
                // the log opens as a dialog: its date header is clicked twice there
                timer.Tick += (s, e) =>
                {
                    OpLogsDGVViewer viewer = Application.OpenForms.OfType<OpLogsDGVViewer>().FirstOrDefault();
                    if (viewer == null || !viewer.Visible)
                        return;
                    timer.Enabled = false;
                    LogDGV grid = viewer.Controls.OfType<LogDGV>().Single();
                    int date = grid.Columns.Cast<DataGridViewColumn>().Single(c => c.HeaderText == "Date and Time").Index;
                    for (int click = 0; click < 2; click++)
                    {
                        typeof(DataGridView).GetMethod("OnColumnHeaderMouseClick", flags).Invoke(grid, new object[] { new DataGridViewCellMouseEventArgs(date, -1, 5, 5, new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0)) });
                        orders.Add(grid.Rows.Cast<DataGridViewRow>().Select(r => ((LogItem)r.DataBoundItem).InsertTime).ToArray());
                        arrows.Add(grid.Columns[date].HeaderCell.SortGlyphDirection);
                    }
                    viewer.Close();
                };
                typeof(PlatformItemUserControl).GetMethod("llblLog_LinkClicked", flags).Invoke(details, new object[] { null, null });
            }
            Assert.Equal(2, orders.Count);
            Assert.Equal(3, orders[0].Length);
            Assert.True(orders[0].SequenceEqual(orders[0].OrderBy(t => t)) || orders[0].SequenceEqual(orders[0].OrderByDescending(t => t)), "not in date order");
            Assert.Equal(Enumerable.Reverse(orders[0]), orders[1]);
            // the rows run the way the header's arrow points
            Assert.Equal(arrows[0] == SortOrder.Descending ? orders[0].OrderByDescending(t => t) : orders[0].OrderBy(t => t), orders[0]);
        }

        [Fact]
        public void ServiceSettingsOpenAndAChangeIsKeptInTheService()
        {
            LogIn();
            using (var settings = new ServiceSettingsForm())
            {
                settings.Show();
                // the SQL servers are looked for on a thread of their own; under Mono there are none
                System.Threading.Thread.Sleep(500);
                Application.DoEvents();
                Field<NumericUpDown>(settings, "numericUpDown1").Value = 20;
                Assert.True(settings.Apply());
                settings.Close();
            }
            using (var again = new ServiceSettingsForm())
            {
                Assert.Equal(20, Field<NumericUpDown>(again, "numericUpDown1").Value);
            }
        }

        [Fact]
        public void TheStorageKeyImportAndExportOpenTheirFileDialogs()
        {
            LogIn();
            using (var settings = new ServiceSettingsForm())
            {
                settings.Show();
                Field<TabControl>(settings, "amtFlatTabControl1").SelectedTab = Field<TabPage>(settings, "storage");
                Application.DoEvents();
                var dialogs = new System.Collections.Generic.List<string>();
                using (var timer = new Timer { Interval = 200, Enabled = true })
                {
                    timer.Tick += (s, e) =>
                    {
                        foreach (var dialog in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray())
                        {
                            dialogs.Add(dialog.Text);
                            dialog.Close();
                        }
                    };
                    Field<Button>(settings, "btnCertImport").PerformClick();
                    // the service holds no key here; Export opens its dialog before it reads the key
                    Field<Button>(settings, "btnCertExport").Enabled = true;
                    Field<Button>(settings, "btnCertExport").PerformClick();
                }
                Assert.Equal(2, dialogs.Count);
                settings.Close();
            }
        }

        [Fact]
        public void AMasterPasswordIsSetInTheService()
        {
            LogIn();
            using (var master = new SetMasterPassword())
            {
                Field<TextBox>(master, "txbMPwd").Text = "Mast3r!Password";
                Assert.True(master.Apply());
            }
            bool isSet;
            string error;
            Assert.True(SylaVex.Model.ServiceSettingsTableModel.IsMasterPasswordSet(out isSet, out error), error);
            Assert.True(isSet);
        }

        [Fact]
        public void AnAclEntryIsAddedWithItsAccessTypeAndThePreviewNamesIt()
        {
            // as the profile wizard's access control page adds an entry, then opens it for Edit
            WizardFlow.WIPProfile = new Profile { ACLEnabled = true };
            using (var acl = new ACL_DetailsForm(null, SylaVex.Utils.Utils.OperationType.Add, -1))
            {
                acl.Show();
                Assert.NotEqual('\0', Field<TextBox>(acl, "DigestPasswordTextBox").PasswordChar);
                Field<TextBox>(acl, "UserNameTextBox").Text = "operator1";
                Field<TextBox>(acl, "DigestPasswordTextBox").Text = "Acl!Pass123";
                Field<ComboBox>(acl, "ACL_AccessTypeComboBox").SelectedItem = ScsStrings.Properties.Localised.LOCAL;
                var realms = Field<CheckedListBox>(acl, "RealmsListBox");
                realms.SetItemChecked(0, true);
                var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
                typeof(ACL_DetailsForm).GetMethod("RealmsListBox_MouseUp", flags).Invoke(acl, new object[] { realms, null });
                CloseMessages();
                typeof(ACL_DetailsForm).GetMethod("OKButton_Click", flags).Invoke(acl, new object[] { null, EventArgs.Empty });
            }
            AclEntry entry = Assert.Single(WizardFlow.WIPProfile.AclList);
            Assert.Equal(AccessType.ACCESS_LOCAL, entry.Access);
            using (var acl = new ACL_DetailsForm(entry, SylaVex.Utils.Utils.OperationType.Modify, 0))
            {
                Assert.Equal(ScsStrings.Properties.Localised.LOCAL, Field<ComboBox>(acl, "ACL_AccessTypeComboBox").SelectedItem);
            }

            var text = new RichTextBox();
            ProfilePreviewInRichtxt.FillProfileText(text, WizardFlow.WIPProfile);
            Assert.Contains("User 1: operator1, digest user, local access", text.Text);
        }

        [Fact]
        public void An8021xSetupWithAnUnknownProtocolOpensWithNoneChosenAndOkAsksForOne()
        {
            // as the network page's Edit passes a service profile's setup whose protocol number this version doesn't know
            WizardFlow.WIPProfile = new XMLFileProfile();
            var setup = new Ieee8021xProfile { Name = "Lab 8021x", Protocol = (Ieee8021xProfile.ProtocolType)99 };
            var texts = CloseMessages();
            using (var form = new _8021xProfileForm(setup, false, false))
            {
                form.Show();
                Assert.Equal(-1, Field<ComboBox>(form, "ProtocolsList").SelectedIndex);
                typeof(_8021xProfileForm).GetMethod("OkBtn_Click", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
                Assert.NotEqual(DialogResult.OK, form.DialogResult);
                Assert.Contains(texts, t => t.Contains(ScsStrings.Properties.Localised.INCOMPLETE));
            }
        }

        [Fact]
        public void AServiceProfileOpensForEditAfterANewOneWithItsPageLinks()
        {
            LogIn();
            WizardFlow.EXEType = GUIType.INSTALLED;
            WizardFlow.Mode = WizardMode.DESIGNER;
            var saved = new WMIProfile { Name = "Edited", TargetSolution = SylaVex.Common.KnownSolutions.AMT, AdminPassword = SecureStringUtil.String2SecureStr("Adm1n!Password"), ACLEnabled = true };
            saved.RCSData.MEBXPassword = SecureStringUtil.String2SecureStr("Mebx!Pass1");
            saved.AclList.Add(new AclEntry { AclType = AclEntry.AclEntryType.ACL_TYPE_DIGEST, UserName = "operator1", Password = SecureStringUtil.String2SecureStr("Acl!Pass123") });
            string error = string.Empty;
            Assert.True(ProfileWMITableModel.SetProfile(ref saved, ProfileTableModel.SetOperation.ADD, ref error), error);

            // New, closed as the profile list closes its wizard, then Edit of the service profile
            WizardFlow.WIPProfile = new WMIProfile { Name = "New", Valid = true };
            using (var wizard = new ProfileWizardForm(true, true))
            {
                wizard.CloseSubs();
            }
            var profile = new WMIProfile { Id = saved.Id };
            Assert.True(ProfileWMITableModel.GetProfile(ref profile, false, out error), error);
            WizardFlow.WIPProfile = profile;
            var texts = CloseMessages();
            using (var wizard = new ProfileWizardForm(false, true))
            {
                wizard.Show();
                Application.DoEvents();
                typeof(ProfileWizardForm).GetMethod("CreateProfileACLPage", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(wizard, new object[] { null, null });
                Assert.Empty(texts);
                Assert.Same(ProfileAclPage.Me(), wizard.currentPage);
                Assert.Equal("operator1", Assert.Single(Field<ListBox>(ProfileAclPage.Me(), "listBoxAcl").Items.Cast<AclEntry>()).UserName);
                wizard.Close();
                wizard.CloseSubs();
            }
        }
    }
}
