/*
 * Runs a demonstration that needs no input. It parses a CSV of marks, prints their statistics and
 * a rounded normal probability, and collects the primes below 30 by growing an array one element
 * at a time. It then saves a three-row table as XML in a temporary folder, loads it into a new
 * table of the same name, and prints its rows sorted by the first column.
 */
using System;
using System.IO;
using LibSelleren;

/// <summary>
/// A short tour of LibSelleren that needs nobody at the keyboard: statistics with ZMath, the
/// array helpers, a ZDataTable written to XML and read back, and print_table.
/// </summary>
class Program
{
    static void Main()
    {
        double[] marks = BasicFunctions.array_fromCSV("2,4,4,4,5,5,7,9");
        BasicFunctions.println("Marks: " + BasicFunctions.array_toCSV(marks));
        // For these eight marks the sum is 40, so the mean is 5. The median averages the middle
        // pair, 4 and 5, to give 4.5.
        BasicFunctions.println("Mean " + ZMath.mean(marks) + ", median " + ZMath.median(marks)
            + ", standard deviation " + ZMath.standard_deviation(marks));
        BasicFunctions.println("P(Z < 1) = " + ZMath.round(ZMath.z_distribution(1), 4));

        int[] primes = new int[0];
        for (int n = 2; n < 30; n++)
            if (ZMath.is_prime(n))
                primes = BasicFunctions.array_append(primes, n);
        BasicFunctions.print("Primes below 30: ");
        BasicFunctions.println(primes);

        string folder = Path.Combine(Path.GetTempPath(), "LibSelleren-example");
        Directory.CreateDirectory(folder);
        // WriteXML and ReadXML are given no path, so the working directory is switched first. The
        // message below assumes the file lands there as Parts.xml.
        Environment.CurrentDirectory = folder;
        ZDataTable parts = new ZDataTable("Parts");
        parts.AddColumn("Code", typeof(string), false, true, true);
        parts.AddColumn("Name", typeof(string));
        parts.AddColumn("Qty", typeof(int));
        parts.AddRow("B2", "nut", 40);
        parts.AddRow("A1", "bolt", 25);
        parts.AddRow("C3", "washer", 100);
        parts.WriteXML();

        // A new table with the same name is what lets ReadXML find the file that the first table
        // wrote.
        ZDataTable loaded = new ZDataTable("Parts");
        loaded.ReadXML();
        BasicFunctions.println("Parts read back from " + Path.Combine(folder, "Parts.xml") + ", sorted by code:");
        BasicFunctions.print_table(BasicFunctions.array_sort(loaded.GetRows(), 0), 10, new[] { "Code", "Name", "Qty" });
    }
}
