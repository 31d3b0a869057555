/*
 * Drives the BasicFunctions dialogs through UiDriver. Before each call a handler is queued with
 * UiDriver.Drive; the call opens a modal form, and the handler reads or sets its controls and
 * clicks a button so the call can return. Each check then covers both what the form showed and
 * what the call returned. Closing a form without clicking a button checks the cancel result of
 * each kind of dialog.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using LibSelleren;
using Xunit;

public class DialogTests
{
    [Fact]
    public void MessageBoxesShowTheirTextAndQuestionsAnswerYesOrNo()
    {
        string seen = null;
        // The captured text joins the box's title and its message, so one assertion checks both.
        UiDriver.Drive(f => { seen = f.Text + "|" + UiDriver.MessageText(f); UiDriver.Click(f, "OK"); });
        BasicFunctions.show_message("Saved.", "Notes");
        Assert.Equal("Notes|Saved.", seen);

        UiDriver.Drive(f => { seen = f.Text + "|" + UiDriver.MessageText(f); UiDriver.Click(f, "OK"); });
        BasicFunctions.show_error("Disk full");
        Assert.Equal("Error|Disk full", seen);

        UiDriver.Drive(f => UiDriver.Click(f, "Yes"));
        Assert.True(BasicFunctions.show_question("Go on?", "Question"));
        UiDriver.Drive(f => UiDriver.Click(f, "No"));
        Assert.False(BasicFunctions.show_question("Go on?", "Question"));
    }

    /// <summary>
    /// Builds a handler that finds the form's text box, lets an optional callback inspect it before
    /// anything is typed, then enters the text and clicks OK.
    /// </summary>
    static Action<Form> Type(string text, Action<TextBox> look = null)
    {
        return f =>
        {
            TextBox box = UiDriver.Find<TextBox>(f);
            if (look != null)
                look(box);
            box.Text = text;
            UiDriver.Click(f, "OK");
        };
    }

    [Fact]
    public void TextInputReturnsWhatWasTypedAndRetriesBadNumbers()
    {
        string shown = null;
        // The callback runs before typing, so it sees the default text nobody and the title Who.
        UiDriver.Drive(Type("Ada", box => shown = box.Text + "|" + box.FindForm().Text));
        Assert.Equal("Ada", BasicFunctions.get_string("Name?", "Who", "nobody"));
        Assert.Equal("nobody|Who", shown);

        bool masked = false;
        // The overload with true is expected to mask the input, either through the system password
        // character or through a custom one.
        UiDriver.Drive(Type("secret", box => masked = box.UseSystemPasswordChar || box.PasswordChar != '\0'));
        Assert.Equal("secret", BasicFunctions.get_string("Password?", "Login", true, ""));
        Assert.True(masked);

        string warning = null;
        // The handlers are listed in the order the forms are expected to appear: bad input, the
        // warning box, then a valid number. get_integer therefore asks again after abc and returns
        // 42.
        UiDriver.Drive(Type("abc"), f => { warning = UiDriver.MessageText(f); UiDriver.Click(f, "OK"); }, Type("42"));
        Assert.Equal(42, BasicFunctions.get_integer("How many?", "Count", 1));
        Assert.Equal("Value entered is not a valid integer.", warning);

        // Typing the value in the current culture's format matches how get_decimal is expected to
        // parse it.
        UiDriver.Drive(Type(2.5m.ToString()));
        Assert.Equal(2.5m, BasicFunctions.get_decimal("How much?", "Amount", 0m));

        // Closing the input box gives an empty string rather than the default text.
        UiDriver.Drive(f => f.Close());
        Assert.Equal("", BasicFunctions.get_string("Name?", "Who", "nobody"));
    }

    [Fact]
    public void ListPickerFiltersAndOpensTheChosenItem()
    {
        string[] fruit = { "Apple", "Banana", "Cherry", "Blueberry" };
        object[] listed = null;
        UiDriver.Drive(f =>
        {
            // The filter ignores case, so BERRY keeps only Blueberry. Cherry contains erry but not
            // berry.
            UiDriver.Find<TextBox>(f).Text = "BERRY";
            listed = UiDriver.Find<ListBox>(f).Items.Cast<object>().ToArray();
            UiDriver.Click(f, "Open");
        });
        Assert.Equal("Blueberry", BasicFunctions.get_list_item(fruit, "Fruit", true));
        Assert.Equal(new object[] { "Blueberry" }, listed);

        UiDriver.Drive(f =>
        {
            UiDriver.Find<TextBox>(f).Text = "blue";
            UiDriver.Click(f, "Open");
        });
        // Even though the filter leaves one visible item, the index returned is Blueberry's
        // position, 3, in the original array.
        Assert.Equal(3, BasicFunctions.get_list_index(fruit, "Fruit", true));

        UiDriver.Drive(f =>
        {
            UiDriver.Find<ListBox>(f).SelectedIndex = 2;
            UiDriver.Click(f, "Open");
        });
        Assert.Equal(2, BasicFunctions.get_list_index(fruit, "Fruit"));
    }

    [Fact]
    public void ListPickerWarnsOfAnEmptyList()
    {
        string warning = null;
        UiDriver.Drive(f => { warning = UiDriver.MessageText(f); UiDriver.Click(f, "OK"); });
        // An empty list shows a warning and returns an empty string without opening a picker.
        Assert.Equal("", BasicFunctions.get_list_item(new string[0], "Fruit"));
        Assert.Equal("There are no items to choose from.", warning);
    }

    [Fact]
    public void OptionPickerReturnsTheChosenIndexAndItem()
    {
        string[] sizes = { "Small", "Medium", "Large" };
        string prompt = null;
        UiDriver.Drive(f =>
        {
            // The label holds the prompt and the form's title holds the caption.
            prompt = UiDriver.Find<Label>(f).Text + "|" + f.Text;
            UiDriver.Find<ComboBox>(f).SelectedIndex = 2;
            UiDriver.Click(f, "OK");
        });
        Assert.Equal(2, BasicFunctions.get_option_index("Which size?", "Size", sizes));
        Assert.Equal("Which size?|Size", prompt);

        UiDriver.Drive(f => { UiDriver.Find<ComboBox>(f).SelectedIndex = 1; UiDriver.Click(f, "OK"); });
        Assert.Equal("Medium", BasicFunctions.get_option_item("Which size?", "Size", sizes));

        UiDriver.Drive(f => f.Close());
        // Closing the picker without choosing gives -1.
        Assert.Equal(-1, BasicFunctions.get_option_index("Which size?", "Size", sizes));
    }

    [Fact]
    public void CommonDialogsReturnWhatWasChosen()
    {
        using (TempFolder temp = new TempFolder())
        {
            string existing = temp.File("notes.txt");
            File.WriteAllText(existing, "x");
            Action<Form, string, string> chooseFile = (f, name, button) =>
            {
                // The file-name box is taken to be the combo box whose text is still empty.
                UiDriver.Find<ComboBox>(f, c => c.Text == "").Text = name;
                UiDriver.Click(f, button);
            };

            UiDriver.Drive(f => chooseFile(f, existing, "Open"));
            Assert.Equal(existing, BasicFunctions.get_open_filename(temp.Path, "Text|*.txt"));

            UiDriver.Drive(f => chooseFile(f, temp.File("new.txt"), "Save"));
            Assert.Equal(temp.File("new.txt"), BasicFunctions.get_save_filename(temp.Path, "Text|*.txt"));

            UiDriver.Drive(f => UiDriver.Click(f, "Cancel"));
            // Cancelling the folder picker returns the starting folder.
            Assert.Equal(temp.Path, BasicFunctions.get_directory("Pick a folder", temp.Path));
        }

        UiDriver.Drive(f => UiDriver.Click(f, "OK"));
        // Colours are compared by ARGB value, because a named colour and an unnamed colour with
        // the same value are not equal.
        Assert.Equal(Color.Red.ToArgb(), BasicFunctions.get_colour_dialogue(Color.Red).ToArgb());

        UiDriver.Drive(f => UiDriver.Click(f, "OK"));
        Font font = BasicFunctions.get_font_dialogue(new Font(FontFamily.GenericSansSerif, 14f));
        Assert.Equal(14f, font.Size);
    }

    [Fact]
    public void AboutBoxShowsTheLibraryNameAndVersion()
    {
        string shown = null;
        UiDriver.Drive(f =>
        {
            // The label texts are sorted so that the order of the controls does not matter.
            shown = string.Join("|", f.Controls.OfType<Label>().Select(l => l.Text).OrderBy(t => t));
            UiDriver.Click(f, "OK");
        });
        BasicFunctions.show_about();
        Assert.Equal("LibSelleren|Version " + typeof(BasicFunctions).Assembly.GetName().Version, shown);
    }

    [Fact]
    public void DebugWindowShowsTheValue()
    {
        string shown = null;
        bool readOnly = false;
        UiDriver.Drive(f =>
        {
            TextBox box = UiDriver.Find<TextBox>(f);
            shown = box.Text;
            readOnly = box.ReadOnly && box.Multiline;
            f.Close();
        });
        BasicFunctions.debug(new[] { "a", "b" });
        // The debug window shows the array in the same quoted, bracketed form, with a trailing
        // newline, in a read-only multiline box.
        Assert.Equal("[\"a\", \"b\"]\n", shown);
        Assert.True(readOnly);
    }
}
