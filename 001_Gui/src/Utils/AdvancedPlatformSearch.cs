using AMT_SW_GUI;
using ScsStrings.Properties;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SylaVex.Utils;
using SylaVex.DatabaseObjects;

namespace Gui.Utils
{
    /// <summary>
    /// This is a special control class for the advanced search panel.
    /// </summary>
    public partial class AdvancedPlatformSearch : UserControl
    {
        /// <summary>
        /// Represents a delegate for custom filter query change events.
        /// </summary>
        /// <param name="val">If <code>true</code> the changed filter query is legal. <code>false</code> otherwise.</param>
        public delegate void CustomChange(bool val);
        /// <summary>
        /// Triggered when the user changes the search criteria.
        /// </summary>
        public event CustomChange CustomChanged;

        /// <summary>
        /// An <code>ArrayList</code> containing all the <code>SearchCriteria</code> objects belonging to this panel.
        /// </summary>
        private ArrayList criterea;
        /// <summary>
        /// A <code>PlatformFilter</code> describing the search query in relation to the <code>RNGList</code>s.
        /// </summary>
        private PlatformFilter filter;
        /// <summary>
        /// True if the search query is legal. False otherwise.
        /// <para>Only used immediately after the initialization of the control due to its inefficiency.</para>
        /// </summary>
        public bool Legal;
        /// <summary>
        /// True once the control has been initialized. False otherwise.
        /// </summary>
        private bool init;
        /// <summary>
        /// An <code>ArrayList</code> containing the <code>FieldItem</code>s whose values can be searched for.
        /// I.e. the database fields.
        /// </summary>
        private ArrayList fieldItems = new ArrayList();
        /// <summary>
        /// The form this panel is sitting on.
        /// </summary>
        private Form m_parent;
        /// <summary>
        /// The query text built from the criteria without custom brackets.
        /// </summary>
        private string unCustomized;
        /// <summary>
        /// The query text as customized by the user.
        /// </summary>
        private string customized;

        /// <summary>
        /// Creates and initializes an instance of AdvancedPlatformSearch
        /// </summary>
        /// <param name="inputFilter">The <code>PlatformFilter</code> describing the search query in relation to the <code>RNGList</code>s.</param>
        /// <param name="parent">The form this <code>AdvancedPlatformSearch</code> is located on.</param>
        public AdvancedPlatformSearch(PlatformFilter inputFilter, Form parent)
        {
            InitializeComponent();
            m_parent = parent;

            Legal = true;
            init = false;
            InitFields();
            criterea = new ArrayList();
            filter = inputFilter;
            // Hidden at start; its click handler is scS_InnerButton1_Click.
            scS_InnerButton1.Visible = false;


            if (filter == null)
            {
                AddSearchCriterea(null, null);
            }
            else
            {
                // A negative result means the stored filter failed to parse. Legal is cleared and
                // the rest of setup, including init = true, is skipped.
                int toCheck = LoadFilter(inputFilter);
                if (toCheck < 0)
                {
                    Legal = false;
                    return;
                }
                else if (toCheck == 0)
                {
                    AddSearchCriterea(null, null);
                }
            }
            // Brackets in the loaded text mean a custom grouping, so customize mode is switched
            // on.
            if (txbCustomPrecedence.Text.Contains("("))
            {
                chbxCustomize.Checked = true;
            }
            init = true;
        }

        /// <summary>
        /// True if the control can be given input.
        /// False otherwise.
        /// </summary>
        public bool Enabled
        {
            // This hides Control.Enabled rather than overriding it, so it takes effect only when
            // accessed through an AdvancedPlatformSearch reference.
            get
            {
                return enabled;
            }
            set
            {
                enabled = value;
                scS_Lable1.Visible = enabled;
                chbxCustomize.Visible = AddBtn.Visible = enabled;
                // Disabling locks the precedence box, and enabling unlocks it again.
                txbCustomPrecedence.Enabled = enabled;
                foreach (Control c in tableLayoutPanel1.Controls)
                {
                    c.Enabled = enabled;
                }
            }
        }
        /// <summary>
        /// True if the control is enabled.
        /// False otherwise.
        /// </summary>
        private bool enabled;

        #region Methods

        /// <summary>
        /// Handles changes to a <code>SearchCriteria</code>.
        /// <para>When it does change the control is updated accordingly</para>
        /// </summary>
        /// <param name="change">The type of change.</param>
        /// <param name="sc">The <code>SearchCriteria</code> that was changed.</param>
        private void SCChanged(SearchCriteria.Change change, SearchCriteria sc)
        {
            string[] temp;
            // In customize mode the text box holds the user's bracketed text, so edits go to the
            // generated form kept in unCustomized. Otherwise the text box is the generated form.
            if (chbxCustomize.Checked)
            {
                temp = unCustomized.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            }
            else
            {
                temp = txbCustomPrecedence.Text.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            }
            for (int i = 0; i < temp.Length; i++)
            {
                if (temp[i] == sc.ID)
                {
                    switch (change)
                    {
                        case SearchCriteria.Change.Field:
                            // A field change can change a row's height (MultiSelect), so all rows
                            // are laid out again.
                            SetSCLocations();
                            break;
                        case SearchCriteria.Change.LogicalOperandChange:
                            // The operator token sits just before its criterion's ID. In customize
                            // mode operators come from the typed text, so the change is not
                            // applied there.
                            if (!chbxCustomize.Checked && i > 0)
                            {
                                temp[i - 1] = sc.LogicalOperandText;
                            }
                            break;
                        case SearchCriteria.Change.Deleted:
                            if (chbxCustomize.Checked)
                            {
                                // Splitting on '(', ' ' and ')' isolates the IDs in the bracketed
                                // text.
                                string[] searchTerms = txbCustomPrecedence.Text.Split("( )".ToCharArray());
                                bool Problem = false;
                                foreach (string s in searchTerms)
                                {
                                    // Only the deleted ID and the IDs after it (every second token
                                    // from i) change letter. The warning appears when the typed
                                    // text names any of them, and that text itself is not
                                    // rewritten.
                                    for (int j = i; j < temp.Length; j += 2)
                                    {
                                        if (s == temp[j])
                                        {
                                            AMT_SW_GUI.MessageManager.ShowWarningMessage(Localised.This_may_change_the_meaning_of_the_query_, Localised.Query_Change, MessageBoxButtons.OK);
                                            Problem = true;
                                            break;
                                        }
                                    }
                                    if (Problem) break;
                                }
                            }
                            // Tokens alternate ID and operator, with IDs at even positions. The
                            // deleted ID goes with the operator before it, or with the one after
                            // it when it is the first row. Example: deleting B from "A AND B OR C"
                            // blanks "AND" and "B" and turns "C" into "B", giving "A OR B".
                            temp[i] = "";
                            if (i > 0)
                            {
                                temp[i - 1] = "";
                            }
                            else
                            {
                                temp[i + 1] = "";
                            }
                            // Every later ID moves down one letter, matching the renumbering
                            // SetSCLocations does when the row is removed.
                            for (int j = i + 2; j < temp.Length; j += 2)
                            {
                                temp[j] = ((char)((temp[j].ToCharArray()[0]) - 1)).ToString();
                            }
                            break;
                        default:
                            break;
                    }
                    break;
                }
            }
            string queryString = "";
            // Blanked tokens add no separator, so removals leave no double spaces.
            foreach (string s in temp)
            {
                queryString += s;
                if (s != "") queryString += " ";
            }
            if (chbxCustomize.Checked)
            {
                unCustomized = queryString;
            }
            else
            {
                txbCustomPrecedence.Text = queryString;
            }
        }
        /// <summary>
        /// Handles when the user clicks the "+" button.
        /// <para>This method will add a new <code>SearchCriteria</code> to the panel</para>
        /// </summary>
        /// <param name="sender">Ignored.</param>
        /// <param name="e">Ignored.</param>
        private void AddSearchCriterea(object sender, EventArgs e)
        {
            SearchCriteria sc = new SearchCriteria();
            // IDs are letters by position: 65 is 'A', so the first row is "A" and the second "B".
            // SetSCLocations assigns the same letters.
            sc.ID = ((char)(65 + criterea.Count)).ToString();
            // The first row has no operator and cannot be deleted while alone. When a later row is
            // added, the first row's delete button gets its handler and is enabled.
            if (criterea.Count == 0)
            {
                sc.btnDelete.Enabled = false;
                sc.LogicalOperandVisible = false;
            }
            else
            {
                sc.btnDelete.Click +=
                new EventHandler(this.DelSearchCriterea);
                (criterea[0] as SearchCriteria).btnDelete.Click
                    += new EventHandler(this.DelSearchCriterea);
                (criterea[0] as SearchCriteria).btnDelete.Enabled =
                    (criterea[0] as SearchCriteria).Enabled;

            }
            for (int i = 0; i < fieldItems.Count; i++)
            {
                sc.AddFieldItem(fieldItems[i] as FieldItem);
            }
            // DelSearchCriterea finds the row through this Tag.
            sc.btnDelete.Tag = sc;
            tableLayoutPanel1.Controls.Add(sc, criterea.Count + 1, 0);
            criterea.Add(sc);
            // The generated text is refreshed from the box only outside customize mode. In
            // customize mode the new operator and ID go only into unCustomized, and the typed text
            // is unchanged.
            if (!chbxCustomize.Checked)
            {
                unCustomized = txbCustomPrecedence.Text;
            }
            if (sc.LogicalOperandVisible)
            {
                unCustomized += " " + sc.LogicalOperandText + " ";
            }
            unCustomized += sc.ID + " ";

            if (!chbxCustomize.Checked)
            {
                txbCustomPrecedence.Text = unCustomized;
            }
            sc.BringToFront();
            sc.SearchCriteriaChanged += new SearchCriteria.SearchChange(SCChanged);
            // Disables "+" once there are 26 rows, so IDs never run past 'Z'. deleteSC turns it
            // back on.
            if (criterea.Count > 25)
            {
                AddBtn.Enabled = false;
            }
            if (chbxCustomize.Checked)
            {
                // In customize mode operators come from the typed text, so the new row hides its
                // own.
                sc.LogicalOperandVisible = false;
            }
        }
        /// <summary>
        /// Gets an SQL statement from a particular id.
        /// <para>NOTE: This method is given to the <code>CustomSearchParser</code> as a parameter to be used when evaluating the custom precedence filter statement</para>
        /// </summary>
        /// <param name="ID">The ID of the <code>SearchCriteria</code> to make an SQL statement for.</param>
        /// <param name="postBrackets">Ignored.</param>
        /// <param name="prevOperator">Ignored.</param>
        /// <returns>An SQL statement representing the search condition described by the given <code>SearchCriteria</code>. Or an empty string if no such <code>SearchCriteria</code> exists.</returns>
        private string GetSQLFromID(string ID, bool postBrackets, string prevOperator)
        {
            // Only single-letter tokens are IDs. Any other token, and a row with an empty value,
            // yields an empty string.
            if (ID.Length != 1) return "";
            foreach (SearchCriteria sc in criterea)
            {
                if (sc.ID == ID && sc.Value != "")
                {
                    return SQLConverter.GetSystemsSQLQueryString(sc.criteria);
                }
            }
            return "";
        }
        /// <summary>
        /// Gets the ID of a <code>SearchCriteria</code> from an SQL statement.
        /// <para>This method is NOT thread safe.</para>
        /// <para>NOTE: This method is given to the <code>CustomSearchParser</code> as a parameter to be used when unparsing the custom precedence filter statement</para>
        /// </summary>
        /// <param name="SQLstring">The SQL statement to parse.</param>
        /// <param name="postBrackets">True if the statement follows brackets; the previous criteria is then not passed on.</param>
        /// <param name="prevOperator">The preceding logical operator; only "OR" passes the previous criteria on.</param>
        /// <returns>The ID og the <code>SearchCriteria</code> describing the given SQL statement.</returns>
        private string GetIDFromSQL(string SQLstring, bool postBrackets, string prevOperator)
        {
            Criteria lastCriteria = null;
            // The previous row's criteria is passed on only when rows exist, the fragment does not
            // follow brackets and the preceding operator is OR.
            if (!(criterea.Count == 0 || postBrackets || prevOperator.Trim() != "OR")) lastCriteria = (criterea[criterea.Count - 1] as SearchCriteria).criteria;
            // Each parsed fragment adds a row, so parsing a filter builds the panel as a side
            // effect.
            AddSearchCriterea(null, null);
            SearchCriteria sc = criterea[criterea.Count - 1] as SearchCriteria;
            Criteria mySC = sc.criteria;
            // A result of 2 drops the row just created: deleteSC removes it, the previous row is
            // given lastCriteria, and "skipMe" is returned instead of an ID.
            if (SQLConverter.GetSystemsSearchCriteria(SQLstring, ref mySC, lastCriteria) != 2)
            {
                sc.criteria = mySC;
                criterea[criterea.Count - 1] = sc;
                return sc.ID;
            }
            deleteSC(sc);
            (criterea[criterea.Count - 1] as SearchCriteria).criteria = lastCriteria;
            return "skipMe";
        }
        /// <summary>
        /// Returns a <code>PlatformFilter</code> containing the search query represented by the current <code>SearchCriteria</code>s
        /// <para>If the search query cannot be represented by the current <code>PlatformFilter</code>, then the <code>PlatformFilter</code> is null.</para>
        /// </summary>
        /// <returns>The <code>PlatformFilter</code> representing the search query.</returns>
        public PlatformFilter GetFilter()
        {
            // Every row is validated before any SQL is built. The first bad value shows an error
            // and the method returns null.
            foreach (SearchCriteria t in criterea)
            {
                //For UUIDs we need special use of LIKE
                if (t.Field == Localised.UUID)
                {
                    // Partial-match operators only need legal characters; Equals requires a
                    // complete UUID.
                    if (t.Operator != Localised.STR_EQUALS)
                    {
                        // LIKE operator: every character is checked on its own
                        string toValidate = t.Value;
                        for (int i = 0; i < toValidate.Length; i++)
                        {
                            char temp = toValidate[i];
                            if (!SylaVex.Utils.Utils.LegalUUIDChar(temp))
                            {

                                MessageManager.ShowErrorMessage(Localised.Value_in_UUID_field_incorrect, Localised.ILLEGAL_QUERY_CAP, m_parent);
                                return null;
                            }
                        }
                    }
                    else
                    {
                        //Regular operator - validate the whole UUID
                        if (!SylaVex.Utils.Utils.ValidateUUID(t.Value))
                        {
                            MessageManager.ShowErrorMessage(Localised.Value_in_UUID_field_incorrect, Localised.ILLEGAL_QUERY_CAP, m_parent);
                            return null;
                        }
                    }
                }
                // These literal field names must match the names added in InitFields.
                if (t.Field == "Version")
                {
                    string[] verParts = t.Value.Split(new char[] { '.' });
                    bool illegalVer = false;
                    // Split always returns at least one element, so verParts[0] exists even for an
                    // empty value. "2..3" and values with five or more parts are rejected.
                    if (t.Value.IndexOf("..") != -1 || verParts.Length > 4)
                    {
                        //Can't have sub-strings of '.'s i.e. "2..3" or any structures which allow for more than 4 parts
                        illegalVer = true;
                    }
                    else if ((String.IsNullOrEmpty(verParts[0]) &&
                        (t.Operator == Localised.STARTS_WITH || t.Operator == Localised.STR_EQUALS))
                        ||
                        (String.IsNullOrEmpty(verParts[verParts.Length - 1]) &&
                        (t.Operator == Localised.ENDS_WITH || t.Operator == Localised.STR_EQUALS)))
                    {
                        //Can't start with a '.' if operator is Starts With OR Equals
                        //Also can't end with a '.' if operator is Ends With or Equals
                        illegalVer = true;
                    }
                    else
                    {
                        // An empty part at either end is allowed for operators not excluded above.
                        // For example, "10.2." with Starts With gives "10", "2", "" and passes.
                        illegalVer = !CheckPartsAreUInt(verParts, uint.MaxValue);
                    }
                    if (illegalVer)
                    {
                        MessageManager.ShowErrorMessage(Localised.Value_in_Intel_AMT_Version_field_incorrect, Localised.ILLEGAL_QUERY_CAP, m_parent);
                        return null;
                    }
                }
                if (t.Field == "Intel AMT FQDN")
                {
                    if (!validateFQDN(t, "Intel AMT"))
                        return null;
                }
                if (t.Field == "Intel AMT IPv4")
                {
                    // Equals needs a complete address, checked by ValidateIP; other operators
                    // accept fragments.
                    if (t.Operator != Localised.STR_EQUALS)
                    {
                        string[] addrParts = t.Value.Split(new char[] { '.' });
                        bool illegalIP = false;

                        if (t.Value.IndexOf("..") != -1 || addrParts.Length > 4)
                        {
                            //Can't have sub-strings of '.'s i.e. "2..3" or any structures which allow for more than 4 parts
                            illegalIP = true;
                        }
                        else if ((String.IsNullOrEmpty(addrParts[0]) && t.Operator == Localised.STARTS_WITH)
                            || (String.IsNullOrEmpty(addrParts[addrParts.Length - 1]) && t.Operator == Localised.ENDS_WITH))
                        {
                            //Can't start with a '.' if operator is Starts With
                            //Also can't end with a '.' if operator is Ends With
                            illegalIP = true;
                        }
                        else
                        {
                            // Each part must be 0..255, and fewer than four parts are fine for
                            // partial matches, e.g. "192.168" with Starts With.
                            illegalIP = !CheckPartsAreUInt(addrParts, 255); //Valid IPv4 address parts
                        }

                        if (illegalIP)
                        {
                            MessageManager.ShowErrorMessage(Localised.Value_in_Intel_AMT_IPv4_field_incorrect, Localised.ILLEGAL_QUERY_CAP, m_parent);
                            return null;
                        }
                    }
                    else
                    {
                        if (!SylaVex.Utils.Utils.ValidateIP(t.Value))
                        {
                            MessageManager.ShowErrorMessage(Localised.Value_in_Intel_AMT_IPv4_field_incorrect, Localised.ILLEGAL_QUERY_CAP, m_parent);
                            return null;
                        }
                    }
                }
            }
            // A blank precedence text is rejected before parsing.
            if (txbCustomPrecedence.Text.Trim() == "")
            {
                MessageManager.ShowErrorMessage(Localised.ILLEGAL_QUERY, Localised.ILLEGAL_QUERY_CAP, m_parent);
                return null;
            }
            SylaVex.Utils.CustomSearchParser.SQLFunc func = new SylaVex.Utils.CustomSearchParser.SQLFunc(GetSQLFromID);
            string sql;
            SylaVex.Utils.CustomSearchParser.ParseFilter(txbCustomPrecedence.Text, func, out sql);
            if (sql != "")
            {
                // The result gets one outer pair of brackets, which LoadFilter strips when reading
                // it back.
                sql = "(" + sql + ")";
            }
            else
            {
                MessageManager.ShowErrorMessage(Localised.ILLEGAL_QUERY, Localised.ILLEGAL_QUERY_CAP, m_parent);
                return null;
            }
            // The filter given to the constructor is reused and changed in place; only SQLFilter
            // is set.
            if (filter == null)
            {
                filter = new PlatformFilter();
            }
            filter.SQLFilter = sql;
            return filter;
        }

        /// <summary>
        /// Each non-empty part must parse as uint and be at most maxVal; with maxVal 255, "256"
        /// fails. Empty parts, from a leading or trailing '.', are skipped.
        /// </summary>
        private static bool CheckPartsAreUInt(string[] Parts, uint maxVal)
        {
            foreach (string part in Parts)
            {
                if (!String.IsNullOrEmpty(part))
                {
                    uint val;
                    if (!uint.TryParse(part, out val) || (val > maxVal))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        private bool validateFQDN(SearchCriteria sc, string fqdnType)
        {
            // Partial operators only allow hostname characters and '.'; Equals needs a complete
            // FQDN.
            if (sc.Operator != Localised.STR_EQUALS)
            {
                string toValidate = sc.Value;
                for (int i = 0; i < toValidate.Length; i++)
                {
                    char temp = toValidate[i];
                    // Legal Hostname Char OR '.'
                    if (!SylaVex.Utils.Utils.LegalHostnameChar(temp) && (temp != '.'))
                    {
                        MessageManager.ShowErrorMessage(Localised.Value_in__0__FQDN_field_incorrect, Localised.ILLEGAL_QUERY_CAP, m_parent);
                        return false;
                    }
                }
            }
            else
            {
                if (!SylaVex.Utils.Utils.ValidateFQDN(sc.Value, false))
                {
                    MessageManager.ShowErrorMessage(Localised.Value_in__0__FQDN_field_incorrect, Localised.ILLEGAL_QUERY_CAP, m_parent);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Deletes the <code>SearchCriteria</code> represented by the sender if <code>sender</code> is a button.
        /// <para>The method uses the Tag of the button as a reference to which <code>SearchCriteria</code> to delete.</para>
        /// </summary>
        /// <param name="sender">The delete button belonging to the <code>SearchCriteria</code> to delete.</param>
        /// <param name="e">Ignored.</param>
        public void DelSearchCriterea(object sender, EventArgs e)
        {
            Button b = (Button)sender;
            SearchCriteria sc = (SearchCriteria)b.Tag;
            deleteSC(sc);
        }
        /// <summary>
        /// Deletes the provided <code>SearchCriteria</code> from the <code>AdvancedPlatformSearch</code> panel.
        /// </summary>
        /// <param name="sc">The <code>SearchCriteria</code> to delete.</param>
        private void deleteSC(SearchCriteria sc)
        {
            // Removing a row drops the count below the cap, so "+" is enabled again. Renumbering
            // keeps IDs contiguous from "A".
            criterea.Remove(sc);
            tableLayoutPanel1.Controls.Remove(sc);
            AddBtn.Enabled = true;
            SetSCLocations();
            // The last remaining row cannot be deleted.
            if (criterea.Count == 1)
            {
                (criterea[0] as SearchCriteria).btnDelete.Enabled = false;
            }
        }
        /// <summary>
        /// Sets the locations of all the <code>SearchCriteria</code>s contained in the panel.
        /// </summary>
        private void SetSCLocations()
        {
            for (int i = 0; i < criterea.Count; i++)
            {
                SearchCriteria sc = (SearchCriteria)criterea[i];
                if (i == 0)
                {
                    sc.Location = new Point(4, 0);
                    sc.LogicalOperandVisible = false;
                }
                else
                {
                    if ((criterea[i - 1] as SearchCriteria).MultiSelect)
                    {
                        // Rows stack by the previous row's height: 52 after a MultiSelect row, 26
                        // otherwise. With A normal and B multi-select, A is at 0, B at 26 and C at
                        // 78.
                        sc.Location = new Point(4, (criterea[i - 1] as SearchCriteria).Location.Y + 52);
                    }
                    else
                    {
                        sc.Location = new Point(4, (criterea[i - 1] as SearchCriteria).Location.Y + 26);
                    }
                }
                // IDs follow list order, so removing a row shifts the letters of all rows after
                // it.
                sc.ID = ((char)(65 + i)).ToString();
            }
        }
        /// <summary>
        /// Handles changes to the <code>chbxCustomize</code> checkbox.
        /// <para>Toggles the locks on the text fields.</para>
        /// <para>Adds/Removes 'ID' identifiers for the text fields.</para>
        /// <para>Toggles the "+" button.</para>
        /// </summary>
        /// <param name="sender">Ignored.</param>
        /// <param name="e">Ignored.</param>
        private void chbxCustomize_CheckedChanged(object sender, EventArgs e)
        {
            // init is false while the constructor checks the box for a loaded bracketed filter.
            // This keeps the bracket-free text LoadFilter placed in unCustomized instead of
            // replacing it with the bracketed one.
            if (chbxCustomize.Checked && init)
            {
                unCustomized = txbCustomPrecedence.Text;
            }
            if (!chbxCustomize.Checked)
            {
                // The typed text is saved on uncheck so that checking again restores it. Until
                // something has been saved, the generated text is shown.
                customized = txbCustomPrecedence.Text;
            }
            txbCustomPrecedence.ReadOnly = !chbxCustomize.Checked;

            if (!chbxCustomize.Checked)
            {
                txbCustomPrecedence.Text = unCustomized;
            }
            else if (string.IsNullOrEmpty(customized))
            {
                txbCustomPrecedence.Text = unCustomized;
            }
            else
            {
                txbCustomPrecedence.Text = customized;
            }
            // Row A never shows an operator. While customizing, operators come from the typed
            // text, so the other rows hide theirs.
            foreach (SearchCriteria sc in criterea)
            {
                if (sc.ID != "A")
                {
                    sc.LogicalOperandVisible = !chbxCustomize.Checked;
                }
            }
        }

        private int LoadFilter(PlatformFilter f)
        {
            int before = criterea.Count;
            SylaVex.Utils.CustomSearchParser.SQLFunc func = new SylaVex.Utils.CustomSearchParser.SQLFunc(GetIDFromSQL);
            string str;
            {
                string sqlFilter = f.SQLFilter;
                SylaVex.Utils.CustomSearchParser.ParseFilter(sqlFilter, func, out str);
            }
            // An empty parse result means the stored filter could not be turned back into rows. -1
            // tells the constructor to stop and mark the control illegal.
            if (str == "")
            {
                MessageManager.ShowErrorMessage(Localised.ILLEGAL_QUERY_OPENING, Localised.ILLEGAL_QUERY_CAP, m_parent);
                return -1;
            }
            // Outer brackets are stripped only while the first one closes at the very end. "((A
            // AND B))" becomes "A AND B", but "(A) OR (B)" is left as is.
            while (str[0] == '(')
            {
                if (SylaVex.Utils.CustomSearchParser.GetClosingBracketPosition(str, 0) == str.Length - 1)
                {
                    str = str.Substring(1, str.Length - 2);
                }
                else
                {
                    break;
                }
            }
            // This replaces the text AddSearchCriterea built while GetIDFromSQL was adding rows.
            txbCustomPrecedence.Text = str;
            if (!str.Contains("("))
            {
                setORs(str);
            }
            else
            {
                // Remaining brackets mean a custom grouping. The bracketed text is kept for
                // customize mode, and a bracket-free copy is used to set the operators.
                customized = str;
                unCustomized = str.Replace("(", "");
                unCustomized = unCustomized.Replace(")", "");
                setORs(unCustomized);
            }
            // Number of rows created; the constructor adds a blank row when it is 0.
            return criterea.Count - before;
        }

        private void setORs(string query)
        {
            // An empty separator array splits on whitespace.
            string[] temp = query.Split(new char[0]);
            for (int i = 0; i < temp.Length; i++)
            {
                if (temp[i] == "OR")
                {
                    // With IDs at even positions, an "OR" at index i precedes row i / 2 + 1. In "A
                    // AND B OR C" the OR at index 3 belongs to row 2, C.
                    int scLoc = i / 2;
                    (criterea[scLoc + 1] as SearchCriteria).SetLogicalOperand(true);
                }
            }
        }

        /// <summary>
        /// Fills <code>fieldItems</code> with the possible field names.
        /// <para>Everything is done manually since most of the fields are booleans, and thus require a special drop down list.</para>
        /// </summary>
        private void InitFields()
        {
            // The order here sets the order of the field list. The names "Intel AMT FQDN", "Intel
            // AMT IPv4" and "Version" are compared literally in GetFilter.
            fieldItems.Add(new FieldItem(FieldType.FIELDTYPE_TEXT, Localised.UUID));
            fieldItems.Add(new FieldItem(FieldType.FIELDTYPE_TEXT, "Intel AMT FQDN"));
            fieldItems.Add(new FieldItem(FieldType.FIELDTYPE_TEXT, "Intel AMT IPv4"));
            fieldItems.Add(new FieldItem(FieldType.FIELDTYPE_DATETIME, Localised.LAST_CONFIG_TIME));
            fieldItems.Add(new FieldItem(FieldType.FIELDTYPE_DATETIME, Localised.LAST_CONNECTION_TIME));
            FieldItem lastAction = new FieldItem(FieldType.FIELDTYPE_SELECTION, Localised.LAST_ACTION);
            lastAction.PossibleValues.Add(Platform.GetConfigStatus(Platform.PlatformConfigurationStatus.UNKNOWN));
            lastAction.PossibleValues.Add(Platform.GetConfigStatus(Platform.PlatformConfigurationStatus.MISSING_DATA));
            lastAction.PossibleValues.Add(Platform.GetConfigStatus(Platform.PlatformConfigurationStatus.PENDING_CONFIG));
            lastAction.PossibleValues.Add(Platform.GetConfigStatus(Platform.PlatformConfigurationStatus.CONFIGURED));
            lastAction.PossibleValues.Add(Platform.GetConfigStatus(Platform.PlatformConfigurationStatus.FAILED_CONFIG));
            lastAction.PossibleValues.Add(Platform.GetConfigStatus(Platform.PlatformConfigurationStatus.UNCONFIGURED));
            lastAction.PossibleValues.Add(Platform.GetConfigStatus(Platform.PlatformConfigurationStatus.PENDING_UNCONFIG));
            lastAction.PossibleValues.Add(Platform.GetConfigStatus(Platform.PlatformConfigurationStatus.FAILED_UNCONFIG));
            lastAction.PossibleValues.Add(Platform.GetConfigStatus(Platform.PlatformConfigurationStatus.PENDING_RECONFIG));
            lastAction.PossibleValues.Add(Platform.GetConfigStatus(Platform.PlatformConfigurationStatus.FAILED_RECONFIG));
            lastAction.PossibleValues.Add(Platform.GetConfigStatus(Platform.PlatformConfigurationStatus.PENDING_HELLO));
            lastAction.PossibleValues.Add(Platform.GetConfigStatus(Platform.PlatformConfigurationStatus.FQDN_IN_USE));
            lastAction.PossibleValues.Add(Platform.GetConfigStatus(Platform.PlatformConfigurationStatus.MAINTENANCE_SUCCEEDED));
            lastAction.PossibleValues.Add(Platform.GetConfigStatus(Platform.PlatformConfigurationStatus.MAINTENANCE_FAILED));
            lastAction.PossibleValues.Add(Platform.GetConfigStatus(Platform.PlatformConfigurationStatus.CONN_CHECK_FAILED));
            lastAction.PossibleValues.Add(Platform.GetConfigStatus(Platform.PlatformConfigurationStatus.CONFIG_SCRIPT_FAILED));
            fieldItems.Add(lastAction);
            fieldItems.Add(new FieldItem(FieldType.FIELDTYPE_TEXT, "Version"));

            FieldItem profilesItem = new FieldItem(FieldType.FIELDTYPE_SELECTION, Localised.PROFILE);
            // Profile names are read once, when the control is built.
            foreach (WMIProfile temp in Database.Me.WMIProfiles)
            {
                profilesItem.PossibleValues.Add(temp.Name);
            }
            fieldItems.Add(profilesItem);

            FieldItem initSelection = new FieldItem(FieldType.FIELDTYPE_SELECTION, Localised.MANAGED_STATE);
            initSelection.PossibleValues.Add(Platform.GetManagedState(Platform.PlatformManagedState.MANAGED));
            initSelection.PossibleValues.Add(Platform.GetManagedState(Platform.PlatformManagedState.UNMANAGED));
            fieldItems.Add(initSelection);

            FieldItem authSelection = new FieldItem(FieldType.FIELDTYPE_SELECTION, Localised.NETWORK_SETTING_STATE);
            authSelection.PossibleValues.Add(Platform.GetNetworkSettingsState(Platform.PlatformNetworkSettingsState.SYNCHRONIZED));
            authSelection.PossibleValues.Add(Platform.GetNetworkSettingsState(Platform.PlatformNetworkSettingsState.MISMATCH));
            authSelection.PossibleValues.Add(Platform.GetNetworkSettingsState(Platform.PlatformNetworkSettingsState.UNKNOWN));
            fieldItems.Add(authSelection);
        }
        #endregion

        private void scS_InnerButton1_Click(object sender, EventArgs e)
        {
            // Round trip: the text is turned into SQL and then parsed back, and both results are
            // shown.
            SylaVex.Utils.CustomSearchParser.SQLFunc func = new SylaVex.Utils.CustomSearchParser.SQLFunc(GetSQLFromID);
            string str;
            SylaVex.Utils.CustomSearchParser.ParseFilter(txbCustomPrecedence.Text, func, out str);
            if (str != "")
            {
                str = "WHERE (" + str + ")";
            }
            else
            {
                str = "PROBLEM IN FILTER";
            }
            MessageManager.ShowMessage(str, "", null);
            // Parsing back goes through GetIDFromSQL, which adds a row to this panel for each
            // fragment.
            func = new SylaVex.Utils.CustomSearchParser.SQLFunc(GetIDFromSQL);
            // Skips the 6 characters of "WHERE ".
            str = str.Substring(6);
            SylaVex.Utils.CustomSearchParser.ParseFilter(str, func, out str);
            if (str == "")
            {
                str = "PROBLEM IN UNFILTER";
            }
            while (str[0] == '(')
            {
                if (SylaVex.Utils.CustomSearchParser.GetClosingBracketPosition(str, 0) == str.Length - 1)
                {
                    str = str.Substring(1, str.Length - 2);
                }
                else
                {
                    break;
                }
            }
            MessageManager.ShowMessage(str, "", null);
        }

        private void txbCustomPrecedence_TextChanged(object sender, EventArgs e)
        {
            // Listeners learn only whether the text is non-blank, not whether it parses.
            if (CustomChanged != null)
            {
                CustomChanged(txbCustomPrecedence.Text.Trim() != "");
            }
            // Assigning Text here raises TextChanged again, so the handler re-runs on the
            // collapsed text. Single spaces keep the whitespace split below free of empty words,
            // so the word count and the cut at lastPos - 1 line up.
            while (txbCustomPrecedence.Text.Contains("  "))
            {
                txbCustomPrecedence.Text = txbCustomPrecedence.Text.Replace("  ", " ");
            }
            string[] temp = txbCustomPrecedence.Text.Trim().Split(new char[0]);
            // The cap of 51 words matches 26 criteria, A to Z, joined by 25 operators. Anything
            // from the 52nd word on is cut, along with the space before it.
            if (temp.Length > 51)
            {
                int lastPos = txbCustomPrecedence.Text.LastIndexOf(temp[51]);
                txbCustomPrecedence.Text = txbCustomPrecedence.Text.Substring(0, lastPos - 1);
            }
        }
    }
}
