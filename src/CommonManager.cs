/*
 * Table-level access for the data classes (GameData, GKData, FaillTimesData) on the save database
 * test.db. LoadGameData returns a table's rows in SqliteMgr.SelectStringAll's text form, one
 * "name,value;name,value;" string per row. CheckTable adds the columns a saved table is missing,
 * filled with their first-game values. The Update*Field methods write one column on every row of
 * the table, which for the one-row GameData table is the player's record.
 */
using System.Collections.Generic;
using Mono.Data.Sqlite;
using UnityEngine;

public class CommonManager : SingleClass<CommonManager>
{
    /// <summary>
    /// Created on first use, so the connection string is built after persistentDataPath is set.
    /// </summary>
    public static CommonManager instance
    {
        get { return Instance; }
    }

    /// <summary>
    /// Fixed when the instance is created, like SqliteMgr's, so both reach the same file.
    /// </summary>
    private string connectionString = "data source=" + Application.persistentDataPath + "/" + "test.db";

    public string[] LoadGameData(string tableName)
    {
        // SelectStringAll ends each row with "\r\n" and drops the final "\n", so every row keeps a
        // trailing "\r", which the callers' Split(';') leaves as a last piece they skip.
        return SingleClass<SqliteMgr>.Instance.SelectStringAll(tableName).Split('\n');
    }

    /// <summary>
    /// dicData holds the columns loaded from the saved table; colNames, colTypes and gameDatas are
    /// the table's current layout and first-game values, paired by index. Each gameDatas entry is
    /// SQL text (e.g. "\"\"" or "null") and is written as given.
    /// </summary>
    public void CheckTable(string tableName, Dictionary<string, object> dicData, string[] colNames, string[] colTypes, string[] gameDatas)
    {
        SQLiteHelper sh = new SQLiteHelper(connectionString);
        for (int i = 0; i < colNames.Length; i++)
        {
            if (dicData.ContainsKey(colNames[i]))
            {
                continue;
            }
            Debug.Log("[CheckTable] " + tableName + " add " + colNames[i] + " " + colTypes[i] + " = " + gameDatas[i]);
            sh.AlterValues(tableName, colNames[i], colTypes[i]);
            sh.UpdateWhitchSql("UPDATE " + tableName + " SET " + colNames[i] + " = " + gameDatas[i]);
        }
        sh.CloseConnection();
    }

    public void UpdateStringField(string tableName, string fieldName, string value)
    {
        UpdateField(tableName, fieldName, value);
    }

    public void UpdateIntField(string tableName, string fieldName, int value)
    {
        UpdateField(tableName, fieldName, value);
    }

    public void UpdateFloatField(string tableName, string fieldName, float value)
    {
        UpdateField(tableName, fieldName, value);
    }

    private void UpdateField(string tableName, string fieldName, object value)
    {
        SQLiteHelper sh = new SQLiteHelper(connectionString);
        sh.ExecuteQuery("UPDATE " + tableName + " SET " + fieldName + " = @value", new SqliteParameter("@value", value));
        sh.CloseConnection();
    }
}
