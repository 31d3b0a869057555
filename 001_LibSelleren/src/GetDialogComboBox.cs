/*
 * Shows a modal dialog with a prompt, a drop-down list and an OK button, and returns the user's
 * pick as text or as an index. Each static call builds a fresh form, blocks in ShowDialog until
 * the form closes, then reads the public fields that the OK handler filled.
 */
using System;
using System.Windows.Forms;

namespace LibSelleren
{
    public class GetDialogComboBox
    {
        public static string Show(string text, string caption, string[] list)
        {
            GetDialogComboBoxForm gd = new GetDialogComboBoxForm(text, caption, list);
            gd.ShowDialog();
            return gd.output;
        }

        public static int ShowIndex(string text, string caption, string[] list)
        {
            GetDialogComboBoxForm gd = new GetDialogComboBoxForm(text, caption, list);
            gd.ShowDialog();
            return gd.outputIndex;
        }
    }

    /// <summary>
    /// output stays "" and outputIndex stays -1 if the form closes without OK being used.
    /// </summary>
    class GetDialogComboBoxForm : Form
    {
        public string output = "";
        public int outputIndex = -1;
        private Label label1;
        private ComboBox comboBox1;
        private Button buttonOK;
        private System.ComponentModel.IContainer components = null;

        public GetDialogComboBoxForm(string text, string caption, string[] list)
        {
            this.InitializeComponent();
            this.Text = caption;
            this.label1.Text = text;
            this.comboBox1.Items.AddRange(list);
            // Preselecting the first entry means pressing OK without touching the list returns
            // list[0] and index 0; an empty list leaves nothing selected.
            if (list.Length > 0)
                this.comboBox1.SelectedIndex = 0;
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
            this.comboBox1 = new System.Windows.Forms.ComboBox();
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
            // comboBox1
            // 
            this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.Location = new System.Drawing.Point(12, 48);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(233, 21);
            this.comboBox1.TabIndex = 1;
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
            // GetDialogComboBoxForm
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(338, 81);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.comboBox1);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GetDialogComboBoxForm";
            this.Text = "GetDialogComboBoxForm";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Both results are stored before Close so they are still readable after ShowDialog
            // returns to the static caller.
            outputIndex = comboBox1.SelectedIndex;
            output = comboBox1.SelectedItem.ToString();
            Close();
        }
    }
}
