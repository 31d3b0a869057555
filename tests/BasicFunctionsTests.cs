/*
 * Exercises the BasicFunctions helpers with xUnit: dates and times, text compression, string and
 * array utilities, text and binary file I/O, file system and gzip wrappers, encoding, registry
 * access, conversions and console I/O. Tests that change the current culture or the Console
 * streams put them back in finally blocks, so later tests see the defaults. File tests run inside
 * a TempFolder, and several assertions rely on relative names resolving there. Error paths open
 * modal boxes, so UiDriver.Drive is primed with a handler that records the box and clicks OK
 * before the call that raises it.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using LibSelleren;
using Microsoft.Win32;
using Xunit;

public class BasicFunctionsTests
{
    [Fact]
    public void DatesFindTheWeekAndParseFormats()
    {
        DateTime wednesday = new DateTime(2026, 12, 16, 10, 30, 0);
        Assert.Equal(DayOfWeek.Wednesday, BasicFunctions.date_get_weekday(wednesday));
        // Weeks start on Sunday: the Wednesday maps to the Sunday three days earlier, and the time
        // of day is kept.
        Assert.Equal(new DateTime(2026, 12, 13, 10, 30, 0), BasicFunctions.date_get_firstdayofweek(wednesday));
        // Week numbers also turn over on Sunday. The Saturday in the year's first days is week 1,
        // and the next day, a Sunday, begins week 2.
        Assert.Equal(1, BasicFunctions.date_get_week(new DateTime(2026, 1, 3)));
        Assert.Equal(2, BasicFunctions.date_get_week(new DateTime(2026, 1, 4)));
        Assert.Equal(new DateTime(2026, 2, 1), BasicFunctions.calendar_date_format("2026/02/01", "yyyy/MM/dd"));
        // A string that does not match the format gives today's date rather than throwing.
        Assert.Equal(DateTime.Today, BasicFunctions.calendar_date_format("1 Feb 2026", "yyyy/MM/dd"));
    }

    [Fact]
    public void CalendarPrintsTheLongTimeAndTheIsoDateTimeInAnyCulture()
    {
        CultureInfo previous = CultureInfo.CurrentCulture;
        try
        {
            // The empty name is the invariant culture, whose long time pattern is 24-hour, while
            // en-US adds an AM/PM designator, so both pattern shapes are checked.
            foreach (string name in new[] { "", "en-US" })
            {
                CultureInfo culture = CultureInfo.GetCultureInfo(name);
                CultureInfo.CurrentCulture = culture;
                DateTime before = DateTime.Now;
                string time = BasicFunctions.calendar_print_time();
                string datetime = BasicFunctions.calendar_print_datetime();
                DateTime parsedTime = DateTime.ParseExact(time, culture.DateTimeFormat.LongTimePattern, culture);
                // The window runs from one second before to two seconds after. It allows for
                // output cut to whole seconds and for the time between reading the clock and
                // making the call.
                Assert.InRange(parsedTime.TimeOfDay, before.TimeOfDay.Add(TimeSpan.FromSeconds(-1)), before.TimeOfDay.Add(TimeSpan.FromSeconds(2)));
                // The date-time string uses one fixed pattern in every culture, so it is parsed
                // with the invariant culture.
                DateTime parsed = DateTime.ParseExact(datetime, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                Assert.InRange(parsed, before.AddSeconds(-1), before.AddSeconds(2));
            }
            // After the loop the culture is still en-US, so the long time ends in AM or PM.
            Assert.EndsWith("M", BasicFunctions.calendar_print_time());
        }
        finally
        {
            CultureInfo.CurrentCulture = previous;
        }
    }

    [Fact]
    public void ZipRoundTripsTextAndRecordsItsByteLength()
    {
        string text = string.Concat(Enumerable.Repeat("proofs and algorithms ", 20));
        string zipped = BasicFunctions.Zip(text);
        // The first four decoded bytes hold the input's length in bytes, two per character. Twenty
        // copies of a 22-character phrase make 440 characters, so the stored value is 880.
        Assert.Equal(text.Length * 2, BitConverter.ToInt32(Convert.FromBase64String(zipped), 0));
        Assert.True(zipped.Length < text.Length);
        Assert.Equal(text, BasicFunctions.UnZip(zipped));
    }

    [Fact]
    public void StringHelpersTransformText()
    {
        Assert.Equal("hello", BasicFunctions.string_to_lower("HeLLo"));
        Assert.Equal("HELLO", BasicFunctions.string_to_upper("HeLLo"));
        // Capitalizing also lowers the rest of each word, so hELLO becomes Hello.
        Assert.Equal("Hello World", BasicFunctions.string_capitalize("hELLO wORLD"));
        Assert.Equal("a-b-c", BasicFunctions.string_replace("a b c", " ", "-"));
        Assert.Equal(5, BasicFunctions.string_length("hello"));
        // Positions are zero-based, and a missing substring gives -1.
        Assert.Equal(2, BasicFunctions.string_pos("ll", "hello"));
        Assert.Equal(-1, BasicFunctions.string_pos("z", "hello"));
        Assert.Equal("heyllo", BasicFunctions.string_insert("y", "hello", 2));
        Assert.Equal("ell", BasicFunctions.string_copy("hello", 1, 3));
        // string_delete takes a start index and a count: removing three characters from index 1 of
        // hello leaves h and o.
        Assert.Equal("ho", BasicFunctions.string_delete("hello", 1, 3));
        Assert.Equal(string.Format("{0: 0.00}", 3.14), BasicFunctions.string_format(3.14159, 5));
        Assert.Equal(string.Format("{0: 0.0}", 3.1), BasicFunctions.string_format(3.14159, 1));
        Assert.Equal("0042", BasicFunctions.string_format(42, "0000"));
        Assert.Equal("cba", BasicFunctions.string_reverse("abc"));
        // Case is swapped letter by letter, while the digit and the spaces pass through unchanged.
        Assert.Equal("hELLO wORLD 1", BasicFunctions.string_invert("Hello World 1"));
        Assert.True(BasicFunctions.string_is_palindrome("Racecar"));
        // Case is ignored but spaces are not, so race car reversed is rac ecar and fails.
        Assert.False(BasicFunctions.string_is_palindrome("race car"));
        Assert.Throws<ArgumentNullException>(() => BasicFunctions.string_capitalize(null));
    }

    [Fact]
    public void StringHelperErrorsShowTheErrorBoxAndGiveTheFallback()
    {
        using (TempFolder temp = new TempFolder())
        {
            string shown = null;
            // The handler saves the box's title and then clicks OK, so the modal box closes and
            // the call under test can return.
            UiDriver.Drive(f => { shown = f.Text; UiDriver.Click(f, "OK"); });
            // Ten characters from index 3 run past the five-character string, so the helper shows
            // a box titled Error and returns an empty string.
            Assert.Equal("", BasicFunctions.string_copy("hello", 3, 10));
            Assert.Equal("Error", shown);
        }
    }

    [Fact]
    public void ArrayHelpersBuildSortSearchAndFilter()
    {
        // Replacing the current culture's decimal separator keeps this assertion the same in every
        // culture.
        Assert.Equal("1,2.5,3", BasicFunctions.array_toCSV(new[] { 1, 2.5, 3 }).Replace(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, "."));
        // A field that does not parse becomes 0 rather than failing the whole line.
        Assert.Equal(new[] { 1, 0, 3.0 }, BasicFunctions.array_fromCSV("1,x,3"));
        CultureInfo previous = CultureInfo.CurrentCulture;
        try
        {
            // A culture whose decimal separator is the comma still reads back what it wrote.
            CultureInfo.CurrentCulture = CultureInfo.GetCultureInfo("de-DE");
            // Even in de-DE the output uses a point, so the decimal separator cannot clash with
            // the comma between fields.
            Assert.Equal("1,2.5,3", BasicFunctions.array_toCSV(new[] { 1, 2.5, 3 }));
            Assert.Equal(new[] { 1, 2.5, 3 }, BasicFunctions.array_fromCSV("1,2.5,3"));
        }
        finally
        {
            CultureInfo.CurrentCulture = previous;
        }
        // A null array is treated as empty, so appending a to it gives a one-element array.
        Assert.Equal(new[] { "a", "b" }, BasicFunctions.array_append((string[])null, "a").Concat(new[] { "b" }));
        Assert.Equal(new[] { "a", "b", "c" }, BasicFunctions.array_append(new[] { "a" }, new[] { "b", "c" }));
        Assert.Equal(new[] { 1.0, 2, 3 }, BasicFunctions.array_append(new[] { 1.0 }, new[] { 2.0, 3 }));
        // For jagged arrays the second argument is appended as a single row, which makes two rows.
        Assert.Equal(2, BasicFunctions.array_append(new[] { new[] { 1 } }, new[] { 2 }).Length);
        Assert.Equal(new[] { 1, 3 }, BasicFunctions.array_removeAt(new[] { 1, 2, 3 }, 1));
        Assert.Equal(new[] { "b" }, BasicFunctions.array_removeAt(new[] { new[] { "a" }, new[] { "b" } }, 0)[0]);
        Assert.Equal(new[] { 'a', 'b', 'c' }, BasicFunctions.array_sort(new[] { 'c', 'a', 'b' }));

        string[][] rows = { new[] { "3", "pear" }, new[] { "1", "Apple" }, new[] { "2", "banana" } };
        // Rows are ordered by the text in column 1 and kept whole.
        Assert.Equal(new[] { "Apple", "banana", "pear" }, BasicFunctions.array_sort(rows, 1).Select(r => r[1]));
        int[][] numbers = { new[] { 3, 0 }, new[] { 1, 1 }, new[] { 2, 2 } };
        Assert.Equal(new[] { 1, 2, 3 }, BasicFunctions.array_sort(numbers, 0).Select(r => r[0]));

        int[] sorted = { 9, 4, 7, 1 };
        // array_search sorts the array in place before searching, so 7 is found at index 2 of 1,
        // 4, 7, 9, and the next line sees the sorted order.
        Assert.Equal(2, BasicFunctions.array_search(sorted, 7));
        Assert.Equal(new[] { 1, 4, 7, 9 }, sorted);
        // A value that is absent gives -1, and so does an empty array.
        Assert.Equal(-1, BasicFunctions.array_search(sorted, 5));
        Assert.Equal(-1, BasicFunctions.array_search(new double[0], 5));
        Assert.Equal(1, BasicFunctions.array_search(new[] { "x", "y" }, "y"));

        string[] fruit = { "Apple", "banana", "Cherry" };
        Assert.Equal(new[] { "banana" }, BasicFunctions.array_filter(fruit, "an"));
        // With true the match ignores case, so APP finds Apple; with false, the next line finds
        // nothing.
        Assert.Equal(new[] { "Apple" }, BasicFunctions.array_filter(fruit, "APP", true));
        Assert.Empty(BasicFunctions.array_filter(fruit, "APP", false));
        // For strings, duplicates are dropped and first-seen order is kept, while the integer
        // overload returns its values sorted.
        Assert.Equal(new[] { "b", "a" }, BasicFunctions.array_unique(new[] { "b", "a", "b" }));
        Assert.Equal(new[] { 1, 3 }, BasicFunctions.array_unique(new[] { 3, 1, 3 }));
    }

    [Fact]
    public void ArrayAppendOfTwoIntArraysKeepsTheListFirst()
    {
        Assert.Equal(new[] { 1, 2, 3, 4 }, BasicFunctions.array_append(new[] { 1, 2 }, new[] { 3, 4 }));
    }

    [Fact]
    public void ArrayShuffleMovesTheItemsAround()
    {
        int[] start = { 1, 2, 3, 4, 5, 6 };
        // Each shuffle works on a fresh clone, so every run starts from the same order.
        int[][] shuffles = Enumerable.Range(0, 20).Select(i => BasicFunctions.array_shuffle((int[])start.Clone())).ToArray();
        // Every result must still be a permutation of the six values.
        Assert.All(shuffles, s => Assert.Equal(start, s.OrderBy(x => x)));
        // Twenty shuffles all landing on the same order would mean the items are not being moved.
        Assert.True(shuffles.Select(s => string.Join(",", s)).Distinct().Count() > 1);
    }

    [Fact]
    public void TextFilesAreWrittenAppendedAndRead()
    {
        using (TempFolder temp = new TempFolder())
        {
            string name = temp.File("notes.txt");
            StreamWriter writer = BasicFunctions.file_text_open_write(name);
            BasicFunctions.file_text_write(writer, "first");
            BasicFunctions.file_text_write(writer, 2);
            BasicFunctions.file_text_writeln(writer, 3);
            BasicFunctions.file_text_writeln(writer, true);
            BasicFunctions.file_text_close(writer);
            writer = BasicFunctions.file_text_open_append(name);
            BasicFunctions.file_text_writeln(writer);
            BasicFunctions.file_text_writeln(writer, "last");
            BasicFunctions.file_text_close(writer);
            // write adds no line break, so the lines are first23, True, an empty line from the
            // bare writeln, and last: four in all.
            Assert.Equal(4, BasicFunctions.file_text_lines(name));

            StreamReader reader = BasicFunctions.file_text_open_read(name);
            // read takes one character, and readln returns the rest of that line.
            Assert.Equal("f", BasicFunctions.file_text_read(reader));
            Assert.Equal("irst23", BasicFunctions.file_text_readln(reader));
            Assert.Equal("True", BasicFunctions.file_text_readln(reader));
            Assert.Equal("", BasicFunctions.file_text_readln(reader));
            // End of file is reported only once the last line has been read.
            Assert.False(BasicFunctions.file_text_eof(reader));
            Assert.Equal("last", BasicFunctions.file_text_readln(reader));
            Assert.True(BasicFunctions.file_text_eof(reader));
            // Reading past the end gives an empty string rather than null.
            Assert.Equal("", BasicFunctions.file_text_readln(reader));
            BasicFunctions.file_text_close(reader);
            // A missing file opens as null instead of throwing.
            Assert.Null(BasicFunctions.file_text_open_read(temp.File("missing.txt")));
        }
    }

    [Fact]
    public void BinaryFilesAreOverwrittenAppendedAndSeeked()
    {
        using (TempFolder temp = new TempFolder())
        {
            string name = temp.File("data.bin");
            File.WriteAllBytes(name, new byte[] { 9, 9, 9 });
            // Opening for writing keeps the existing three bytes. The 1 overwrites byte 0, the
            // seek is relative and moves from position 1 to 2, and the 3 overwrites byte 2,
            // leaving the position at 3.
            BinaryWriter writer = BasicFunctions.file_bin_open_write(name);
            BasicFunctions.file_bin_write_byte(writer, 1);
            BasicFunctions.file_bin_seek(writer, 1);
            BasicFunctions.file_bin_write_byte(writer, 3);
            Assert.Equal(3, BasicFunctions.file_bin_position(writer));
            BasicFunctions.file_bin_close(writer);
            // Append mode adds 4 after the three existing bytes, so the size becomes 4.
            writer = BasicFunctions.file_bin_open_append(name);
            BasicFunctions.file_bin_write_byte(writer, 4);
            BasicFunctions.file_bin_close(writer);
            Assert.Equal(4, BasicFunctions.file_bin_size(name));

            BinaryReader reader = BasicFunctions.file_bin_open_read(name);
            Assert.Equal(1, BasicFunctions.file_bin_read_byte(reader));
            // The seek is relative on the reader too: after one byte is read it moves from 1 to 2.
            BasicFunctions.file_bin_seek(reader, 1);
            Assert.Equal(2, BasicFunctions.file_bin_position(reader));
            Assert.Equal(3, BasicFunctions.file_bin_read_byte(reader));
            Assert.Equal(4, BasicFunctions.file_bin_read_byte(reader));
            BasicFunctions.file_bin_close(reader);
            Assert.Equal(new byte[] { 1, 9, 3, 4 }, File.ReadAllBytes(name));
            Assert.Null(BasicFunctions.file_bin_open_read(temp.File("missing.bin")));
        }
    }

    [Fact]
    public void FilesFoldersNamesAndGzip()
    {
        using (TempFolder temp = new TempFolder())
        {
            string a = temp.File("a.txt");
            File.WriteAllText(a, string.Concat(Enumerable.Repeat("gzip me ", 100)));
            BasicFunctions.file_copy(a, temp.File("b.txt"));
            BasicFunctions.file_move(temp.File("b.txt"), temp.File("c.txt"));
            BasicFunctions.file_rename(temp.File("c.txt"), temp.File("d.txt"));
            Assert.False(BasicFunctions.file_exists(temp.File("b.txt")));
            Assert.True(BasicFunctions.file_exists(temp.File("d.txt")));
            BasicFunctions.file_delete(temp.File("d.txt"));
            Assert.False(BasicFunctions.file_exists(temp.File("d.txt")));
            // The modified time comes back in UTC, while the created time is compared with local
            // DateTime.Now.
            Assert.Equal(DateTimeKind.Utc, BasicFunctions.file_modified(a).Kind);
            Assert.InRange(BasicFunctions.file_created(a), DateTime.Now.AddMinutes(-5), DateTime.Now.AddMinutes(1));

            string sub = temp.File("sub");
            BasicFunctions.directory_create(sub);
            Assert.True(BasicFunctions.directory_exists(sub));
            File.WriteAllText(Path.Combine(sub, "e.txt"), "e");
            // directory_list stays in the top folder and returns full paths, while
            // directory_list_tree also finds sub/e.txt.
            Assert.Equal(new[] { a }, BasicFunctions.directory_list(temp.Path, "*.txt"));
            Assert.Equal(2, BasicFunctions.directory_list_tree(temp.Path, "*.txt").Length);
            // The folder is emptied first, so this check does not rely on directory_delete
            // removing its contents.
            File.Delete(Path.Combine(sub, "e.txt"));
            BasicFunctions.directory_delete(sub);
            Assert.False(BasicFunctions.directory_exists(sub));

            Assert.Equal("a.txt", BasicFunctions.filename_name_ext(a));
            Assert.Equal("a", BasicFunctions.filename_name(a));
            Assert.Equal(".txt", BasicFunctions.filename_ext(a));
            // A bare name is resolved against the working directory, which must be the temp folder
            // for this to match.
            Assert.Equal(a, BasicFunctions.filename_path("a.txt"));
            // Characters not allowed in file names, here the colon and the question mark, are
            // removed.
            Assert.Equal("abc", BasicFunctions.filename_legal("a:b?c"));

            TextWriter previousOut = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                BasicFunctions.file_gzip_compress(a);
            }
            finally
            {
                Console.SetOut(previousOut);
            }
            long compressed = new FileInfo(a + ".gz").Length;
            Assert.True(compressed < new FileInfo(a).Length);
            // A hundred copies of the eight-character phrase give 800 bytes, and the message names
            // only the file, not its folder.
            Assert.Equal("Compressed a.txt from 800 to " + compressed + " bytes.", output.ToString().Trim());
            string original = File.ReadAllText(a);
            File.Delete(a);
            // Decompressing a.txt.gz writes back to a.txt, the name without .gz.
            BasicFunctions.file_gzip_decompress(a + ".gz");
            Assert.Equal(original, File.ReadAllText(a));
        }
    }

    [Fact]
    public void EncodingRoundTripsAndShifts()
    {
        Assert.Equal("QQA=", BasicFunctions.b64encode("A"));
        Assert.Equal("héllo", BasicFunctions.b64decode(BasicFunctions.b64encode("héllo")));
        // Each character code is moved by the shift, so a becomes b, and a negative shift undoes a
        // positive one.
        Assert.Equal("bcd", BasicFunctions.byte_shift("abc", 1));
        Assert.Equal("abc", BasicFunctions.byte_shift(BasicFunctions.byte_shift("abc", 3), -3));
    }

    [Fact]
    public void ExceptionHandlerShowsTheErrorAndLogsIt()
    {
        using (TempFolder temp = new TempFolder())
        {
            string shown = null;
            UiDriver.Drive(f => { shown = UiDriver.MessageText(f); UiDriver.Click(f, "OK"); });
            // The handler shows the message in a box and also appends it to errors.log in the
            // working directory.
            BasicFunctions.exception_handler(new InvalidOperationException("the pump stopped"));
            Assert.Contains("the pump stopped", shown);
            Assert.Contains("the pump stopped", File.ReadAllText(temp.File("errors.log")));
        }
    }

    [Fact]
    public void ExceptionHandlerShowsOneBoxWhenTheLogCannotBeOpened()
    {
        using (TempFolder temp = new TempFolder())
        {
            // A folder named errors.log cannot be opened for appending. A second box means the
            // handler reported its own failure; removing the folder then lets the run end.
            Directory.CreateDirectory(temp.File("errors.log"));
            int boxes = 0;
            // A Windows Forms timer ticks on the UI thread while the modal box runs its message
            // loop, which lets it find and close the boxes.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 150 };
            timer.Tick += (sender, e) =>
            {
                // Only visible forms not yet tagged are counted, so a box that is still closing is
                // not counted twice on a later tick.
                foreach (System.Windows.Forms.Form box in System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().Where(f => f.Visible && f.Tag == null).ToArray())
                {
                    box.Tag = "closed";
                    if (++boxes == 2)
                        Directory.Delete(temp.File("errors.log"));
                    box.Close();
                }
            };
            timer.Start();
            try
            {
                BasicFunctions.exception_handler(new InvalidOperationException("the valve stuck"));
            }
            finally
            {
                timer.Stop();
            }
            // A single box means the failure to open the log did not lead to a second report.
            Assert.Equal(1, boxes);
        }
    }

    [Fact]
    public void ExecuteShellStartsAProgram()
    {
        using (TempFolder temp = new TempFolder())
        {
            // The command writes started.txt relative to its working directory, and the check
            // looks in the temp folder.
            BasicFunctions.execute_shell("/bin/sh", "-c \"echo started > started.txt\"");
            // The program starts asynchronously, so this waits up to 50 times 100 ms, five
            // seconds, for the file to appear.
            for (int i = 0; i < 50 && !File.Exists(temp.File("started.txt")); i++)
                System.Threading.Thread.Sleep(100);
            Assert.Equal("started", File.ReadAllText(temp.File("started.txt")).Trim());

            string shown = null;
            UiDriver.Drive(f => { shown = f.Text; UiDriver.Click(f, "OK"); });
            // A program that cannot be started opens an Error box instead of throwing.
            BasicFunctions.execute_shell(temp.File("no-such-program"));
            Assert.Equal("Error", shown);
        }
    }

    [Fact]
    public void RegistryValuesAreWrittenAndRead()
    {
        string key = @"HKEY_CURRENT_USER\Software\LibSelleren.Tests";
        // A random value name keeps separate runs from seeing each other's values. Only this value
        // is deleted at the end, and the key itself is left in place.
        string name = "value" + Guid.NewGuid().ToString("N");
        Assert.False(BasicFunctions.registry_key_exists(key, name, ""));
        Assert.Equal("none", BasicFunctions.registry_value_read(key, name, "none"));
        BasicFunctions.registry_value_write(key, name, "stored", RegistryValueKind.String);
        Assert.True(BasicFunctions.registry_key_exists(key, name, ""));
        Assert.Equal("stored", BasicFunctions.registry_value_read(key, name, "none"));
        Registry.CurrentUser.OpenSubKey(@"Software\LibSelleren.Tests", true).DeleteValue(name);
    }

    [Fact]
    public void ConversionsParseAndChangeBase()
    {
        Assert.True(BasicFunctions.toBool(1));
        Assert.True(BasicFunctions.toBool("True"));
        // Only values that parse as a boolean are true, so yes gives false.
        Assert.False(BasicFunctions.toBool("yes"));
        Assert.Equal(12345678901L, BasicFunctions.toLong("12345678901"));
        Assert.Equal(2.5, BasicFunctions.toDouble(2.5.ToString()));
        Assert.Equal(0.5f, BasicFunctions.toFloat(0.5.ToString()));
        Assert.Equal(42, BasicFunctions.toInt("42"));
        Assert.Equal(0, BasicFunctions.toInt("x"));
        Assert.Equal(1, BasicFunctions.toInt(true));
        // The digits 101 are read in base 2, giving 5.
        Assert.Equal(5, BasicFunctions.toInt(101, 2));
        Assert.Equal("110", BasicFunctions.toBin(6));
        // toOct returns its octal digits as an int: 64 is 1 times 8 squared, so it gives 100.
        Assert.Equal(100, BasicFunctions.toOct(64));
        Assert.Equal("10", BasicFunctions.toHex(16));
        Assert.Equal("FF", BasicFunctions.toHex(255));
        Assert.Equal(DayOfWeek.Monday, BasicFunctions.ParseEnum<DayOfWeek>("Monday"));
        // Enum names are matched case-sensitively, and a name that does not match gives null.
        Assert.Null(BasicFunctions.ParseEnum<DayOfWeek>("monday"));
    }

    [Fact]
    public void ConsoleHelpersPrintAndRead()
    {
        TextWriter previousOut = Console.Out;
        TextReader previousIn = Console.In;
        StringWriter output = new StringWriter();
        try
        {
            Console.SetOut(output);
            Console.SetIn(new StringReader("hello\nA12\n" + 2.5 + "\n" + 1.5 + "\n"));
            Assert.Equal("hello", BasicFunctions.readln("Name?"));
            // read takes only the A, and readInt then reads the 12 left on the same line.
            Assert.Equal('A', BasicFunctions.read("Letter?"));
            Assert.Equal(12, BasicFunctions.readInt("Number?"));
            Assert.Equal(2.5, BasicFunctions.readDouble("Double?"));
            Assert.Equal(1.5f, BasicFunctions.readFloat("Float?"));
            // The prompts written while reading are cleared so that only the print output below is
            // compared.
            output.GetStringBuilder().Clear();

            BasicFunctions.print("x");
            BasicFunctions.println(new[] { 1, 2 });
            BasicFunctions.print_table(new[] { new[] { "id", "a very long name" }, new[] { "1", "Ada" } }, 8);
            // The array prints in brackets with its items quoted, and two line breaks follow it.
            // With width 8, each table cell is padded to 9 characters, and a longer text is cut to
            // 4 characters plus an ellipsis, as in a ve....
            Assert.Equal(new[] { "x[\"1\", \"2\"]", "", "id       a ve...  ", "1        Ada      ", "" },
                output.ToString().Split(new[] { Environment.NewLine, "\n" }, StringSplitOptions.None));
        }
        finally
        {
            Console.SetOut(previousOut);
            Console.SetIn(previousIn);
        }
    }
}
