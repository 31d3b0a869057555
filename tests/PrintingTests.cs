/*
 * Prints to the default print queue and checks the output by watching a PDF folder for new files
 * and extracting their text. Each test takes a snapshot of the folder before printing, so only
 * files that appear afterwards count. TextOfNewPdf polls for such a file and runs an external text
 * extractor on it.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Threading;
using LibSelleren;
using Xunit;

public class PrintingTests
{
    /// <summary>
    /// The default queue is expected to write its PDFs to this folder under the user's personal
    /// directory.
    /// </summary>
    static readonly string PdfFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "PDF");

    static string[] Pdfs()
    {
        return Directory.Exists(PdfFolder) ? Directory.GetFiles(PdfFolder, "*.pdf") : new string[0];
    }

    /// <summary>Waits for the printer to write a new PDF, and gives its text.</summary>
    static string TextOfNewPdf(string[] before)
    {
        // 300 polls, 100 ms apart, give up after about 30 seconds and return null, which then
        // fails Assert.Contains.
        for (int i = 0; i < 300; i++)
        {
            string found = Pdfs().Except(before).FirstOrDefault();
            if (found != null && new FileInfo(found).Length > 0)
            {
                // A non-empty file may still be growing, so the code waits another half second
                // before reading it.
                Thread.Sleep(500);
                // The trailing "-" sends the extracted text to standard output, which is read to
                // its end. The path is quoted in case it contains spaces.
                Process text = Process.Start(new ProcessStartInfo("pdftotext", "\"" + found + "\" -") { UseShellExecute = false, RedirectStandardOutput = true });
                return text.StandardOutput.ReadToEnd();
            }
            Thread.Sleep(100);
        }
        return null;
    }

    [Fact]
    public void DocumentPagesPrintToTheDefaultQueue()
    {
        Assert.True(BasicFunctions.pr_get_printers() > 0);
        string queue = BasicFunctions.pr_get_printer_name(0);
        Assert.Equal(new PrinterSettings().PrinterName, queue);

        PrintDocument document = BasicFunctions.pr_document_new();
        BasicFunctions.pr_set_title(document, "Proof sheet");
        Assert.Equal("Proof sheet", BasicFunctions.pr_get_title(document));
        Assert.Equal(queue, BasicFunctions.pr_get_printer_current(document));
        int width = 0, height = 0;
        BasicFunctions.pr_document_add(document, (sender, ev) =>
        {
            width = BasicFunctions.pr_get_width(ev);
            height = BasicFunctions.pr_get_height(ev);
            Pen pen = BasicFunctions.draw_create_pen(Color.Black, 2);
            BasicFunctions.pr_print_text(ev, BasicFunctions.draw_create_font("DejaVu Sans", 12, BasicFunctions.fs_regular, Color.Black), "Printed by LibSelleren", 100, 100);
            BasicFunctions.pr_print_line(ev, pen, 100, 150, 500, 150);
            BasicFunctions.pr_print_rectangle(ev, pen, 100, 200, 200, 100);
            BasicFunctions.pr_print_circle(ev, pen, 400, 400, 50);
        });
        string[] before = Pdfs();
        BasicFunctions.pr_document_print(document);
        Assert.Contains("Printed by LibSelleren", TextOfNewPdf(before));
        // Width and height are captured inside the page handler, and a portrait page is taller
        // than it is wide.
        Assert.True(height > width && width > 0);
    }

    [Fact]
    public void PrinterTestPrintsOnceTheDialogIsConfirmed()
    {
        string[] before = Pdfs();
        // PrinterTest opens a modal dialog and blocks, so the driver is started first and clicks
        // OK once the dialog shows.
        UiDriver.Drive(f => UiDriver.Click(f, "OK"));
        BasicFunctions.PrinterTest();
        Assert.Contains("Printer Test", TextOfNewPdf(before));

        before = Pdfs();
        UiDriver.Drive(f => UiDriver.Click(f, "Cancel"));
        BasicFunctions.PrinterTest();
        // A cancelled print produces nothing to wait for, so a fixed pause gives any stray PDF
        // time to appear before the folder is checked.
        Thread.Sleep(3000);
        Assert.Empty(Pdfs().Except(before));
    }
}
