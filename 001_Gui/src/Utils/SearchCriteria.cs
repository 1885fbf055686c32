using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ScsStrings.Properties;
using SylaVex;
using SylaVex.Utils;

namespace Gui.Utils
{
    /// <summary>
    /// One row of the search panel: the operator that joins it to the row before (AND or OR), a
    /// field, a comparison and a value (for a selection field, the checked values), and a delete
    /// button. ID is the row's letter in the precedence text.
    /// </summary>
    public class SearchCriteria : UserControl
    {
        public enum Change
        {
            Field,
            LogicalOperandChange,
            Deleted
        }

        public delegate void SearchChange(Change change, SearchCriteria sc);

        public event SearchChange SearchCriteriaChanged;

        private readonly ComboBox cmbxLogical = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 52 };
        private readonly ComboBox cmbxField = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 150 };
        private readonly ComboBox cmbxOperator = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 90 };
        private readonly TextBox txbValue = new TextBox { Width = 170 };
        private readonly DateTimePicker dtpValue = new DateTimePicker { Width = 170, Format = DateTimePickerFormat.Custom, CustomFormat = "yyyy-MM-dd HH:mm", Visible = false };
        private readonly CheckedListBox clbValues = new CheckedListBox { Width = 170, Height = 48, CheckOnClick = true, Visible = false };
        public Button btnDelete = new Button { Text = "-", Width = 22, Height = 22 };

        public SearchCriteria()
        {
            Size = new Size(500, 24);
            cmbxLogical.Items.AddRange(new object[] { "AND", "OR" });
            cmbxLogical.SelectedIndex = 0;
            cmbxLogical.SelectedIndexChanged += (s, e) => Raise(Change.LogicalOperandChange);
            cmbxField.SelectedIndexChanged += (s, e) => FieldChanged();
            btnDelete.Click += (s, e) => Raise(Change.Deleted);
            int x = 0;
            foreach (Control c in new Control[] { cmbxLogical, cmbxField, cmbxOperator, txbValue, btnDelete })
            {
                c.Location = new Point(x, 0);
                x += c.Width + 4;
            }
            dtpValue.Location = clbValues.Location = txbValue.Location;
            Controls.AddRange(new Control[] { cmbxLogical, cmbxField, cmbxOperator, txbValue, dtpValue, clbValues, btnDelete });
        }

        public string ID { get; set; }

        public void AddFieldItem(FieldItem item)
        {
            cmbxField.Items.Add(item);
            if (cmbxField.SelectedIndex < 0)
                cmbxField.SelectedIndex = 0;
        }

        private FieldItem FieldItem
        {
            get { return cmbxField.SelectedItem as FieldItem; }
        }

        /// <summary>
        /// A selection field: its values are checked in a list, which takes two rows.
        /// </summary>
        public bool MultiSelect
        {
            get { return FieldItem != null && FieldItem.Type == FieldType.FIELDTYPE_SELECTION; }
        }

        public string Field
        {
            get { return FieldItem == null ? string.Empty : FieldItem.Name; }
        }

        public string Operator
        {
            get { return MultiSelect ? Localised.STR_EQUALS : cmbxOperator.Text; }
        }

        public string Value
        {
            get
            {
                if (MultiSelect)
                    return string.Join(SQLConverter.ValueSeparator, clbValues.CheckedItems.Cast<string>().ToArray());
                if (FieldItem != null && FieldItem.Type == FieldType.FIELDTYPE_DATETIME)
                    return dtpValue.Value.ToString("yyyyMMddHHmmss") + ".000000+000";
                return txbValue.Text.Trim();
            }
        }

        /// <summary>
        /// The row as a criteria; setting it shows the criteria's field, comparison and value.
        /// </summary>
        public Criteria criteria
        {
            get { return new Criteria { Field = Field, Operator = Operator, Value = Value }; }
            set
            {
                if (value == null)
                    return;
                FieldItem item = cmbxField.Items.Cast<FieldItem>().FirstOrDefault(f => f.Name == value.Field);
                if (item == null)
                    return;
                cmbxField.SelectedItem = item;
                if (item.Type == FieldType.FIELDTYPE_SELECTION)
                {
                    string[] values = (value.Value ?? string.Empty).Split(new[] { SQLConverter.ValueSeparator }, StringSplitOptions.None);
                    for (int i = 0; i < clbValues.Items.Count; i++)
                        clbValues.SetItemChecked(i, values.Contains((string)clbValues.Items[i]));
                    return;
                }
                cmbxOperator.SelectedItem = value.Operator;
                DateTime time;
                if (item.Type == FieldType.FIELDTYPE_DATETIME && value.Value != null && value.Value.Length >= 14
                    && DateTime.TryParseExact(value.Value.Substring(0, 14), "yyyyMMddHHmmss", null, System.Globalization.DateTimeStyles.None, out time))
                    dtpValue.Value = time;
                else
                    txbValue.Text = value.Value;
            }
        }

        public string LogicalOperandText
        {
            get { return cmbxLogical.Text; }
        }

        public void SetLogicalOperand(bool or)
        {
            cmbxLogical.SelectedIndex = or ? 1 : 0;
        }

        public bool LogicalOperandVisible
        {
            get { return cmbxLogical.Visible; }
            set { cmbxLogical.Visible = value; }
        }

        private void FieldChanged()
        {
            FieldItem item = FieldItem;
            bool dateTime = item != null && item.Type == FieldType.FIELDTYPE_DATETIME;
            cmbxOperator.Items.Clear();
            cmbxOperator.Items.AddRange(SQLConverter.GetOperators(dateTime));
            cmbxOperator.SelectedIndex = 0;
            cmbxOperator.Visible = !MultiSelect;
            clbValues.Items.Clear();
            if (MultiSelect)
                clbValues.Items.AddRange(item.PossibleValues.ToArray());
            clbValues.Visible = MultiSelect;
            dtpValue.Visible = dateTime;
            txbValue.Visible = !MultiSelect && !dateTime;
            Height = MultiSelect ? 50 : 24;
            Raise(Change.Field);
        }

        private void Raise(Change change)
        {
            if (SearchCriteriaChanged != null)
                SearchCriteriaChanged(change, this);
        }
    }
}
