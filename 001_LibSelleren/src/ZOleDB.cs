/*
 * Wraps one OLE DB connection to a password-protected or unprotected database file and exposes
 * helpers that build SQL text for selecting, inserting, updating, deleting and creating tables.
 * Two paths exist: methods that run through the shared command object need Open to have been
 * called first, because only Open attaches the connection to that command, while adapter-based
 * reads hand the connection to a data adapter, whose Fill opens and closes it itself when it is
 * closed. Database errors are shown through BasicFunctions.show_error, and most methods return
 * null, 0 or nothing instead of throwing.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.OleDb;

namespace LibSelleren
{
    public class ZOleDB
    {
        /// <summary>
        /// Stays null when the constructor could not find the file, which GetStatus and Open both
        /// check for.
        /// </summary>
        OleDbConnection MyConn;
        /// <summary>
        /// Shared command reused by every write, delete, count and create call; its text and
        /// parameters are overwritten each time, so the last caller's state lingers until the next
        /// one resets it.
        /// </summary>
        OleDbCommand cmd = new OleDbCommand();

        /// <summary>
        /// Builds the connection string only when the file exists; otherwise it shows an error and
        /// leaves MyConn null without opening anything.
        /// </summary>
        public ZOleDB(String FileName, String Password)
        {
            if (BasicFunctions.file_exists(FileName))
                MyConn = new OleDbConnection("Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + FileName + ";Jet OLEDB:Database Password=" + Password);
            else
                BasicFunctions.show_error("ZOleDB Error: The database file could not be found.");
        }

        /// <summary>
        /// Same as the two-argument constructor but with an empty database password in the
        /// connection string.
        /// </summary>
        public ZOleDB(String FileName)
        {
            if (BasicFunctions.file_exists(FileName))
                MyConn = new OleDbConnection("Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + FileName + ";Jet OLEDB:Database Password=");
            else
                BasicFunctions.show_error("ZOleDB Error: The database file could not be found.");
            
        }

        public OleDbConnection GetConnection()
        {
            return MyConn;
        }

        public OleDbCommand GetCommand()
        {
            return cmd;
        }

        /// <summary>
        /// Opens only a closed connection, so calling it twice does nothing the second time, and
        /// binds the shared command to the connection so later ExecuteNonQuery and ExecuteScalar
        /// calls have somewhere to run.
        /// </summary>
        public void Open()
        {
            if (MyConn != null && MyConn.State == ConnectionState.Closed)
            {
                MyConn.Open();
                cmd.Connection = MyConn;
            }
        }

        /// <summary>
        /// Maps the connection state to a fixed message; with no connection, for example after a
        /// missing file, it falls through to the no-status text.
        /// </summary>
        public String GetStatus()
        {
            if (MyConn != null && cmd != null)
            {
                if (this.MyConn.State == ConnectionState.Broken) return "ZOleDB Status: Broken";
                if (this.MyConn.State == ConnectionState.Closed) return "ZOleDB Status: Closed";
                if (this.MyConn.State == ConnectionState.Connecting) return "ZOleDB Status: Connencting";
                if (this.MyConn.State == ConnectionState.Executing) return "ZOleDB Status: Executing";
                if (this.MyConn.State == ConnectionState.Fetching) return "ZOleDB Status: Fetching";
                if (this.MyConn.State == ConnectionState.Open) return "ZOleDB Status: Open";
            }
            return "ZOleDB Status: No Status";
        }

        public bool IsOpen()
        {
            if (MyConn.State == ConnectionState.Open)
                return true;
            return false;
        }

        /// <summary>
        /// Cancels any running command before disposing it, then closes the connection; MyConn is
        /// disposed whether or not it was open.
        /// </summary>
        public void Close()
        {
            if (MyConn.State == ConnectionState.Open)
            {
                if (cmd.Connection.State != ConnectionState.Closed)
                {
                    cmd.Cancel();
                }
                cmd.Dispose();
                MyConn.Close();
            }
            MyConn.Dispose();
        }

        /// <summary>
        /// Converts any DataRow object to a 1-Dim String Array
        /// </summary>
        public String[] DataRowToStringArray(DataRow dataRow)
        {
            // Indexes by position, so the array follows column order; DBNull values become empty
            // strings through ToString.
            String[] stringArray = new String[dataRow.ItemArray.Length];
            for (int i = 0; i < dataRow.ItemArray.Length; i++)
                stringArray[i] = dataRow[i].ToString();
            return stringArray;
        }

        /// <summary>
        /// Converts any DataTable to a 2-Dim Array[row][col]
        /// </summary>
        public String[][] DataTableToStringArray(DataTable dataTable)
        {
            // Builds a jagged array with one fresh inner array per row, each sized to the column
            // count; a table with no rows yields an empty outer array.
            String[][] stringArray = new String[dataTable.Rows.Count][];
            for (int i = 0; i < dataTable.Rows.Count; i++)
            {
                stringArray[i] = new String[dataTable.Columns.Count];
                for (int j = 0; j < dataTable.Columns.Count; j++)
                    stringArray[i][j] = dataTable.Rows[i][j].ToString();
            }
            return stringArray;
        }

        /// <summary>
        /// Checks an input field name and repairs any format issues
        /// </summary>
        public String LegalEntryName(String Entry) // Repairs entry name if it is one of the SQL reserved words
        {
            // The comparison is case-sensitive, so "Date" becomes "Date_" but "date" is returned
            // unchanged.
            if (Entry == "Date" ||
                Entry == "Field" ||
                Entry == "Value")
                Entry += "_";
            // Double quotes become single quotes, e.g. say "hi" becomes say 'hi'.
            return Entry.Replace('\"', '\'');
        }

        /// <summary>
        /// Runs the text on the shared command without clearing its parameter collection, so it
        /// relies on Open having bound the connection.
        /// </summary>
        public void ExecuteCommand(String Command)
        {
            try
            {
                cmd.CommandText = Command;
                cmd.ExecuteNonQuery();
            }
            catch (OleDbException e)
            {
                BasicFunctions.show_error("ZOleDB Error: ExecuteCommand\n\n" + e.Message);
            }
        }

        /// <summary>
        /// Executes the command and returns the result as an array of DataRow
        /// </summary>
        public DataRow[] ExecuteCommandReturn(String Command)
        {
            try
            {
                // Fill opens the connection if it is closed and closes it again afterwards, so
                // this works without Open.
                OleDbDataAdapter adapter = new OleDbDataAdapter(Command, MyConn);
                OleDbCommandBuilder builder = new OleDbCommandBuilder(adapter);
                DataTable dataTable = new DataTable();
                adapter.Fill(dataTable);
                // Select with no filter returns every row in table order; an empty result gives an
                // empty array rather than null.
                return dataTable.Select();
            }
            catch (IndexOutOfRangeException)
            {
                return null;
            }
            catch (OleDbException e)
            {
                BasicFunctions.show_error("ZOleDB Error: ExecuteCommandReturn\n\n" + e.Message);
                return null;
            }
        }

        public int RowCount(String TableName)
        {
            try
            {
                // TableName is inserted as-is into the SQL text; the scalar result is cast
                // straight to int.
                cmd.CommandText = "Select count(*) FROM " + TableName;
                return (int)cmd.ExecuteScalar();
            }
            catch (OleDbException e)
            {
                BasicFunctions.show_error("ZOleDB Error: RowCount\n\n" + e.Message);
                return 0;
            }
        }

        public DataRow SelectRow(String TableName, String WhereColumnName, String WhereColumnValue)
        {
            try
            {
                // Single quotes in the value are doubled before it is wrapped in quotes, e.g.
                // O'Brien becomes 'O''Brien'.
                OleDbDataAdapter adapter = new OleDbDataAdapter("Select * FROM " + TableName + " WHERE " + WhereColumnName + " = " + "\'" + WhereColumnValue.Replace(@"'", @"''") + "\'", MyConn);
                OleDbCommandBuilder builder = new OleDbCommandBuilder(adapter);
                DataTable dataTable = new DataTable();
                adapter.Fill(dataTable);
                // An empty result makes Rows[0] throw IndexOutOfRangeException, which the handler
                // below turns into null, so null means no matching row.
                return dataTable.Rows[0];
            }
            catch (IndexOutOfRangeException)
            {
                return null;
            }
            catch (OleDbException e)
            {
                BasicFunctions.show_error("ZOleDB Error: SelectRow\n\n" + e.Message);
                return null;
            }
        }

        public DataRow[] SelectRows(String TableName, String WhereColumnName, String WhereColumnValue)
        {
            try
            {
                // The value goes in as a parameter while the table and column names are pasted
                // into the text.
                OleDbCommand selectCommand = new OleDbCommand("Select * FROM " + TableName + " WHERE " + WhereColumnName + " = @whereColumnValue", MyConn);
                selectCommand.Parameters.AddWithValue("@whereColumnValue", WhereColumnValue);
                OleDbDataAdapter adapter = new OleDbDataAdapter(selectCommand);
                OleDbCommandBuilder builder = new OleDbCommandBuilder(adapter);
                DataTable dataTable = new DataTable();
                adapter.Fill(dataTable);
                return dataTable.Select();
            }
            catch (IndexOutOfRangeException)
            {
                return null;
            }
            catch (OleDbException e)
            {
                BasicFunctions.show_error("ZOleDB Error: SelectRows\n\n" + e.Message);
                return null;
            }
        }

        /// <summary>
        /// Where is appended verbatim after WHERE, so the caller supplies a complete condition.
        /// </summary>
        public DataRow[] SelectRows(String TableName, String Where)
        {
            try
            {
                OleDbDataAdapter adapter = new OleDbDataAdapter("Select * FROM " + TableName + " WHERE " + Where, MyConn);
                OleDbCommandBuilder builder = new OleDbCommandBuilder(adapter);
                DataTable dataTable = new DataTable();
                adapter.Fill(dataTable);
                return dataTable.Select();
            }
            catch (IndexOutOfRangeException)
            {
                return null;
            }
            catch (OleDbException e)
            {
                BasicFunctions.show_error("ZOleDB Error: SelectRows\n\n" + e.Message);
                return null;
            }
        }

        public void DeleteRow(String TableName, Object Where)
        {
            try
            {
                cmd.CommandText = "DELETE FROM " + TableName + " WHERE " + Where;
                // Clears parameters left by earlier parameterized calls on the shared command so
                // none are sent with this unparameterized statement.
                cmd.Parameters.Clear();
                cmd.ExecuteNonQuery();
            }
            catch (OleDbException e)
            {
                BasicFunctions.show_error("ZOleDB Error: DeleteRow\n\n" + e.Message);
            }
        }

        public void DeleteRow(String TableName, String WhereFieldName, Object WhereFieldValue)
        {
            try
            {
                // OLE DB binds parameters by position rather than by name, so the single
                // placeholder pairs with the single value added below.
                cmd.CommandText = "DELETE FROM " + TableName + " WHERE " + WhereFieldName + " = @fieldValue";
                cmd.Parameters.Clear();
                cmd.Parameters.AddWithValue("@fieldValue", WhereFieldValue);
                cmd.ExecuteNonQuery();
            }
            catch (OleDbException e)
            {
                BasicFunctions.show_error("ZOleDB Error: DeleteRow\n\n" + e.Message);
            }
        }

        /// <summary>
        /// Inserts a new row into the table that has multiple Fields
        /// </summary>
        public void InsertRow(String TableName, String[] Fields, String[] Values)
        {
            // Reading Fields[0] and Values[0] up front means an empty array throws
            // IndexOutOfRangeException, and Values must be at least as long as Fields.
            String FieldString = Fields[0];
            String ValueString = "\'" + Values[0].Replace("\'", "\'\'") + "\'";
            for (int i = 1; i < Fields.Length; i++)
            {
                FieldString += (", " + Fields[i]);
                // Each value is quoted as text with its single quotes doubled; for Fields {Name,
                // City} and Values {O'Brien, Oslo} the statement becomes INSERT INTO T (Name,
                // City) VALUES ('O''Brien', 'Oslo').
                ValueString += (", \'" + Values[i].Replace("\'", "\'\'") + "\'");
            }
            cmd.CommandText = "INSERT INTO " + TableName + " (" + FieldString + ") VALUES (" + ValueString + ")";
            // Unlike the other writers this call has no catch, so an OleDbException reaches the
            // caller.
            cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// Inserts a new row into the table that has only one Field
        /// </summary>
        public void InsertRow(String TableName, String Field, Object Value)
        {
            try
            {
                cmd.CommandText = "insert into " + TableName + " (" + Field + ") values (@val)";
                cmd.Parameters.Clear();
                cmd.Parameters.AddWithValue("@val", Value);
                cmd.ExecuteNonQuery();
            }
            catch (OleDbException e)
            {
                BasicFunctions.show_error("ZOleDB Error: InsertRow\n\n" + e.Message);
            }
        }

        public void UpdateRow(String TableName, String Field, String Value, String WhereColumnName, String WhereColumnValue)
        {
            try
            {
                // Parameters are bound by position, so @value must be added before
                // @whereColumnValue to match their order in the text.
                cmd.CommandText = "Update " + TableName + " set " + Field + " = @value where " + WhereColumnName + " = @whereColumnValue";
                cmd.Parameters.Clear();
                cmd.Parameters.AddWithValue("@value", Value);
                cmd.Parameters.AddWithValue("@whereColumnValue", WhereColumnValue);
                cmd.ExecuteNonQuery();
            }
            catch (OleDbException e)
            {
                BasicFunctions.show_error("ZOleDB Error: UpdateRow\n\n" + e.Message);
            }
        }

        public void UpdateRows(String TableName, String[] Fields, String[] Values, String WhereColumnName, String WhereColumnValue)
        {
            try
            {
                // A length mismatch is reported and the method returns before anything is built or
                // sent.
                if (Fields.Length != Values.Length)
                {
                    BasicFunctions.show_error("ZOleDB Error: Fields and Values size mismatch.");
                    return;
                }

                // Each field gets a placeholder built from its lowercased name; for Fields {Name,
                // Age} this gives Name = @_name, Age = @_age.
                String FieldString = Fields[0] + " = @_" + Fields[0].ToLower();
                for (int i = 1; i < Fields.Length; i++)
                    FieldString += (", " + Fields[i] + " = @_" + Fields[i].ToLower());

                cmd.CommandText = "UPDATE " + TableName + " SET " + FieldString + " WHERE " + WhereColumnName + " = @whereColumnValue";
                cmd.Parameters.Clear();
                // Values are added in field order and the where value last, matching the
                // placeholder order that positional binding needs.
                for (int i = 0; i < Fields.Length; i++)
                    cmd.Parameters.AddWithValue("@_" + Fields[i].ToLower(), Values[i]);
                cmd.Parameters.AddWithValue("@whereColumnValue", WhereColumnValue);
                cmd.ExecuteNonQuery();
            }
            catch (OleDbException e)
            {
                BasicFunctions.show_error("ZOleDB Error: UpdateRows\n\n" + e.Message);
            }
        }

        public DataTable GetTable(String TableName)
        {
            try
            {
                // Returns the whole table; on a database error the catch shows it and execution
                // falls through to return null.
                OleDbDataAdapter adapter = new OleDbDataAdapter("select * from " + TableName, MyConn);
                OleDbCommandBuilder builder = new OleDbCommandBuilder(adapter);
                DataTable dataTable = new DataTable();
                adapter.Fill(dataTable);
                return dataTable;
            }
            catch (OleDbException e)
            {
                BasicFunctions.show_error("ZOleDB Error: GetTable\n\n" + e.Message);
            }
            return null;
        }

        /// <summary>
        /// Treats the first column as the key: for each row it looks up matching rows by that
        /// column's string value, updates them when any exist and inserts otherwise.
        /// </summary>
        public void UpdateTable(String TableName, DataTable dataTable)
        {
            try
            {
                for (int i = 0; i < dataTable.Rows.Count; i++)
                {
                    // The lookup goes through the parameterized SelectRows; if it reports an error
                    // and returns null, the row takes the insert branch.
                    DataRow[] existingRows = SelectRows(TableName, dataTable.Columns[0].ColumnName, dataTable.Rows[i][dataTable.Columns[0].ColumnName].ToString());
                    if (existingRows != null && existingRows.Length > 0)
                    {
                        String[] fields = new String[dataTable.Columns.Count];
                        String[] values = new String[dataTable.Columns.Count];
                        for (int j = 0; j < dataTable.Columns.Count; j++)
                        {
                            fields[j] = dataTable.Columns[j].ColumnName;
                            values[j] = dataTable.Rows[i][j].ToString();
                        }
                        // Every column, including the key itself, is written back, and the first
                        // field and value serve as the WHERE clause; a row with Id 7 and Name Ann
                        // sets Id = 7 and Name = Ann where Id = 7.
                        UpdateRows(TableName, fields, values, fields[0], values[0]);
                    }
                    else
                    {
                        String[] fields = new String[dataTable.Columns.Count];
                        String[] values = new String[dataTable.Columns.Count];
                        for (int j = 0; j < dataTable.Columns.Count; j++)
                        {
                            fields[j] = dataTable.Columns[j].ColumnName;
                            values[j] = dataTable.Rows[i][j].ToString();
                        }
                        // Every value is sent as quoted text through the multi-field InsertRow,
                        // whatever its original type.
                        InsertRow(TableName, fields, values);
                    }
                }
            }
            catch (OleDbException e)
            {
                BasicFunctions.show_error("ZOleDB Error: UpdateTable\n\n" + e.Message);
            }
        }

        /// <summary>
        /// Creates a fresh new data table from the array of column names.
        /// </summary>
        public void CreateTable(String TableName, String[] Fields)
        {
            try
            {
                // Build the Fields string
                String FCommand = "[" + Fields[0] + "]" + " TEXT NOT NULL PRIMARY KEY ";
                // Only the first field is the primary key; every column is TEXT NOT NULL and is
                // bracketed so names with spaces or reserved words are accepted. For Fields {Id,
                // Name} the list is [Id] TEXT NOT NULL PRIMARY KEY followed by [Name] TEXT NOT
                // NULL.
                for (int f = 1; f < Fields.Length; f++)
                    FCommand += " , " + "[" + Fields[f] + "]" + " TEXT NOT NULL";

                // Build the Command string
                String Command = "CREATE TABLE " + TableName + " (" + FCommand + ");";
                
                // Perform the sql creation command; a connection that was already open stays open.
                bool wasOpen = IsOpen();
                if (!wasOpen)
                    this.MyConn.Open();
                // Binds the shared command here because Open may never have been called on this
                // instance.
                this.cmd.Connection = MyConn;
                cmd.CommandText = Command;
                cmd.ExecuteNonQuery();
                // Closes only a connection this method opened itself, leaving an already open one
                // as it was.
                if (!wasOpen)
                    MyConn.Close();
            }
            catch (OleDbException e)
            {
                BasicFunctions.show_error("ZOleDB Error: CreateTable\n\n" + e.Message);
            }
        }
    }
}
