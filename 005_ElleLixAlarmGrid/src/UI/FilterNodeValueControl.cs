using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ElleLix.AlarmGrid.Entity.Filter;
using ElleLix.AlarmGrid.Common.Util;
using ElleLix.AlarmGrid.Common.Constants;
using ElleLix.AlarmGrid.Common;

namespace ElleLix.AlarmGrid.UI
{
    /// <summary>
    /// the custom user control for filter's value
    /// </summary>
    internal class FilterNodeValueControl : UserControl
    {
        /// <summary>
        /// Eight editors share this control. BindData hides them all and shows only the one (or,
        /// for duration, the three) matching the node's column type.
        /// </summary>
        private TextBox txtValue;
        private TextBox txtDays;
        private MaskedTextBox txtTime;
        private TextBox txtMileSecond;
        private ComboBox cmbACKState;
        private DateTimePicker dtpDateTime;
        private BindingSource nameDescBindingSource;
        private ErrorProvider errorProvider1;
        private TextBox txtNumeric;
        private TextBox txtRange;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Gets or sets the CurrentNode.
        /// </summary>
        /// <value>The CurrentNode.</value>
        public FilterCompareNode CurrentNode
        {
            get
            {
                return m_CurrentNode;
            }
            set
            {
                m_CurrentNode = value;
            }
        }
        
        FilterCompareNode m_CurrentNode;

        /// <summary>
        /// Initializes a new instance of the FilterNodeValueControl class.
        /// </summary>
        public FilterNodeValueControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Get the filter's value
        /// </summary>
        /// <returns></returns>
        public string GetValue()
        {
            // Without a compare node no editor is read, so an empty string is returned.
            if (m_CurrentNode == null)
            {
                return "";
            }
            switch (m_CurrentNode.NodeColumn.Type)
            {
                case ColumnType.AlarmState:
                    // ValueMember is "Description", so this returns the selected item's
                    // Description, not the localized Name shown in the list.
                    return cmbACKState.SelectedValue.ToString();
                case ColumnType.Duration:
                    FilterNodeDurationValidation dv = new FilterNodeDurationValidation();
                    // The three duration boxes are joined with single spaces in days, time,
                    // milliseconds order, e.g. "002 01:30:00 250".
                    string d = txtDays.Text.Trim() + " " + txtTime.Text.Trim() + " " + txtMileSecond.Text.Trim();
                    if (dv.Validate(d))
                    {
                        return d;
                    }
                    // A duration that fails validation is returned as zero rather than as the
                    // typed text.
                    return "000 00:00:00 000";
                case ColumnType.Time:
                    // The text follows the CustomFormat set in BindData, e.g. "3/26/2008 2:05:00
                    // PM" under en-US.
                    return dtpDateTime.Text;
                case ColumnType.Range:
                    string rv = txtRange.Text;
                    // The round trip through Int32 normalizes the text, e.g. "007" becomes "7".
                    // Text that is not an integer raises FormatException, and a value outside the
                    // Int32 range raises OverflowException.
                    rv = Convert.ToInt32(rv).ToString();
                    // The normalized text is written back so the box shows exactly the value
                    // returned.
                    txtRange.Text = rv;
                    return rv;
                case ColumnType.Numeric:
                    string nv = txtNumeric.Text;
                    nv = Convert.ToInt32(nv).ToString();
                    txtNumeric.Text = nv;
                    return nv;
                default:
                    return txtValue.Text;
            }
        }

        /// <summary>
        /// Bind data and set up for the custom user control
        /// </summary>
        /// <param name="node"></param>
        /// <param name="value"></param>
        public void BindData(FilterNode node, string value)
        {
            // Every editor is hidden and txtValue re-enabled before the new node is shown, so
            // nothing from the previous column type stays visible. Old error icons are cleared as
            // well.
            txtValue.Visible = false;
            txtValue.Enabled = true;
            txtDays.Visible = false;
            txtTime.Visible = false;
            txtMileSecond.Visible = false;
            txtNumeric.Visible = false;
            txtRange.Visible = false;
            cmbACKState.Visible = false;
            dtpDateTime.Visible = false;
            errorProvider1.Clear();
            // For no node, GetValue returns "" and ValidateValue returns false; only a disabled
            // text box is shown.
            if (node == null)
            { 
                CurrentNode = null;
                txtValue.Visible = true;
                txtValue.Enabled = false;
            }
            else
            {
                // This is an exact type check, so a class derived from FilterCompareNode takes the
                // disabled branch below.
                if (node.GetType() == typeof(FilterCompareNode))
                {
                    FilterCompareNode nodetemp = (FilterCompareNode)node;
                    CurrentNode = nodetemp;
                    // Blank or whitespace-only input falls back to the value already stored on the
                    // node.
                    if (value.Trim() == "")
                    {
                        value = nodetemp.NodeValue.ToString();
                    }
                    switch (nodetemp.NodeColumn.Type)
                    {
                        case ColumnType.AlarmState:
                            // The combo items come from the enum type of AlarmState.ACK. Names are
                            // localized before binding, so the list shows local text while
                            // SelectedValue stays the Description.
                            List<EnumDescriptionAttribute.NameDesc> namedesclist = EnumDescriptionAttribute.GetEnumNameValues(AlarmState.ACK);
                            namedesclist = GetLocalizedList(namedesclist);
                            cmbACKState.DataSource = namedesclist;
                            // Selecting by value has to follow the DataSource assignment; before
                            // it the combo holds no items to match.
                            Common.Util.Util.BindComboNameDescValue(cmbACKState, value);
                            cmbACKState.Visible = true;
                            break;
                        case ColumnType.Duration:
                            txtDays.Visible = true;
                            txtTime.Visible = true;
                            txtMileSecond.Visible = true;
                            SetDurationValue(value);
                            break;
                        case ColumnType.Time:
                            dtpDateTime.Visible = true;
                            // The format is set before SetTimeValue, so the picker shows the
                            // current culture's short date plus long time, e.g. "M/d/yyyy h:mm:ss
                            // tt" for en-US.
                            dtpDateTime.CustomFormat = System.Globalization.DateTimeFormatInfo.CurrentInfo.ShortDatePattern + " " + System.Globalization.DateTimeFormatInfo.CurrentInfo.LongTimePattern;;
                            SetTimeValue(value);
                            break;
                        case ColumnType.Range:
                            // Range and numeric text is shown as given; it is normalized only when
                            // GetValue is called.
                            txtRange.Visible = true;
                            txtRange.Text = value;
                            break;
                        case ColumnType.Numeric:
                            txtNumeric.Visible = true;
                            txtNumeric.Text = value;
                            break;
                        default:
                            txtValue.Visible = true;
                            txtValue.Text = value;
                            break;
                    }
                }
                else
                {
                    CurrentNode = null;
                    txtValue.Visible = true;
                    txtValue.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Sets the duration's value into the three present textboxes.
        /// </summary>
        /// <param name="value">The value.</param>
        private void SetDurationValue(string value)
        {
            // The boxes start at zero duration, so blank or invalid input leaves "000",
            // "00:00:00", "000".
            txtDays.Text = "000";
            txtTime.Text = "00:00:00";
            txtMileSecond.Text = "000";
            if (value.Trim() != "")
            {
                if (ValidateDuration(value))
                {
                    // The value is split on each single whitespace character, so the parts map in
                    // order to days, time and milliseconds. Parts past the third are ignored.
                    string[] values = System.Text.RegularExpressions.Regex.Split(value, @"\s"); 
                    if (values.Length > 0)
                    {
                        txtDays.Text = values[0];
                    }
                    if (values.Length > 1)
                    {
                        txtTime.Text = values[1];
                    }
                    if (values.Length > 2)
                    {
                        txtMileSecond.Text = values[2];
                    }
                }
            }
        }

        /// <summary>
        /// Sets the time's value into datatimepicker
        /// </summary>
        /// <param name="value">The value.</param>
        private void SetTimeValue(string value)
        {
            FilterNodeTimeValidation vt = new FilterNodeTimeValidation();
            // Blank or invalid text shows the current local time instead of a stored value.
            if (value.Trim() != "" && vt.Validate(value))
            {
                DateTime tempvalue;
                // The boolean result is not checked; the text has already passed
                // FilterNodeTimeValidation.
                Common.Util.Util.GetCultureDate(value, out tempvalue);
                dtpDateTime.Value = tempvalue;
            }
            else
            {
                dtpDateTime.Value = DateUtil.GetLocalCurrentTime();
            }
        }

        /// <summary>
        /// Validates the value.
        /// </summary>
        /// <returns><c>true</c> if validate; otherwise, <c>false</c>.</returns>
        public bool ValidateValue()
        {
            // Without a compare node there is nothing to validate, so the result is false.
            if (m_CurrentNode == null)
            {
                return false;
            }
            bool validatesuccess = false;
            // Duration, range and numeric are checked here. Other types depend on the key filters
            // and Validating handlers below.
            switch (m_CurrentNode.NodeColumn.Type)
            {
                case ColumnType.AlarmState:
                    validatesuccess = true;
                    break;
                case ColumnType.Duration:
                    string d = txtDays.Text.Trim() + " " + txtTime.Text.Trim() + " " + txtMileSecond.Text.Trim();
                    if (ValidateDuration(d))
                    {
                        validatesuccess = true;
                    }
                    else
                    {
                        errorProvider1.Clear();
                        // The error icon goes on the milliseconds box, the last of the three
                        // duration fields.
                        errorProvider1.SetError(txtMileSecond, StringUtil.GetErrorMessage("Error_InvalidDuration"));
                    }
                    break;
                case ColumnType.Time:
                    validatesuccess = true;
                    break;
                case ColumnType.Range:
                    validatesuccess = ValidateIntText(txtRange);
                    break;
                case ColumnType.Numeric:
                    validatesuccess = ValidateIntText(txtNumeric);
                    break;
                default:
                    validatesuccess = true;
                    break;
            }
            // A valid value removes any icon left by an earlier failed check.
            if (validatesuccess)
            {
                errorProvider1.Clear();
            }
            return validatesuccess;
        }

        /// <summary>
        /// Validates the duration.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        private bool ValidateDuration(string value)
        {
            FilterNodeDurationValidation v = new FilterNodeDurationValidation();
            return v.Validate(value);
        }

        /// <summary>
        /// Checks that the box text converts to an Int32; otherwise sets the error icon on it.
        /// </summary>
        /// <param name="box">The text box.</param>
        /// <returns></returns>
        private bool ValidateIntText(TextBox box)
        {
            int parsed;
            if (int.TryParse(box.Text, out parsed))
            {
                return true;
            }
            errorProvider1.Clear();
            errorProvider1.SetError(box, StringUtil.GetErrorMessage("Error_InvalidInRange"));
            return false;
        }

        /// <summary>
        /// Handles the Validating eevnt of the txtDays control. To check whether the user input into txtDays is 
        /// acceptable or not.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.CancelEventArgs"/> instance containing the event data.</param>
        private void txtDays_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            TextBoxValidatingInt(sender, e);
        }

        /// <summary>
        /// Handles the KeyPress event of the txtDays control. To check whether the user input into txtDays is 
        /// acceptable or not.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.KeyPressEventArgs"/> instance containing the event data.</param>
        private void txtDays_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            TextBoxKeyPressInt(sender, e);
        }

        /// <summary>
        /// To check whether the user input into the textbox is acceptable or not. Only integers can be input.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.CancelEventArgs"/> instance containing the event data.</param>
        private void TextBoxValidatingInt(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Only an exact TextBox whose text is an integer passes. Any other sender or text sets
            // Cancel, which keeps focus in the box.
            if (sender.GetType() == typeof(TextBox))
            {
                TextBox t = (TextBox)sender;
                if (StringUtil.IsInteger(t.Text))
                {
                    e.Cancel = false;
                    return;
                }
            }
            e.Cancel = true;
        }

        /// <summary>
        /// To check whether the user input into the textbox is acceptable or not. Only integers can be input.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.KeyPressEventArgs"/> instance containing the event data.</param>
        private void TextBoxKeyPressInt(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // Only digits and backspace (char 8) reach the box; every other key is swallowed,
            // including a minus sign.
            if (!char.IsDigit(e.KeyChar) && e.KeyChar != 8)
            {
                e.Handled = true;
            }            
        }

        /// <summary>
        /// Handles the Validating event of the txtNumeric control. To check whether the user input into txtNumeric is 
        /// acceptable or not.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.CancelEventArgs"/> instance containing the event data.</param>
        private void txtNumberic_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Non-integer text puts the out-of-range error icon on txtNumeric.
            if (sender.GetType() == typeof(TextBox))
            {
                TextBox t = (TextBox)sender;
                if (StringUtil.IsInteger(t.Text))
                {
                    e.Cancel = false;
                }
                else
                {
                    errorProvider1.Clear();
                    errorProvider1.SetError(txtNumeric, StringUtil.GetErrorMessage("Error_InvalidInRange"));
                    e.Cancel = true;
                    return;
                }
            }
            e.Cancel = false;
        }

        /// <summary>
        /// Handles the KeyPress event of the txtNumeric control. To check whether the user input into txtNumeric is 
        /// acceptable or not.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.KeyPressEventArgs"/> instance containing the event data.</param>
        private void txtNumberic_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            TextBoxKeyPressInt(sender, e);
        }

        /// <summary>
        /// Handles the Validating event of the txtMileSecond control. To check whether the user input into txtMileSecond is 
        /// acceptable or not.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.CancelEventArgs"/> instance containing the event data.</param>
        private void txtMileSecond_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            TextBoxValidatingInt(sender, e);
        }

        /// <summary>
        /// Handles the KeyPress event of the txtMileSecond control. To check whether the user input into txtMileSecond is 
        /// acceptable or not.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.KeyPressEventArgs"/> instance containing the event data.</param>
        private void txtMileSecond_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            TextBoxKeyPressInt(sender, e);
        }

        /// <summary>
        /// Handles the KeyPress event of the txtRange control. To check whether the user input into txtRange is 
        /// acceptable or not.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.KeyPressEventArgs"/> instance containing the event data.</param>
        private void txtRange_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            TextBoxKeyPressInt(sender, e);
        }

        /// <summary>
        /// Handles the KeyPress event of the txtValue control. To check whether the user input into txtValue is 
        /// acceptable or not.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.KeyPressEventArgs"/> instance containing the event data.</param>
        private void txtValue_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            TextBoxKeyPressText(sender, e);
        }

        /// <summary>
        /// To check whether the user input into the textbox is acceptable or not.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.KeyPressEventArgs"/> instance containing the event data.</param>
        private void TextBoxKeyPressText(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // The single quote is the only key blocked in free-text values.
            if (e.KeyChar == '\'')
            {
                e.Handled = true;
            }  
        }

        /// <summary>
        /// Gets the localization list.
        /// </summary>
        /// <param name="namedesclist">The namedesclist.</param>
        /// <returns></returns>
        private List<EnumDescriptionAttribute.NameDesc> GetLocalizedList(List<EnumDescriptionAttribute.NameDesc> namedesclist)
        {
            foreach (EnumDescriptionAttribute.NameDesc item in namedesclist)
            {
                // Each name is replaced in place by the text for "AlarmState_" + name, e.g.
                // "AlarmState_ACK", and the same list is returned.
                item.Name = StringUtil.GetLocalizationString("AlarmState_" + item.Name.ToString());
            }
            return namedesclist;
        }


        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FilterNodeValueControl));
            this.txtValue = new System.Windows.Forms.TextBox();
            this.txtDays = new System.Windows.Forms.TextBox();
            this.txtTime = new System.Windows.Forms.MaskedTextBox();
            this.txtMileSecond = new System.Windows.Forms.TextBox();
            this.cmbACKState = new System.Windows.Forms.ComboBox();
            this.nameDescBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.dtpDateTime = new System.Windows.Forms.DateTimePicker();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.txtNumeric = new System.Windows.Forms.TextBox();
            this.txtRange = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.nameDescBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // txtValue
            // 
            resources.ApplyResources(this.txtValue, "txtValue");
            this.txtValue.Name = "txtValue";
            this.txtValue.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtValue_KeyPress);
            // 
            // txtDays
            // 
            resources.ApplyResources(this.txtDays, "txtDays");
            this.txtDays.Name = "txtDays";
            this.txtDays.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtDays_KeyPress);
            this.txtDays.Validating += new System.ComponentModel.CancelEventHandler(this.txtDays_Validating);
            // 
            // txtTime
            // 
            resources.ApplyResources(this.txtTime, "txtTime");
            this.txtTime.Name = "txtTime";
            this.txtTime.RejectInputOnFirstFailure = true;
            // 
            // txtMileSecond
            // 
            resources.ApplyResources(this.txtMileSecond, "txtMileSecond");
            this.txtMileSecond.Name = "txtMileSecond";
            this.txtMileSecond.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtMileSecond_KeyPress);
            this.txtMileSecond.Validating += new System.ComponentModel.CancelEventHandler(this.txtMileSecond_Validating);
            // 
            // cmbACKState
            // 
            this.cmbACKState.DataSource = this.nameDescBindingSource;
            this.cmbACKState.DisplayMember = "Name";
            this.cmbACKState.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbACKState.FormattingEnabled = true;
            resources.ApplyResources(this.cmbACKState, "cmbACKState");
            this.cmbACKState.Name = "cmbACKState";
            this.cmbACKState.ValueMember = "Description";
            // 
            // nameDescBindingSource
            // 
            this.nameDescBindingSource.DataSource = typeof(ElleLix.AlarmGrid.Common.Util.EnumDescriptionAttribute.NameDesc);
            // 
            // dtpDateTime
            // 
            resources.ApplyResources(this.dtpDateTime, "dtpDateTime");
            this.dtpDateTime.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpDateTime.Name = "dtpDateTime";
            this.dtpDateTime.Value = new System.DateTime(2008, 3, 26, 0, 0, 0, 0);
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // txtNumeric
            // 
            resources.ApplyResources(this.txtNumeric, "txtNumeric");
            this.txtNumeric.Name = "txtNumeric";
            this.txtNumeric.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtNumberic_KeyPress);
            this.txtNumeric.Validating += new System.ComponentModel.CancelEventHandler(this.txtNumberic_Validating);
            // 
            // txtRange
            // 
            resources.ApplyResources(this.txtRange, "txtRange");
            this.txtRange.Name = "txtRange";
            this.txtRange.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtRange_KeyPress);
            // 
            // FilterNodeValueControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.txtRange);
            this.Controls.Add(this.txtNumeric);
            this.Controls.Add(this.dtpDateTime);
            this.Controls.Add(this.cmbACKState);
            this.Controls.Add(this.txtMileSecond);
            this.Controls.Add(this.txtTime);
            this.Controls.Add(this.txtDays);
            this.Controls.Add(this.txtValue);
            this.Name = "FilterNodeValueControl";
            ((System.ComponentModel.ISupportInitialize)(this.nameDescBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
