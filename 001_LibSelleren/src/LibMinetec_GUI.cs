/*
 * Modal Windows Forms dialogs, each reached through a static method that builds the form, blocks
 * on ShowDialog until the window closes, and then reads a public field the form set.
 * GetDialogTextBox asks for one line of text. Its int and decimal variants parse that text and,
 * after a warning, ask again when parsing fails. GetDialogListBox offers a list of strings with an
 * optional live filter and returns the chosen text or its position in the original array; an empty
 * array never opens a window. DebugFormDialog shows a block of text for reading.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Data.OleDb;

#endregion

namespace LibSelleren
{
    public class DebugFormDialog
    {
        /// <summary>
        /// Returns only after the user closes the window, because ShowDialog is modal.
        /// </summary>
        static public void Show(string str)
        {
            DebugForm dF = new DebugForm(str);
            dF.ShowDialog();
        }
    }

    /// <summary>
    /// Shows the text multi-line, read-only and scrollable until the form is closed.
    /// </summary>
    class DebugForm : Form
    {
        private TextBox textBox1;
        private System.ComponentModel.IContainer components = null;

        public DebugForm(string text)
        {
            this.InitializeComponent();
            this.textBox1.Text = text;
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // textBox1
            // 
            this.textBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.ReadOnly = true;
            this.textBox1.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.textBox1.TabIndex = 0;
            // 
            // DebugForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(501, 354);
            this.Controls.Add(this.textBox1);
            this.Name = "DebugForm";
            this.Text = "Debug";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }

    public class GetDialogTextBox
    {
        /// <summary>
        /// hideChar masks the typed text with the system password character, and defaultValue is
        /// pre-filled and can be edited.
        /// </summary>
        static public string Show(string text, string caption, bool hideChar, string defaultValue)
        {
            GetDialogTextBoxForm dF = new GetDialogTextBoxForm(text, caption, hideChar, defaultValue);
            dF.ShowDialog();
            return dF.output;
        }
        /// <summary>
        /// Any exception in the try shows a warning and calls ShowInt again with the same
        /// arguments, so the method returns only once a value parses. That includes parsing "" when
        /// the window is closed without OK. Example: entering "12a" warns, then reopens the box
        /// pre-filled with defaultValue. int.Parse follows the current culture.
        /// </summary>
        static public int ShowInt(string text, string caption, int defaultValue)
        {
            GetDialogTextBoxForm dF = new GetDialogTextBoxForm(text, caption, false, defaultValue.ToString());
            try
            {
                dF.ShowDialog();
                return int.Parse(dF.output);
            }
            catch
            {
                BasicFunctions.show_warning("Value entered is not a valid integer.");
                return ShowInt(text, caption, defaultValue);
            }
        }
        /// <summary>
        /// Uses the same retry loop as ShowInt. decimal.Parse uses the current culture's decimal
        /// and group separators, so whether "1.5" or "1,5" parses depends on the machine's
        /// settings.
        /// </summary>
        static public decimal ShowDecimal(string text, string caption, decimal defaultValue)
        {
            GetDialogTextBoxForm dF = new GetDialogTextBoxForm(text, caption, false, defaultValue.ToString());
            try
            {
                dF.ShowDialog();
                return decimal.Parse(dF.output);
            }
            catch
            {
                BasicFunctions.show_warning("Value entered is not a valid decimal.");
                return ShowDecimal(text, caption, defaultValue);
            }
        }
    }

    /// <summary>
    /// output stays "" if the form closes without OK being used.
    /// </summary>
    class GetDialogTextBoxForm : Form
    {
        public string output = "";
        private Label label1;
        private TextBox textBox1;
        private Button buttonOK;
        private System.ComponentModel.IContainer components = null;

        public GetDialogTextBoxForm(string text, string caption, bool hideChar, string defaultValue)
        {
            this.InitializeComponent();
            this.Text = caption;
            this.label1.Text = text;
            this.textBox1.UseSystemPasswordChar = hideChar;
            this.textBox1.Text = defaultValue;
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(314, 36);
            this.label1.TabIndex = 0;
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(12, 48);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(233, 20);
            this.textBox1.TabIndex = 1;
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(251, 46);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 2;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // GetDialogTextBoxForm
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(338, 81);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GetDialogTextBoxForm";
            this.Text = "GetDialogTextBoxForm";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // The only place output is set. Enter reaches here too, because buttonOK is the form's
            // AcceptButton.
            output = textBox1.Text;
            Close();
        }
    }

    /// <summary>
    /// Shows the library's name and version, read from its assembly.
    /// </summary>
    class AboutBoxForm : Form
    {
        private Label labelProductName;
        private Label labelVersion;
        private Button buttonOK;
        private System.ComponentModel.IContainer components = null;

        public AboutBoxForm()
        {
            this.InitializeComponent();
            System.Reflection.AssemblyName assembly = typeof(AboutBoxForm).Assembly.GetName();
            this.Text = "About " + assembly.Name;
            this.labelProductName.Text = assembly.Name;
            this.labelVersion.Text = "Version " + assembly.Version;
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.labelProductName = new System.Windows.Forms.Label();
            this.labelVersion = new System.Windows.Forms.Label();
            this.buttonOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelProductName
            // 
            this.labelProductName.Location = new System.Drawing.Point(12, 9);
            this.labelProductName.Name = "labelProductName";
            this.labelProductName.Size = new System.Drawing.Size(233, 17);
            this.labelProductName.TabIndex = 0;
            // 
            // labelVersion
            // 
            this.labelVersion.Location = new System.Drawing.Point(12, 32);
            this.labelVersion.Name = "labelVersion";
            this.labelVersion.Size = new System.Drawing.Size(233, 17);
            this.labelVersion.TabIndex = 1;
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(170, 58);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 2;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            // 
            // AboutBoxForm
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(257, 93);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.labelVersion);
            this.Controls.Add(this.labelProductName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutBoxForm";
            this.Text = "AboutBoxForm";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }

    /// <summary>
    /// Lets the user pick one of the given strings, optionally narrowing them with a filter box,
    /// and reports the pick through output and outputIndex.
    /// </summary>
    class GetDialogListBoxForm : Form
    {
        private Button buttonFilter;
        /// <summary>
        /// The full array as passed in. Every filter change rebuilds the list box from it, so
        /// clearing the filter brings all items back.
        /// </summary>
        private string[] list;
        public string output = "";
        /// <summary>
        /// Stays -1 unless Open is used.
        /// </summary>
        public int outputIndex = -1;
        private ListBox listBox1;
        private Button buttonOpen;
        private Label labelFilter;
        private TextBox textBoxFilter;
        private System.ComponentModel.IContainer components = null;

        public GetDialogListBoxForm(string[] ListItems, string caption, bool ShowFilter)
        {
            this.InitializeComponent();
            this.Text = caption;
            if (ShowFilter == true)
            {
                this.textBoxFilter.Visible = true;
                this.labelFilter.Visible = true;
            }
            else
            {
                this.textBoxFilter.Visible = false;
                this.labelFilter.Visible = false;
            }
            
            this.list = ListItems;

            // Selecting the first item up front gives Open a selection to read. An empty array
            // leaves the box empty.
            if (this.list.Length > 0)
            {
                this.listBox1.Items.AddRange(list);
                this.listBox1.SelectedIndex = 0;
            }
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.buttonOpen = new System.Windows.Forms.Button();
            this.labelFilter = new System.Windows.Forms.Label();
            this.textBoxFilter = new System.Windows.Forms.TextBox();
            this.buttonFilter = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // listBox1
            // 
            this.listBox1.FormattingEnabled = true;
            this.listBox1.Location = new System.Drawing.Point(12, 41);
            this.listBox1.Name = "listBox1";
            this.listBox1.Size = new System.Drawing.Size(477, 303);
            this.listBox1.TabIndex = 20;
            // 
            // buttonOpen
            // 
            this.buttonOpen.Location = new System.Drawing.Point(414, 10);
            this.buttonOpen.Name = "buttonOpen";
            this.buttonOpen.Size = new System.Drawing.Size(75, 23);
            this.buttonOpen.TabIndex = 33;
            this.buttonOpen.Text = "Open";
            this.buttonOpen.UseVisualStyleBackColor = true;
            this.buttonOpen.Click += new System.EventHandler(this.buttonOpen_Click);
            // 
            // labelFilter
            // 
            this.labelFilter.AutoSize = true;
            this.labelFilter.Location = new System.Drawing.Point(225, 14);
            this.labelFilter.Name = "labelFilter";
            this.labelFilter.Size = new System.Drawing.Size(29, 13);
            this.labelFilter.TabIndex = 35;
            this.labelFilter.Text = "Filter";
            // 
            // textBoxFilter
            // 
            this.textBoxFilter.Location = new System.Drawing.Point(260, 11);
            this.textBoxFilter.Name = "textBoxFilter";
            this.textBoxFilter.Size = new System.Drawing.Size(100, 20);
            this.textBoxFilter.TabIndex = 36;
            this.textBoxFilter.TextChanged += new System.EventHandler(this.textBoxFilter_TextChanged);
            // 
            // buttonFilter
            // 
            this.buttonFilter.Location = new System.Drawing.Point(366, 9);
            this.buttonFilter.Name = "buttonFilter";
            this.buttonFilter.Size = new System.Drawing.Size(42, 23);
            this.buttonFilter.TabIndex = 37;
            this.buttonFilter.Text = "Filter";
            this.buttonFilter.UseVisualStyleBackColor = true;
            // 
            // GetDialogListBoxForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(501, 354);
            this.Controls.Add(this.buttonFilter);
            this.Controls.Add(this.textBoxFilter);
            this.Controls.Add(this.labelFilter);
            this.Controls.Add(this.buttonOpen);
            this.Controls.Add(this.listBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GetDialogListBoxForm";
            this.Text = "GetDialogListBoxForm";
            this.AcceptButton = this.buttonOpen;
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.GetDialogListBoxForm_KeyPress);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// outputIndex is the position in the array that was passed in, also after filtering.
        /// </summary>
        private void buttonOpen_Click(object sender, EventArgs e)
        {
            // With a filter, the index is found by matching text, so among duplicate strings the
            // first match wins. For {"a","b","a"}, choosing the second "a" under a filter gives 0.
            // Without a filter, list box positions equal array positions.
            outputIndex = textBoxFilter.Text == "" ? listBox1.SelectedIndex : Array.IndexOf(list, listBox1.SelectedItem.ToString());
            output = listBox1.SelectedItem.ToString();
            Close();
            // The wrappers read output and outputIndex after this; both are plain fields set
            // before disposal.
            Dispose();
        }

        private void GetDialogListBoxForm_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
                this.buttonOpen_Click(sender, e);
        }

        private void textBoxFilter_TextChanged(object sender, EventArgs e)
        {
            // The filter text is lowercased before it is passed on, and list itself is never
            // changed.
            string[] tempList =  BasicFunctions.array_filter(list, textBoxFilter.Text.ToLower(), true);
            listBox1.Items.Clear();
            listBox1.Items.AddRange(tempList);

            // When nothing matches, Open is disabled so it cannot read a missing selection.
            if (tempList.Length > 0)
            {
                listBox1.SelectedIndex = 0;
                buttonOpen.Enabled = true;
            }
            else
                buttonOpen.Enabled = false;
        }
    }

    public class GetDialogListBox
    {
        static public string Show(string[] ListItems, string Caption, bool ShowFilter)
        {
            // An empty array shows a warning and returns "" without building a form.
            if (ListItems.Length > 0)
            {
                GetDialogListBoxForm dF = new GetDialogListBoxForm(ListItems, Caption, ShowFilter);
                dF.ShowDialog();
                return dF.output;
            }
            else
            {
                BasicFunctions.show_warning("There are no items.");
                return "";
            }
        }
        /// <summary>
        /// Same guard as Show, but returns -1 for an empty array.
        /// </summary>
        static public int ShowIndex(string[] ListItems, string Caption, bool ShowFilter)
        {
            if (ListItems.Length > 0)
            {
                GetDialogListBoxForm dF = new GetDialogListBoxForm(ListItems, Caption, ShowFilter);
                dF.ShowDialog();
                return dF.outputIndex;
            }
            else
            {
                BasicFunctions.show_warning("There are no items.");
                return -1;
            }
        }
    }
}
