/*
 * Gathers static helpers over the .NET Framework and Windows Forms: printing, dates, Base64 string
 * compression, string and array utilities, GDI+ drawing with the ZFont bundle of font, colour,
 * alignment and rotation, per-pixel image filters, dialogs, text and binary files, sounds,
 * number-base conversions, console output and INI access through kernel32. Most methods wrap a
 * single framework call. Many catch exceptions, hand them to exception_handler, which shows a
 * message box and appends to errors.log, and then return a fallback such as null, an empty string,
 * 0 or -1 instead of rethrowing. Shared state is limited to public static fields set once when the
 * class initializes, while streams, print documents and sound players stay with the caller.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Reflection;
using System.Globalization;
using System.Diagnostics;
using System.Drawing.Drawing2D;
using System.Media;
using System.Drawing.Printing;
using System.IO.Compression;
using System.Text;
using Microsoft.Win32;
using Exception = System.Exception;
using System.Runtime.InteropServices;
using System.Security.Cryptography;

namespace LibSelleren
{
    /// <summary>
    /// Every public method here is static, so callers use BasicFunctions.name directly. Methods
    /// that catch exceptions never rethrow them: the caller learns of a failure only through the
    /// message box, the errors.log entry and the fallback return value, so code built on these
    /// helpers must test for null, "", 0 or -1 where a method documents one.
    /// </summary>
    public class BasicFunctions
    {
        #region Variables

        /// <summary>
        /// Holds the header fields and pixel tokens of a plain-text image file: a magic number
        /// line, a "width height" line, a bit-depth line and then whitespace-separated values. It
        /// is private and nested, so only code inside BasicFunctions can reach it.
        /// </summary>
        private struct PPM
        {
            public string MagicNumber;
            public string Comment;
            public string Resolution;
            public int X;
            public int Y;
            public string Bit;
            public string[] Pixmap;

            private void ReadPPM(string filename)
            {
                // The reader expects exactly three header lines in this order; a file with a
                // comment line before the resolution would put the comment into Resolution and
                // make the width and height parse as 0 through toInt.
                StreamReader fileID = new StreamReader(filename);

                MagicNumber = fileID.ReadLine();
                Resolution = fileID.ReadLine();
                Bit = fileID.ReadLine();
                // Spaces are turned into newlines before the split so that values separated by
                // either end up as separate entries; consecutive separators produce empty entries
                // in Pixmap.
                Pixmap = fileID.ReadToEnd().Replace(' ', '\n').Split('\n');
                // Resolution is split on a single space, so "640 480" gives X = 640 and Y = 480;
                // text that does not parse becomes 0 because toInt swallows the parse error.
                X = toInt(Resolution.Split(' ')[0]);
                Y = toInt(Resolution.Split(' ')[1]);

                fileID.Close();
            }
            private void WritePPM(string filename)
            {

            }
            private Image ToImage()
            {
                return null;
            }
        }

        /// <summary>
        /// Bundles everything draw_text and pr_print_text need to render a string. Because this is
        /// a struct, it is copied on assignment and when passed as an argument, so calling setFont
        /// or setColour on a copy leaves the original unchanged; call the setters on the variable
        /// that is later passed to drawing.
        /// </summary>
        public struct ZFont
        {
            /// <summary>
            /// Used to build a new SolidBrush on every draw call; the default value of a fresh
            /// ZFont is the empty colour, which draws nothing visible.
            /// </summary>
            public Color brushColour;
            /// <summary>
            /// Stays null in a default-constructed ZFont, so setFont or a draw_create_font overload
            /// must run before drawing, or DrawString receives a null font.
            /// </summary>
            public Font font;
            /// <summary>
            /// Angle in degrees passed to Graphics.RotateTransform by draw_text when it is
            /// non-zero; pr_print_text does not read it.
            /// </summary>
            public float rotate;
            /// <summary>
            /// When null, the drawing methods fall back to the DrawString overload without a
            /// StringFormat, which gives default left and top alignment.
            /// </summary>
            public StringFormat format;

            public void setFont(string name, float size, FontStyle style)
            {
                font = new Font(name, size, style);
            }
            /// <summary>
            /// Replaces format with a brand-new StringFormat, so a vertical-direction flag set
            /// earlier by setRotation is lost; call setRotation after setAlignment only if you
            /// accept that it in turn discards the alignment.
            /// </summary>
            public void setAlignment(StringAlignment halign, StringAlignment valign)
            {
                StringFormat newFormat = new StringFormat();

                newFormat.Alignment = halign;
                newFormat.LineAlignment = valign;

                format = newFormat;
            }
            /// <summary>
            /// Also replaces format with a fresh StringFormat, which resets any alignment chosen
            /// with setAlignment back to the defaults.
            /// </summary>
            public void setRotation(float x)
            {
                rotate = x;

                StringFormat newFormat = new StringFormat();

                // Only an angle of exactly 90 adds the vertical text direction; 45 or 270 leave
                // the format plain and rely on draw_text's RotateTransform alone.
                if (rotate == 90)
                    newFormat.FormatFlags = StringFormatFlags.DirectionVertical;

                format = newFormat;
            }
            public void setColour(Color col)
            {
                brushColour = col;
            }
        }

        /// <summary>
        /// These current_* values are computed once, when the class's static fields are first
        /// initialized, and are never refreshed, so a long-running program keeps seeing the moment
        /// of first use rather than the present time. current_date holds DateTime ticks, not a
        /// calendar date.
        /// </summary>
        public static int current_day = DateTime.Now.Day;
        public static long current_date = DateTime.Now.Ticks;
        public static int current_month = DateTime.Now.Month;
        public static int current_year = DateTime.Now.Year;
        public static int current_hour = DateTime.Now.Hour;
        public static int current_millisecond = DateTime.Now.Millisecond;
        public static int current_minute = DateTime.Now.Minute;
        public static int current_second = DateTime.Now.Second;
        /// <summary>
        /// DayOfWeek numbers Sunday as 0 through Saturday as 6, so this field follows that range.
        /// </summary>
        public static int current_weekday = (int)DateTime.Now.DayOfWeek;
        public static int current_dayofyear = DateTime.Now.DayOfYear;
        /// <summary>
        /// Uses the same week rule as date_get_week: week 1 is the one containing the first day of
        /// the year, and weeks start on Sunday, so the last days of December can fall in week 53.
        /// </summary>
        public static int current_week = System.Globalization.CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(DateTime.Now, CalendarWeekRule.FirstDay, DayOfWeek.Sunday);

        /// <summary>
        /// These and the following fs_, ps_, pc_, fa_ and c_ fields are public, static and writable
        /// copies of framework values; assigning to one changes it for every later caller in the
        /// process.
        /// </summary>
        public static FontStyle fs_regular = FontStyle.Regular;
        public static FontStyle fs_bold = FontStyle.Bold;
        public static FontStyle fs_italic = FontStyle.Italic;
        public static FontStyle fs_underline = FontStyle.Underline;
        public static FontStyle fs_strikeout = FontStyle.Strikeout;

        public static DashStyle ps_dash = DashStyle.Dash;
        public static DashStyle ps_dashdot = DashStyle.DashDot;
        public static DashStyle ps_dashdotdot = DashStyle.DashDotDot;
        public static DashStyle ps_dot = DashStyle.Dot;
        public static DashStyle ps_solid = DashStyle.Solid;
        
        public static DashCap pc_flat = DashCap.Flat;
        public static DashCap pc_round = DashCap.Round;
        public static DashCap pc_triangle = DashCap.Triangle;

        public static StringAlignment fa_center = StringAlignment.Center;
        public static StringAlignment fa_near = StringAlignment.Near;
        public static StringAlignment fa_far = StringAlignment.Far;

        public static Color c_red = Color.Red;
        public static Color c_blue = Color.Blue;
        public static Color c_green = Color.Green;
        public static Color c_black = Color.Black;
        public static Color c_white = Color.White;
        public static Color c_gray = Color.Gray;
        public static Color c_ltgray = Color.LightGray;
        public static Color c_dkgray = Color.DarkGray;
        public static Color c_magenta = Color.Magenta;
        public static Color c_cyan = Color.Cyan;
        public static Color c_yellow = Color.Yellow;
        public static Color c_orange = Color.Orange;
        public static Color c_pink = Color.Pink;
        public static Color c_brown = Color.Brown;
        #endregion

        #region Printing Functions
        //Set the title of the printed document, must be set before printing
        public static void pr_set_title(PrintDocument printJob, string title)
        {
            printJob.DocumentName = title;
        }
        //Returns the title of the printed document
        public static string pr_get_title(PrintDocument printJob)
        {
            return printJob.DocumentName;
        }
        //Returns the printer currently selected for printing 
        public static string pr_get_printer_current(PrintDocument printJob)
        {
            // Reads whichever printer the PrinterSettings currently name; before
            // pr_print_dialog_show runs, this is the system default printer.
            return printJob.PrinterSettings.PrinterName;
        }
        //Returns the name of the index printer
        public static string pr_get_printer_name(int index)
        {
            // Valid indexes run from 0 to pr_get_printers() - 1; any other index makes the
            // collection throw, and nothing here catches it.
            return PrinterSettings.InstalledPrinters[index];
        }
        //Returns number of printers available on the system
        public static int pr_get_printers()
        {
            return PrinterSettings.InstalledPrinters.Count;
        }
        //Returns width of print bounds
        public static int pr_get_width(PrintPageEventArgs ev)
        {
            // PageBounds is measured in hundredths of an inch, so a US Letter page reports a width
            // of 850 and a height of 1100.
            return ev.PageBounds.Width;
        }
        //Returns height of print bounds
        public static int pr_get_height(PrintPageEventArgs ev)
        {
            return ev.PageBounds.Height;
        }
        //Shows the print dialog box, waiting for the user to make a choice
        //Returns true if OK was chosen, false for anything else
        public static bool pr_print_dialog_show(PrintDocument printDocument)
        {
            // Assigning Document links the dialog to the job, so the printer and page choices the
            // user makes are written into printDocument's PrinterSettings before Print is called.
            PrintDialog printDialog = new PrintDialog { Document = printDocument };
            return printDialog.ShowDialog() == DialogResult.OK;
        }
        //Cancel printing the current page
        public static void pr_print_cancel(PrintPageEventArgs ev)
        {
            // Setting Cancel inside a PrintPage handler stops the whole print job, not only the
            // page being drawn.
            ev.Cancel = true;
        }
        //Creates print document structure, requires 1 or more calls to pr_document_add() to add pages for printed
        public static PrintDocument pr_document_new()
        {
            return new PrintDocument();
        }
        //Creates an event handler for each page you want printed, the user must specify PrintPage event
        public static void pr_document_add(PrintDocument pd, PrintPageEventHandler PrintPageEvent)
        {
            // Each call adds another handler to the same PrintPage event, and every attached
            // handler runs for every page in the order added; further pages come only when a
            // handler sets ev.HasMorePages to true.
            pd.PrintPage += PrintPageEvent;
        }
        //Sends the current print document to the printer
        public static void pr_document_print(PrintDocument ev)
        {
            ev.Print();
        }
        //Prints text to current printer
        public static void pr_print_text(PrintPageEventArgs g, ZFont font, string str, float x, float y)
        {
            // The StringFormat overload is used only when the font carries one, so a ZFont made
            // with the plain draw_create_font overload prints with default alignment. A new
            // SolidBrush is created per call.
            if (font.format != null)
                g.Graphics.DrawString(str, font.font, new SolidBrush(font.brushColour), x, y, font.format);
            else
                g.Graphics.DrawString(str, font.font, new SolidBrush(font.brushColour), x, y);
        }
        //Prints a line to the current printer
        public static void pr_print_line(PrintPageEventArgs g, Pen p, float x1, float y1, float x2, float y2)
        {
            g.Graphics.DrawLine(p, x1, y1, x2, y2);
        }
        //Prints a rectangle to the current printer
        public static void pr_print_rectangle(PrintPageEventArgs g, Pen p, float x, float y, float w, float h)
        {
            g.Graphics.DrawRectangle(p, x, y, w, h);
        }
        //Prints a filled rectangle to the current printer
        public static void pr_print_rectangle_fill(PrintPageEventArgs g, Pen p, float x, float y, float w, float h)
        {
            // Fills with the pen's Brush, so a pen built from a single colour fills with that
            // solid colour; the pen's width and dash style play no part in the fill.
            g.Graphics.FillRectangle(p.Brush, x, y, w, h);
        }
        //Prints a rectangle to the current printer
        public static void pr_print_rectangle(PrintPageEventArgs g, Pen p, Rectangle rect)
        {
            g.Graphics.DrawRectangle(p, rect);
        }
        //Prints a filled rectangle to the current printer
        public static void pr_print_rectangle_fill(PrintPageEventArgs g, Pen p, Rectangle rect)
        {
            g.Graphics.FillRectangle(p.Brush, rect);
        }
        //Prints an ellipse to the current printer
        public static void pr_print_ellipse(PrintPageEventArgs g, Pen p, float x, float y, float w, float h)
        {
            g.Graphics.DrawEllipse(p, x, y, w, h);
        }
        //Prints a filled ellipse to the current printer
        public static void pr_print_ellipse_fill(PrintPageEventArgs g, Pen p, float x, float y, float w, float h)
        {
            g.Graphics.FillEllipse(p.Brush, x, y, w, h);
        }
        //Prints a circle to the current printer
        public static void pr_print_circle(PrintPageEventArgs g, Pen p, float x, float y, float r)
        {
            // Takes (x, y) as the centre: with x = 50, y = 40 and r = 10 the ellipse is drawn in
            // the box starting at (40, 30) with width and height 20.
            g.Graphics.DrawEllipse(p, x - r, y - r, r + r, r + r);
        }
        //Prints a filled circle to the current printer
        public static void pr_print_circle_fill(PrintPageEventArgs g, Pen p, float x, float y, float r)
        {
            g.Graphics.FillEllipse(p.Brush, x - r, y - r, r + r, r + r);
        }
        //Prints a circle to the current printer
        public static void pr_print_circle(PrintPageEventArgs g, Pen p, float x, float y, float w, float h)
        {
            // This overload takes a bounding box like pr_print_ellipse, so a circle results only
            // when w equals h.
            g.Graphics.DrawEllipse(p, x, y, w, h);
        }
        //Prints a filled circle to the current printer
        public static void pr_print_circle_fill(PrintPageEventArgs g, Pen p, float x, float y, float w, float h)
        {
            g.Graphics.FillEllipse(p.Brush, x, y, w, h);
        }
        //Prints an image file at its original size
        public static void pr_print_image(PrintPageEventArgs g, string filename, float x, float y)
        {
            // The file is read from disk on every call and disposed right after drawing, so
            // repeated printing of the same image re-reads the file each time; a missing file
            // makes Image.FromFile throw to the caller.
            using (Image image = Image.FromFile(filename))
                g.Graphics.DrawImage(image, x, y, image.Width, image.Height);
        }
        //Scales to print image file, lower value makes image smaller, higher value bigger
        public static void pr_print_image_scale(PrintPageEventArgs g, string filename, float x, float y, float factor)
        {
            // The image's own pixel size is multiplied by factor: a 200 by 100 image with factor
            // 0.5 is drawn 100 by 50, and 2 gives 400 by 200.
            using (Image image = Image.FromFile(filename))
                g.Graphics.DrawImage(image, x, y, image.Width * factor, image.Height * factor);
        }

        //A simple demo function that will create a new print document, write to it
        //and then close the document.
        public static void PrinterTest()
        {
            // Shows the print dialog first and attaches the page handler only if the user chose
            // OK, so cancelling prints nothing and leaves the document with no handler.
            PrintDocument printJob = pr_document_new();

            if (pr_print_dialog_show(printJob))
            {
                try
                {
                    pr_document_add(printJob, PrintPageEvent);
                    // Print raises PrintPage once here because PrintPageEvent never sets
                    // HasMorePages; any exception from the printer goes to exception_handler.
                    pr_document_print(printJob);
                }
                catch (Exception ex)
                {
                    exception_handler(ex);
                }
            }
        }
        /// <summary>
        /// Draws one page: a dashed black border around the margins and a blue label.
        /// </summary>
        private static void PrintPageEvent(object sender, PrintPageEventArgs ev)
        {
            ZFont oFont = draw_create_font("Arial", 10, fs_regular, c_blue);
            Pen oPen = draw_create_pen(c_black, 4, ps_dash, pc_flat);

            pr_print_rectangle(ev, oPen, ev.MarginBounds);
            // PageBounds are integers, so the division truncates; on a page 850 wide and 1100 high
            // the text's top-left corner lands at (425, 550), which places the text right of and
            // below the exact centre.
            pr_print_text(ev, oFont, "Printer Test", ev.PageBounds.Right / 2, ev.PageBounds.Bottom / 2);
        }
        #endregion

        #region Calendar Functions

        /// <summary>
        /// Returns the Sunday on or before date, keeping its time of day. For a Wednesday,
        /// dayOfWeek is 3 and Sunday is 0, so diff is 3 and three days are subtracted; for a Sunday
        /// diff is 0 and date comes back unchanged.
        /// </summary>
        public static DateTime date_get_firstdayofweek(DateTime date)
        {
            DayOfWeek firstDayOfWeek = DayOfWeek.Sunday;
            DayOfWeek dayOfWeek = date_get_weekday(date);

            int diff = (int)dayOfWeek - (int)firstDayOfWeek;
            return date.AddDays(-diff);
        }

        //Returns the weekday of a given date.
        public static DayOfWeek date_get_weekday(DateTime Date)
        {
            return CultureInfo.CurrentCulture.Calendar.GetDayOfWeek(Date);
        }
        //Returns the week of a given date.
        public static int date_get_week(DateTime Date)
        {
            // Week 1 is the week containing the first day of the year, with weeks starting on
            // Sunday, matching the static current_week field.
            return CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(Date, CalendarWeekRule.FirstDay, DayOfWeek.Sunday);
        }
        //Returns the current date in short format, with dashes instead of slashes
        public static string calendar_print_date()
        {
            // The short date pattern comes from the current culture, so the order of day, month
            // and year varies by machine; only slash separators are replaced, and cultures that
            // use dots keep them.
            return DateTime.Now.ToShortDateString().Replace("/", "-");
        }
        //Parse a date string using the given format, today's date if it fails
        public static DateTime calendar_date_format(string date, String format)
        {
            try
            {
                // ParseExact demands that date match format exactly under the invariant culture;
                // for example format "yyyy-MM-dd" rejects a value with a time part.
                return DateTime.ParseExact(date, format, CultureInfo.InvariantCulture);
            }
            catch
            {
                // Every failure, including a null date or format, lands here and returns today's
                // date at midnight, so a caller cannot tell a bad string from a string that names
                // today.
                return DateTime.Today;
            }

        }
        //Return current date in long format | weekday, dd Month Year
        public static string calendar_print_datefull()
        {
            return DateTime.Now.ToLongDateString();
        }
        //Return current time in long format | hh:mm:ss +t
        public static string calendar_print_time()
        {
            return DateTime.Now.ToLongTimeString();
        }
        //Returns the current date and time | yyyy-mm-dd hh:mm:ss
        public static string calendar_print_datetime()
        {
            // Uses the invariant culture with a 24-hour clock, so the text sorts chronologically
            // as a plain string; exception_handler writes this form into errors.log.
            return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }
        #endregion

        #region Compression Functions
        /// <summary>
        /// Produces Base64 of a 4-byte length prefix followed by gzip data. The text is encoded as
        /// UTF-16 little-endian, two bytes per char, so UnZip must use the same encoding. Short
        /// strings can come out longer than the input because of the gzip header and the prefix.
        /// </summary>
        public static string Zip(string text)
        {
            byte[] buffer = Encoding.Unicode.GetBytes(text);
            MemoryStream ms = new MemoryStream();

            // leaveOpen is true so that disposing the GZipStream, which flushes the final
            // compressed block, does not also close ms, which is read right after.
            using (GZipStream zip = new GZipStream(ms, CompressionMode.Compress, true))
            {
                zip.Write(buffer, 0, buffer.Length);
            }

            // Writing left the position at the end; rewinding is needed or Read would copy nothing
            // into compressed.
            ms.Position = 0;

            byte[] compressed = new byte[ms.Length];
            ms.Read(compressed, 0, compressed.Length);

            // Layout: bytes 0 to 3 hold the uncompressed byte count, and the compressed data
            // starts at byte 4.
            byte[] gzBuffer = new byte[compressed.Length + 4];
            Buffer.BlockCopy(compressed, 0, gzBuffer, 4, compressed.Length);
            // The prefix is the byte length, not the char count: "ab" encodes to 4 UTF-16 bytes,
            // so the prefix is 4. BitConverter uses the machine's byte order, so UnZip must run on
            // a machine with the same endianness.
            Buffer.BlockCopy(BitConverter.GetBytes(buffer.Length), 0, gzBuffer, 0, 4);
            return Convert.ToBase64String(gzBuffer);
        }

        /// <summary>
        /// Reverses Zip: decodes the Base64, reads the 4-byte uncompressed length, then inflates
        /// the rest into a buffer of exactly that size. Input not produced by Zip makes
        /// FromBase64String, BitConverter or GZipStream throw, and nothing here catches it.
        /// </summary>
        public static string UnZip(string compressedText)
        {
            byte[] gzBuffer = Convert.FromBase64String(compressedText);
            using (MemoryStream ms = new MemoryStream())
            {
                // The prefix sizes the output buffer in advance, so the stream never has to be
                // read to its end to learn the length.
                int msgLength = BitConverter.ToInt32(gzBuffer, 0);
                ms.Write(gzBuffer, 4, gzBuffer.Length - 4);

                byte[] buffer = new byte[msgLength];

                // Writing the payload left ms at its end; it must be rewound before GZipStream
                // reads from it.
                ms.Position = 0;
                using (GZipStream zip = new GZipStream(ms, CompressionMode.Decompress))
                {
                    // Read may return fewer bytes than asked, so it is called until the buffer is
                    // full or the data ends.
                    int read = 0, count;
                    while (read < buffer.Length && (count = zip.Read(buffer, read, buffer.Length - read)) > 0)
                        read += count;
                }

                // Decodes the whole buffer, so if the gzip data held fewer bytes than the prefix
                // claimed, the trailing zero bytes decode to '\0' characters.
                return Encoding.Unicode.GetString(buffer, 0, buffer.Length);
            }
        }
        #endregion

        #region String Functions
        //Convert string to lower case
        public static string string_to_lower(string str)
        {
            try
            {
                // ToLower uses the current culture's casing rules; a null str throws inside the
                // try, so the handler shows the error and "" is returned.
                return str.ToLower();
            }
            catch (Exception ex)
            {
                exception_handler(ex);
            }
            return "";
        }
        //Convert string to upper case
        public static string string_to_upper(string str)
        {
            try
            {
                // Same as string_to_lower but with the current culture's upper-case rules, and the
                // same "" result on null.
                return str.ToUpper();
            }
            catch (Exception ex)
            {
                exception_handler(ex);
            }
            return "";
        }

        //Capitalize first letter of each word, convert all else to lower
        public static string string_capitalize(string str)
        {
            // Unlike most string helpers here, this one throws for null rather than reporting
            // through exception_handler. Example: "hELLO wORLD" becomes "Hello World".
            if (null == str)
                throw new ArgumentNullException("str");
            if (str.Length == 0)
                return str;

            StringBuilder sb = new StringBuilder(str);
            // The first character is upper-cased unconditionally because it has no preceding
            // character to test.
            sb[0] = char.ToUpper(sb[0]);
            for (int i = 1; i < sb.Length; i++)
            {
                // Only whitespace starts a new word, so "o'neil-smith" becomes "O'neil-smith";
                // punctuation and hyphens do not trigger capitals, and casing uses the current
                // culture.
                if (char.IsWhiteSpace(sb[i - 1]))
                {
                    sb[i] = char.ToUpper(sb[i]);
                }
                else
                {
                    sb[i] = char.ToLower(sb[i]);
                }
            }
            return sb.ToString();
        }

        //Replace substring in string with new string
        public static string string_replace(string str, string substr, string newstr)
        {
            // No try here, so a null str or substr throws to the caller, and an empty substr makes
            // Replace throw ArgumentException.
            return str.Replace(substr, newstr);
        }
        //Returns the length of the string
        public static int string_length(string str)
        {
            try
            {
                // A null str lands in the catch, so the handler runs and the method returns 0, the
                // same value as for an empty string.
                return str.Length;
            }
            catch (Exception ex)
            {
                exception_handler(ex);
            }
            return 0;
        }
        //Returns the position of substring in string, -1 if not found
        public static int string_pos(string substr, string str)
        {
            try
            {
                // Note the argument order: the substring comes first. IndexOf with a string
                // argument compares using the current culture; a null argument goes to the handler
                // and the method returns 0.
                return str.IndexOf(substr);
            }
            catch (Exception ex)
            {
                exception_handler(ex);

            }
            return 0;
        }
        //Insert substring into string at index position
        public static string string_insert(string substr, string str, int index)
        {
            try
            {
                // Argument order is substring, then target string; index must lie from 0 to
                // str.Length inclusive, otherwise the handler runs and "" is returned.
                return str.Insert(index, substr);
            }
            catch (Exception ex)
            {
                exception_handler(ex);

            }
            return "";
        }
        //Create substring from position index, returning count chars
        public static string string_copy(string str, int index, int count)
        {
            try
            {
                // Requires index + count to be no more than str.Length: string_copy("abcdef", 2,
                // 3) gives "cde", while count 5 there fails and returns "".
                return str.Substring(index, count);
            }
            catch (Exception ex)
            {
                exception_handler(ex);

            }
            return "";
        }
        //Format any value to a specific fomart
        public static string string_format(double x, string format)
        {
            // format is spliced into a composite format item, so string_format(3.14159, "F2")
            // builds "{0:F2}" and gives "3.14"; the current culture supplies the decimal
            // separator.
            return String.Format("{0:" + format + "}", x);
        }
        public static string string_format(double x, int dec)
        {
            // The format after the colon begins with a space, which is copied into the output, so
            // string_format(3.14159, 2) gives " 3.14" with a leading space.
            string format = "{0: 0.00}";
            // Only 0 to 3 decimals have a case; any other dec keeps the two-decimal default set
            // above.
            switch(dec)
            {
                case 0: format = "{0: 0}"; break;
                case 1: format = "{0: 0.0}"; break;
                case 2: format = "{0: 0.00}"; break;
                case 3: format = "{0: 0.000}"; break;
            }

            return String.Format(format, x);
        }
        //Remove count chars in string from position index
        public static string string_delete(string str, int index, int count)
        {
            try
            {
                // Removes count chars starting at index: string_delete("abcdef", 1, 2) gives
                // "adef"; a range past the end goes to the handler and returns "".
                return str.Remove(index, count);
            }
            catch (Exception ex)
            {
                exception_handler(ex);

            }
            return "";
        }
        //Return string in reverse
        public static string string_reverse(string str)
        {
            // Prepends each char to the result, so "abc" builds "a", "ba", "cba". Surrogate pairs
            // are reversed char by char, and a null str throws to the caller.
            string rString = "";
            for (int i = 0; i < str.Length; i++)
                rString = str[i] + rString;
            return rString;
        }
        //Return string in inverted case
        public static string string_invert(string str)
        {
            String invString = "";
            for (int i = 0; i < str.Length; i++)
            {
                // Only ASCII letters are flipped, by adding or subtracting 32 between the 'A'..'Z'
                // and 'a'..'z' ranges: "aB1é" becomes "Ab1é".
                if (str[i] >= 'A' && str[i] <= 'Z')
                    invString = invString + (char)(str[i] + 32);
                else if (str[i] >= 'a' && str[i] <= 'z')
                    invString = invString + (char)(str[i] - 32);
                else
                    invString = invString + str[i];                
            }           
            return invString;
        }
        //Return whether a string is a palindrome word
        public static bool string_is_palindrome(string str)
        {
            // Compares the whole string, spaces and punctuation included, ignoring case: "Anna" is
            // true, but "race car" is false because its reverse is "rac ecar".
            return str.ToLower() == string_reverse(str).ToLower();
        }
        #endregion

        #region Array Functions
        /// <summary>
        /// Writes each value in the invariant culture with commas between and none after the last:
        /// {1.5, 2} gives "1.5,2", and an empty array gives "". array_fromCSV reads this form back.
        /// </summary>
        public static string array_toCSV(double[] array)
        {
            string rString = "";
            for (int i = 0; i < array.Length; i++)
                if (i != array.Length - 1)
                    rString += array[i].ToString(CultureInfo.InvariantCulture) + ",";
                else
                    rString += array[i].ToString(CultureInfo.InvariantCulture);

            return rString;
        }
        public static double[] array_fromCSV(string csv)
        {
            // An empty string splits into one element, which gives [0]. Values that do not parse
            // also become 0. Numbers are read in the invariant culture that array_toCSV writes.
            string[] values = csv.Split(',');
            double[] d = new double[values.Length];

            for (int i = 0; i < values.Length; i++)
                double.TryParse(values[i], NumberStyles.Float, CultureInfo.InvariantCulture, out d[i]);

            return d;
        }
        #region Array Appending

        /// <summary>
        /// Returns a new array one longer than List with item in the final slot; List is never
        /// modified, so callers must use the return value, as in list = array_append(list, x).
        /// </summary>
        public static string[] array_append(string[] List, string item)
        {
            try
            {
                int len;

                // A null List is treated as empty, so appending to null gives a one-element array;
                // this lets a caller start from an unassigned variable.
                if (List == null)
                    len = 0;
                else
                    len = List.Length;
                string[] newList = new string[len + 1];
                for (int i = 0; i < len; i++)
                {
                    newList[i] = List[i];
                }
                // The last index is len, the one slot not filled by the copy loop.
                newList[newList.Length - 1] = item;

                return newList;
            }
            catch (Exception ex)
            {
                exception_handler(ex);

            }
            return null;
        }
        public static int[] array_append(int[] List, int item)
        {
            try
            {
                int len;

                if (List == null)
                    len = 0;
                else
                    len = List.Length;
                int[] newList = new int[len + 1];
                for (int i = 0; i < len; i++)
                {
                    newList[i] = List[i];
                }
                newList[newList.Length - 1] = item;

                return newList;
            }
            catch (Exception ex)
            {
                exception_handler(ex);

            }
            return null;
        }
        public static float[] array_append(float[] List, float item)
        {
            try
            {
                int len;

                if (List == null)
                    len = 0;
                else
                    len = List.Length;
                float[] newList = new float[len + 1];
                for (int i = 0; i < len; i++)
                {
                    newList[i] = List[i];
                }
                newList[newList.Length - 1] = item;

                return newList;
            }
            catch (Exception ex)
            {
                exception_handler(ex);

            }
            return null;
        }
        public static double[] array_append(double[] List, double item)
        {
            try
            {
                int len;

                if (List == null)
                    len = 0;
                else
                    len = List.Length;
                double[] newList = new double[len + 1];
                for (int i = 0; i < len; i++)
                {
                    newList[i] = List[i];
                }
                newList[newList.Length - 1] = item;

                return newList;
            }
            catch (Exception ex)
            {
                exception_handler(ex);

            }
            return null;
        }
        /// <summary>
        /// Appends item's values one at a time, each call allocating a fresh array, so the cost
        /// grows with List.Length times item.Length. A null List works, but a null item throws to
        /// the caller because nothing here catches it.
        /// </summary>
        public static double[] array_append(double[] List, double[] item)
        {
            for (int i = 0; i < item.Length; i++)
            {
                List = array_append(List, item[i]);
            }
            return List;
        }
        /// <summary>
        /// Concatenates in one allocation, List's elements first. Unlike the single-item overload,
        /// a null List or item is not treated as empty: it throws inside the try, reaches
        /// exception_handler, and null is returned.
        /// </summary>
        public static string[] array_append(string[] List, string[] item)
        {
            try
            {
                string[] array = new string[List.Length + item.Length];

                for (int i = 0; i < List.Length; i++)
                {
                    array[i] = List[i];
                }

                for (int x = 0; x < item.Length; x++)
                {
                    array[List.Length + x] = item[x];
                }

                return array;

            }
            catch (Exception ex)
            {
                exception_handler(ex);

            }
            return null;
        }
        /// <summary>
        /// The result starts with List's elements, followed by item's elements.
        /// </summary>
        public static int[] array_append(int[] List,int[] item)
        {
            for (int i = 0; i < item.Length; i++)
            {
                List = array_append(List, item[i]);
            }
            return List;
        }

        /// <summary>
        /// Copies only the references to the inner arrays, so the result shares rows with List and
        /// with item; changing a row through one array shows through the other. A null List gives a
        /// one-row array.
        /// </summary>
        public static string[][] array_append(string[][] List, string[] item)
        {
            if (List != null)
            {
                string[][] array = new string[List.Length + 1][];

                for (int i = 0; i < List.Length; i++)
                {
                    array[i] = List[i];
                }

                array[List.Length] = item;

                return array;
            }
            else
            {
                string[][] newarray = new string[1][];
                newarray[0] = item;
                return newarray;
            }
        }
        public static int[][] array_append(int[][] List, int[] item)
        {
            if (List != null)
            {
                int[][] array = new int[List.Length + 1][];

                for (int i = 0; i < List.Length; i++)
                {
                    array[i] = List[i];
                }

                array[List.Length] = item;

                return array;
            }
            else
            {
                int[][] newarray = new int[1][];
                newarray[0] = item;
                return newarray;
            }
        }
        public static double[][] array_append(double[][] List, double[] item)
        {
            if (List != null)
            {
                double[][] array = new double[List.Length + 1][];

                for (int i = 0; i < List.Length; i++)
                {
                    array[i] = List[i];
                }

                array[List.Length] = item;

                return array;
            }
            else
            {
                double[][] newarray = new double[1][];
                newarray[0] = item;
                return newarray;
            }
        }
        #endregion
        #region Array Removing
        /// <summary>
        /// Returns a new array without the element at index, leaving List untouched. An index
        /// outside 0 to Length - 1 leaves no element to skip, so the copy overruns rArray; that
        /// exception, like a null or empty List, goes to exception_handler and null is returned.
        /// </summary>
        public static string[] array_removeAt(string[] List, int index)
        {
            try
            {
                // The result is always one shorter than the input, which is why the index must
                // name an existing element.
                string[] rArray = new string[List.Length - 1];
                int k = 0;
                for (int i = 0; i < List.Length; i++)
                {
                    // k lags behind i after the skipped position, so later elements shift down one
                    // place: removing index 1 from {a, b, c} gives {a, c}.
                    if (i != index)
                    {
                        rArray[k] = List[i];
                        k++;
                    }
                }
                return rArray;
            }
            catch (Exception ex)
            {
                exception_handler(ex);

            }
            return null;
        }
        public static int[] array_removeAt(int[] List, int index)
        {
            try
            {
                int[] rArray = new int[List.Length - 1];
                int k = 0;
                for (int i = 0; i < List.Length; i++)
                {
                    if (i != index)
                    {
                        rArray[k] = List[i];
                        k++;
                    }
                }
                return rArray;
            }
            catch (Exception ex)
            {
                exception_handler(ex);

            }
            return null;
        }
        public static char[] array_removeAt(char[] List, int index)
        {
            try
            {
                char[] rArray = new char[List.Length - 1];
                int k = 0;
                for (int i = 0; i < List.Length; i++)
                {
                    if (i != index)
                    {
                        rArray[k] = List[i];
                        k++;
                    }
                }
                return rArray;
            }
            catch (Exception ex)
            {
                exception_handler(ex);

            }
            return null;
        }
        public static double[] array_removeAt(double[] List, int index)
        {
            try
            {
                double[] rArray = new double[List.Length - 1];
                int k = 0;
                for (int i = 0; i < List.Length; i++)
                {
                    if (i != index)
                    {
                        rArray[k] = List[i];
                        k++;
                    }
                }
                return rArray;
            }
            catch (Exception ex)
            {
                exception_handler(ex);

            }
            return null;
        }

        /// <summary>
        /// Works like the one-dimensional overloads, but with no try: a bad index or a null or
        /// empty list throws to the caller. The rows themselves are shared, not copied.
        /// </summary>
        public static string[][] array_removeAt(string[][] list, int index)
        {            
            var rArray = new string[list.Length - 1][];
            int k = 0;
            for (int i = 0; i < list.Length; i++)
            {
                if (index != i)
                {
                    rArray[k] = list[i];
                    k++;
                }

            }
            return rArray;
        }
        public static int[][] array_removeAt(int[][] list, int index)
        {
            var rArray = new int[list.Length - 1][];
            int k = 0;
            for (int i = 0; i < list.Length; i++)
            {
                if (index != i)
                {
                    rArray[k] = list[i];
                    k++;
                }

            }
            return rArray;
        }
        public static double[][] array_removeAt(double[][] list, int index)
        {
            var rArray = new double[list.Length - 1][];
            int k = 0;
            for (int i = 0; i < list.Length; i++)
            {
                if (index != i)
                {
                    rArray[k] = list[i];
                    k++;
                }

            }
            return rArray;
        }
        #endregion
        #region Array Sorting
        /// <summary>
        /// Array.Sort orders A in place and the same array is returned, so the caller's original
        /// order is lost; assigning the result is optional.
        /// </summary>
        public static int[] array_sort(int[] A)
        {
            Array.Sort(A);
            return A;
        }
        public static double[] array_sort(double[] A)
        {
            Array.Sort(A);
            return A;
        }
        public static string[] array_sort(string[] A)
        {
            Array.Sort(A);
            return A;
        }
        public static char[] array_sort(char[] A)
        {
            Array.Sort(A);
            return A;
        }
        /// <summary>
        /// Bubble sort of the rows by column col, in place, comparing case-insensitively; the same
        /// array is returned. Every row must have an element at col, and arrays of zero or one row
        /// come back unchanged.
        /// </summary>
        public static string[][] array_sort(string[][] A, int col)
        {
            if (A.Length > 1)
            {
                int i, j;
                // Starts one above the length because the loop decrements before each pass, so the
                // first pass sees i = A.Length and compares every adjacent pair.
                i = A.Length + 1;
                bool sorted = false;

                while (sorted == false)
                {
                    i--;
                    j = 0;
                    sorted = true;

                    // Each pass moves the largest remaining row to the end, so the next pass
                    // checks one pair fewer; the loop stops after a pass with no swaps.
                    for (int p = 0; p < i - 1; p++)
                    {
                        // Swapping only when strictly greater keeps rows with equal keys in their
                        // original order. String.Compare with ignoreCase true uses the current
                        // culture, so "apple" and "Apple" count as equal.
                        if (String.Compare(A[j][col], A[j + 1][col], true) > 0)
                        {
                            string[] t = A[j];
                            A[j] = A[j + 1];
                            A[j + 1] = t;

                            sorted = false;
                        }
                        j++;
                    }
                }
            }

            return A;
        }
        public static int[][] array_sort(int[][] A, int col)
        {
            if (A.Length > 1)
            {
                int i, j;
                i = A.Length + 1;
                bool sorted = false;

                while (sorted == false)
                {
                    i--;
                    j = 0;
                    sorted = true;

                    for (int p = 0; p < i - 1; p++)
                    {
                        // Same bubble sort as the string version, with the numeric greater-than
                        // comparison in place of String.Compare.
                        if (A[j][col] > A[j + 1][col])
                        {
                            int[] t = A[j];
                            A[j] = A[j + 1];
                            A[j + 1] = t;

                            sorted = false;
                        }
                        j++;
                    }
                }
            }

            return A;
        }
        public static char[][] array_sort(char[][] A, int col)
        {
            if (A.Length > 1)
            {
                int i, j;
                i = A.Length + 1;
                bool sorted = false;

                while (sorted == false)
                {
                    i--;
                    j = 0;
                    sorted = true;

                    for (int p = 0; p < i - 1; p++)
                    {
                        if (A[j][col] > A[j + 1][col])
                        {
                            char[] t = A[j];
                            A[j] = A[j + 1];
                            A[j + 1] = t;

                            sorted = false;
                        }
                        j++;
                    }
                }
            }

            return A;
        }
        public static double[][] array_sort(double[][] A, int col)
        {
            if (A.Length > 1)
            {
                int i, j;
                i = A.Length + 1;
                bool sorted = false;

                while (sorted == false)
                {
                    i--;
                    j = 0;
                    sorted = true;

                    for (int p = 0; p < i - 1; p++)
                    {
                        if (A[j][col] > A[j + 1][col])
                        {
                            double[] t = A[j];
                            A[j] = A[j + 1];
                            A[j + 1] = t;

                            sorted = false;
                        }
                        j++;
                    }
                }
            }

            return A;
        }
        #endregion
        #region Array Shuffling
        /// <summary>
        /// Shuffles in place and returns the same array: each position i is swapped with position r
        /// taken from ZMath.random(A.Length). The quality of the shuffle depends on that method,
        /// whose code is not here.
        /// </summary>
        public static int[] array_shuffle(int[] A)
        {
            for (int i = 0; i < A.Length; i++)
            {
                // The result is truncated to int and used directly as an index, so it must fall
                // from 0 to A.Length - 1 or the swap throws.
                int r = (int)ZMath.random(A.Length);
                int t = A[r];
                A[r] = A[i];
                A[i] = t;
            }
            return A;
        }
        public static char[] array_shuffle(char[] A)
        {
            for (int i = 0; i < A.Length; i++)
            {
                int r = (int)ZMath.random(A.Length);
                char t = A[r];
                A[r] = A[i];
                A[i] = t;
            }
            return A;
        }
        public static string[] array_shuffle(string[] A)
        {
            for (int i = 0; i < A.Length; i++)
            {
                int r = (int)ZMath.random(A.Length);
                string t = A[r];
                A[r] = A[i];
                A[i] = t;
            }
            return A;
        }
        public static double[] array_shuffle(double[] A)
        {
            for (int i = 0; i < A.Length; i++)
            {
                int r = (int)ZMath.random(A.Length);
                double t = A[r];
                A[r] = A[i];
                A[i] = t;
            }
            return A;
        }
        #endregion
        #region Array Search
        //Binary Search Algorithm using Sorted Lists for Quick Search
        public static int array_search(int[] A, int keyword)
        {
            // array_sort sorts the caller's array in place, so after this call the caller's A is
            // reordered and the returned index refers to the sorted order, not to the original
            // positions. A null A throws to the caller.
            A = array_sort(A);

            int first = 0, last = A.Length - 1;
            bool found = false, finished = false;

            while (!found && !finished)
            {
                // The loop exits only through the returns: a match returns its index, and first
                // passing last means the key is absent.
                if (first > last)
                    return -1;

                // Example: A = {1, 3, 5, 7} and keyword 5. First 0, last 3, middle 1 holds 3, so
                // first becomes 2; then middle (3 + 2) / 2 = 2 holds 5 and 2 is returned. An empty
                // array starts with last = -1 and returns -1 at once.
                int middle = (last + first) / 2;

                if (keyword == A[middle])
                    return middle;
                else
                {
                    if (keyword > A[middle])
                        first = middle + 1;
                    else
                        last = middle - 1;
                }
            }

            return -1;
        }
        //Binary Search Algorithm using Sorted Lists for Quick Search
        public static int array_search(double[] A, double keyword)
        {
            // Unlike the int and char versions, null and empty arrays return -1 before sorting.
            // Matching uses exact double equality, so a value like 0.1 + 0.2 will not find 0.3.
            if ((A != null) && (A.Length != 0))
            {
                A = array_sort(A);

                int first = 0, last = A.Length - 1;
                bool found = false, finished = false;

                while (!found && !finished)
                {
                    if (first > last)
                        return -1;

                    int middle = (last + first) / 2;

                    if (keyword == A[middle])
                        return middle;
                    else
                    {
                        if (keyword > A[middle])
                            first = middle + 1;
                        else
                            last = middle - 1;
                    }
                }
            }

            return -1;
        }
        //Linear search for the first matching item
        public static int array_search(string[] A, string keyword)
        {
            // Linear scan without sorting, so the caller's order is preserved and the first
            // match's original index comes back. The == operator compares strings ordinally and
            // case-sensitively.
            if ((A != null) && (A.Length != 0))
            {
                for (int i = 0; i < A.Length; i++)
                    if (A[i] == keyword)
                        return i;
            }

            return -1;
        }
        //Binary Search Algorithm using Sorted Lists for Quick Search
        public static int array_search(char[] A, char keyword)
        {
            // Same in-place sort and binary search as the int version, including throwing on a
            // null array.
            A = array_sort(A);

            int first = 0, last = A.Length - 1;
            bool found = false, finished = false;

            while (!found && !finished)
            {
                if (first > last)
                    return -1;

                int middle = (last + first) / 2;

                if (keyword == A[middle])
                    return middle;
                else
                {
                    if (keyword > A[middle])
                        first = middle + 1;
                    else
                        last = middle - 1;
                }
            }

            return -1;
        }
        /// <summary>
        /// Keeps elements containing filter, in their original order. Contains is ordinal and
        /// case-sensitive, and every element must be non-null. Each match reallocates through
        /// array_append.
        /// </summary>
        public static string[] array_filter(string[] A, string filter)
        {
            string[] filtered = new string[0];
            for (int i = 0; i < A.Length; i++)
            {
                if (A[i].Contains(filter))
                {
                    filtered = array_append(filtered, A[i]);
                }
            }
            return filtered;
        }
        public static string[] array_filter(string[] A, string filter, bool IgnoreCase)
        {
            string[] filtered = new string[0];
            for (int i = 0; i < A.Length; i++)
            {
                if (IgnoreCase == true)
                {
                    // Both sides are lowered with the current culture before the ordinal Contains,
                    // so "Report" matches the filter "REP".
                    if (A[i].ToLower().Contains(filter.ToLower()))
                    {
                        filtered = array_append(filtered, A[i]);
                    }
                }
                else
                {
                    if (A[i].Contains(filter))
                    {
                        filtered = array_append(filtered, A[i]);
                    }
                }
            }
            return filtered;
        }
        /// <summary>
        /// Tests only the element at index Column of each row; every row must have that column.
        /// Matching rows are shared with A, not copied.
        /// </summary>
        public static string[][] array_filter(string[][] A, string filter, int Column)
        {
            string[][] filtered = new string[0][];
            for (int i = 0; i < A.Length; i++)
            {
                if (A[i][Column].Contains(filter))
                {
                    filtered = array_append(filtered, A[i]);
                }
            }
            return filtered;
        }
        public static string[][] array_filter(string[][] A, string filter, int Column, bool IgnoreCase)
        {
            string[][] filtered = new string[0][];
            for (int i = 0; i < A.Length; i++)
            {
                if (IgnoreCase == true)
                {
                    if (A[i][Column].ToLower().Contains(filter.ToLower()))
                    {
                        filtered = array_append(filtered, A[i]);
                    }
                }
                else
                {
                    if (A[i][Column].Contains(filter))
                    {
                        filtered = array_append(filtered, A[i]);
                    }
                }
            }
            return filtered;
        }
        /// <summary>
        /// Keeps the first occurrence of each string in A's order, because the string overload of
        /// array_search scans linearly without sorting.
        /// </summary>
        public static string[] array_unique(string[] A)
        {
            string[] unique = new string[0];
            for (int i = 0; i < A.Length; i++)
            {
                if (array_search(unique, A[i]) == -1)
                {
                    unique = array_append(unique, A[i]);
                }
            }
            return unique;
        }
        /// <summary>
        /// The int overload of array_search sorts unique in place before each lookup, so the
        /// result's order comes from those sorts rather than from A's order of first appearance.
        /// </summary>
        public static int[] array_unique(int[] A)
        {
            int[] unique = new int[0];
            for (int i = 0; i < A.Length; i++)
            {
                if (array_search(unique, A[i]) == -1)
                {
                    unique = array_append(unique, A[i]);
                }
            }
            return unique;
        }
        public static double[] array_unique(double[] A)
        {
            double[] unique = new double[0];
            for (int i = 0; i < A.Length; i++)
            {
                if (array_search(unique, A[i]) == -1)
                {
                    unique = array_append(unique, A[i]);
                }
            }
            return unique;
        }
        #endregion
        #endregion

        #region Graphics Functions

        //Converts RGB colours to Color Class
        public static Color make_colour_rgb(int r, int g, int b)
        {
            // Each component must be from 0 to 255, otherwise Color.FromArgb throws
            // ArgumentException; alpha is set to 255, fully opaque.
            return Color.FromArgb(r, g, b);
        }

        public static Pen draw_create_pen(Color colour, float width)
        {
            return new Pen(colour, width);
        }
        public static Pen draw_create_pen(Color colour, float width, DashStyle dashStyle, DashCap dashCap)
        {
            // DashCap shapes the ends of each dash; it has visible effect only with a non-solid
            // DashStyle.
            Pen myPen = new Pen(colour, width);
            myPen.DashCap = dashCap;
            myPen.DashStyle = dashStyle;
            return myPen;
        }
        /// <summary>
        /// Leaves format null, so the drawing methods use the DrawString overload without a
        /// StringFormat, and rotate stays 0.
        /// </summary>
        public static ZFont draw_create_font(string name, float size, FontStyle style, Color colour)
        {
            ZFont myFont = new ZFont();

            myFont.font = new Font(name, size, style);
            myFont.brushColour = colour;

            return myFont;
        }
        public static ZFont draw_create_font(string name, float size, FontStyle style, Color colour, StringAlignment halign, StringAlignment valign)
        {
            ZFont myFont = new ZFont();

            myFont.font = new Font(name, size, style);
            myFont.brushColour = colour;

            // A new StringFormat is built here rather than with setAlignment, but the result is
            // the same alignment pair on the returned copy.
            StringFormat format = new StringFormat();

            format.Alignment = halign;
            format.LineAlignment = valign;

            myFont.format = format;          

            return myFont;
        }
        public static ZFont draw_create_font(string name, float size, FontStyle style, Color colour, StringAlignment halign, StringAlignment valign, float rotate)
        {
            ZFont myFont = new ZFont();

            myFont.font = new Font(name, size, style);
            myFont.brushColour = colour;
            // rotate is stored for draw_text, which applies it through RotateTransform whenever it
            // is non-zero.
            myFont.rotate = rotate;

            StringFormat format = new StringFormat();

            format.Alignment = halign;
            format.LineAlignment = valign;

            // At exactly 90 the text is laid out vertically as well as rotated by draw_text, so
            // both effects apply together; other angles get rotation only.
            if (myFont.rotate == 90)
                format.FormatFlags = StringFormatFlags.DirectionVertical;

            myFont.format = format;

            return myFont;
        }
        public static Graphics draw_init(PictureBox p)
        {
            // CreateGraphics draws straight onto the control's current surface; what it draws is
            // not kept by the PictureBox and disappears when the control repaints. The caller owns
            // the returned Graphics and should dispose it.
            return p.CreateGraphics();
        }
        public static void draw_text(Graphics g, ZFont font, string str, float x, float y)
        {
            // RotateTransform adds to g's current transform, so the state saved here is restored
            // after drawing and later drawing on the same g is not rotated.
            GraphicsState state = g.Save();
            // The rotation turns the whole coordinate system around the origin, so x and y are
            // interpreted in rotated space, not as the text's position on screen.
            if(font.rotate != 0)
                g.RotateTransform(font.rotate);
                              
            // Chooses the StringFormat overload only when the font has one, as pr_print_text does.
            if(font.format != null)
                g.DrawString(str, font.font, new SolidBrush(font.brushColour), x, y, font.format);
            else
                g.DrawString(str, font.font, new SolidBrush(font.brushColour), x, y);                 
            g.Restore(state);
        }
        public static void draw_line(Graphics g, Pen p, float x1, float y1, float x2, float y2)
        {
            g.DrawLine(p, x1, y1, x2, y2);
        }
        public static void draw_rectangle(Graphics g, Pen p, float x, float y, float w, float h)
        {
            g.DrawRectangle(p, x, y, w, h);
        }
        public static void draw_rectangle_fill(Graphics g, Pen p, float x, float y, float w, float h)
        {
            // Fills with the pen's Brush; pen width and dash style play no part.
            g.FillRectangle(p.Brush, x, y, w, h);
        }
        public static void draw_ellipse(Graphics g, Pen p, float x, float y, float w, float h)
        {
            g.DrawEllipse(p, x, y, w, h);
        }
        public static void draw_ellipse_fill(Graphics g, Pen p, float x, float y, float w, float h)
        {
            g.FillEllipse(p.Brush, x, y, w, h);
        }
        public static void draw_circle(Graphics g, Pen p, float x, float y, float r)
        {
            // (x, y) is the centre: x = 100, y = 60 and r = 25 give the bounding box from (75, 35)
            // with width and height 50.
            g.DrawEllipse(p, x - r, y - r, r + r, r + r);
        }
        public static void draw_circle_fill(Graphics g, Pen p, float x, float y, float r)
        {
            g.FillEllipse(p.Brush, x - r, y - r, r + r, r + r);
        }
        public static void draw_image(Graphics g, string filename, float x, float y)
        {
            // The file is opened, drawn at its pixel size and disposed on every call, so the file
            // is not held open between draws.
            using (Image image = Image.FromFile(filename))
                g.DrawImage(image, x, y, image.Width, image.Height);
        }
        public static void draw_image_scale(Graphics g, string filename, float x, float y, float factor)
        {
            // factor scales both sides: a 120 by 80 image with factor 1.5 is drawn 180 by 120.
            using (Image image = Image.FromFile(filename))
                g.DrawImage(image, x, y, image.Width * factor, image.Height * factor);
        }
        #endregion

        #region Image Processing

        /// <summary>
        /// Averages the three channels for each pixel. Like every filter below it works on a copy,
        /// so the input image is not changed, and it returns a new image decoded from a JPEG
        /// re-encoding, which drops alpha and adds compression artefacts.
        /// </summary>
        public static Image Image_GrayScale_Mean(Image image)
        {
            // The stream is not disposed because an Image created by Image.FromStream needs its
            // stream to stay open for as long as the image is used.
            Stream output = new MemoryStream();

            // new Bitmap(image) copies the pixels into a 32-bit bitmap that GetPixel and SetPixel
            // can use, whatever the source format.
            using (Bitmap b = new Bitmap(image))
            {
                // GetPixel and SetPixel go through GDI+ for each pixel, so this takes time
                // proportional to width times height with a high cost per pixel.
                for (int y = 0; y < b.Height; y++)
                    for (int x = 0; x < b.Width; x++)
                    {
                        Color c = b.GetPixel(x, y);
                        // Integer division truncates: (100, 200, 50) sums to 350, and 350 / 3
                        // gives 116.
                        int avg = (c.R + c.G + c.B) / 3;

                        b.SetPixel(x, y, Color.FromArgb(avg, avg, avg));
                    }
                // Saving as JPEG is what turns the edited bitmap into the returned image's data;
                // the using block disposes the bitmap afterwards.
                b.Save(output, System.Drawing.Imaging.ImageFormat.Jpeg);
            }

            // Rewound so that Image.FromStream reads from the start of the JPEG data just written.
            output.Position = 0;
            return Image.FromStream(output);
        }
        public static Image Image_GrayScale_Red(Image image)
        {
            Stream output = new MemoryStream();

            using (Bitmap b = new Bitmap(image))
            {
                for (int y = 0; y < b.Height; y++)
                    for (int x = 0; x < b.Width; x++)
                    {
                        Color c = b.GetPixel(x, y);

                        // Copies the red channel into all three, so a pure green or blue pixel
                        // becomes black.
                        b.SetPixel(x, y, Color.FromArgb(c.R, c.R, c.R));
                    }
                b.Save(output, System.Drawing.Imaging.ImageFormat.Jpeg);
            }

            output.Position = 0;
            return Image.FromStream(output);
        }
        public static Image Image_GrayScale_Green(Image image)
        {
            Stream output = new MemoryStream();

            using (Bitmap b = new Bitmap(image))
            {
                for (int y = 0; y < b.Height; y++)
                    for (int x = 0; x < b.Width; x++)
                    {
                        Color c = b.GetPixel(x, y);

                        b.SetPixel(x, y, Color.FromArgb(c.G, c.G, c.G));
                    }
                b.Save(output, System.Drawing.Imaging.ImageFormat.Jpeg);
            }

            output.Position = 0;
            return Image.FromStream(output);
        }
        public static Image Image_GrayScale_Blue(Image image)
        {
            Stream output = new MemoryStream();

            using (Bitmap b = new Bitmap(image))
            {
                for (int y = 0; y < b.Height; y++)
                    for (int x = 0; x < b.Width; x++)
                    {
                        Color c = b.GetPixel(x, y);

                        b.SetPixel(x, y, Color.FromArgb(c.B, c.B, c.B));
                    }
                b.Save(output, System.Drawing.Imaging.ImageFormat.Jpeg);
            }

            output.Position = 0;
            return Image.FromStream(output);
        }
        public static Image Image_GrayScale_Formula(Image image)
        {
            Stream output = new MemoryStream();

            using (Bitmap b = new Bitmap(image))
            {
                for (int y = 0; y < b.Height; y++)
                    for (int x = 0; x < b.Width; x++)
                    {
                        Color c = b.GetPixel(x, y);
                        // Weights the channels by perceived brightness; they sum to 1.0, so the
                        // result stays within 0 to 255. (100, 200, 50) gives 30 + 118 + 5.5 =
                        // 153.5, truncated to 153.
                        int avg = (int)(0.30 * c.R + 0.59 * c.G + 0.11 * c.B);

                        b.SetPixel(x, y, Color.FromArgb(avg, avg, avg));
                    }
                b.Save(output, System.Drawing.Imaging.ImageFormat.Jpeg);
            }

            output.Position = 0;
            return Image.FromStream(output);
        }
        public static Image Image_BlackAndWhite(Image image)
        {
            Stream output = new MemoryStream();

            using (Bitmap b = new Bitmap(image))
            {
                for (int y = 0; y < b.Height; y++)
                    for (int x = 0; x < b.Width; x++)
                    {
                        Color c = b.GetPixel(x, y);
                        int avg = (c.R + c.G + c.B) / 3;

                        // A mean of 127 or less becomes black and 128 or more becomes white; the
                        // JPEG save afterwards can add grey fringes at edges.
                        if (avg < 128)
                            b.SetPixel(x, y, Color.FromArgb(0, 0, 0));
                        else
                            b.SetPixel(x, y, Color.FromArgb(255, 255, 255));
                    }
                b.Save(output, System.Drawing.Imaging.ImageFormat.Jpeg);
            }

            output.Position = 0;
            return Image.FromStream(output);
        }
        public static Image Image_4Bit(Image image)
        {
            Stream output = new MemoryStream();

            using (Bitmap b = new Bitmap(image))
            {
                for (int y = 0; y < b.Height; y++)
                    for (int x = 0; x < b.Width; x++)
                    {
                        Color c = b.GetPixel(x, y);

                        int r, g, bl;

                        // Each channel is thresholded separately, and only values above 128 become
                        // 255, so 128 itself maps to 0. The result uses at most eight colours
                        // before JPEG encoding.
                        if (c.R > 128) r = 255; else r = 0;
                        if (c.G > 128) g = 255; else g = 0;
                        if (c.B > 128) bl = 255; else bl = 0;

                        b.SetPixel(x, y, Color.FromArgb(r, g, bl));
                    }
                b.Save(output, System.Drawing.Imaging.ImageFormat.Jpeg);
            }

            output.Position = 0;
            return Image.FromStream(output);
        }
        public static Image Image_LowerBitrate(Image image, double factor)
        {
            Stream output = new MemoryStream();

            using (Bitmap b = new Bitmap(image))
            {
                for (int y = 0; y < b.Height; y++)
                    for (int x = 0; x < b.Width; x++)
                    {

                        Color c = b.GetPixel(x, y);

                        int r, g, bl;

                        // Rounds each channel down to a multiple of factor: with factor 32, a red
                        // of 200 gives 200 / 32 = 6.25, truncated to 6, times 32 = 192. The
                        // division uses factor while the multiplication uses (int)factor, so a
                        // non-integer factor steps by its truncated value.
                        r = (int)(c.R / factor) * (int)factor;
                        g = (int)(c.G / factor) * (int)factor;
                        bl = (int)(c.B / factor) * (int)factor;


                        b.SetPixel(x, y, Color.FromArgb(r, g, bl));
                    }
                b.Save(output, System.Drawing.Imaging.ImageFormat.Jpeg);
            }

            output.Position = 0;
            return Image.FromStream(output);
        }
        public static Image Image_Invert(Image image)
        {
            Stream output = new MemoryStream();

            using (Bitmap b = new Bitmap(image))
            {
                for (int y = 0; y < b.Height; y++)
                    for (int x = 0; x < b.Width; x++)
                    {
                        Color c = b.GetPixel(x, y);

                        // Each channel becomes 255 minus itself, so (10, 200, 255) becomes (245,
                        // 55, 0); alpha is not kept.
                        b.SetPixel(x, y, Color.FromArgb(255 - c.R, 255 - c.G, 255 - c.B));
                    }
                b.Save(output, System.Drawing.Imaging.ImageFormat.Jpeg);
            }

            output.Position = 0;
            return Image.FromStream(output);
        }
        public static Image Image_Subtract(Image image1, Image image2)
        {
            // The three using statements share the if below as their body, so all three bitmaps
            // are disposed on either path. result starts as a copy of image1 and every pixel is
            // then overwritten.
            using (Bitmap b1 = new Bitmap(image1))
            using (Bitmap b2 = new Bitmap(image2))
            using (Bitmap result = new Bitmap(image1))

            if (b1.Width == b2.Width && b1.Height == b2.Height)
            {
                // Left open for the same reason as in the filters above: the returned image reads
                // from it.
                Stream output = new MemoryStream();

                for (int y = 0; y < b1.Height; y++)
                    for (int x = 0; x < b1.Width; x++)
                    {
                        Color c1 = b1.GetPixel(x, y);
                        Color c2 = b2.GetPixel(x, y);

                        // Per-channel absolute difference, so the order of the images does not
                        // matter: (200, 50, 10) against (150, 80, 10) gives (50, 30, 0). Identical
                        // images give black.
                        result.SetPixel(x, y, Color.FromArgb(Math.Abs(c1.R - c2.R), Math.Abs(c1.G - c2.G), Math.Abs(c1.B - c2.B)));
                    }

                result.Save(output, System.Drawing.Imaging.ImageFormat.Jpeg);

                output.Position = 0;
                return Image.FromStream(output);
            }
            else
                return null;
        }
        #endregion

        #region Multimedia Functions
        /// <summary>
        /// Shows the form modally, so the calling code waits until the user closes it.
        /// </summary>
        public static void show_about()
        {
            AboutBoxForm about = new AboutBoxForm();
            about.ShowDialog();
        }

        public static string get_string(string str, string caption, string defaultValue)
        {

            // Delegates to GetDialogTextBox.Show with character hiding turned off; the two
            // get_string overloads differ only in that flag.
            return GetDialogTextBox.Show(str, caption, false, defaultValue);
        }
        public static string get_string(string str, string caption, bool hideChar, string defaultValue)
        {

            return GetDialogTextBox.Show(str, caption, hideChar, defaultValue);
        }
        public static int get_integer(string str, string caption, int defaultValue)
        {
            // Passes the prompt, caption and default straight to GetDialogTextBox.ShowInt; what
            // that returns on cancel or bad input is decided there.
            return GetDialogTextBox.ShowInt(str, caption, defaultValue);
        }
        public static decimal get_decimal(string str, string caption, decimal defaultValue)
        {
            return GetDialogTextBox.ShowDecimal(str, caption, defaultValue);
        }

        public static void show_message(string str, string caption)
        {
            // MessageBox.Show blocks until the user dismisses the box; the int and double
            // overloads below format numbers with the current culture.
            MessageBox.Show(str, caption);
        }
        public static void show_message(string str)
        {
            MessageBox.Show(str);
        }
        public static void show_message(int str)
        {
            MessageBox.Show(str.ToString());
        }
        public static void show_message(double str)
        {
            MessageBox.Show(str.ToString());
        }
        public static void show_information(string str, string caption)
        {
            MessageBox.Show(str, caption,
                                    MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        public static void show_warning(string str)
        {
            MessageBox.Show(str, "Warning",
                                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
        public static void show_error(string str)
        {
            MessageBox.Show(str, "Error",
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        public static bool show_question(string str, string caption)
        {
            // True only for the Yes button; No and closing the box both give false.
            return MessageBox.Show(str, caption,
                                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
        }
        /// <summary>
        /// Returns -1 without opening a dialog when there is nothing to choose, after telling the
        /// user with a warning box.
        /// </summary>
        public static int get_list_index(string[] list, string caption)
        {
            try
            {
                // A null list and an empty list are handled alike, so callers can pass an
                // unassigned array.
                if (list == null)
                {
                    BasicFunctions.show_warning("There are no items to choose from.");
                    return -1;
                }
                if (list.Length < 1)
                {
                    BasicFunctions.show_warning("There are no items to choose from.");
                    return -1;
                }
                // The false argument is the showFilter flag that the three-argument overload lets
                // the caller set.
                return GetDialogListBox.ShowIndex(list, caption, false);
            }
            catch (Exception ex)
            {
                exception_handler(ex);
                return -1;
            }
        }
        /// <summary>
        /// Mirrors get_list_index but returns the chosen text, with "" in place of -1 for the
        /// empty-list and error cases.
        /// </summary>
        public static string get_list_item(string[] list, string caption)
        {
            try
            {
                if (list == null)
                {
                    BasicFunctions.show_warning("There are no items to choose from.");
                    return "";
                }
                if (list.Length < 1)
                {
                    BasicFunctions.show_warning("There are no items to choose from.");
                    return "";
                }
                return GetDialogListBox.Show(list, caption, false);
            }
            catch (Exception ex)
            {
                exception_handler(ex);
                return "";
            }
        }
        public static int get_list_index(string[] list, string caption, bool showFilter)
        {
            try
            {
                if (list == null)
                {
                    BasicFunctions.show_warning("There are no items to choose from.");
                    return -1;
                }
                if (list.Length < 1)
                {
                    BasicFunctions.show_warning("There are no items to choose from.");
                    return -1;
                }
                return GetDialogListBox.ShowIndex(list, caption, showFilter);
            }
            catch (Exception ex)
            {
                exception_handler(ex);
                return -1;
            }
        }
        public static string get_list_item(string[] list, string caption, bool showFilter)
        {
            try
            {
                if (list == null)
                {
                    BasicFunctions.show_warning("There are no items to choose from.");
                    return "";
                }
                if (list.Length < 1)
                {
                    BasicFunctions.show_warning("There are no items to choose from.");
                    return "";
                }
                return GetDialogListBox.Show(list, caption, showFilter);
            }
            catch (Exception ex)
            {
                exception_handler(ex);
                return "";
            }
        }
        /// <summary>
        /// Shows a combo-box choice through GetDialogComboBox.ShowIndex after the same empty-list
        /// check and warning as the list dialogs.
        /// </summary>
        public static int get_option_index(string str, string caption, string[] list)
        {
            try
            {
                if (list == null)
                {
                    BasicFunctions.show_warning("There are no items to choose from.");
                    return -1;
                }
                if (list.Length < 1)
                {
                    BasicFunctions.show_warning("There are no items to choose from.");
                    return -1;
                }
                return GetDialogComboBox.ShowIndex(str, caption, list);
            }
            catch (Exception ex)
            {
                exception_handler(ex);
                return -1;
            }
        }
        public static string get_option_item(string str, string caption, string[] list)
        {
            try
            {
                if (list == null)
                {
                    BasicFunctions.show_warning("There are no items to choose from.");
                    return "";
                }
                if (list.Length < 1)
                {
                    BasicFunctions.show_warning("There are no items to choose from.");
                    return "";
                }
                return GetDialogComboBox.Show(str, caption, list);
            }
            catch (Exception ex)
            {
                exception_handler(ex);
                return "";
            }
        }
        /// <summary>
        /// Opens a folder picker starting at dir and returns SelectedPath whichever button closes
        /// it, so after Cancel the result is the dir passed in.
        /// </summary>
        public static string get_directory(string description, string dir)
        {
            try
            {
                FolderBrowserDialog folderDialog = new FolderBrowserDialog
                {
                    Description = description,
                    SelectedPath = dir
                };
                // The DialogResult is discarded here, which is why a cancel cannot be told apart
                // from choosing the starting folder.
                folderDialog.ShowDialog();
                return folderDialog.SelectedPath;
            }
            catch
            {
                return "";
            }

        }
        /// <summary>
        /// The dialog result is ignored, so Cancel returns the dialog's colour as it was, which is
        /// black for a new ColorDialog.
        /// </summary>
        public static Color get_colour_dialogue()
        {
            ColorDialog cDialog = new ColorDialog();
            cDialog.ShowDialog();
            return cDialog.Color;
        }
        /// <summary>
        /// On Cancel the dialog's Color still holds defaultColour, so that is what comes back.
        /// </summary>
        public static Color get_colour_dialogue(Color defaultColour)
        {
            ColorDialog cDialog = new ColorDialog { Color = defaultColour };
            cDialog.ShowDialog();
            return cDialog.Color;
        }
        public static Color get_colour_dialogue(Color defaultColour, bool anyColour, bool allowFullOpen)
        {
            ColorDialog cDialog = new ColorDialog { Color = defaultColour, AnyColor = anyColour, AllowFullOpen = allowFullOpen };
            cDialog.ShowDialog();
            return cDialog.Color;
        }
        public static Font get_font_dialogue()
        {
            FontDialog fDialog = new FontDialog();
            fDialog.ShowDialog();
            // On Cancel this returns the dialog's current Font, which is its default font or
            // defaultFont in the overload below.
            return fDialog.Font;
        }
        public static Font get_font_dialogue(Font defaultFont)
        {
            FontDialog fDialog = new FontDialog { Font = defaultFont };
            fDialog.ShowDialog();
            return fDialog.Font;
        }
        /// <summary>
        /// mask uses the filter syntax of the file dialogs, such as "Text files|*.txt|All
        /// files|*.*". Cancelling leaves FileName empty, so "" means no file was chosen.
        /// </summary>
        public static string get_save_filename(string dir, string mask)
        {
            try
            {
                SaveFileDialog save = new SaveFileDialog { Filter = mask, InitialDirectory = dir };
                save.ShowDialog();
                if (save.FileName == "")
                    return "";
                return save.FileName;
            }
            catch (Exception ex)
            {
                exception_handler(ex);
                return "";
            }
        }
        public static string get_open_filename(string dir, string mask)
        {
            try
            {
                OpenFileDialog open = new OpenFileDialog { InitialDirectory = dir, Filter = mask };
                open.ShowDialog();
                if (open.FileName == "")
                    return "";
                return open.FileName;
            }
            catch (Exception ex)
            {
                exception_handler(ex);
                return "";
            }
        }
        #endregion

        #region File Functions
        /// <summary>
        /// new StreamWriter(path) creates the file or truncates an existing one and writes UTF-8.
        /// The caller owns the writer and must close it with file_text_close, or buffered text may
        /// never reach the disk.
        /// </summary>
        public static StreamWriter file_text_open_write(string fname)
        {
            try
            {
                return new StreamWriter(fname);
            }
            catch (Exception ex)
            {
                exception_handler(ex);
                return null;
            }
        }
        public static StreamWriter file_text_open_append(string fname)
        {
            try
            {
                // Creates the file if it is missing and positions writes at its end.
                return File.AppendText(fname);
            }
            catch (Exception ex)
            {
                exception_handler(ex);
                return null;
            }
        }
        public static StreamReader file_text_open_read(string fname)
        {
            try
            {
                // A missing file returns null with no message box, while a file that exists but
                // cannot be opened goes through exception_handler and also returns null; callers
                // must test for null.
                if (file_exists(fname))
                {
                    return new StreamReader(fname);
                }
                return null;
            }
            catch (Exception ex)
            {
                exception_handler(ex);
                return null;
            }
        }
        public static void file_text_write(StreamWriter fileID, string str)
        {
            try
            {
                // A null fileID, for example from a failed open, throws inside the try and is
                // reported by exception_handler rather than to the caller.
                fileID.Write(str);
            }
            catch (Exception ex)
            {
                exception_handler(ex);
            }
        }
        public static void file_text_write(StreamWriter fileID, int str)
        {
            try
            {
                fileID.Write(str);
            }
            catch (Exception ex)
            {
                exception_handler(ex);
            }
        }
        public static void file_text_writeln(StreamWriter fileID)
        {
            try
            {
                fileID.WriteLine();
            }
            catch (Exception ex)
            {
                exception_handler(ex);
            }
        }
        public static void file_text_writeln(StreamWriter fileID, string str)
        {
            try
            {
                fileID.WriteLine(str);
            }
            catch (Exception ex)
            {
                exception_handler(ex);
            }
        }
        public static void file_text_writeln(StreamWriter fileID, int str)
        {
            try
            {
                fileID.WriteLine(str);
            }
            catch (Exception ex)
            {
                exception_handler(ex);
            }
        }
        public static void file_text_writeln(StreamWriter fileID, float str)
        {
            try
            {
                fileID.WriteLine(str);
            }
            catch (Exception ex)
            {
                exception_handler(ex);
            }
        }
        public static void file_text_writeln(StreamWriter fileID, bool str)
        {
            try
            {
                fileID.WriteLine(str);
            }
            catch (Exception ex)
            {
                exception_handler(ex);
            }
        }
        public static string file_text_read(StreamReader fileID)
        {
            try
            {
                // Read returns an int that would be -1 at the end; the EndOfStream test avoids
                // casting that to a char. One UTF-16 char comes back as a one-character string.
                if (!fileID.EndOfStream)
                    return ((char)(fileID.Read())).ToString();
                return "";
            }
            catch (Exception ex)
            {
                exception_handler(ex);
            }
            return "";
        }
        public static string file_text_readln(StreamReader fileID)
        {
            try
            {
                // Both the end of the file and a blank line give "", so use file_text_eof to tell
                // them apart.
                if (!fileID.EndOfStream)
                    return fileID.ReadLine();
                return "";
            }
            catch (Exception ex)
            {
                exception_handler(ex);
            }
            return "";
        }
        public static void file_text_close(StreamWriter fileID)
        {
            try
            {
                fileID.Close();
            }
            catch (Exception ex)
            {
                exception_handler(ex);
            }
        }
        public static void file_text_close(StreamReader fileID)
        {
            try
            {
                fileID.Close();
            }
            catch (Exception ex)
            {
                exception_handler(ex);
            }
        }
        public static bool file_text_eof(StreamReader fileID)
        {
            try
            {
                // Errors, such as a null or closed reader, report true, so a loop driven by this
                // method ends instead of spinning.
                return fileID.EndOfStream;
            }
            catch (Exception ex)
            {
                exception_handler(ex);
            }
            return true;
        }
        public static int file_text_lines(string fname)
        {
            try
            {
                // Reads the whole file into memory just to count lines; a missing file goes to the
                // handler and gives 0.
                return File.ReadAllLines(fname).Length;
            }
            catch (Exception ex)
            {
                exception_handler(ex);
            }
            return 0;
        }

        public static BinaryWriter file_bin_open_write(string fname)
        {
            try
            {
                // FileMode.Open requires an existing file and starts at byte 0 without truncating,
                // so new bytes overwrite the old ones and any longer tail stays in the file.
                return new BinaryWriter(File.Open(fname, FileMode.Open));
            }
            catch (Exception ex)
            {
                exception_handler(ex);
                return null;
            }
        }
        public static BinaryWriter file_bin_open_append(string fname)
        {
            try
            {
                // FileMode.Append creates the file if missing and only allows writing at the end;
                // seeking back before the original end throws.
                return new BinaryWriter(File.Open(fname, FileMode.Append));
            }
            catch (Exception ex)
            {
                exception_handler(ex);
                return null;
            }
        }        
        public static BinaryReader file_bin_open_read(string fname)
        {
            try
            {
                if (file_exists(fname))
                {
                    // Like the text reader, this returns null silently for a missing file; the
                    // caller closes the reader with file_bin_close.
                    return new BinaryReader(File.Open(fname, FileMode.Open));
                }
                return null;
            }
            catch (Exception ex)
            {
                exception_handler(ex);
                return null;
            }
        }
        public static void file_bin_close(BinaryWriter fileID)
        {
            try
            {
                fileID.Close();
            }
            catch (Exception ex)
            {
                exception_handler(ex);
            }
        }
        public static void file_bin_close(BinaryReader fileID)
        {
            try
            {
                fileID.Close();
            }
            catch (Exception ex)
            {
                exception_handler(ex);
            }
        }
        public static long file_bin_size(string fname)
        {
            try
            {
                // Returns the size in bytes; a missing file throws FileNotFoundException, which
                // the handler reports before 0 is returned.
                return new FileInfo(fname).Length;
            }
            catch (Exception ex)
            {
                exception_handler(ex);
                return 0;
            }
        }
        public static long file_bin_position(BinaryWriter fileID)
        {
            return fileID.BaseStream.Position;
        }
        public static long file_bin_position(BinaryReader fileID)
        {
            return fileID.BaseStream.Position;
        }
        public static void file_bin_seek(BinaryWriter fileID, int pos)
        {
            // pos is relative to the current position, not to the start: -4 steps back four bytes.
            // BinaryWriter.Seek flushes the writer before moving.
            fileID.Seek(pos, SeekOrigin.Current);
        }
        public static void file_bin_seek(BinaryReader fileID, int pos)
        {
            // Also relative to the current position, applied to the underlying stream.
            fileID.BaseStream.Seek(pos, SeekOrigin.Current);
        }
        public static void file_bin_write_byte(BinaryWriter fileID, byte b)
        {
            fileID.Write(b);
        }
        public static Byte file_bin_read_byte(BinaryReader fileID)
        {
            // Reading past the end throws EndOfStreamException to the caller; check
            // file_bin_position against file_bin_size first.
            return fileID.ReadByte();
        }

        public static void file_copy(string Src, string Dst)
        {
            // Throws if Dst already exists, since this File.Copy overload does not overwrite; none
            // of these file helpers catch exceptions.
            File.Copy(Src, Dst);
        }
        public static void file_move(string Src, string Dst)
        {
            File.Move(Src, Dst);
        }
        public static void file_delete(string fname)
        {
            File.Delete(fname);
        }
        public static bool file_exists(string fname)
        {
            return File.Exists(fname);
        }
        public static void file_rename(string Src, string Dst)
        {
            // Same call as file_move; a rename inside one folder is a move to a new name there.
            File.Move(Src, Dst);
        }
        public static DateTime file_modified(string Src)
        {
            // Returns UTC, while file_created returns local time, so the two cannot be compared
            // directly without converting one.
            return File.GetLastWriteTimeUtc(Src);
        }
        public static DateTime file_created(string f)
        {
            return File.GetCreationTime(f);
        }
        public static string[] directory_list(string dir, string filter)
        {
            // Searches only dir itself; filter takes wildcards such as "*.txt", and the results
            // are full paths.
            return Directory.GetFiles(dir, filter);
        }
        public static string[] directory_list_tree(string dir, string filter)
        {
            try
            {
                // Includes every subfolder; an inaccessible folder aborts the whole search, which
                // is reported and returns null.
                return Directory.GetFiles(dir, filter, SearchOption.AllDirectories);
            }
            catch (Exception ex)
            {
                exception_handler(ex);
                return null;
            }
        }
        public static void directory_create(string dir)
        {
            Directory.CreateDirectory(dir);
        }
        public static void directory_delete(string dir)
        {
            try
            {
                // This overload deletes only an empty directory; one with files in it throws
                // IOException, which the handler reports.
                Directory.Delete(dir);
            }
            catch (Exception ex)
            {
                exception_handler(ex);
            }
        }
        public static bool directory_exists(string dir)
        {
            return Directory.Exists(dir);
        }
        public static string filename_name_ext(string fname)
        {
            return Path.GetFileName(fname);
        }
        public static string filename_name(string fname)
        {
            return Path.GetFileNameWithoutExtension(fname);
        }
        public static string filename_ext(string fname)
        {
            return Path.GetExtension(fname);
        }
        public static string filename_path(string fname)
        {
            // Resolves fname against the current working directory and returns the full path,
            // including the file name, not just the folder.
            return Path.GetFullPath(fname);
        }
        public static string filename_legal(string str)
        {
            try
            {
                // These are the characters Windows forbids in file names; each is removed, not
                // replaced, so "a:b?.txt" becomes "ab.txt".
                string[] illegal = { "\\", "/", ":", "*", "?", "\"", "<", ">", "|" };
                for (int i = 0; i < illegal.Length; i++)
                {
                    str = string_replace(str, illegal[i], "");
                }
                return str;
            }
            catch (Exception ex)
            {
                exception_handler(ex);
                return "";
            }
        }


        public static void file_gzip_compress(string fname)
        {
            FileInfo fileToCompress = new FileInfo(fname);

            using (FileStream originalFileStream = fileToCompress.OpenRead())
            {
                // Hidden files and files already ending in ".gz" are skipped silently. The single
                // & evaluates both tests, and the comparison is case-sensitive, so ".GZ" is
                // compressed again.
                if ((File.GetAttributes(fileToCompress.FullName) & FileAttributes.Hidden) != FileAttributes.Hidden & fileToCompress.Extension != ".gz")
                {
                    // Writes fname + ".gz" next to the original, replacing any file of that name,
                    // and leaves the original in place.
                    using (FileStream compressedFileStream = File.Create(fileToCompress.FullName + ".gz"))
                    {
                        using (GZipStream compressionStream = new GZipStream(compressedFileStream, CompressionMode.Compress))
                        {
                            originalFileStream.CopyTo(compressionStream);
                        }
                    }
                    // Prints the original and compressed sizes to the console; the new FileInfo is
                    // needed because the .gz file only now has its final size.
                    Console.WriteLine("Compressed {0} from {1} to {2} bytes.", fileToCompress.Name, fileToCompress.Length.ToString(), new FileInfo(fileToCompress.FullName + ".gz").Length.ToString());
                }
            }
        }
        public static void file_gzip_decompress(string fname)
        {
            FileInfo fileToDecompress = new FileInfo(fname);

            using (FileStream originalFileStream = fileToDecompress.OpenRead())
            {
                string currentFileName = fileToDecompress.FullName;
                // Drops the last extension: "report.txt.gz" becomes "report.txt".
                string newFileName = currentFileName.Remove(currentFileName.Length - fileToDecompress.Extension.Length);

                // File.Create replaces an existing file with that name without asking.
                using (FileStream decompressedFileStream = File.Create(newFileName))
                {
                    using (GZipStream decompressionStream = new GZipStream(originalFileStream, CompressionMode.Decompress))
                    {
                        decompressionStream.CopyTo(decompressedFileStream);
                        Console.WriteLine("Decompressed: {0}", fileToDecompress.Name);
                    }
                }
            }
        }
        #endregion

        #region Sound Functions
        public static SoundPlayer sound_load(string sndFile)
        {
            // The constructor only records the path; the file is read when Play or PlayLooping
            // first needs it, so a bad path fails there. The player plays WAV data.
            return new SoundPlayer(sndFile);
        }
        public static void sound_play(SoundPlayer sndID)
        {
            // Play returns at once and the sound plays in the background; a second Play on the
            // same player restarts it.
            sndID.Play();
        }
        public static void sound_loop(SoundPlayer sndID)
        {
            // Repeats until sound_stop or sound_dispose is called on the same player.
            sndID.PlayLooping();
        }
        public static void sound_stop(SoundPlayer sndID)
        {
            sndID.Stop();
        }
        public static void sound_dispose(SoundPlayer sndID)
        {
            sndID.Dispose();
        }
        public static void sound_system_beep()
        {
            SystemSounds.Beep.Play();
        }
        public static void sound_system_error()
        {
            // Plays the Asterisk system sound; the actual sound depends on the user's Windows
            // sound scheme.
            SystemSounds.Asterisk.Play();
        }
        public static void sound_system_question()
        {
            SystemSounds.Question.Play();
        }
        public static void sound_system_warning()
        {
            SystemSounds.Exclamation.Play();
        }
        #endregion

        #region Binary Encoding
        public static string b64encode(string text)
        {
            try
            {
                // Encodes the UTF-16 little-endian bytes, so "A" gives "QQA=" rather than the
                // "QQ==" produced from UTF-8; b64decode expects this form.
                var textBytes = System.Text.Encoding.Unicode.GetBytes(text);
                return Convert.ToBase64String(textBytes);
            }
            catch (Exception ex)
            {
                exception_handler(ex);
            }
            return "";
        }
        //base64 decode
        public static string b64decode(string text)
        {
            try
            {
                var textBytes = Convert.FromBase64String(text);
                // Interprets the decoded bytes as UTF-16, so Base64 produced from UTF-8 text
                // decodes into unrelated characters. Invalid Base64 goes to the handler and
                // returns "".
                return System.Text.Encoding.Unicode.GetString(textBytes);
            }
            catch (Exception ex)
            {
                exception_handler(ex);
            }
            return "";
        }

        //Shift every character of the string by the given amount
        public static string byte_shift(string str, int bytes)
        {
            // Writes the first ten characters of the input to the console before shifting.
            if (str.Length < 10)
                Console.WriteLine("Shifting by" + bytes + "bytes: " + str + "...");
            else
                Console.WriteLine("Shifting by" + bytes + "bytes: " + str.Substring(0, 10) + "...");
            string shifted = "";
            for (int i = 0; i < str.Length; i++)
            {
                // Adds bytes to each UTF-16 code and casts back to char, so "abc" shifted by 1
                // gives "bcd". The cast wraps at 65536, so shifting by n and then by -n restores
                // the original.
                shifted += (char)(str[i] + bytes);
            }
            return shifted;
        }
        #endregion

        #region System Functions
        /// <summary>
        /// The message box appears first. The log is then appended to errors.log in the current
        /// working directory. A log that cannot be opened is skipped, since reporting that failure
        /// here would call this handler again.
        /// </summary>
        public static void exception_handler(Exception ex)
        {
            show_error("An error occured.\nStack trace saved to errors.log\n\n" + ex.Message);

            StreamWriter log;
            try
            {
                // A relative name, so the log goes to whatever the working directory is at the
                // time of the error.
                log = File.AppendText("errors.log");
            }
            catch (Exception)
            {
                return;
            }

            // Each entry is the timestamp, the message, the stack trace and a blank line. These
            // calls use file_text_writeln, which sends its own failures back into this handler.
            file_text_writeln(log, calendar_print_datetime());
            file_text_writeln(log, ex.Message);
            file_text_writeln(log, ex.StackTrace);
            file_text_writeln(log);

            file_text_close(log);
        }
        //Launch a program using a specific file name and argument(s)
        public static void execute_shell(string exec)
        {
            try
            {
                // exec names a file to start; everything is passed as the file name, so arguments
                // need the two-argument overload below.
                Process.Start(exec);
            }
            catch (Exception ex)
            {
                exception_handler(ex);
            }
        }
        //Launch a program using a specific file name and argument(s)
        public static void execute_shell(string filename, string args)
        {
            try
            {
                // args is passed as one command-line string; the started program splits it by its
                // own rules.
                Process.Start(filename, args);
            }
            catch (Exception ex)
            {
                exception_handler(ex);
            }
        }
        public static string registry_value_read(string keyName, string valueName, string defaultValue)
        {
            // keyName must begin with a root such as HKEY_CURRENT_USER. A missing key gives null
            // and a missing value gives defaultValue; a non-string value, such as a DWORD, makes
            // the cast throw.
            return (string)Registry.GetValue(keyName, valueName, defaultValue);
        }
        public static bool registry_key_exists(string keyName, string valueName, string defaultValue)
        {
            // Checks for the named value, not just the key, by asking GetValue for null as the
            // default; a key that exists but lacks the value reports false.
            return Registry.GetValue(keyName, valueName, null) != null;
        }
        public static void registry_value_write(string keyName, string valueName, string value, RegistryValueKind valueKind)
        {
            // Creates the key and value when missing; value is a string, so it must suit
            // valueKind, for example "42" for a DWord.
            Registry.SetValue(keyName, valueName, value, valueKind);
        }
        public static bool toBool(int x)
        {
            // Only 1 is true; 2 and -1 are false.
            return x == 1;
        }
        public static bool toBool(string x)
        {
            // Only the exact texts "true" and "True" count; "TRUE", "yes" and "1" all give false.
            return x != null && (x.Equals("true") || x.Equals("True"));
        }
        public static long toLong(string x)
        {
            if (x != null)
            {
                try { return long.Parse(x); }
                catch { }
            }
            return 0;
        }
        public static double toDouble(string x)
        {
            if (x != null)
            {
                // Parses with the current culture, so "1,5" means 1.5 on a German system but 15 on
                // an English one. Any failure gives 0.
                try { return double.Parse(x); }
                catch { }
            }
            return 0;
        }
        public static float toFloat(string x)
        {
            if (x != null)
            {
                // Parsed as double and narrowed to float, so values beyond float's range become
                // infinity rather than failing.
                try { return (float)double.Parse(x); }
                catch { }
            }
            return 0;
        }
        public static int toInt(string x)
        {
            if (x != null)
            {
                // Values outside the int range or with a decimal point fail to parse and give 0,
                // like non-numeric text.
                try { return int.Parse(x); }
                catch { }
            }
            return 0;
        }
        public static int toInt(bool x)
        {
            if (x)
                return 1;
            return 0;
        }
        /// <summary>
        /// Reads the decimal digits of n as digits in base b. toInt(101, 2) gives 1·1 + 0·2 + 1·4 =
        /// 5, and toInt(17, 8) gives 7 + 8 = 15. Digits are not checked against b, and zero or a
        /// negative n gives 0.
        /// </summary>
        public static int toInt(int n, int b)
        {
            int exp = 0, s = 0;
            while (n > 0)
            {
                // n % 10 takes the lowest decimal digit, which is weighted by b raised to its
                // position.
                s += (n % 10) * (int)Math.Pow(b, exp);
                n = n / 10;
                exp++;
            }
            return s;
        }
        /// <summary>
        /// Builds the binary digits from the lowest up: 6 gives "110", since 6 % 2 = 0, 3 % 2 = 1
        /// and 1 % 2 = 1. Zero gives "".
        /// </summary>
        public static string toBin(int x)
        {
            string bin = "";
            while (x != 0)
            {
                bin = x % 2 + bin;
                x = x / 2;
            }
            return bin;
        }
        /// <summary>
        /// Returns an int whose decimal digits spell the octal number: 64 gives 100, as 64 = 1·8².
        /// Inputs whose octal form exceeds the int range overflow.
        /// </summary>
        public static int toOct(int x)
        {
            int oct = 0, exp = 0;
            while (x != 0)
            {
                oct = oct + (x % 8) * (int)Math.Pow(10, exp);
                x = x / 8;
                exp++;
            }
            return oct;
        }
        public static string toHex(int x)
        {
            string hex = "";
            char[] arr = new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', 'A', 'B', 'C', 'D', 'E', 'F' };

            while (x != 0)
            {
                // x % 16 selects the next digit from the lowest up: 26 gives 'A' for 10, then 1
                // gives '1', so the result is "1A".
                hex = arr[x % 16] + hex;
                x = x / 16;
            }

            // Zero gives "", as in toBin. For example, 255 gives "FF".
            return hex;
        }
        /// <summary>
        /// Returns the boxed enum value, or null when s names no member. The match is
        /// case-sensitive, and a numeric string parses even when that number has no named member. A
        /// null s also returns null, because ArgumentNullException derives from ArgumentException.
        /// </summary>
        public static object ParseEnum<T>(string s)
        {
            try
            {
                return Enum.Parse(typeof(T), s);
            }
            catch (ArgumentException)
            {
                return null;
            }
        }

        /// <summary>
        /// Sends subject and message as an e-mail from a fixed sender to a fixed recipient through
        /// ZMail, using a fixed SMTP host on port 25 with SSL enabled. It is a private instance
        /// method, so only an instance of BasicFunctions inside this class can call it.
        /// </summary>
        private void Submit(string subject, string message)
        {
            ZMail mailer = new ZMail();

            mailer.SMTP_Host = "smtp.gmail.com";
            mailer.SMTP_Port = 25;
            mailer.EnableSSL = true;
            mailer.AddressFrom = "libuser@mail.example";
            // The account comes from the environment, not from the code.
            mailer.SMTP_Username = Environment.GetEnvironmentVariable("SMTP_USERNAME");

            mailer.SMTP_Password = Environment.GetEnvironmentVariable("SMTP_PASSWORD");

            mailer.AddressTo = "libuser@inbox.example";
            mailer.Subject = subject;
            mailer.Body = message;

            // Send is called directly, so any failure from ZMail reaches the caller; nothing here
            // catches it.
            mailer.Send();
        }
        #endregion

        #region Development Functions

        /// <summary>
        /// Formats an array as text for debug and println: {"a", "b"} gives ["a", "b"] followed by
        /// a newline. Every element is quoted, numbers too. Empty gives "[]\n" and null gives "".
        /// </summary>
        private static string simplify(string[] str)
        {
            string msg = "";
            if (str != null)
            {
                msg += "[";
                if (str.Length > 0)
                {
                    for (int i = 0; i < str.Length - 1; i++)
                    {
                        msg += "\"" + str[i] + "\"";
                        msg += ", ";
                    }
                    msg += "\"" + str[str.Length - 1] + "\"";
                }
                msg += "]\n";
            }
            return msg;
        }
        /// <summary>
        /// Formats each row in brackets inside an outer pair: [["a", "b"], ["c"]] plus a newline.
        /// Rows may differ in length, but a null row throws. Unlike the one-dimensional overloads,
        /// null input gives null.
        /// </summary>
        private static string simplify(string[][] str)
        {
            if (str != null)
            {
                string msg = "";
                msg += "[";
                if (str.Length > 0)
                {
                    for (int i = 0; i < str.Length; i++)
                    {
                        msg += "[";
                        for (int j = 0; j < str[i].Length; j++)
                        {
                            msg += "\"" + str[i][j] + "\"";
                            if (j != str[i].Length - 1)
                                msg += ", ";
                        }
                        msg += "]";
                        if (i != str.Length - 1)
                            msg += ", ";
                    }

                }
                msg += "]\n";

                return msg;
            }
            return null;
        }
        private static string simplify(int[] str)
        {
            string msg = "";
            if (str != null)
            {
                msg += "[";
                // Numbers are converted through string concatenation, which uses the current
                // culture, so the float and double versions may print "1,5" rather than "1.5".
                if (str.Length > 0)
                {
                    for (int i = 0; i < str.Length - 1; i++)
                    {
                        msg += "\"" + str[i] + "\"";
                        msg += ", ";
                    }
                    msg += "\"" + str[str.Length - 1] + "\"";
                }
                msg += "]\n";
            }
            return msg;
        }
        private static string simplify(int[][] str)
        {
            if (str != null)
            {
                string msg = "";
                msg += "[";
                if (str.Length > 0)
                {
                    for (int i = 0; i < str.Length; i++)
                    {
                        msg += "[";
                        for (int j = 0; j < str[i].Length; j++)
                        {
                            msg += "\"" + str[i][j] + "\"";
                            if (j != str[i].Length - 1)
                                msg += ", ";
                        }
                        msg += "]";
                        if (i != str.Length - 1)
                            msg += ", ";
                    }

                }
                msg += "]\n";

                return msg;
            }
            return null;
        }
        private static string simplify(float[] str)
        {
            string msg = "";
            if (str != null)
            {
                msg += "[";
                if(str.Length > 0)
                { 
                    for (int i = 0; i < str.Length - 1; i ++)
                    {
                        msg += "\"" + str[i] + "\"";
                        msg += ", ";
                    }
                    msg += "\"" + str[str.Length - 1] + "\"";
                }
                msg += "]\n";
            }
            return msg;
        }
        private static string simplify(float[][] str)
        {
            if (str != null)
            {
                string msg = "";
                msg += "[";
                if (str.Length > 0)
                {
                    for(int i = 0; i < str.Length; i++)
                    {
                        msg += "[";
                        for(int j = 0; j < str[i].Length; j++)
                        {
                            msg += "\"" + str[i][j] + "\"";
                            if(j != str[i].Length -1)
                                msg += ", ";
                        }
                        msg += "]";
                        if (i != str.Length - 1)
                            msg += ", ";
                    }
                    
                }
                msg += "]\n";

                return msg;
            }
            return null;
        }
        private static string simplify(double[] str)
        {
            string msg = "";
            if (str != null)
            {
                msg += "[";
                if (str.Length > 0)
                {
                    for (int i = 0; i < str.Length - 1; i++)
                    {
                        msg += "\"" + str[i] + "\"";
                        msg += ", ";
                    }
                    msg += "\"" + str[str.Length - 1] + "\"";
                }
                msg += "]\n";
            }
            return msg;
        }
        private static string simplify(double[][] str)
        {
            if (str != null)
            {
                string msg = "";
                msg += "[";
                if (str.Length > 0)
                {
                    for (int i = 0; i < str.Length; i++)
                    {
                        msg += "[";
                        for (int j = 0; j < str[i].Length; j++)
                        {
                            msg += "\"" + str[i][j] + "\"";
                            if (j != str[i].Length - 1)
                                msg += ", ";
                        }
                        msg += "]";
                        if (i != str.Length - 1)
                            msg += ", ";
                    }

                }
                msg += "]\n";

                return msg;
            }
            return null;
        }

        /// <summary>
        /// Hands the text to DebugFormDialog.Show; the array overloads first format through
        /// simplify.
        /// </summary>
        public static void debug(string text)
        {
            DebugFormDialog.Show(text);
        }
        public static void debug(string[] text)
        {
            DebugFormDialog.Show(simplify(text));
        }
        public static void debug(string[][] text)
        {
            DebugFormDialog.Show(simplify(text));
        }
        public static void debug(int text)
        {
            DebugFormDialog.Show(text.ToString());
        }
        public static void debug(int[] text)
        {
            DebugFormDialog.Show(simplify(text));
        }
        public static void debug(int[][] text)
        {
            DebugFormDialog.Show(simplify(text));
        }
        public static void debug(float text)
        {
            DebugFormDialog.Show(text.ToString());
        }
        public static void debug(float[] text)
        {
            DebugFormDialog.Show(simplify(text));
        }
        public static void debug(float[][] text)
        {
            DebugFormDialog.Show(simplify(text));
        }
        public static void debug(double text)
        {
            DebugFormDialog.Show(text.ToString());
        }
        public static void debug(double[] text)
        {
            DebugFormDialog.Show(simplify(text));
        }
        public static void debug(double[][] text)
        {
            DebugFormDialog.Show(simplify(text));
        }

        public static void print(string str)
        {
            Console.Write(str);
        }
        public static void println()
        {
            Console.WriteLine();
        }
        public static void println(string str)
        {
            Console.WriteLine(str);
        }
        public static void println(string[] str)
        {
            // simplify already ends the text with a newline and WriteLine adds another, so each
            // array print is followed by a blank line.
            Console.WriteLine(simplify(str));
        }
        public static void println(string[][] str)
        {
            Console.WriteLine(simplify(str));
        }
        public static void println(int str)
        {
            Console.WriteLine(str);
        }
        public static void println(int[] str)
        {
            Console.WriteLine(simplify(str));
        }
        public static void println(int[][] str)
        {
            Console.WriteLine(simplify(str));
        }
        public static void println(float str)
        {
            Console.WriteLine(str);
        }
        public static void println(float[] str)
        {
            Console.WriteLine(simplify(str));
        }
        public static void println(float[][] str)
        {
            Console.WriteLine(simplify(str));
        }
        public static void println(double str)
        {
            Console.WriteLine(str);
        }
        public static void println(double[] str)
        {
            Console.WriteLine(simplify(str));
        }
        public static void println(double[][] str)
        {
            Console.WriteLine(simplify(str));
        }

        public static string readln(string str)
        {
            println(str);
            // The prompt is written with a newline, so the user types on the next line; at the end
            // of input ReadLine returns null.
            return Console.ReadLine();
        }
        public static char read(string str)
        {
            println(str);
            return (char)Console.Read();
        }
        public static int readInt(string str)
        {
            println(str);
            // Int32.Parse is not wrapped in a try, so non-numeric input or the end of input throws
            // to the caller, unlike toInt.
            return Int32.Parse(Console.ReadLine());
        }
        public static double readDouble(string str)
        {
            println(str);
            return double.Parse(Console.ReadLine());
        }
        public static float readFloat(string str)
        {
            println(str);
            return (float)double.Parse(Console.ReadLine());
        }
        /// <summary>
        /// Prints data as fixed-width columns. The column count comes from the first row, so every
        /// row needs at least that many cells, and a null or empty table prints nothing.
        /// </summary>
        public static void print_table(string[][] data, int col_width)
        {
            int len;
            if (data != null && data.Length > 0)
                len = data[0].Length;
            else
                len = 0;
            // i holds the row count and j walks the rows; the null test keeps a null table from
            // being dereferenced.
            for (int i = data == null ? 0 : data.Length, j = 0; j < i; j++)
            {
                for (int k = 0; k < len; k++)
                    Console.Write(space(data[j][k], col_width));
                Console.WriteLine();
            }
        }
        public static void print_table(string[][] data, int col_width, string[] headers)
        {
            // The headers are printed and underlined first; unlike the overload above, a null data
            // throws here.
            draw_header(headers, col_width);
            if (data.Length > 0)
            {
                int len = data[0].Length;
                for (int i = data.Length, j = 0; j < i; j++)
                {
                    for (int k = 0; k < len; k++)
                        Console.Write(space(data[j][k], col_width));
                    Console.WriteLine();
                }
            }
        }

        /// <summary>
        /// Prints one row with each cell padded to len + 1 characters, then ends the line.
        /// </summary>
        private static void draw_row(string[] data, int len)
        {
            for (int i = data.Length, j = 0; j < i; j++)
                Console.Write(space(data[j], len));
            Console.WriteLine();
        }
        /// <summary>
        /// Prints a single title with a dashed line of the same length below it.
        /// </summary>
        private static void draw_header(string data)
        {
            Console.WriteLine(data);
            line(data);
            Console.WriteLine();
        }
        private static void draw_header(string[] data, int len)
        {
            for (int i = 0; i < data.Length; i++)
                Console.Write(space(data[i], len));
            Console.WriteLine();
            // space(s, s.Length) returns s plus one space, so each header of n characters gets 2n
            // + 1 dashes: "Name" gets 9. The dashes are not matched to the column width.
            for (int i = 0; i < data.Length; i++)
                line(data[i] + space(data[i], data[i].Length));
            Console.WriteLine();
        }
        private static void line(string data)
        {
            for (int i = 0; i < data.Length; i++)
                Console.Write("-");
        }
        /// <summary>
        /// Makes every cell exactly len + 1 characters wide. With len 8, "abc" gets 6 spaces, and
        /// "abcdefghijk" becomes "abcd" followed by "...  ".
        /// </summary>
        private static string space(string str, int len)
        {
            if (str.Length > len)
            {
                // Keeps len - 4 characters and adds three dots and two spaces, which again totals
                // len + 1. len must be at least 4 here, or Substring gets a negative length.
                return str.Substring(0, len - 4) + "...  ";
            }
            else
            {
                int l = len - str.Length;
                string s = " ";
                for (int i = 0; i < l; i++)
                    s += " ";
                return str + s;
            }
        }
        #endregion

        #region INI Functions
        /// <summary>
        /// Each INI helper builds a fresh IniFile for one call, so no file handle or cache is kept
        /// between calls. A missing section or key reads as "".
        /// </summary>
        public static string ini_value_read(string fileName, string section, string key)
        {
            IniFile ini = new IniFile(fileName);
            return ini.Read(key,section);
        }
        public static void ini_value_write(string fileName, string section, string key, string value)
        {
            IniFile ini = new IniFile(fileName);
            // The argument order in IniFile.Write is key, value, section.
            ini.Write(key,value, section);
        }
        public static void ini_section_delete(string fileName, string section, string key, string value)
        {
            IniFile ini = new IniFile(fileName);
            // Removes the whole section with every key in it; the key and value arguments are
            // passed nowhere.
            ini.DeleteSection(section);
        }
        public static bool ini_section_exists(string fileName, string section, string key)
        {
            IniFile ini = new IniFile(fileName);
            return ini.SectionExists(section);
        }
        public static void ini_key_delete(string fileName, string section, string key)
        {
            IniFile ini = new IniFile(fileName);
            ini.DeleteKey(key, section);
        }
        public static bool ini_key_exists(string fileName, string section, string key)
        {
            IniFile ini = new IniFile(fileName);
            return ini.KeyExists(key, section);
        }

        /// <summary>
        /// Wraps the Windows profile-string calls in kernel32, which read and write the INI file
        /// directly on each call. Those calls exist only on Windows.
        /// </summary>
        class IniFile
        {
            public string Path;

            [DllImport("kernel32", EntryPoint = "WritePrivateProfileString")]
            static extern long WritePrivateProfileString(string section, string key, string val, string filePath);
            [DllImport("kernel32", EntryPoint = "GetPrivateProfileString")]
            static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

            /// <summary>
            /// INIFile Constructor.
            /// </summary>
            public IniFile(string IniPath = null)
            {
                // A null path falls back to the assembly name plus ".ini". FileInfo resolves a
                // relative name against the current working directory when the object is built.
                Path = new FileInfo(IniPath ?? EXE + ".ini").FullName;
            }

            public string Read(string Key, string Section = null)
            {
                // GetPrivateProfileString copies at most 254 characters plus the terminator into
                // this buffer, so longer values come back cut short.
                var RetVal = new StringBuilder(255);
                GetPrivateProfileString(Section ?? EXE, Key, "", RetVal, 255, Path);
                return RetVal.ToString();
            }

            public void Write(string Key, string Value, string Section = null)
            {
                WritePrivateProfileString(Section ?? EXE, Key, Value, Path);
            }

            public void DeleteKey(string Key, string Section = null)
            {
                // Writing a null value is how WritePrivateProfileString deletes a key.
                Write(Key, null, Section ?? EXE);
            }

            public void DeleteSection(string Section = null)
            {
                // A null key deletes the entire section.
                Write(null, null, Section ?? EXE);
            }

            public bool KeyExists(string Key, string Section = null)
            {
                // Tests the length of the value read, so a key that exists with an empty value
                // counts as missing.
                return Read(Key, Section).Length > 0;
            }

            public bool SectionExists(string Section = null)
            {
                // With a null key, GetPrivateProfileString returns the section's key names
                // separated by null characters; the text ends at the first null, so this is the
                // first key's name, and an empty section counts as missing.
                return Read(null, Section).Length > 0;
            }

            /// <summary>
            /// GetExecutingAssembly is the assembly containing this code, so the default file and
            /// section names come from this library's assembly, not from the program that loads it.
            /// </summary>
            static string EXE = Assembly.GetExecutingAssembly().GetName().Name;
        }

        #endregion
    }
}
