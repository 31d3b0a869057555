/*
 * Turns a details-view ListView into a grid whose cells are edited in place by double-clicking
 * them. SetColumns records each column's editor kind; a mouse press stores the item and position
 * under the pointer, and the double-click uses them to find the cell and lay a shared TextBox or
 * ComboBox over it. Key and focus events on those editors write the value back into the sub-item
 * and hide the editor.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;

namespace LibSelleren
{
    public class ListViewEditable : ListView    
    {
        public enum ColumnType {Static, TextBox, ComboBox };
        /// <summary>
        /// Describes one column for SetColumns; Type decides whether double-clicking its cells
        /// opens the text editor, the drop-down, or nothing.
        /// </summary>
        public struct LVEColumnHeader
        {
            public int Width;
            public string Text;
            public ColumnType Type;
        };

        private ColumnHeader[] columnHeader;
        private LVEColumnHeader[] ColHeaders;
        private int mouse_x = 0, mouse_y = 0;
        /// <summary>
        /// Item under the last mouse press, or null when the press hit no row; the double-click
        /// handler edits this item.
        /// </summary>
        private ListViewItem li;
        private int subItemSelected = 0;
        /// <summary>
        /// Cell text as it was when editing began, used to restore it on Escape.
        /// </summary>
        private string subItemText;

        /// <summary>
        /// One TextBox and one ComboBox serve every cell; as child controls of the list they share
        /// its coordinates with item bounds.
        /// </summary>
        private TextBox editBox = new TextBox();
        private ComboBox cmbBox = new ComboBox();

        public ListViewEditable()
        {
            this.FullRowSelect = true;
            this.Name = "listView1";
            this.Size = new System.Drawing.Size(0, 0);
            this.TabIndex = 0;

            this.AllowColumnReorder = false;
            this.View = View.Details;
            this.Scrollable = false;

            this.MouseDown += new MouseEventHandler(LVEMouseDown);
            this.DoubleClick += new EventHandler(LVEDoubleClick);
            this.GridLines = true;

            editBox.Size = new Size(0, 0);
            editBox.Location = new Point(0, 0);
            this.Controls.AddRange(new Control[] { editBox });
            editBox.KeyPress += new KeyPressEventHandler(EditOver);
            editBox.LostFocus += new EventHandler(FocusOver);
            editBox.Hide();
            editBox.Text = "";

            cmbBox.Size = new Size(0, 0);
            cmbBox.Location = new Point(0, 0);
            this.Controls.AddRange(new Control[] { cmbBox });
            cmbBox.SelectedIndexChanged += new EventHandler(CmbSelected);
            cmbBox.LostFocus += new EventHandler(CmbFocusOver);
            cmbBox.KeyPress += new KeyPressEventHandler(CmbKeyPress);
            cmbBox.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbBox.Hide();
        }

        /// <summary>
        /// Appends one ColumnHeader per entry and keeps the array, so ColHeaders[i] describes
        /// column i; it must run before any double-click, which indexes ColHeaders.
        /// </summary>
        public void SetColumns(LVEColumnHeader[] Columns)
        {
            ColHeaders = Columns;

            columnHeader = new ColumnHeader[ColHeaders.Length];

            for (int i = 0; i < ColHeaders.Length; i++)
            {
                columnHeader[i] = new ColumnHeader();
                this.Columns.Add(columnHeader[i]);

                columnHeader[i].Text = ColHeaders[i].Text;
                columnHeader[i].Width = ColHeaders[i].Width;
            }
        }

        /// <summary>
        /// Despite the name, i is a row index: the item at that row gets a red background.
        /// </summary>
        public void ColumnColour(int i)
        {
            this.Items[i].BackColor = Color.Red;
        }

        /// <summary>
        /// The list is shared by every ComboBox column, and each call appends to it.
        /// </summary>
        public void SetComboBoxItems(string[] Items)
        {
            cmbBox.Items.AddRange(Items);
        }


        public static ListViewEditable.LVEColumnHeader NewColumn(ColumnType columnType, string text, int width)
        {
            LVEColumnHeader tempHeader = new LVEColumnHeader();

            tempHeader.Type = columnType;
            tempHeader.Text = text;
            tempHeader.Width = width;

            return tempHeader;
        }

        //********************* EVENTS ***********************

        private void CmbKeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter and Escape only hide the drop-down; the value was already written by
            // CmbSelected when the selection changed.
            if (e.KeyChar == (int)Keys.Enter || e.KeyChar == (int)Keys.Escape)
                cmbBox.Hide();
        }

        private void CmbSelected(object sender, EventArgs e)
        {
            int index = cmbBox.SelectedIndex;
            if (index < 0)
                return;
            
            // Writes through as soon as the selection changes, so no confirming key is needed.
            li.SubItems[subItemSelected].Text = cmbBox.Items[index].ToString();
        }

        private void CmbFocusOver(object sender, EventArgs e)
        {
            cmbBox.Hide();
        }

        private void EditOver(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (int)Keys.Enter)
            {
                // Hiding after Enter moves focus away, so FocusOver runs too and writes the same
                // text again.
                li.SubItems[subItemSelected].Text = editBox.Text;
                editBox.Hide();
            }
            if (e.KeyChar == (int)Keys.Escape)
            {
                // Hiding the box makes it lose focus, and FocusOver then writes back the old text.
                editBox.Text = subItemText;
                editBox.Hide();
            }
        }

        private void FocusOver(object sender, EventArgs e)
        {
            li.SubItems[subItemSelected].Text = editBox.Text;
            editBox.Hide();
        }

        private void LVEDoubleClick(object sender, EventArgs e)
        {
            // A double-click below the rows has no item to edit.
            if (li == null)
                return;
            // size1 and size2 are the left and right x of column i, summed from column widths;
            // e.g. widths 100, 80, 120 and x 150 miss column 0 (0 to 100), match column 1 (100 to
            // 180), leaving size1 at 100 for the editor's left edge.
            int size1 = 0, size2 = this.Columns[0].Width;

            for (int i = 0; i < this.Columns.Count; i++)
            {
                // Strict bounds, so an x lying exactly on a column border does not match that
                // column, and such an x, or one right of the last column, edits nothing.
                if (mouse_x > size1 && mouse_x < size2)
                {
                    subItemSelected = i;
                    break;
                }
                if (i == this.Columns.Count - 1)
                    return;
                size1 = size2;
                size2 += this.Columns[i + 1].Width;
            }

            subItemText = li.SubItems[subItemSelected].Text;

            if (ColHeaders[Columns[subItemSelected].Index].Type == ColumnType.Static)
                return;

            if (ColHeaders[Columns[subItemSelected].Index].Type == ColumnType.ComboBox)
            {
                // The editor takes the column's width and the row's height and sits at the cell's
                // left edge and the row's top, covering the cell.
                cmbBox.Size = new System.Drawing.Size(this.Columns[subItemSelected].Width,
                    li.Bounds.Bottom - li.Bounds.Top);
                cmbBox.Location = new System.Drawing.Point(size1, li.Bounds.Y);
                cmbBox.Show();
                cmbBox.Text = subItemText;
                cmbBox.SelectAll();
                cmbBox.Focus();
            }
            else if (ColHeaders[Columns[subItemSelected].Index].Type == ColumnType.TextBox)
            {
                editBox.Size = new System.Drawing.Size(this.Columns[subItemSelected].Width,
                    li.Bounds.Bottom - li.Bounds.Top);
                editBox.Location = new System.Drawing.Point(size1, li.Bounds.Y);
                editBox.Show();
                editBox.Text = subItemText;
                editBox.SelectAll();
                editBox.Focus();
            }
        }

        /// <summary>
        /// Runs on every press because DoubleClick's EventArgs carries no position; the
        /// double-click handler relies on these stored values.
        /// </summary>
        private void LVEMouseDown(object sender, MouseEventArgs e)
        {
            li = this.GetItemAt(e.X, e.Y);
            mouse_x = e.X;
            mouse_y = e.Y;
        }

    }
}
