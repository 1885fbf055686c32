namespace Gui.Forms
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using Microsoft.Win32;


    using System.IO;
    using System.DirectoryServices;
    using ScsStrings.Properties;
    using System.ComponentModel;
    using System.Threading;
    using AMT_SW_GUI;

    public class SelectADOU : BaseForm
    {
        #region Private Fields (3)
        private Panel contentPanel;
        private AMT_OuterButton btnCancel;
        private AMT_OuterButton btnOK;
        private TreeView tvADOU;
        private AMT_Lable lblHeader;
        private ScsControls.InnerPane innerPane1;
        private System.ComponentModel.IContainer components;
        private Gui.Controls.HelpBtnUC helpBtnUC1;
        #endregion

        #region Public Properties (1)

        public string Path
        {
            get
            {
                // kept when OK closes the form: Mono's tree forgets its selection once it closes
                return chosenPath ?? ((DirectoryEntry)tvADOU.SelectedNode.Tag).Path.Split('/')[3];
            }
        }

        private string chosenPath;

        private void tvADOU_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            // OK is enabled only for nodes whose text starts with CN= or OU= (in any case, as LDAP
            // names attribute types), so domain roots cannot be chosen.
            btnOK.Enabled = e.Node.Text.StartsWith("CN=", StringComparison.OrdinalIgnoreCase) || e.Node.Text.StartsWith("OU=", StringComparison.OrdinalIgnoreCase);
        }
        #endregion

        #region Public Constructors (1)
        public SelectADOU()
        {
            InitializeComponent();
            HelpID = "5025";
            helpBtnUC1.HelpPath = HelpID;
            try
            {
                foreach (TreeNode node in SylaVex.DatabaseObjects.Database.Me.DomainsNodes)
                {
                    // Nodes are cloned so that expanding here does not change the shared domain
                    // nodes.
                    TreeNode cloneNode = (TreeNode)node.Clone();
                    tvADOU.Nodes.Add(cloneNode);
                }

                //Watch for expanding event (for "Dummy" nodes).
                tvADOU.BeforeExpand += new TreeViewCancelEventHandler(tvADOU_BeforeExpand);
                tvADOU.BeforeSelect += new TreeViewCancelEventHandler(tvADOU_BeforeSelect);
                //Watch for Cancelled placeholders after expanding.
                tvADOU.AfterExpand += new TreeViewEventHandler(tvADOU_AfterExpand);
                tvADOU.Update();
            }
            catch { }
        }
        #endregion

        void tvADOU_AfterExpand(object sender, TreeViewEventArgs e)
        {
            //Check if the user or the timer cancelled the loadings.
            if (e.Node.Nodes.Count > 0 && e.Node.Nodes[0].Text == Localised.cancelled)
            {
                //Remove the placeholder, put the "Dummy", and collapse the node.
                e.Node.Nodes.RemoveAt(0);
                e.Node.Nodes.Add("Dummy");
                e.Node.Collapse();
            }
        }


        #region Private Methods (4)

        #region Loading

        //Allow multiple threads...
        static readonly object instanceLock = new object();

        static BindingList<System.DirectoryServices.DirectoryEntry> nodes = new BindingList<System.DirectoryServices.DirectoryEntry>();

        //Make new thread to check each node.

        private delegate void NodeFunc(System.DirectoryServices.DirectoryEntry child, PropertyValueCollection t);

        //Decrease the counter when we're done.
        private void LoadNode(System.DirectoryServices.DirectoryEntry child, PropertyValueCollection t)
        {
            try
            {
                // Only entries whose objectClass holds container or organizationalUnit (either
                // casing) are kept; all others are dropped silently.
                if (t.Value != null)
                {
                    if (t.Contains("container") || t.Contains("organizationalUnit") || t.Contains("organizationalunit"))
                    {
                        //Add the node with dummy (just to show the "+")
                        lock (instanceLock) { if (checkGeneration == loadGeneration) nodes.Add(child); }
                    }
                }
            }
            catch { }
            // This runs even when reading objectClass throws, so every started check of the current
            // expand lowers nodesToCheck exactly once and the wait loop can end early.
            lock (instanceLock) { if (checkGeneration == loadGeneration) nodesToCheck--; }
        }

        #endregion

        //This variable indicates how many nodes needs expanding.
        private int nodesToCheck = 0;

        //Generation of the current expand; checks started for an older expand are ignored.
        private static int loadGeneration = 0;

        //Generation of the expand that started the check running on this thread.
        [ThreadStatic]
        private static int checkGeneration;

        /// <summary>
        /// Event-handling function for when a node is about to expand.
        /// </summary>
        /// <param name="sender">Not used.</param>
        /// <param name="e">The node about to expand.</param>
        private void tvADOU_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            //Return if the node isn't valid or isn't a placeholder.
            if (e.Node == null || e.Node.Nodes.Count < 1 || e.Node.Nodes[0].Text != "Dummy")
                return;

            // The counter is reset for every expand; checks left over from an earlier expand no
            // longer lower it when they finish.
            lock (instanceLock) { nodesToCheck = 0; loadGeneration++; }

            Cursor.Current = Cursors.WaitCursor;

            // The placeholder is removed first so that the loaded children are the only ones under
            // the node.
            e.Node.Nodes.RemoveAt(0);             //Remove the placeholder node.

            try
            {
                // This code will read from the active directory all the child nodes for the selected node. 
                // in case this is the root node the expected running time is one second
                // in case it's not the root node and contains few nodes the expected time is a few seconds
                // in case it's not the root node and contains many nodes the expected time is a few minutes.

                DirectoryEntry d = (DirectoryEntry)e.Node.Tag;

                //create a function to run in the thread
                int gen = loadGeneration;
                NodeFunc nf = delegate(DirectoryEntry child, PropertyValueCollection t) { checkGeneration = gen; LoadNode(child, t); };

                // The list is static and shared by all instances, so it is emptied before each
                // expand; results from an earlier expand that are still running are not added to
                // it.
                nodes.Clear();

                //create a function to run in the thread
                ProgressFunc pgf = LoadThread;

                // 0. parent for the assigned DN, 1. the check of this expand
                Object[] varA = new Object[2];
                varA[0] = d;
                varA[1] = nf;

                //count enterys
                int easyCount = 0;
                bool bigOU = false;
                // Counting stops at 51 children, so deciding whether the unit is big never walks a
                // large unit in full on the UI thread.
                foreach (DirectoryEntry de in d.Children)
                {
                    easyCount++;
                    if (easyCount > 50)
                    {
                        bigOU = true;
                        break;
                    }
                }

                bool iscanceld = false;

                if (bigOU)
                {
                    //create a new thread to run the iteration and read all the children
                    using (ProgressWindow pw = new ProgressWindow(pgf, varA, Localised.This_operation_may_take_a_few_minutes___, "", true, false))
                    {
                        pw.ShowDialog();
                        // Cancel in the progress window only stops the wait; any checks already
                        // queued keep running in the background.
                        iscanceld = pw.DialogResult == DialogResult.Cancel;
                    }
                }
                else
                {
                    //start reading all the children
                    foreach (DirectoryEntry de in d.Children)
                    {
                        lock (instanceLock) { nodesToCheck++; }
                        // Each child is checked on a thread-pool thread through the delegate's
                        // BeginInvoke; the counter is raised before the call so the wait loop
                        // below cannot see zero while work is still queued.
                        nf.BeginInvoke(de, de.Properties["objectClass"], null, null);
                    }

                    //wait for the thread to finished at most 60 seconds
                    for (int i = 0; nodesToCheck > 0 && i < 120; i++)
                    {
                        Thread.Sleep(500);
                    }
                }

                if (!iscanceld)
                {
                    //Load our loaded nodes (after "cancel" or if they finished).
                    foreach (DirectoryEntry de in nodes)
                    {
                        TreeNode nod = e.Node.Nodes.Add(de.Name);
                        nod.Tag = de;
                        // Each loaded unit gets a "Dummy" child so the tree shows a "+" and
                        // BeforeExpand loads it on demand.
                        nod.Nodes.Add("Dummy");
                    }
                }
                else
                {
                    // A cancelled load leaves this marker as the only child; the AfterExpand
                    // handler swaps it back to "Dummy" and collapses the node, so the next expand
                    // tries again.
                    e.Node.Nodes.Add(Localised.cancelled);
                }
            }
            catch (Exception ex)
            {
                //Put the marker back so AfterExpand restores the "Dummy" and the node can be expanded again.
                e.Node.Nodes.Clear();
                e.Node.Nodes.Add(Localised.cancelled);
                MessageManager.ShowErrorMessage(ex.Message, Localised.ERROR, this);
            }

            Cursor.Current = Cursors.Default;
        }

        //create a function to run in the thread
        public delegate void ProgressFunc(System.ComponentModel.BackgroundWorker worker, System.ComponentModel.DoWorkEventArgs e, System.Object[] obj);

        // This method runs at another thread and iterates and reads from the AD.
        private void LoadThread(BackgroundWorker worker, DoWorkEventArgs e, Object[] obj)
        {
            //the function to cehck the node, tied to its expand
            NodeFunc nf = (NodeFunc)obj[1];

            //reads all the children for the selected node
            foreach (DirectoryEntry de in ((DirectoryEntry)obj[0]).Children)
            {
                //count read childs
                lock (instanceLock) { nodesToCheck++; }
                //evaluate on thread.
                nf.BeginInvoke(de, de.Properties["objectClass"], null, null);
            }

            //wait till all the childs are being red at most 60 seconds.
            for (int i = 0; nodesToCheck > 0 && i < 120; i++)
            {
                // This wait has the same 60 second limit; it keeps the progress window open until
                // the checks end or time runs out.
                Thread.Sleep(500);
            }
        }
        #endregion

        #region Event Handlers (2)

        private void btnOK_Click(object sender, EventArgs e)
        {
            chosenPath = Path;
            DialogResult = DialogResult.OK;
            Close();
        }


        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        #endregion


        #region Initialize Components

        public override string ToString()
        {
            return "ProfileADPage";
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectADOU));
            this.contentPanel = new System.Windows.Forms.Panel();
            this.helpBtnUC1 = new Gui.Controls.HelpBtnUC();
            this.tvADOU = new System.Windows.Forms.TreeView();
            this.lblHeader = new AMT_SW_GUI.AMT_Lable(this.components);
            this.innerPane1 = new ScsControls.InnerPane();
            this.btnCancel = new AMT_SW_GUI.AMT_OuterButton(this.components);
            this.btnOK = new AMT_SW_GUI.AMT_OuterButton(this.components);
            this.contentPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // contentPanel
            // 
            this.contentPanel.BackgroundImage = global::Gui.Properties.Resources.background;
            resources.ApplyResources(this.contentPanel, "contentPanel");
            this.contentPanel.Controls.Add(this.helpBtnUC1);
            this.contentPanel.Controls.Add(this.tvADOU);
            this.contentPanel.Controls.Add(this.lblHeader);
            this.contentPanel.Controls.Add(this.innerPane1);
            this.contentPanel.Controls.Add(this.btnCancel);
            this.contentPanel.Controls.Add(this.btnOK);
            this.contentPanel.Name = "contentPanel";
            // 
            // helpBtnUC1
            // 
            resources.ApplyResources(this.helpBtnUC1, "helpBtnUC1");
            this.helpBtnUC1.BackColor = System.Drawing.Color.Transparent;
            this.helpBtnUC1.HelpPath = null;
            this.helpBtnUC1.Name = "helpBtnUC1";
            // 
            // tvADOU
            // 
            resources.ApplyResources(this.tvADOU, "tvADOU");
            this.tvADOU.Name = "tvADOU";
            // 
            // lblHeader
            // 
            resources.ApplyResources(this.lblHeader, "lblHeader");
            this.lblHeader.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.lblHeader.Name = "lblHeader";
            // 
            // innerPane1
            // 
            this.innerPane1.BackColor = System.Drawing.Color.Transparent;
            this.innerPane1.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(164)))), ((int)(((byte)(192)))), ((int)(((byte)(223)))));
            this.innerPane1.FillColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            resources.ApplyResources(this.innerPane1, "innerPane1");
            this.innerPane1.Name = "innerPane1";
            this.innerPane1.RoundCorners = 5;
            this.innerPane1.TabStop = false;
            // 
            // btnCancel
            // 
            this.btnCancel.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.FlatAppearance.BorderSize = 0;
            this.btnCancel.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnCancel.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnCancel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.FlatAppearance.BorderSize = 0;
            this.btnOK.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnOK.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnOK.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = false;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // SelectADOU
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.contentPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "SelectADOU";
            this.contentPanel.ResumeLayout(false);
            this.contentPanel.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
