/*
 * Round-trips a table through its XML files in a temporary folder. It checks that column types,
 * empty values and the duplicate check on Id survive the reload. It also checks that a primary-key
 * column lets rows be found by key.
 */
using System;
using System.Data;
using LibSelleren;
using Xunit;

public class ZDataTableTests
{
    [Fact]
    public void RowsRoundTripThroughXml()
    {
        using (TempFolder temp = new TempFolder())
        {
            ZDataTable parts = new ZDataTable("Parts");
            parts.AddColumn("Id", typeof(int), false, true, false);
            parts.AddColumn("Name", typeof(string));
            parts.AddRow(1, "bolt");
            // DBNull is expected to read back from GetRow as an empty string.
            parts.AddRow(2, DBNull.Value);
            Assert.Equal(new[] { "2", "" }, parts.GetRow(1));
            parts.WriteXML();

            ZDataTable loaded = new ZDataTable("Parts");
            loaded.ReadXML();
            Assert.Equal(typeof(int), loaded.Table.Columns["Id"].DataType);
            Assert.Equal(new[] { new[] { "1", "bolt" }, new[] { "2", "" } }, loaded.GetRows());
            // Id already holds 1 after the reload, so a second row with 1 breaks its constraint.
            Assert.Throws<ConstraintException>(() => loaded.AddRow(1, "nut"));

            ZDataTable fresh = new ZDataTable("Fresh");
            // Reading a table that has no files yet is expected to create both its data file and
            // its schema file.
            fresh.ReadXML();
            Assert.True(System.IO.File.Exists(temp.File("Fresh.xml")));
            Assert.True(System.IO.File.Exists(temp.File("Fresh_Scheme.xml")));
        }
    }

    [Fact]
    public void PrimaryKeyColumnBecomesTheTablesKey()
    {
        // Nothing is written to disk here, so no temporary folder is needed.
        ZDataTable parts = new ZDataTable("Parts");
        parts.AddColumn("Code", typeof(string), false, false, true);
        parts.AddRow("A1");
        Assert.Equal(new[] { "Code" }, Array.ConvertAll(parts.Table.PrimaryKey, c => c.ColumnName));
        Assert.Equal("A1", parts.Rows.Find("A1")[0]);
    }
}
