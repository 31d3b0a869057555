/*
 * Drives the two editable list views with simulated mouse and key events inside a shown form. Host
 * gives the view real handles and item bounds. DoubleClickCell turns a row and an x position into
 * a client point, and DoubleClickAt raises the view's mouse-down and double-click handlers by
 * reflection. PressEnter or Cancel then commits or discards the in-place editor that Editor finds.
 * Application.DoEvents after each step lets pending messages run before the next assertion.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using LibSelleren;
using Xunit;

public class ListViewTests
{
    static Form Host(ListView view)
    {
        Form form = new Form { ClientSize = new Size(400, 200) };
        view.Size = new Size(380, 180);
        form.Controls.Add(view);
        // Item bounds and child editors get real positions only once the form is shown and its
        // messages are pumped.
        form.Show();
        Application.DoEvents();
        return form;
    }

    /// <summary>Clicks into the view and presses the mouse on the cell at x in the given row, then double-clicks.</summary>
    static void DoubleClickCell(ListView view, int row, int x)
    {
        Rectangle bounds = view.Items[row].Bounds;
        // Aims at the vertical middle of the row, so the point falls inside it whatever the row
        // height.
        DoubleClickAt(view, x, bounds.Y + bounds.Height / 2);
    }

    static void DoubleClickAt(ListView view, int x, int y)
    {
        view.Focus();
        // The mouse-down with a click count of 2 comes before the double-click event and gives the
        // view the position of the click.
        UiDriver.Raise(view, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 2, x, y, 0));
        UiDriver.Raise(view, "OnDoubleClick", EventArgs.Empty);
        Application.DoEvents();
    }

    static void PressEnter(Control editor)
    {
        PressKey(editor, '\r');
    }

    static void PressKey(Control editor, char key)
    {
        UiDriver.Raise(editor, "OnKeyPress", new KeyPressEventArgs(key));
        Application.DoEvents();
    }

    /// <summary>Presses Esc in the editor, then moves the focus back to the view.</summary>
    static void Cancel(ListView view, Control editor)
    {
        PressKey(editor, (char)27);
        view.Focus();
        Application.DoEvents();
    }

    static T Editor<T>(ListView view) where T : Control
    {
        // Last throws when no visible editor of type T exists, so a double-click that opened
        // nothing fails the test here.
        return view.Controls.OfType<T>().Last(c => c.Visible);
    }

    [Fact]
    public void ListViewEditableEditsTextAndComboCells()
    {
        ListViewEditable view = new ListViewEditable();
        // Column edges fall at x 0, 60, 180 and 280. So x 100 lands in Name, x 200 in Size, x 60
        // on a border and x 320 past the last column.
        view.SetColumns(new[]
        {
            ListViewEditable.NewColumn(ListViewEditable.ColumnType.Static, "Id", 60),
            ListViewEditable.NewColumn(ListViewEditable.ColumnType.TextBox, "Name", 120),
            ListViewEditable.NewColumn(ListViewEditable.ColumnType.ComboBox, "Size", 100)
        });
        view.SetComboBoxItems(new[] { "Small", "Large" });
        view.Items.Add(new ListViewItem(new[] { "1", "bolt", "Small" }));
        view.Items.Add(new ListViewItem(new[] { "2", "nut", "Small" }));
        using (Form form = Host(view))
        {
            DoubleClickCell(view, 1, 100);
            TextBox box = Editor<TextBox>(view);
            Assert.Equal("nut", box.Text);
            // The editor is expected to start at the left edge of its column, x 60.
            Assert.Equal(60, box.Left);
            box.Text = "washer";
            PressEnter(box);
            Assert.Equal("washer", view.Items[1].SubItems[1].Text);
            Assert.False(box.Visible);

            DoubleClickCell(view, 1, 100);
            box.Text = "typed";
            Cancel(view, box);
            Assert.Equal("washer", view.Items[1].SubItems[1].Text);
            Assert.False(box.Visible);

            // A column border, the space right of the last column and the space below the rows
            // open no editor.
            DoubleClickCell(view, 1, 60);
            DoubleClickCell(view, 1, 320);
            DoubleClickAt(view, 100, 170);
            // Every child editor must be hidden, so a miss that opened an editor fails here.
            Assert.DoesNotContain(view.Controls.Cast<Control>(), c => c.Visible);

            DoubleClickCell(view, 0, 200);
            // Choosing an item writes its text straight into the cell, with no Enter press.
            Editor<ComboBox>(view).SelectedIndex = 1;
            Assert.Equal("Large", view.Items[0].SubItems[2].Text);

            view.ColumnColour(1);
            Assert.Equal(Color.Red, view.Items[1].BackColor);
        }
    }

    [Fact]
    public void ListViewAdvanceEditsTextCheckAndDateCells()
    {
        ListViewAdvance view = new ListViewAdvance();
        // Column edges fall at x 0, 50, 150, 210 and 330. So x 80 lands in Name, 170 in Done, 250
        // in Due, and 350 is beyond the last column.
        view.SetColumns(new[]
        {
            ListViewAdvance.NewColumn(ListViewAdvance.ColumnType.None, "Id", 50),
            ListViewAdvance.NewColumn(ListViewAdvance.ColumnType.TextBox, "Name", 100),
            ListViewAdvance.NewColumn(ListViewAdvance.ColumnType.CheckBox, "Done", 60),
            ListViewAdvance.NewColumn(ListViewAdvance.ColumnType.DateTimePicker, "Due", 120)
        });
        view.Items.Add(new ListViewItem(new[] { "1", "bolt", "False", "2026/02/01" }));
        using (Form form = Host(view))
        {
            DoubleClickCell(view, 0, 80);
            TextBox box = Editor<TextBox>(view);
            Assert.Equal("bolt", box.Text);
            box.Text = "washer";
            PressEnter(box);
            Assert.Equal("washer", view.Items[0].SubItems[1].Text);
            DoubleClickCell(view, 0, 80);
            Editor<TextBox>(view).Text = "typed";
            Cancel(view, Editor<TextBox>(view));
            Assert.Equal("washer", view.Items[0].SubItems[1].Text);

            DoubleClickCell(view, 0, 170);
            CheckBox check = Editor<CheckBox>(view);
            Assert.False(check.Checked);
            check.Checked = true;
            PressEnter(check);
            // The committed check state is stored as the boolean's text, "True".
            Assert.Equal("True", view.Items[0].SubItems[2].Text);
            DoubleClickCell(view, 0, 170);
            check.Checked = false;
            // Esc discards the unchecked state, so the earlier committed value remains.
            Cancel(view, check);
            Assert.Equal("True", view.Items[0].SubItems[2].Text);

            DoubleClickCell(view, 0, 250);
            DateTimePicker picker = Editor<DateTimePicker>(view);
            Assert.Equal(new DateTime(2026, 2, 1), picker.Value);
            picker.Value = new DateTime(2026, 3, 15);
            PressEnter(picker);
            // The chosen date is written back as year/month/day, separated by slashes, with
            // zero-padded parts.
            Assert.Equal("2026/03/15", view.Items[0].SubItems[3].Text);
            DoubleClickCell(view, 0, 250);
            // Reopening the cell loads the stored text back into the picker.
            Assert.Equal(new DateTime(2026, 3, 15), Editor<DateTimePicker>(view).Value);
            PressEnter(picker);

            // The space right of the last column and the space below the rows open no editor.
            DoubleClickCell(view, 0, 350);
            DoubleClickAt(view, 100, 170);
            Assert.DoesNotContain(view.Controls.Cast<Control>(), c => c.Visible);

            view.ColumnColour(0, Color.Yellow);
            Assert.Equal(Color.Yellow, view.Items[0].BackColor);
        }
    }
}
