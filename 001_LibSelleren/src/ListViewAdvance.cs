/*
 * A details-view ListView whose cells can be edited in place, with the editor chosen per column.
 * MouseDown records the item and point under the pointer. DoubleClick turns the x position into a
 * column by adding up column widths, saves the cell's current text or parsed value, and lays an
 * editor over that cell: a fresh TextBox, or the one shared CheckBox or DateTimePicker. Enter
 * copies the editor's value into the cell, Esc puts back the saved value, and losing focus commits
 * whatever the editor shows. SetColumns must run before the first double-click, because every
 * handler looks up the column's editor type in the array it stores.
 */
#define TRACE

#region Using Directives

using System;
using System.Net.Sockets;
using System.Media;
using System.Windows.Forms;
using System.Drawing;
using System.Data.OleDb;
using System.Drawing.Drawing2D;

#endregion

namespace LibSelleren
{
    ///<summary>
    ///Listview Advance
    ///</summary>
    public class ListViewAdvance : ListView
    {
        /// <summary>
        /// Client coordinates of the last mouse press, read by ListViewDoubleClick to find the
        /// column.
        /// </summary>
        private int mouse_x = 0, mouse_y = 0;
        /// <summary>
        /// Column index of the cell being edited. EditOver and FocusOver write to this sub-item of
        /// listViewItem1.
        /// </summary>
        private int subItemSelected = 0;
        private System.Windows.Forms.ColumnHeader[] columnHeader;
        /// <summary>
        /// Column descriptors from SetColumns, in the same order as Columns. ControlType picks the
        /// editor.
        /// </summary>
        private ColumnHeader[] myColumnHeader;
        /// <summary>
        /// Starts as a hidden placeholder. Each text edit disposes it and stores a new TextBox
        /// here.
        /// </summary>
        private Control myControl = new Control();
        private DateTimePicker dateTimePicker1 = new DateTimePicker();
        private CheckBox checkBox1 = new CheckBox();
        private ListViewItem listViewItem1;
        /// <summary>
        /// Cell value saved when editing starts and restored by Esc. The date and check values are
        /// static, so every ListViewAdvance shares them.
        /// </summary>
        private object myControlValue;
        private static DateTime myControlValueDateTime;
        private static bool myControlValueCheckBox;

        /// <summary>
        /// SetColumns copies Width and Text onto a real header, while ControlType stays here.
        /// </summary>
        public struct ColumnHeader
        {
            public int Width;
            public string Text;
            public ColumnType ControlType;
        }
        /// <summary>
        /// None leaves a column read-only: a double-click on it opens no editor.
        /// </summary>
        public enum ColumnType
        {
            None,
            TextBox,
            CheckBox,
            DateTimePicker
        }

        ///<summary>
        ///Initialises the ListViewAdvance Control
        ///Call this, then SetColumns(ColumnHeader[])
        ///</summary>
        public ListViewAdvance()
        {
            this.FullRowSelect = true;
            this.Name = "listView1";
            this.Size = new System.Drawing.Size(0, 0);
            this.TabIndex = 0;
            this.AllowColumnReorder = false;
            this.View = System.Windows.Forms.View.Details;
            // With scrolling off there is no horizontal offset, so ListViewDoubleClick can map x
            // straight onto summed column widths.
            this.Scrollable = false;
            this.MouseDown += new MouseEventHandler(ListViewMouseDown);
            this.DoubleClick += new EventHandler(ListViewDoubleClick);
            this.GridLines = true;

            // The placeholder is added and hidden so the first text edit has something to dispose.
            this.Controls.Add(myControl);
            myControl.Size = new Size(0, 0);
            myControl.Location = new Point(0, 0);
            myControl.KeyPress += new KeyPressEventHandler(EditOver);
            myControl.LostFocus += new EventHandler(FocusOver);
            myControl.Hide();
            myControl.Text = "";
            // The check box and date editors are reused, so their handlers are attached once.
            this.checkBox1.KeyPress += new KeyPressEventHandler(EditOver);
            this.checkBox1.LostFocus += new EventHandler(FocusOver);
            this.dateTimePicker1.KeyPress += new KeyPressEventHandler(EditOver);
            this.dateTimePicker1.LostFocus += new EventHandler(FocusOver);
        }
        ///<summary>
        ///Sets the columns of the ListViewAdvance Control
        ///Call this after ListViewAdvance(), to set columns
        ///</summary>
        public void SetColumns(ColumnHeader[] newColumns)
        {
            this.myColumnHeader = newColumns;

            // Headers are added in array order, so Columns[i] matches myColumnHeader[i].
            this.columnHeader = new System.Windows.Forms.ColumnHeader[this.myColumnHeader.Length];

            for (int i = 0; i < this.myColumnHeader.Length; i++)
            {
                this.columnHeader[i] = new System.Windows.Forms.ColumnHeader();
                this.Columns.Add(columnHeader[i]);
                this.columnHeader[i].Text = myColumnHeader[i].Text;
                this.columnHeader[i].Width = myColumnHeader[i].Width;
            }
        }
        ///<summary>
        ///Sets the back colour of the item at the specified index
        ///</summary>
        public void ColumnColour(int columnIndex, Color columnColour)
        {
            // columnIndex indexes Items, so a whole row is coloured; an out-of-range index throws.
            this.Items[columnIndex].BackColor = columnColour;
        }
        ///<summary>
        ///Creates a new Column
        ///</summary>
        public static ColumnHeader NewColumn(ColumnType columnType, string columnHeading, int columnWidth)
        {
            return new ColumnHeader()
            {
                ControlType = columnType,
                Text = columnHeading,
                Width = columnWidth
            };
        }


        private static ColumnHeader NewColumn(ColumnType columnType, string text, int width, Color ForeColour, Color BackColour, object defaultValue)
        {
            return new ColumnHeader()
            {
                ControlType = columnType,
                Text = text,
                Width = width
            };
        }


        /// <summary>
        /// Enter writes the open editor's value into the cell and hides the editor, while Esc
        /// hides it and leaves the cell text as it was.
        /// </summary>
        void EditOver(object sender, KeyPressEventArgs e)
        {
            // The column's ControlType decides which editor's keys are handled.
            // Columns[subItemSelected].Index is subItemSelected itself.
            if (myColumnHeader[Columns[subItemSelected].Index].ControlType == ColumnType.TextBox)
            {
                if (e.KeyChar == '\r')
                {
                    listViewItem1.SubItems[subItemSelected].Text = myControl.Text;
                    myControl.Hide();
                }
                // Keys.Escape has the value 27, the character that Esc produces in KeyPress.
                if (e.KeyChar == (int)Keys.Escape)
                {
                    // Hiding makes the editor lose focus, and FocusOver then writes back the
                    // value it opened with.
                    myControl.Text = (string)myControlValue;
                    myControl.Hide();//Esc Key
                }
            }
            else if (myColumnHeader[Columns[subItemSelected].Index].ControlType == ColumnType.CheckBox)
            {
                if (e.KeyChar == '\r')
                {
                    // A check cell holds bool.ToString(), either "True" or "False".
                    listViewItem1.SubItems[subItemSelected].Text = checkBox1.Checked.ToString();
                    checkBox1.Hide();
                }
                if (e.KeyChar == (int)Keys.Escape)
                {
                    checkBox1.Checked = myControlValueCheckBox;
                    checkBox1.Hide();//Esc Key
                }
            }
            else if (myColumnHeader[Columns[subItemSelected].Index].ControlType == ColumnType.DateTimePicker)
            {
                if (e.KeyChar == '\r')
                {
                    // A date cell is written as yyyy/MM/dd, the form that ListViewDoubleClick reads.
                    listViewItem1.SubItems[subItemSelected].Text = dateTimePicker1.Value.ToString("yyyy/MM/dd", System.Globalization.CultureInfo.InvariantCulture);
                    dateTimePicker1.Hide();
                }
                if (e.KeyChar == (int)Keys.Escape)
                {
                    dateTimePicker1.Value = myControlValueDateTime;
                    dateTimePicker1.Hide();//Esc Key
                }
            }
        }
        /// <summary>
        /// This commits rather than cancels, so clicking elsewhere keeps the edited value. It also
        /// runs after Enter or Esc hides an editor and writes that editor's current value again.
        /// </summary>
        void FocusOver(object sender, EventArgs e)
        {
            if (myColumnHeader[Columns[subItemSelected].Index].ControlType == ColumnType.TextBox)
            {
                listViewItem1.SubItems[subItemSelected].Text = myControl.Text;
                myControl.Hide();
            }
            else if (myColumnHeader[Columns[subItemSelected].Index].ControlType == ColumnType.CheckBox)
            {
                listViewItem1.SubItems[subItemSelected].Text = checkBox1.Checked.ToString();
                checkBox1.Hide();
            }
            else if (myColumnHeader[Columns[subItemSelected].Index].ControlType == ColumnType.DateTimePicker)
            {
                listViewItem1.SubItems[subItemSelected].Text = dateTimePicker1.Value.ToString("yyyy/MM/dd", System.Globalization.CultureInfo.InvariantCulture);
                dateTimePicker1.Hide();
            }
        }
        void ListViewDoubleClick(object sender, EventArgs e)
        {
            // A double-click below the rows has no item to edit.
            if (listViewItem1 == null)
                return;
            // x0 and x1 are the left and right edges of column i. Example with widths 100, 80, 60:
            // mouse_x 150 misses [0,100], moves to [100,180] and selects column 1 with x0 = 100.
            // mouse_x 250 misses [180,240] on the last column and returns. A point exactly on an
            // edge, such as 100, goes to the left column because both bounds are inclusive.
            int x0 = 0;
            int x1 = this.Columns[0].Width;

            for (int i = 0; i < this.Columns.Count; i++)
            {

                if (mouse_x >= x0 && mouse_x <= x1)
                {
                    subItemSelected = i;
                    break;
                }
                else if (i == this.Columns.Count - 1)
                    return; // right of the last column
                else
                {
                    x0 = x1;
                    x1 = x1 + this.Columns[i + 1].Width;
                }
            }
            // The value is saved before any editor opens so that Esc can restore it. A date cell
            // is parsed with the same yyyy/MM/dd pattern that EditOver writes.
            if (myColumnHeader[Columns[subItemSelected].Index].ControlType == ColumnType.DateTimePicker)
                myControlValueDateTime = BasicFunctions.calendar_date_format(listViewItem1.SubItems[subItemSelected].Text, "yyyy/MM/dd");
            else if (myColumnHeader[Columns[subItemSelected].Index].ControlType == ColumnType.CheckBox)
                myControlValueCheckBox = BasicFunctions.toBool(listViewItem1.SubItems[subItemSelected].Text);
            else
                myControlValue = listViewItem1.SubItems[subItemSelected].Text;


            // None returns here, after the value is saved but before any editor is shown.
            if (myColumnHeader[Columns[subItemSelected].Index].ControlType == ColumnType.None)
                return;
            else if (myColumnHeader[Columns[subItemSelected].Index].ControlType == ColumnType.TextBox)
            {
                // A new TextBox is made for each text edit, with both handlers attached, and
                // myControl then refers to it. The previous editor is disposed.
                this.myControl.Dispose();
                this.myControl = new TextBox();
                this.myControl.KeyPress += new KeyPressEventHandler(EditOver);
                this.myControl.LostFocus += new EventHandler(FocusOver);
                this.Controls.Add(myControl);
                // The editor takes the column's width and the row's height, and sits at x0 and the
                // row's top, covering the cell.
                this.myControl.Size = new System.Drawing.Size(this.Columns[subItemSelected].Width, listViewItem1.Bounds.Bottom - listViewItem1.Bounds.Top);
                this.myControl.Location = new System.Drawing.Point(x0, listViewItem1.Bounds.Y);
                this.myControl.Show();
                // Text is filled after Show. Focus lets typing reach the editor and lets its
                // LostFocus fire later.
                this.myControl.Text = (string)myControlValue;
                this.myControl.Focus();
            }
            else if (myColumnHeader[Columns[subItemSelected].Index].ControlType == ColumnType.CheckBox)
            {
                // The check box and date picker are reused between edits. Their value is reset to
                // the saved one below, so nothing carries over from the previous cell.
                this.Controls.Add(checkBox1);
                this.checkBox1.Size = new System.Drawing.Size(this.Columns[subItemSelected].Width, listViewItem1.Bounds.Bottom - listViewItem1.Bounds.Top);
                this.checkBox1.Location = new System.Drawing.Point(x0, listViewItem1.Bounds.Y);
                this.checkBox1.Show();
                this.checkBox1.Checked = myControlValueCheckBox;
                this.checkBox1.Focus();
            }
            else if (myColumnHeader[Columns[subItemSelected].Index].ControlType == ColumnType.DateTimePicker)
            {
                this.Controls.Add(this.dateTimePicker1);
                this.dateTimePicker1.Size = new System.Drawing.Size(this.Columns[subItemSelected].Width, listViewItem1.Bounds.Bottom - listViewItem1.Bounds.Top);
                this.dateTimePicker1.Location = new System.Drawing.Point(x0, listViewItem1.Bounds.Y);
                this.dateTimePicker1.Show();
                this.dateTimePicker1.Value = myControlValueDateTime;
                this.dateTimePicker1.Focus();
            }
        }

        void ListViewMouseDown(object sender, MouseEventArgs e)
        {
            // GetItemAt gives null when the press is below the last row.
            listViewItem1 = GetItemAt(e.X, e.Y);
            mouse_x = e.X;
            mouse_y = e.Y;
        }
    }
}
