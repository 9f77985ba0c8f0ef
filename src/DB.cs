using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Singleton that owns the connection to the working SQLite database in Application.persistentDataPath. The file
/// is built on first open by running every *.sql file of StreamingAssets/Database in name order, in one transaction.
/// The static helpers run new SQL with its values bound to the ? placeholders in order.
/// </summary>
public class DB : MonoBehaviour
{
	public static DB _instance;
	public SQLiteDB db;

	private const string DatabaseFile = "GT2.db";
	private const string SupportEmail = "support@gt2football.example";

	#region Singleton

	public static DB Instance
	{
		get
		{
			if (!_instance)
			{
				DB[] found = FindObjectsOfType(typeof(DB)) as DB[];
				if (found.Length > 0)
				{
					_instance = found[0];
				}
			}

			if (_instance == null)
			{
				GameObject container = new GameObject("DB");
				DontDestroyOnLoad(container);
				_instance = container.AddComponent<DB>();
			}

			_instance.Open();
			return _instance;
		}
	}

	private void Awake()
	{
		Open();
	}

	private void Open()
	{
		if (db != null)
		{
			return;
		}
		db = new SQLiteDB();
		db.Open(BundleDBPath(true));
	}

	private void OnDestroy()
	{
		if (db != null && db.Connection != null)
		{
			db.Connection.Dispose();
		}
		db = null;
	}

	#endregion

	#region Database File

	/// <summary>
	/// Path of the database built from the SQL shipped in StreamingAssets/Database. With build set, a missing file
	/// is built first; a build that fails leaves no file behind.
	/// </summary>
	public static string BundleDBPath(bool build)
	{
		string path = Path.Combine(Application.persistentDataPath, DatabaseFile);
		if (build && !File.Exists(path))
		{
			BuildDatabase(path);
		}
		return path;
	}

	private static void BuildDatabase(string path)
	{
		string[] scripts = Directory.GetFiles(Path.Combine(Application.streamingAssetsPath, "Database"), "*.sql");
		Array.Sort(scripts, StringComparer.Ordinal);

		SQLiteDB builder = new SQLiteDB();
		builder.Open(path);
		var command = builder.Connection.CreateCommand();
		try
		{
			command.CommandText = "BEGIN";
			command.ExecuteNonQuery();
			foreach (string script in scripts)
			{
				command.CommandText = File.ReadAllText(script);
				command.ExecuteNonQuery();
			}
			command.CommandText = "COMMIT";
			command.ExecuteNonQuery();
		}
		catch (Exception e)
		{
			Debug.LogError("Building the database failed: " + e.Message);
			builder.Connection.Dispose();
			File.Delete(path);
			throw;
		}
		builder.Connection.Dispose();
	}

	/// <summary>
	/// QA check that the working database can be copied and read back: copies it next to itself, opens the copy
	/// and logs how many tables it holds.
	/// </summary>
	public static void AndroidCopyTests()
	{
		string copyPath = BundleDBPath(true) + ".copy";
		File.Copy(BundleDBPath(true), copyPath, true);

		SQLiteDB copy = new SQLiteDB();
		copy.Open(copyPath);
		SQLiteQuery q = new SQLiteQuery(copy, "SELECT COUNT(*) AS nTables FROM sqlite_master WHERE type = 'table'");
		int tables = q.Step() ? q.GetInteger("nTables") : 0;
		q.Release();
		copy.Connection.Dispose();
		Debug.Log("Database copy test: " + tables + " tables read from " + copyPath);
	}

	/// <summary>
	/// Opens a mail to support that carries the database path.
	/// </summary>
	public static void EmailDatabase()
	{
		Application.OpenURL("mailto:" + SupportEmail + "?subject=" + Uri.EscapeDataString("Game Support") +
			"&body=" + Uri.EscapeDataString("Database: " + BundleDBPath(false)));
	}

	#endregion

	#region Game Data

	public static int GetGlobalSettingInt(string name)
	{
		return QueryInt("SELECT " + Quote(name) + " FROM GlobalSettings", name);
	}

	public static void SetGlobalSettingInt(string name, int value)
	{
		Execute("UPDATE GlobalSettings SET " + Quote(name) + " = ?", value);
	}

	/// <summary>
	/// Clears games left marked as launching and drops the games of careers that no longer exist.
	/// </summary>
	public static void CleanUpGames()
	{
		Execute("UPDATE Games SET nGameStatus = 0 WHERE nGameStatus = 1");
		Execute("DELETE FROM Games WHERE nCareerID NOT IN (SELECT nCareerID FROM Careers)");
	}

	#endregion

	#region Query Helpers

	/// <summary>
	/// A query on the working database with args bound to its ? placeholders in order (strings as text,
	/// float and double as real, anything else as an integer). The caller releases it.
	/// </summary>
	public static SQLiteQuery Query(string sql, params object[] args)
	{
		SQLiteQuery q = new SQLiteQuery(Instance.db, sql);
		foreach (object arg in args)
		{
			if (arg == null || arg is string)
				q.Bind((string)arg ?? string.Empty);
			else if (arg is float || arg is double)
				q.Bind(Convert.ToDouble(arg));
			else
				q.Bind(Convert.ToInt32(arg));
		}
		return q;
	}

	public static void Execute(string sql, params object[] args)
	{
		SQLiteQuery q = Query(sql, args);
		q.Step();
		q.Release();
	}

	/// <summary>
	/// The integer column of the first row, or 0 when there is no row.
	/// </summary>
	public static int QueryInt(string sql, string column, params object[] args)
	{
		SQLiteQuery q = Query(sql, args);
		int result = q.Step() ? q.GetInteger(column) : 0;
		q.Release();
		return result;
	}

	/// <summary>
	/// The text column of the first row, or "" when there is no row.
	/// </summary>
	public static string QueryString(string sql, string column, params object[] args)
	{
		SQLiteQuery q = Query(sql, args);
		string result = q.Step() ? q.GetString(column) : string.Empty;
		q.Release();
		return result;
	}

	/// <summary>
	/// The integer column of every row, in query order.
	/// </summary>
	public static List<int> QueryInts(string sql, string column, params object[] args)
	{
		List<int> result = new List<int>();
		SQLiteQuery q = Query(sql, args);
		while (q.Step())
		{
			result.Add(q.GetInteger(column));
		}
		q.Release();
		return result;
	}

	/// <summary>
	/// A column name as a quoted SQL identifier.
	/// </summary>
	public static string Quote(string column)
	{
		return "\"" + (column ?? string.Empty).Replace("\"", "\"\"") + "\"";
	}

	#endregion
}
