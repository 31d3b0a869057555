/*
 * Exercises the database wrapper against a file in a temporary folder. Tables are created, and
 * rows are inserted, queried, updated, deleted and counted before the connection is closed. The
 * second test starts the UI driver before bad SQL and before a missing file, so the error boxes
 * they show are read and dismissed.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using LibSelleren;
using Xunit;

public class ZOleDBTests
{
    static string[] Codes(DataRow[] rows)
    {
        // Sorting the codes makes the comparison independent of the order in which rows come back.
        return rows.Select(r => (string)r["Code"]).OrderBy(c => c).ToArray();
    }

    [Fact]
    public void TablesAreCreatedFilledQueriedUpdatedAndEmptied()
    {
        using (TempFolder temp = new TempFolder())
        {
            string file = temp.File("stock.accdb");
            // The database file starts with zero bytes, and after Close it is expected to hold
            // data.
            File.WriteAllBytes(file, new byte[0]);
            ZOleDB db = new ZOleDB(file, "");
            db.CreateTable("Parts", new[] { "Code", "Name", "Qty" });
            db.CreateTable("Tags", new[] { "Tag" });
            // Creating tables while closed leaves the connection closed.
            Assert.Equal("ZOleDB Status: Closed", db.GetStatus());
            db.Open();
            Assert.True(db.IsOpen());
            Assert.Equal("ZOleDB Status: Open", db.GetStatus());

            // The apostrophe in the name is expected to survive both the insert and the select
            // that searches for it.
            db.InsertRow("Parts", new[] { "Code", "Name", "Qty" }, new[] { "A1", "O'Brien bolt", "5" });
            db.InsertRow("Parts", new[] { "Code", "Name", "Qty" }, new[] { "B2", "nut", "7" });
            db.InsertRow("Tags", "Tag", "steel");
            db.InsertRow("Tags", "Tag", "brass");
            Assert.Equal(2, db.RowCount("Parts"));
            Assert.Equal(2, db.RowCount("Tags"));

            Assert.Equal(new[] { "A1", "O'Brien bolt", "5" }, db.DataRowToStringArray(db.SelectRow("Parts", "Name", "O'Brien bolt")));
            Assert.Null(db.SelectRow("Parts", "Code", "Z9"));
            Assert.Equal(new[] { "B2" }, Codes(db.SelectRows("Parts", "Qty", "7")));
            // This overload takes a whole filter expression instead of a column and a value.
            Assert.Equal(new[] { "A1", "B2" }, Codes(db.SelectRows("Parts", "Qty > '1'")));
            Assert.Equal(new[] { "A1", "B2" }, Codes(db.ExecuteCommandReturn("SELECT * FROM Parts")));

            db.UpdateRow("Parts", "Qty", "6", "Code", "A1");
            db.UpdateRows("Parts", new[] { "Name", "Qty" }, new[] { "washer", "9" }, "Code", "B2");
            DataTable table = db.GetTable("Parts");
            Assert.Equal(new[] { new[] { "A1", "O'Brien bolt", "6" }, new[] { "B2", "washer", "9" } }, db.DataTableToStringArray(table));

            // The fetched DataTable gets one changed row and one added row, and UpdateTable writes
            // both back.
            table.Rows[0]["Qty"] = "1";
            table.Rows.Add("C3", "rivet", "3");
            db.UpdateTable("Parts", table);
            Assert.Equal(new[] { new[] { "A1", "O'Brien bolt", "1" }, new[] { "B2", "washer", "9" }, new[] { "C3", "rivet", "3" } },
                db.DataTableToStringArray(db.GetTable("Parts")));

            db.DeleteRow("Parts", "Code", "B2");
            Assert.Equal(new[] { "A1", "C3" }, Codes(db.GetTable("Parts").Select()));
            // DeleteRow also accepts a whole filter expression.
            db.DeleteRow("Tags", "Tag = 'steel'");
            Assert.Equal(new[] { "brass" }, db.DataTableToStringArray(db.GetTable("Tags")).Select(r => r[0]));
            db.ExecuteCommand("DELETE FROM Parts WHERE Code = 'C3'");
            Assert.Equal(1, db.RowCount("Parts"));
            // Date is expected to come back with an underscore appended.
            Assert.Equal("Date_", db.LegalEntryName("Date"));

            // A table made while the connection is open leaves it open for the next command.
            db.CreateTable("Bins", new[] { "Bin" });
            Assert.True(db.IsOpen());
            db.InsertRow("Bins", "Bin", "B-7");
            Assert.Equal(1, db.RowCount("Bins"));

            db.Close();
            Assert.Equal("ZOleDB Status: Closed", db.GetStatus());
            Assert.True(File.ReadAllBytes(file).Length > 0);
        }
    }

    [Fact]
    public void BadSqlAndMissingFilesShowTheErrorBox()
    {
        using (TempFolder temp = new TempFolder())
        {
            string file = temp.File("empty.accdb");
            File.WriteAllBytes(file, new byte[0]);
            ZOleDB db = new ZOleDB(file);
            db.Open();
            string shown = null;
            UiDriver.Drive(f => { shown = UiDriver.MessageText(f); UiDriver.Click(f, "OK"); });
            // The bad command's error is shown in a modal box, so the driver started above reads
            // the text and closes the box.
            db.ExecuteCommand("SELEC nothing");
            // The box text starts with the method name, then a blank line, then the engine's
            // message.
            Assert.StartsWith("ZOleDB Error: ExecuteCommand\n\n", shown);
            Assert.Contains("syntax error", shown);
            db.Close();

            UiDriver.Drive(f => { shown = UiDriver.MessageText(f); UiDriver.Click(f, "OK"); });
            // The constructor itself shows the error when the file does not exist.
            new ZOleDB(temp.File("missing.accdb"));
            Assert.Equal("ZOleDB Error: The database file could not be found.", shown);
        }
    }
}
