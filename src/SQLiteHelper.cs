/*
 * Thin wrapper over one Mono.Data.Sqlite connection, opened by the constructor. Each method builds
 * one statement and runs it through ExecuteQuery, which closes the reader of the statement before
 * and returns the new one; CloseConnection closes the reader, command and connection and may be
 * called more than once. Table and column names and the values the callers pass are SQL text and
 * are written into the statement as given (a string value carries its own quotes, e.g.
 * "\"0000-00-00\""); ExecuteQuery also takes parameters for values that are not SQL text.
 */
using Mono.Data.Sqlite;

public class SQLiteHelper
{
    private SqliteConnection dbConnection;

    private SqliteCommand dbCommand;

    private SqliteDataReader dataReader;

    public SQLiteHelper(string connectionString)
    {
        dbConnection = new SqliteConnection(connectionString);
        dbConnection.Open();
    }

    public SqliteDataReader ExecuteQuery(string queryString, params SqliteParameter[] parameters)
    {
        // Only one reader is open at a time; a write after a read must not find the read's
        // statement still running.
        if (dataReader != null)
        {
            dataReader.Close();
        }
        if (dbCommand != null)
        {
            dbCommand.Dispose();
        }
        dbCommand = dbConnection.CreateCommand();
        dbCommand.CommandText = queryString;
        dbCommand.Parameters.AddRange(parameters);
        dataReader = dbCommand.ExecuteReader();
        return dataReader;
    }

    public void CloseConnection()
    {
        if (dataReader != null)
        {
            dataReader.Close();
            dataReader = null;
        }
        if (dbCommand != null)
        {
            dbCommand.Dispose();
            dbCommand = null;
        }
        if (dbConnection != null)
        {
            dbConnection.Close();
            dbConnection = null;
        }
    }

    public bool IsExist(string tableName)
    {
        SqliteDataReader reader = ExecuteQuery("SELECT count(*) FROM sqlite_master WHERE type = 'table' AND name = @name",
            new SqliteParameter("@name", tableName));
        return reader.Read() && reader.GetInt32(0) > 0;
    }

    public SqliteDataReader CreateTable(string tableName, string[] colNames, string[] colTypes)
    {
        // colNames and colTypes are paired by index.
        string queryString = "CREATE TABLE " + tableName + " (" + colNames[0] + " " + colTypes[0];
        for (int i = 1; i < colNames.Length; i++)
        {
            queryString += ", " + colNames[i] + " " + colTypes[i];
        }
        queryString += ")";
        return ExecuteQuery(queryString);
    }

    public SqliteDataReader InsertValues(string tableName, string[] values)
    {
        // One value per column, in the table's column order.
        string queryString = "INSERT INTO " + tableName + " VALUES (" + string.Join(", ", values) + ")";
        return ExecuteQuery(queryString);
    }

    /// <summary>
    /// Sets colNames[i] to colValues[i] on every row where "key operation value" holds, e.g. gkid
    /// &lt; 5.
    /// </summary>
    public SqliteDataReader UpdateValues(string tableName, string[] colNames, string[] colValues, string key, string operation, string value)
    {
        string queryString = "UPDATE " + tableName + " SET " + colNames[0] + " = " + colValues[0];
        for (int i = 1; i < colValues.Length; i++)
        {
            queryString += ", " + colNames[i] + " = " + colValues[i];
        }
        queryString += " WHERE " + key + " " + operation + " " + value;
        return ExecuteQuery(queryString);
    }

    /// <summary>
    /// Selects the items columns of the rows meeting every "colNames[i] operations[i] colValues[i]".
    /// </summary>
    public SqliteDataReader ReadTable(string tableName, string[] items, string[] colNames, string[] operations, string[] colValues)
    {
        string queryString = "SELECT " + string.Join(", ", items) + " FROM " + tableName
            + " WHERE " + colNames[0] + " " + operations[0] + " " + colValues[0];
        for (int i = 1; i < colNames.Length; i++)
        {
            queryString += " AND " + colNames[i] + " " + operations[i] + " " + colValues[i];
        }
        return ExecuteQuery(queryString);
    }

    public SqliteDataReader ReadFullTable(string tableName)
    {
        return ExecuteQuery("SELECT * FROM " + tableName);
    }

    /// <summary>
    /// Adds one column; the rows already saved hold NULL in it until they are updated.
    /// </summary>
    public SqliteDataReader AlterValues(string tableName, string colName, string colType)
    {
        return ExecuteQuery("ALTER TABLE " + tableName + " ADD COLUMN " + colName + " " + colType);
    }

    public SqliteDataReader SelectWhitchSql(string sql)
    {
        return ExecuteQuery(sql);
    }

    public SqliteDataReader UpdateWhitchSql(string sql)
    {
        return ExecuteQuery(sql);
    }

    public SqliteDataReader InsertWhichSql(string sql)
    {
        return ExecuteQuery(sql);
    }
}
