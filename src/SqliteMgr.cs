/*
 * Wraps SQLiteHelper for the save database test.db under persistentDataPath. Every method opens a
 * new helper on the same connection string, runs one read or write, and closes it before
 * returning. The select methods return one column of the first matching row, or -1 or an empty
 * string when no row matches; SelectStringAll dumps a whole table as text.
 */
using System.Data;
using Mono.Data.Sqlite;
using UnityEngine;

public class SqliteMgr : SingleClass<SqliteMgr>
{
    /// <summary>
    /// Fixed when the singleton instance is created; UserDataInit builds the same string on its
    /// own, so both reach the same file.
    /// </summary>
    private string connectionString = "data source=" + Application.persistentDataPath + "/" + "test.db";

    
    /// <summary>
    /// 设置初始化
    /// </summary>
    public void AddPasswords()
    {
       
    }
    public int SelectWhithSql(string sql, string key)
    {
        // -1 marks "no row", so callers cannot tell it apart from a stored -1.
        int resultNum = -1;
        SQLiteHelper sh = new SQLiteHelper(connectionString);
        SqliteDataReader reader = sh.SelectWhitchSql(sql);
        if (reader.Read())
        {
            // key must be a column name in the query's result.
            resultNum = reader.GetInt32(reader.GetOrdinal(key));
        }
        sh.CloseConnection();
        return resultNum;
    }
    public void UpdeatWhithSql(string sql)
    {
        SQLiteHelper sh = new SQLiteHelper(connectionString);
        sh.UpdateWhitchSql(sql);
        sh.CloseConnection();
    }
    public void InsertWhithSql(string sql)
    {
        SQLiteHelper sh = new SQLiteHelper(connectionString);
        sh.InsertWhichSql(sql);
        sh.CloseConnection();
    }




    //查
    public string SelectString(string tableName, string[] items, string[] colNames, string[] operations, string[] colValues)
    {
        string result = string.Empty;

        SQLiteHelper sh = new SQLiteHelper(connectionString);
        SqliteDataReader reader = sh.ReadTable(tableName, items, colNames, operations, colValues);
        if (reader.Read())
        {
            // Only items[0] is read back; items must hold at least one entry, and the other
            // entries only shape the query in ReadTable.
            result = reader.GetString(reader.GetOrdinal(items[0]));
        }
        sh.CloseConnection();
        return result;
    }
    //查
    public int SelectInt(string tableName, string[] items, string[] colNames, string[] operations, string[] colValues)
    {
        int result = -1;

        SQLiteHelper sh = new SQLiteHelper(connectionString);
        SqliteDataReader reader = sh.ReadTable(tableName, items, colNames, operations, colValues);
        if (reader.Read())
        {
            result = reader.GetInt32(reader.GetOrdinal(items[0]));
        }
        sh.CloseConnection();
        return result;
    }

    //改
    public void Update(string tableName, string[] colNames, string[] colValues, string key, string operations, string value)
    {
        SQLiteHelper sh = new SQLiteHelper(connectionString);
        sh.UpdateValues(tableName, colNames, colValues, key, operations, value);
        sh.CloseConnection();
    }
    //增
    public void Insert(string tableName, string[] values)
    {
        SQLiteHelper sh = new SQLiteHelper(connectionString);
        sh.InsertValues(tableName, values);
        sh.CloseConnection();
    }

    //查
    public string SelectStringAll(string tableName)
    {
        string str = string.Empty;
        SQLiteHelper sh = new SQLiteHelper(connectionString);
        SqliteDataReader reader = sh.ReadFullTable(tableName);
        //readertable的值转换为string,
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        //StringBuilder是对string的值转缓存读操作，极大提高string的字符拼接速度
        while (reader.Read())
        {
            //循环读取reader的值，一列一列的读取
            for (int i = 0; i < reader.FieldCount; ++i)
            {
                //字符串格式的拼接，每个表格的列名+“，”+逗号分隔符
                sb.AppendFormat("{0},{1};", reader.GetName(i), reader[i]);
            }
            sb.Append("\r\n");
        }
        sh.CloseConnection();
        str = sb.ToString();
        if (str.Length > 0)
        {
            // Trims only the final character of the dump, the last \n.
            str = str.Substring(0, str.Length - 1);
        }
        Debug.Log("[tableName]" + tableName + " : " + str);
        return str;
    }

    public void Alter(string tableName, string colValue, string colType)
    {
        SQLiteHelper sh = new SQLiteHelper(connectionString);
        // Passes one column name and its SQL type for the table to the helper.
        sh.AlterValues(tableName, colValue, colType);
        sh.CloseConnection();
    }
}
