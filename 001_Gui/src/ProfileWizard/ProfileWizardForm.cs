/*
 * Hosts the profile wizard's pages, which are user controls that implement IProfilePage, inside
 * PropertiesPanel and shows one at a time, moving between them through the Next and Back buttons
 * and the side link labels. Pages come from static Me accessors; they are added to the panel,
 * sized and hidden, and SetPage makes one visible as currentPage. SetLastValidPage walks the
 * enabled-page chain from the welcome page to find the furthest page that validates, and setLinks
 * turns that position (for existing profiles) or currentPage (for new ones) into link states.
 * Leaving a page runs AttemptToLeave, ValidateCurrentPage and GetData in that order. Finishing
 * validates every enabled page, then Apply writes the shared Program.WizardFlow.WIPProfile either
 * to the WMI table model or to an XML path, and the form closes with DialogResult.OK.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using Gui.Utils;

using SylaVex.DatabaseObjects;
using SylaVex.Model;

using AMT_SW_GUI;
using System.IO;

using ScsStrings.Properties;
using Q = ScsStrings.Properties.Localised;
using S = System.String;

namespace Gui.ProfileWizard
{
    /*************************************************************************//**
    * Form which ties the profile wizard together and controls the
    * movement between the various profile screens.
    *****************************************************************************/
    public partial class ProfileWizardForm : Gui.Forms.BaseForm
    {
        //Point all child forms are located at within the wizard form.
        private readonly Point point;

        /// <summary>
        /// Copy of the work-in-progress profile, made with Clone as the constructor's last profile
        /// step, after every page has been added and the welcome page shown.
        /// </summary>
        private SylaVex.DatabaseObjects.Profile origProfile;

        /// <summary>
        /// Furthest page in the enabled chain such that it and every enabled page before it
        /// validated. It is null when the welcome page itself fails. SetLastValidPage writes it,
        /// and isMoreThanOneAfterLastValidPage measures link reachability from it.
        /// </summary>
        private IProfilePage lastValidPage;

        // Although this object is in a class by class it SHOULD be self-contained and deal with its own validation.

        private ProfileSubProfilesPage SubPage = null;

        // 3rd party settings does not have it's own subclass.
        private Profile3rdPartyPage _3rdPartyPage = null;
        /// <summary>
        /// Page shown in PropertiesPanel. It stays null until the constructor opens the welcome
        /// page. ValidateProfile points it at each page in turn and then restores it, because
        /// ValidateCurrentPage only examines currentPage.
        /// </summary>
        public UserControl currentPage { get; private set; }
        /// <summary>
        /// Guards OKClick against a second entry. It is cleared only when the overwrite prompt is
        /// declined or Apply fails; after a successful apply it stays true while the form closes.
        /// </summary>
        private bool Applying = false;

        // Is the profile considered valid?
        private bool valid;

        // Press finish
        private bool pressFinish = false;

        // Used to prevent recursion by SetLastValidPage.
        private bool validating = false;

        /// <summary>
        /// Name of the profile, read from WIPProfile in the constructor and never changed
        /// afterwards.
        /// </summary>
        private readonly string profileName = "";

        /*************************************************************
        * Getter for profile name.
        *************************************************************/
        public string TheProfileName { get { return profileName; } }

        // Is RCS profile?
        public bool RCSProfile { get; set; }

        // Is this a new profile, or editing an old profile.
        private readonly bool isNew;

        /// <summary>
        /// To allow outside control of next button
        /// </summary>
        public bool WizardNextEnabled { get { return WizardNext.Enabled; } set { WizardNext.Enabled = value; } }

        /*************************************************************
        * Constructor for profile wizard window.
        * @param isNew: New profile or editing old one.
        * @param allowDelta: New RCS profile or RCS delta profile.
        *************************************************************/
        private AMT_BlueLinkLable currentLinkLabel = null;
        /// <summary>
        /// These getters expose the designer's link labels to code outside the form. Inside the
        /// form, the private fields are used directly.
        /// </summary>
        public AMT_BlueLinkLable GetBeginLink { get { return BeginLinkLabel; } }
        public AMT_BlueLinkLable GetFinishLink { get { return FinishLinkLabel; } }
        public AMT_BlueLinkLable GetGeneralLink { get { return GeneralLinkLabel; } }
        public AMT_BlueLinkLable GetSubProfilesLink { get { return SubProfilesLinkLabel; } }
        public AMT_BlueLinkLable Get3rdPartyLink { get { return _3rdPartyLabel; } }
        public AMT_BlueLinkLable GetACLLink { get { return AclLinkLable; } }
        public AMT_BlueLinkLable GetADLink { get { return ADLinkLable; } }
        public AMT_BlueLinkLable GetDomainsLink { get { return DomainsLinkLable; } }
        public AMT_BlueLinkLable GetTLSLink { get { return TlsLinkLable; } }
        public AMT_BlueLinkLable GetNetworkLink { get { return NetworkLinkLable; } }
        public AMT_BlueLinkLable GetRemoteAccessLink { get { return RemoteAccessLinkLable; } }

        /// <summary>
        /// base.OnLoad raises the Load event first. setLinks then recomputes link states from the
        /// lastValidPage and currentPage left by the constructor.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            setLinks();
        }

        /// <summary>
        /// The order matters here: the controls must exist before any page is added, and the
        /// welcome page must be current before SetLastValidPage and setLinks read currentPage.
        /// isNew selects which link rule setLinks uses and which page instances Me returns.
        /// allowDelta is passed only to the first welcome page request.
        /// </summary>
        public ProfileWizardForm(bool isNew, bool allowDelta)
        {
            InitializeComponent();

            point = new Point(0, 0);
            // Cached only here. canMove reads this copy, so later changes to WIPProfile.Valid do
            // not affect link navigation while the form is open.
            valid = Program.WizardFlow.WIPProfile.Valid;

            currentPage = null;

            // The exact runtime type is compared, so a subclass of WMIProfile gives false. That
            // false selects the XML branch in Apply.
            RCSProfile = Program.WizardFlow.WIPProfile.GetType() == typeof(WMIProfile);
            if (!RCSProfile && Program.WizardFlow.Mode == WizardState.WizardMode.DESIGNER)
            {
                // In designer mode a non-RCS title shows the file path, and the direct cast
                // requires the profile to be an XMLFileProfile. In any other non-RCS mode the
                // title comes from the form's resources.
                Text = String.Format(Q.PROFILE_TITLE, ((XMLFileProfile)Program.WizardFlow.WIPProfile).Path);
            }
            else if (RCSProfile)//check for RCS Profile
            {
                Text = String.Format(Q.PROFILE_TITLE, ((ProfileMetadata)Program.WizardFlow.WIPProfile).Name);
            }

            this.isNew = isNew;
            this.profileName = ((ProfileMetadata)Program.WizardFlow.WIPProfile).Name;

            //initializing all the profile pages
            PropertiesPanel.Controls.Add(ProfileGeneralPage.Me(isNew));
            // The general page is added without a Contains check, unlike the two pages below. Each
            // page is capped to the panel's size and then hidden, so that only SetPage makes pages
            // visible.
            setWizardPagesSize(ProfileGeneralPage.Me(isNew));
            ProfileGeneralPage.Me(isNew).Visible = false;

            SubPage = ProfileSubProfilesPage.Me(isNew);
            if (!PropertiesPanel.Controls.Contains(SubPage))
            {
                PropertiesPanel.Controls.Add(SubPage);
                setWizardPagesSize(SubPage);
                SubPage.Visible = false;
            }

            _3rdPartyPage = Profile3rdPartyPage.Me();
            if (!PropertiesPanel.Controls.Contains(_3rdPartyPage))
            {
                PropertiesPanel.Controls.Add(_3rdPartyPage);
                setWizardPagesSize(_3rdPartyPage);
                _3rdPartyPage.Visible = false;
            }

            // currentPage is still null, so CreateProfilePage skips AttemptToLeave, validation and
            // GetData, and simply shows the welcome page.
            CreateProfilePage(ProfileWelcomePage.Me(isNew, allowDelta));

            // These checkbox initialisations run after the welcome page has become current and
            // before link states are first computed.
            SubPage.InitCheckBoxes();
            _3rdPartyPage.InitCheckBoxes();

            // This is the first computation of lastValidPage. It also sets every link state.
            SetLastValidPage();

            if (!isNew)
            {
                // For an existing profile, every control in the panel except the welcome page type
                // is hidden.
                makeAllInvisible(true);
            }
            origProfile = new SylaVex.DatabaseObjects.Profile();
            origProfile.Clone(Program.WizardFlow.WIPProfile);

            // HelpID is evaluated on each click, so the help shown follows whichever page is
            // current at that moment.
            helpBtnUC1.ShowHelp += () => AccessorUtils.ShowHelpBrowser(HelpID);
        }

        /// <summary>
        /// Enables scrolling and caps the page at the panel's current size. For example, a 500x400
        /// panel gives a 500x400 maximum, so taller content scrolls instead of overflowing. A later
        /// resize of the panel does not update pages that were already sized.
        /// </summary>
        private void setWizardPagesSize(UserControl userControl)
        {
            //Update page size   
            userControl.AutoScroll = true;
            userControl.MaximumSize = new System.Drawing.Size(PropertiesPanel.Width, PropertiesPanel.Height);
        }


        // Find pages that can be navigated to
        public void SetLastValidPage()
        {
            // A call made while a walk is in progress returns at once, leaving the outer walk to
            // set lastValidPage and the links. Both branches below clear the flag.
            if (validating) return;
            validating = true;

            // Recompute lastValidPage by iterating possible pages
            IProfilePage pLast = null;

            // Mark this because will set the bits if needed...
            if (!ProfileWelcomePage.Me(isNew, true).ValidateData())
            {
                // If the welcome page fails validation, nothing counts as valid.
                // isMoreThanOneAfterLastValidPage then starts from the welcome page, so only the
                // welcome page itself is one step away.
                lastValidPage = pLast;
                setLinks();
                validating = false;
            }
            else
            {
                // Advances while the next enabled page validates. Example: Welcome → General
                // (valid) → SubProfiles (invalid) stops with pLast at General. If every page
                // passes, pNext becomes null at the end of the chain and pLast is the last enabled
                // page.
                for (pLast = ProfileWelcomePage.Me(isNew, true); pLast != null; pLast = GetNextEnabledPage(pLast))
                {
                    // The problem is that some pages may not be done (like subpage...)
                    // but that should not stop us from navigating away.
                    IProfilePage pNext = GetNextEnabledPage(pLast);
                    if (pNext == null || !pNext.ValidateData())
                        break;
                }

                lastValidPage = pLast;
                setLinks();

                validating = false;
            }
        }

        /// <summary>
        /// A null page means "before the start" and yields the welcome page. Otherwise GetNextPage
        /// is followed past pages whose IsEnabled is false, and null marks the end of the chain.
        /// </summary>
        private IProfilePage GetNextEnabledPage(IProfilePage p)
        {
            if (p == null) return ProfileWelcomePage.Me(isNew, true);

            IProfilePage n = p.GetNextPage(isNew);
            while (n != null)
            {
                if (n.IsEnabled()) break;
                n = n.GetNextPage(isNew);
            }
            return n;
        }




        // OK here's the issue...
        // We had to allow users to go to pages if the page is one "next" beyond the lastValidPage.
        // Not just if the page is a sub-set of the lastValidPage.  Because if the lastValidPage is "Network", that
        // means its valid, but we want to allow the former to go to the next page, eg TLS.
        // But if they are on TLS, then we should not let them back up to RA.



        //certain links will only be enabled after an isNew profile is created or after a profile is loaded
        private void setLinks()
        {
            // New profiles are measured against currentPage, using the unfiltered GetNextPage
            // chain. LinkState gets false for any page lying ahead of the current one, and true
            // for the current page and for pages behind it.
            if (isNew)
            {
                _3rdPartyLabel.LinkState(isMoreThanCurrentPage(_3rdPartyPage) == false);
                SubProfilesLinkLabel.LinkState(isMoreThanCurrentPage(SubPage) == false);
                // Enable this for RCS
                ADLinkLable.LinkState(isMoreThanCurrentPage(ProfileADPage.Me()) == false);
                AclLinkLable.LinkState(isMoreThanCurrentPage(ProfileAclPage.Me()) == false);
                DomainsLinkLable.LinkState(isMoreThanCurrentPage(ProfileDomainsPage.Me()) == false);
                RemoteAccessLinkLable.LinkState(isMoreThanCurrentPage(ProfileRA_page.Me()) == false);
                // Enable this for RCS
                TlsLinkLable.LinkState(isMoreThanCurrentPage(ProfileTlsPage.Me()) == false);

                NetworkLinkLable.LinkState(isMoreThanCurrentPage(ProfileNetworkPage.Me()) == false);
                GeneralLinkLabel.LinkState(isMoreThanCurrentPage(ProfileGeneralPage.Me(isNew)) == false);
                FinishLinkLabel.LinkState(isMoreThanCurrentPage(ProfileFinishPage.Me(isNew)) == false);
            }
            else
            {
                // Existing profiles are measured against lastValidPage. LinkState gets true for
                // every page up to the first enabled page after lastValidPage, and also for pages
                // that are not in the enabled chain at all. It gets false for pages further ahead.
                _3rdPartyLabel.LinkState(isMoreThanOneAfterLastValidPage(_3rdPartyPage) == false);
                SubProfilesLinkLabel.LinkState(isMoreThanOneAfterLastValidPage(SubPage) == false);
                ADLinkLable.LinkState(isMoreThanOneAfterLastValidPage(ProfileADPage.Me()) == false);
                AclLinkLable.LinkState(isMoreThanOneAfterLastValidPage(ProfileAclPage.Me()) == false);
                DomainsLinkLable.LinkState(isMoreThanOneAfterLastValidPage(ProfileDomainsPage.Me()) == false);
                RemoteAccessLinkLable.LinkState(isMoreThanOneAfterLastValidPage(ProfileRA_page.Me()) == false);
                TlsLinkLable.LinkState(isMoreThanOneAfterLastValidPage(ProfileTlsPage.Me()) == false);


                NetworkLinkLable.LinkState(isMoreThanOneAfterLastValidPage(ProfileNetworkPage.Me()) == false);
                GeneralLinkLabel.LinkState(isMoreThanOneAfterLastValidPage(ProfileGeneralPage.Me(isNew)) == false);
                FinishLinkLabel.LinkState(isMoreThanOneAfterLastValidPage(ProfileFinishPage.Me(isNew)) == false);
            }
        }
        // enabled page(s) in between
        private bool isMoreThanOneAfterLastValidPage(IProfilePage p)
        {
            // Example with the chain Welcome → General → SubProfiles → ACL and lastValidPage =
            // General: n is SubProfiles, so SubProfiles returns false and ACL returns true.
            // Welcome is never met while walking forward from n, so it returns false.
            IProfilePage n;
            if (lastValidPage == null) n = ProfileWelcomePage.Me(isNew, true);//start at welcome page and this should be done
            else n = GetNextEnabledPage(lastValidPage);//list out any at least 1 enabled page in between


            // The page right after lastValidPage may be visited, so it is not reported as too far
            // ahead.
            if (p == n) return false;

            while (n != null)
            {
                if (p == GetNextEnabledPage(n))
                    return true;
                n = GetNextEnabledPage(n);
            }
            return false;
        }
        // Instead of checking that this page is the last valid page, we have to check if this page is either the last valid page OR
        // IS THE NEXT PAGE OFF OF THE CURRENT PAGE.  (This would be odd that they went backwards.)
        // So that you can go to welcome (which is valid), and then hit next.
        private bool isMoreThanCurrentPage(IProfilePage p)
        {
            // If I am on welcome, then need to be able to move to anywhere.
            if (currentPage == null)
                return true;

            // The current page is never "ahead" of itself. Only pages met by following GetNextPage
            // from currentPage return true; pages behind it and pages not in that chain return
            // false. A null currentPage returns true, so that every link gets LinkState(false).
            if (p == currentPage)
                return false;

            IProfilePage n = ((IProfilePage)currentPage).GetNextPage(isNew);
            while (n != null)
            {
                if (p == n)
                    return true;
                n = n.GetNextPage(isNew);
            }
            return false;
        }


        //so the right page(s) stay visible
        public void makeAllInvisible(bool welcomePage)
        {
            // With welcomePage true, every control except the welcome page type is hidden; with
            // false, every control except the sub-profiles page type is hidden. The comparison
            // uses the exact type. The empty catch keeps one failing control from stopping the
            // loop over the rest.
            foreach (Control c in PropertiesPanel.Controls)
            {
                try
                {
                    if ((welcomePage && (c.GetType() != typeof(ProfileWelcomePage)))
                        || (!welcomePage && (c.GetType() != typeof(ProfileSubProfilesPage))))
                    {
                        c.Visible = false;
                    }
                }
                catch { }
            }
        }

        // Has user had a chance to change the 3rd party settings?
        public bool has3rdPartBeenChanged{ get; set; }


        /// <summary>
        /// Forwards to the sub-profiles page instance for the current isNew value.
        /// </summary>
        public void SetACLCheckBoxEnabled(bool enableCB)
        {
            Gui.ProfileWizard.ProfileSubProfilesPage.Me(this.isNew).SetACLCheckBoxEnabled(enableCB);
        }

        /// <summary>
        /// Shared path for forward and link navigation. When the target is not ahead of
        /// currentPage, the move counts as going back, so an invalid page gets a Yes/No discard
        /// prompt. A forward move away from an invalid page only shows a message and returns.
        /// Validation is skipped when the target is the current page or the current page is
        /// disabled.
        /// </summary>
        private void CreateProfilePage(UserControl pageControl)
        {
            if (currentLinkLabel != null) { currentLinkLabel.ClearSelection(); }
            //Attempt to leave current page (this takes care of things left pending)
            IProfilePage p = currentPage as IProfilePage;
            if (p != null)
            {
                p.AttemptToLeave();
            }

            bool discard;
            if (p != null && currentPage != pageControl && p.IsEnabled() && !ValidateCurrentPage(!isMoreThanCurrentPage((IProfilePage)pageControl), out discard))
            {
                // discard stays false for forward moves and for a No answer, and then the user
                // stays on the page. A Yes answer kills the page and removes it from the panel, so
                // SetPage has to add it again if it is revisited.
                if (!discard) return;
                p.KillPage();
                PropertiesPanel.Controls.Remove(currentPage);
            }

            // GetData is called on the page being left before the target is shown.
            if (p != null)
                p.GetData();
            this.SetPage(pageControl);
            //bug 2521 needing refresh for linkLabels to be red
            p = currentPage as IProfilePage;
            ((IProfilePage)pageControl).ValidateData();///just to refresh
            setLinks();

            // The new current page supplies the link label to highlight. When it returns null, no
            // link is selected.
            if (p != null) { currentLinkLabel = p.GetConnectedLinkLabel(); }
            if (currentLinkLabel != null) { currentLinkLabel.SetSelection(); }
        }

        /// <summary>
        /// Back-button variant. It always validates as a backward move, so an invalid page always
        /// gets the discard prompt, and it takes the highlighted label from sender rather than from
        /// the page. CreatePreviousPage passes the target page's own connected label as sender.
        /// </summary>
        private void CreatePreviousProfilePage(UserControl pageControl, object sender)
        {
            if (currentLinkLabel != null) { currentLinkLabel.ClearSelection(); }
            //Attempt to leave current page (this takes care of things left pending)
            IProfilePage p = currentPage as IProfilePage;
            if (p != null)
            {
                p.AttemptToLeave();
            }

            bool discard;
            if (p != null && !ValidateCurrentPage(true, out discard))
            {
                if (!discard) return;

                p.KillPage();
                PropertiesPanel.Controls.Remove(currentPage);
            }

            if (p != null)
                p.GetData();
            this.SetPage(pageControl);
            ((IProfilePage)pageControl).ValidateData();///just to refresh
            setLinks();
            currentLinkLabel = sender as AMT_BlueLinkLable;
            if (currentLinkLabel != null) { currentLinkLabel.SetSelection(); }
        }

        /// <summary>
        /// Gate for every link click. Nothing moves once Finish has been pressed. Pages more than
        /// one enabled step past lastValidPage are refused with a message, and after that the
        /// validity cached in the constructor decides.
        /// </summary>
        private bool canMove(IProfilePage page)
        {
            if (pressFinish) return false;

            if (isMoreThanOneAfterLastValidPage(page))
            {
                MessageManager.ShowMessage(Q.Cannot_jump_to_this_page__Please_make_sure_all_data_in_prior_pages_is_valid_and_complete_,
                    Q.Invalid_or_Incomplete_Data, this);
                return false;
            }
            return checkValid();
        }
        /// <summary>
        /// Shows the invalid-profile message whenever the cached flag is false, and returns that
        /// flag.
        /// </summary>
        private bool checkValid()
        {
            if (!valid)
            {
                MessageManager.ShowMessage(Q.PROFILE_INVALID_NO_LINKS, "", this);
            }
            return valid;
        }

        
        /// <summary>
        /// Signature that ProgressWindow runs; the TLS handler casts Database.WaitForCAs to it.
        /// </summary>
        public delegate void ProgressFunc(System.ComponentModel.BackgroundWorker worker, System.ComponentModel.DoWorkEventArgs e, object[] obj);
        /// <summary>
        /// Every link handler follows this pattern: fetch the target page, stop if canMove refuses,
        /// otherwise go through CreateProfilePage. The Finish and TLS handlers add steps before the
        /// move.
        /// </summary>
        private void BeginLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            UserControl pageControl = ProfileWelcomePage.Me(isNew, true);

            if (!canMove((IProfilePage)pageControl))
                return;

            CreateProfilePage(pageControl);
        }

        private void CreateProfileGeneralPage(object sender, LinkLabelLinkClickedEventArgs e)
        {

            UserControl pageControl = ProfileGeneralPage.Me(isNew);

            if (!canMove((IProfilePage)pageControl))
                return;

            CreateProfilePage(pageControl);
        }

        private void CreateProfileSubProfilesPage(object sender, LinkLabelLinkClickedEventArgs e)
        {

            UserControl pageControl = ProfileSubProfilesPage.Me(isNew);

            if (!canMove((IProfilePage)pageControl))
                return;

            CreateProfilePage(pageControl);
        }

        private void CreateProfileACLPage(object sender, LinkLabelLinkClickedEventArgs e)
        {
            UserControl pageControl = ProfileAclPage.Me();

            if (!canMove((IProfilePage)pageControl))
                return;

            CreateProfilePage(pageControl);
        }

        private void CreateProfileRAPage(object sender, LinkLabelLinkClickedEventArgs e)
        {

            UserControl pageControl = ProfileRA_page.Me();

            if (!canMove((IProfilePage)pageControl))
                return;

            CreateProfilePage(pageControl);
        }

        private void CreateProfileDomainsPage(object sender, LinkLabelLinkClickedEventArgs e)
        {

            UserControl pageControl = ProfileDomainsPage.Me();

            if (!canMove((IProfilePage)pageControl))
                return;

            CreateProfilePage(pageControl);
        }

        private void CreateProfileNetworkPage(object sender, LinkLabelLinkClickedEventArgs e)
        {

            UserControl pageControl = ProfileNetworkPage.Me();

            if (!canMove((IProfilePage)pageControl))
                return;

            CreateProfilePage(pageControl);
        }

        private void CreateProfileFinishPage(object sender, LinkLabelLinkClickedEventArgs e)
        {

            UserControl pageControl = ProfileFinishPage.Me(isNew);

            if (!canMove((IProfilePage)pageControl))
                return;

            // Before the Finish page can open, its XML name is set, the current page is left, and
            // every enabled page must pass ValidateProfile. CreateProfilePage then calls
            // AttemptToLeave again on the same page.
            IProfilePage p = currentPage as IProfilePage;
            ((ProfileFinishPage)pageControl).SetXmlFileName();
            if (p != null)
                p.AttemptToLeave();
            if (!ValidateProfile())
                return;

            CreateProfilePage(pageControl);
        }

        private void CreateProfileTlsPage(object sender, LinkLabelLinkClickedEventArgs e)
        {

            UserControl pageControl = ProfileTlsPage.Me();

            if (!canMove((IProfilePage)pageControl))
                return;

            // If the CA list has not been loaded yet, a modal progress window runs WaitForCAs. If
            // the flag is still false when the window closes, the TLS page is not opened.
            if (!Database.Me.TLSUpdated)
            {
                using (ProgressWindow wizprogressWindow = new ProgressWindow(
                    (ProgressFunc)Database.WaitForCAs, null, Q.LOADING_CA_LIST, "", true, false))
                {
                    wizprogressWindow.ShowDialog();
                }
                if (!Database.Me.TLSUpdated) return;
            }

            CreateProfilePage(pageControl);
        }

        private bool ValidateCurrentPage(bool back, out bool discard)
        {
            // discard starts equal to back. Only the backward prompt below can change it, and it
            // becomes true only on Yes.
            discard = back;   // Same as 'back'
            //have to do this for secure profiles:  if there is no valid cert, the user must confim:
            if (currentPage != null)
            {
                IProfilePage curr = currentPage as IProfilePage;
                // currentPage can be null or a control that does not implement IProfilePage; in
                // either case the result is true.
                if (curr != null)
                {
                    // Validate current page
                    if (!curr.ValidateData())
                    {
                        // If we have just invalid pages, but we're going to valid pages, it does not matter.
                        // So that is fine the page is invalid as you leave it.
                        // It would not be fine if you left it VALID and UNSAVED.
                        // So only do it if going backwards.
                        if (!back && (currentPage.GetType() ==
                                       typeof(ProfileGeneralPage)
                            || currentPage.GetType() ==
                                       typeof(ProfileWelcomePage)
                            || currentPage.GetType() ==
                                        typeof(Profile3rdPartyPage)
                            || currentPage.GetType() ==
                                        typeof(ProfileSubProfilesPage)))
                        {
                            // A forward move from the welcome, general, 3rd party or sub-profiles
                            // page shows the general incomplete message. A forward move from any
                            // other page shows the option message. Neither message offers a
                            // discard.
                            MessageManager.ShowMessage(Q.INCOMPLETE, Q.INCOMPLETE_TITLE, this);
                        }
                        else if (!back)
                        {
                            MessageManager.ShowMessage(Q.INCOMPLETE_OPTION, Q.INCOMPLETE_TITLE, this);
                        }
                        else
                            discard = AMT_SW_GUI.MessageManager.ShowWarningMessage(Q.INCOMPLETE_BACK, Q.INCOMPLETE_BACK_TITLE,
                                                        System.Windows.Forms.MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes;
                        return false;
                    }
                }
            }
            // Reached when the page validated, or when there was no page that could be examined.
            return true;
        }

        private void SetPage(UserControl profilePage)
        {
            // Dock Fill makes the page occupy the whole panel. The page is added and sized only
            // the first time it is shown or after it was removed on discard.
            profilePage.Location = point;
            profilePage.Dock = DockStyle.Fill;

            if (!PropertiesPanel.Controls.Contains(profilePage))
            {
                PropertiesPanel.Controls.Add(profilePage);
                setWizardPagesSize(profilePage);
            }

            if (currentPage != null)
            {
                currentPage.Visible = false;
            }

            currentPage = profilePage;

            // Back is disabled only on the welcome page. Next reads Finish on either finish page
            // type; WizardNext_Click treats only ProfileFinishPage as the finish step.
            WizardBack.Enabled = currentPage.GetType() != typeof(ProfileWelcomePage);
            WizardNext.Text = currentPage.GetType() == typeof(ProfileFinishPage) || currentPage.GetType() == typeof(Gui.Forms.ConfigurationWizard.ManualUSBFinishPage) ? Q.FINISH_ : Q.NEXT_;

            // Must follow the assignment above, because it reads the new currentPage.
            UpdateModifyOptions();

            // The page must implement IProfilePage, otherwise the cast throws before the page is
            // made visible.
            IProfilePage p = (IProfilePage)((IProfilePage)profilePage);
            p.SetPageFieldsEnabling();
            //Setting title
            PageTitleLable.Text = p.GetPageTitle();
            profilePage.Visible = true;
        }

        /// <summary>
        /// Hides the modify-options link on the sub-profiles page, and on the 3rd party page when
        /// no optional setting is checked. It shows the link on every other page.
        /// </summary>
        private void UpdateModifyOptions()
        {
            //If Optional SubProfile page is current page, We don't need to show modify options link
            if (currentPage.GetType() == typeof(ProfileSubProfilesPage))
            {
                lnklblModifyOptions.Visible = false;
                return;
            }
            else if (currentPage.GetType() == typeof(Profile3rdPartyPage))
            {
                Profile3rdPartyPage thirdPartyPage = (Profile3rdPartyPage)currentPage;
                if (!thirdPartyPage.isAnyOptionalSettingChecked())
                {
                    lnklblModifyOptions.Visible = false;
                    return;
                }
            }
            lnklblModifyOptions.Visible = true;
        }

        private bool Apply(bool edit)
        {
            //A function to apply the changes
            string error = "";

            //check for RCS profile
            if (RCSProfile)
            {
                //determine the modification type for setting the profile in RCS SQL server
                ProfileTableModel.SetOperation modification;
                // OKClick passes !isNew, so new profiles are added and existing ones are edited.
                if (edit)
                    modification = ProfileTableModel.SetOperation.EDIT;// User clicked Next on last page which is actually edit a profile
                else
                    modification = ProfileTableModel.SetOperation.ADD; //User clicked preview for new profile

                //cast the profile to the new WMI profile type (which has new fields) if this is a WMI profile.
                WMIProfile WIPProfile = (Program.WizardFlow.WIPProfile) as WMIProfile;

                // The profile goes by ref, so the model can update the local reference. Its Id is
                // then copied back onto the shared WIPProfile. RCSProfile guarantees the exact
                // WMIProfile type, so the as-cast yields the object itself.
                bool success = ProfileWMITableModel.SetProfile(ref WIPProfile, modification, ref error);

                if (!success)
                {
                    // Clearing pressFinish lets Next, Back, Cancel and the links work again after
                    // the error is shown.
                    pressFinish = false;
                    ShowApplyChangesError(error, Q.PROFILE_SET);
                    return false;
                }

                //Get the ID for current profile
                Program.WizardFlow.WIPProfile.Id = WIPProfile.Id;

                // Only a warning: when CA mediation is off but the profile holds a mediation CA
                // certificate generator, the apply still succeeds.
                if (!Database.Me.serviceSettings.CAMediation)
                {
                    if (Program.WizardFlow.WIPProfile.CertGensInProfile.Exists(cert => cert.CertGenType.Type == CertificateGenProps.CertGenDesc.CertGenType.MEDIATION_CA))
                        AMT_SW_GUI.MessageManager.ShowWarningMessage(Q.MEDIATION_CA_MISSING, Q.MEDIATION_CA_CAP, System.Windows.Forms.MessageBoxButtons.OK); 
                }
            }
            else
            {
                string path = ProfileFinishPage.Me(isNew).Path;
                try
                {
                    // Resolves a relative path against the process's current directory. A path
                    // that cannot be resolved is reported through the same error dialog, and the
                    // apply fails.
                    path = System.IO.Path.GetFullPath(path);
                }
                catch (Exception ex)
                {
                    pressFinish = false;
                    ShowApplyChangesError(ex.Message, Q.PROFILE_SET);
                    return false;
                }
                 
                var Profile = (XMLFileProfile)Program.WizardFlow.WIPProfile;
                // The comparison ignores case, so "Profile.XML" is kept as it is, while
                // "C:\p\profile" becomes "C:\p\profile.xml".
                if (!path.ToLowerInvariant().EndsWith(".xml", true, null))//set the extension for file
                {
                    path += ".xml";
                }
                Profile.Path = path;

                // Called after the profile's Path has been set to the normalised path with its
                // extension.
                ProfileFinishPage.Me(isNew).GetData();//save new path if profile is set

            }
            return true;
        }

        /// <summary>
        /// Builds three lines: the failure header, then the error text (or the default text when
        /// the error is ""), then the operation label followed by moduleName. A null error is not
        /// replaced by the default text and adds nothing to the message.
        /// </summary>
        public static void ShowApplyChangesError(string error, string moduleName)
        {
            string errorMsg = "";
            string m = Q.MSG_FAILED_APPLY_CAHNGES;
            if ("" == error)
                errorMsg = Q.MSG_FAILED_APPLY_CHANGES_DEFAULT;
            else
                errorMsg = error;
            errorMsg = m + "\n" + errorMsg + "\n" + Q.OPERATION_ + " " + moduleName;
            MessageManager.ShowErrorMessage(errorMsg, Q.ERROR);
        }

        /// <summary>
        /// Once Finish has been pressed this handler does nothing. On the finish page it sets
        /// pressFinish before applying; Apply and OKClick clear it again when they fail or when the
        /// overwrite prompt is declined. On any other page it advances.
        /// </summary>
        private void WizardNext_Click(object sender, EventArgs e)
        {
            if (pressFinish) return;

            if (currentPage.GetType() == typeof(ProfileFinishPage))
            {
                pressFinish = true;
                OKClick(!isNew); // Means apply settings, so "edit" becomes "saveData"
            }
            else
            {
                CreateNextPage(currentPage as IProfilePage);
            }
            WizardBack.Visible = true;
        }

        /// <summary>
        /// Leaving an enabled sub-profiles page first hides every panel page except that one.
        /// </summary>
        private void CreateNextPage(IProfilePage page)
        {
            if (page.GetType() == typeof(ProfileSubProfilesPage) && page.IsEnabled())
            {
                makeAllInvisible(false);
            }

            IProfilePage nextPage = page.GetNextPage(isNew);
            // At the end of the chain nothing happens. A disabled next page is skipped by
            // recursing from it, so the move lands on the first enabled page after it.
            if (nextPage == null)
            {
                return;
            }
            else if (nextPage.IsEnabled())
            {

                // Entering the finish page by Next applies the same whole-profile checks as the
                // Finish link. If any page fails, the wizard stays where it is.
                if (nextPage.GetType() == typeof(ProfileFinishPage))
                {
                    IProfilePage p = currentPage as IProfilePage;
                    ProfileFinishPage nextPageprofileFinishPage = nextPage as ProfileFinishPage;
                    nextPageprofileFinishPage.SetXmlFileName();

                    if (p != null)
                        p.AttemptToLeave();
                    if (!ValidateProfile())
                        return;
                }
                CreateProfilePage(nextPage as UserControl);
            }
            else
            {
                CreateNextPage(nextPage);
            }
        }
        /// <summary>
        /// Walks every IProfilePage control that was ever added to the panel, in the panel's order.
        /// Each one is made temporarily current so that ValidateCurrentPage checks it as a forward
        /// move, which gives messages only and no discard prompt. The first invalid enabled page
        /// stops the walk, and currentPage is restored on every exit.
        /// </summary>
        private bool ValidateProfile()
        {
            UserControl prevPage = currentPage;
            foreach (Control view in PropertiesPanel.Controls)
            {
                IProfilePage p = view as IProfilePage;
                if (p != null)
                {
                    currentPage = p as UserControl;

                    if (p.IsEnabled())
                    {
                        bool discard;
                        if (!ValidateCurrentPage(false, out discard))
                        {
                            currentPage = prevPage;
                            return false;
                        }

                    }

                    // GetData runs only for enabled pages, and only after they validated, so the
                    // count checks below run after every enabled page's GetData has been called.
                    if (p.IsEnabled())
                        p.GetData();
                }
            }
            currentPage = prevPage;
            // Example: four certificate generators fail here, and so do five trusted roots; three
            // and four respectively are the highest counts accepted.
            if (Program.WizardFlow.WIPProfile.CertGensInProfile.Count > 3)//do not allow more than 3 certificates
            {
                MessageManager.ShowErrorMessage(Q.PROFILE_VALIDATION_ERROR_CERTGEN, Q.PROFILE_VALIDATION_CAPTION, this);
                return false;
            }
            if (Program.WizardFlow.WIPProfile.TrustedRootCertificates.Count > 4)//do not allow more than 4 roots
            {
                MessageManager.ShowErrorMessage(Q.PROFILE_VALIDATION_ERROR_TRUSTED_ROOTS, Q.PROFILE_VALIDATION_CAPTION, this);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Backward counterpart of CreateNextPage. It recurses past disabled pages and does nothing
        /// when there is no previous page.
        /// </summary>
        private void CreatePreviousPage(IProfilePage page)
        {
            IProfilePage prevPage = page.GetPreviousPage(isNew);
            if (prevPage == null)
            {
                return;
            }
            else if (prevPage.IsEnabled())
            {
                CreatePreviousProfilePage(prevPage as UserControl, prevPage.GetConnectedLinkLabel());
            }
            else
            {
                CreatePreviousPage(prevPage);
            }
        }

        /// <summary>
        /// Back is ignored once Finish has been pressed.
        /// </summary>
        private void WizardBack_Click(object sender, EventArgs e)
        {
            if (pressFinish) return;

            CreatePreviousPage(currentPage as IProfilePage);
        }

        /// <summary>
        /// These setters change Enabled directly. That is separate from the LinkState values that
        /// setLinks assigns on every navigation.
        /// </summary>
        public void EnableScopeLink(bool enable)
        {
            _3rdPartyLabel.Enabled = enable;
        }

        public void EnableACLLink(bool enable)
        {
            AclLinkLable.Enabled = enable;
        }

        public void EnableADLink(bool enable)
        {
            ADLinkLable.Enabled = enable;
        }

        /// <summary>
        /// Also shows or hides the modify-options link. UpdateModifyOptions overrides this on the
        /// next SetPage.
        /// </summary>
        public void EnableOptionalSettingsLink(bool enable)
        {
            //setting visibility for sublinks, when NSP is not enabled
            SubProfilesLinkLabel.Enabled = enable;
            lnklblModifyOptions.Visible = enable;
        }

        public void EnableDomainsLink(bool enable)
        {
            DomainsLinkLable.Enabled = enable;
        }

        public void EnableTLSLink(bool enable)
        {
            TlsLinkLable.Enabled = enable;
        }

        public void EnableRALink(bool enable)
        {
            RemoteAccessLinkLable.Enabled = enable;
        }

        public void EnableNetworkConfigLink(bool enable)
        {
            NetworkLinkLable.Enabled = enable;
        }

        public void EnableSystemSettingsLink(bool enable)
        {
            GeneralLinkLabel.Enabled = enable;
        }

        private void OKClick(bool edit)
        {
            if (!Applying)
            {
                Applying = true;
                // The overwrite prompt appears only for XML profiles whose finish page reports
                // that the file already exists. The wording depends on the wizard mode, and the
                // path is formatted into it.
                if (ProfileFinishPage.Me(isNew).FileExistsWarning && Program.WizardFlow.WIPProfile is XMLFileProfile)
                {
                    var sXmlOverwriteMessage = string.Empty;
                    var sXmlPath = ProfileFinishPage.Me(isNew).Path;
                    if (Program.WizardFlow.Mode == WizardState.WizardMode.DESIGNER)
                    {
                        sXmlOverwriteMessage = Q.XML_FILE_EXISTS_WARNING;
                    }
                    else if (Program.WizardFlow.Mode == WizardState.WizardMode.ACUWIZ)
                    {
                        sXmlOverwriteMessage = Q.XML_filename_already_Exist;
                    }

                    if (MessageManager.ShowWarningMessage(
                        string.Format(sXmlOverwriteMessage, sXmlPath),
                        Q.XML_FILE_EXISTS_WARNING_CAPTION,
                        System.Windows.Forms.MessageBoxButtons.YesNo) != System.Windows.Forms.DialogResult.Yes)
                    {
                        // Declining resets both guards, so Finish can be pressed again.
                        pressFinish = false;
                        Applying = false;
                        return;
                    }
                }
                // currentPage is saved before Apply and put back if it fails. On success the OK
                // result is set and the form closes, with Applying left set.
                UserControl tempCurrentPage = currentPage;
                if (Apply(edit))
                {
                    DialogResult = DialogResult.OK;
                    this.Close();
                }
                else
                {
                    currentPage = tempCurrentPage;
                    Applying = false;
                }
            }
        }

        /// <summary>
        /// Releases each of the eleven page types this form navigates through its static DisposeMe.
        /// </summary>
        public void CloseSubs()
        {
            ProfileADPage.DisposeMe();
            Profile3rdPartyPage.DisposeMe();
            ProfileGeneralPage.DisposeMe();
            ProfileDomainsPage.DisposeMe();
            ProfileSubProfilesPage.DisposeMe();
            ProfileAclPage.DisposeMe();
            ProfileRA_page.DisposeMe();
            ProfileWelcomePage.DisposeMe();
            ProfileNetworkPage.DisposeMe();
            ProfileFinishPage.DisposeMe();
            ProfileTlsPage.DisposeMe();
        }

        private void WizardCancel_Click(object sender, EventArgs e)
        {
            // Cancel does nothing once Finish has been pressed; otherwise the form closes.
            if (pressFinish)
                return;

            // User hit cancel
            this.Close();

        }

        /// <summary>
        /// For a new profile, any close without OK leaves DialogResult as Cancel.
        /// </summary>
        private void ProfileWizardForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            //added to make sure window closes fully
            if (isNew && DialogResult != DialogResult.OK)
                DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Returns the current page's text.
        /// </summary>
        public override string ToString()
        {
            return currentPage.ToString();
        }


        /// <summary>
        /// Adds the page to the panel if it is missing, then applies field enabling and hides it. A
        /// page that was already in the panel and visible therefore ends up hidden too. The page
        /// must implement IProfilePage.
        /// </summary>
        internal void AddPage(UserControl page)
        {
            if (!PropertiesPanel.Controls.Contains(page))
            {
                PropertiesPanel.Controls.Add(page);
                setWizardPagesSize(page);
                page.Visible = false;
            }

            IProfilePage p = page as IProfilePage;
            p.SetPageFieldsEnabling();
            page.Visible = false;
        }

        /// <summary>
        /// Same gate as the other link handlers: the 3rd party page opens only when canMove allows
        /// it.
        /// </summary>
        private void _3rdPartyLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            UserControl pageControl = Profile3rdPartyPage.Me();

            if (canMove((IProfilePage)pageControl))
            {
                CreateProfilePage(pageControl);
            }
        }

        /// <summary>
        /// Same gate for the AD page.
        /// </summary>
        private void ADLinkLable_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {

            UserControl pageControl = ProfileADPage.Me();

            if (canMove((IProfilePage)pageControl))
            {
                CreateProfilePage(pageControl);
            }
        }
        

        /// <summary>
        /// Help follows the current page. The result is an empty string when the current page does
        /// not implement IProfilePage.
        /// </summary>
        protected override string HelpID
        {
            get { IProfilePage ipp = currentPage as IProfilePage; return (ipp != null)?ipp.HelpID : string.Empty; }
        }

    }
}
