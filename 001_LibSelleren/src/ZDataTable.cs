/*
 * Wraps a named DataTable with helpers to define columns, add rows, read rows back as string
 * arrays, and save or load the table as XML. The table name is also the base file name: data goes
 * to Name.xml and the schema to Name_Scheme.xml, as relative paths. Columns must exist before rows
 * are added, since AddRow fills values in column order.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;

namespace LibSelleren
{
    public class ZDataTable
    {
        public DataTable Table;
        

        public DataRowCollection Rows
        {
            get { return Table.Rows; }
        }

        public ZDataTable(string TableName)
        {
            Table = new DataTable();

            Table.TableName = TableName;
        }

        public void AddColumn(string ColumnName, Type Datatype, bool ReadOnly, bool Unique, bool PrimaryKey)
        {
            DataColumn dc = new DataColumn();

            dc.DataType = Datatype;
            dc.ColumnName = ColumnName;
            dc.ReadOnly = ReadOnly;
            dc.Unique = Unique;
            
            Table.Columns.Add(dc);
            // Setting PrimaryKey replaces any earlier key, so only the last column added with
            // PrimaryKey true ends up as the key.
            if (PrimaryKey)
                Table.PrimaryKey = new DataColumn[] { dc };
        }

        public void AddColumn(string ColumnName, Type Datatype)
        {
            DataColumn dc = new DataColumn();

            dc.DataType = Datatype;
            dc.ColumnName = ColumnName;
            
            Table.Columns.Add(dc);
        }

        public void AddRow(params object[] values)
        {
            // Values are matched to columns by position; a value that breaks a Unique or
            // primary-key column makes Rows.Add throw.
            Table.Rows.Add(values);
        }

        public string[] GetRow(int index)
        {
            DataRow dr = Rows[index];
            string[] temp = new string[Table.Columns.Count];
            for (int i = 0; i < Table.Columns.Count; i++)
                temp[i] = dr[Table.Columns[i].ToString()].ToString();
            return temp;
        }
        
        public string[][] GetRows()
        {
            string[][] temp = new string[Rows.Count][];

            for (int i = 0; i < temp.Length; i++)
            {
                DataRow dr = Rows[i];
                temp[i] = new string[Table.Columns.Count];
                for (int j = 0; j < Table.Columns.Count; j++)
                    temp[i][j] = dr[Table.Columns[j].ToString()].ToString();
            }

            return temp;
        }


        /// ********** OTHER FUNCTIONS ***********
        
        public void WriteXML()
        {
            StreamWriter sw = new StreamWriter(Table.TableName + ".xml");
            Table.WriteXml(sw);
            sw.Close();

            StreamWriter sw1 = new StreamWriter(Table.TableName + "_Scheme.xml");
            Table.WriteXmlSchema(sw1);
            sw1.Close();
        }

        public void ReadXML()
        {
            if (BasicFunctions.file_exists(Table.TableName + ".xml"))
            {
                // The schema is loaded first so the table has its columns and types before the
                // data is read into it.
                using (StreamReader sr1 = new StreamReader(Table.TableName + "_Scheme.xml"))
                    Table.ReadXmlSchema(sr1);

                using (StreamReader sr = new StreamReader(Table.TableName + ".xml"))
                    Table.ReadXml(sr);
            }
            else
            {
                // With no data file yet, the current table is written out, creating both files for
                // later loads.
                WriteXML();
            }
        }
    }
}
