// Stand-in for SQLite Kit (SQLiteDB, SQLiteQuery), handing on to Microsoft.Data.Sqlite.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Microsoft.Data.Sqlite;

public class SQLiteDB
{
	/// <summary>The open connection (for running whole SQL scripts).</summary>
	public SqliteConnection Connection { get; private set; }

	public void Open(string filename)
	{
		Close();
		Connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = filename }.ToString());
		Connection.Open();
	}

	public void Close()
	{
		if (Connection == null)
			return;
		Connection.Dispose();
		Connection = null;
	}

	public long LastInsertRowId()
	{
		using (SqliteCommand cmd = Connection.CreateCommand())
		{
			cmd.CommandText = "SELECT last_insert_rowid()";
			return (long)cmd.ExecuteScalar();
		}
	}
}

/// <summary>
/// One statement. Bind fills the `?` placeholders in order; the first Step runs it and moves to the first
/// row; Step is true while a row is current. Getters take a column name (any case); with no current row they read
/// NULL, as SQLite's column reads do.
/// </summary>
public class SQLiteQuery
{
	readonly SqliteCommand _command;
	SqliteDataReader _reader;
	Dictionary<string, int> _columns;
	int _bound;
	bool _row;

	public SQLiteQuery(SQLiteDB db, string query)
	{
		_command = db.Connection.CreateCommand();
		_command.CommandText = NumberPlaceholders(query);
	}

	/// <summary>Rewrites each `?` outside quotes and comments to $p1, $p2, ...</summary>
	static string NumberPlaceholders(string sql)
	{
		StringBuilder sb = new StringBuilder(sql.Length);
		int n = 0;
		for (int i = 0; i < sql.Length; i++)
		{
			char c = sql[i];
			int end = -1;
			if (c == '\'' || c == '"' || c == '`')
				end = sql.IndexOf(c, i + 1);
			else if (c == '[')
				end = sql.IndexOf(']', i + 1);
			else if (c == '-' && i + 1 < sql.Length && sql[i + 1] == '-')
				end = sql.IndexOf('\n', i);
			else if (c == '/' && i + 1 < sql.Length && sql[i + 1] == '*')
				end = sql.IndexOf("*/", i + 2, StringComparison.Ordinal) + 1;
			else if (c == '?')
			{
				sb.Append("$p").Append(++n);
				continue;
			}
			else
			{
				sb.Append(c);
				continue;
			}
			if (end <= 0)
				end = sql.Length - 1;
			sb.Append(sql, i, end - i + 1);
			i = end;
		}
		return sb.ToString();
	}

	public void Bind(int value) { BindValue(value); }
	public void Bind(long value) { BindValue(value); }
	public void Bind(double value) { BindValue(value); }
	public void Bind(string value) { BindValue((object)value ?? DBNull.Value); }

	void BindValue(object value)
	{
		_command.Parameters.AddWithValue("$p" + (++_bound), value);
	}

	public bool Step()
	{
		if (_reader == null)
			_reader = _command.ExecuteReader();
		return _row = _reader.Read();
	}

	object Value(string field)
	{
		if (_columns == null)
		{
			_columns = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
			for (int i = _reader.FieldCount - 1; i >= 0; i--)
				_columns[_reader.GetName(i)] = i;
		}
		int index;
		if (!_columns.TryGetValue(field, out index))
			throw new ArgumentException("No column '" + field + "' in: " + _command.CommandText);
		return _row ? _reader.GetValue(index) : DBNull.Value;
	}

	public bool IsNULL(string field) { return Value(field) is DBNull; }

	public int GetInteger(string field)
	{
		object v = Value(field);
		return v is DBNull ? 0 : Convert.ToInt32(v, CultureInfo.InvariantCulture);
	}

	public double GetDouble(string field)
	{
		object v = Value(field);
		return v is DBNull ? 0.0 : Convert.ToDouble(v, CultureInfo.InvariantCulture);
	}

	public string GetString(string field)
	{
		object v = Value(field);
		return v is DBNull ? null : Convert.ToString(v, CultureInfo.InvariantCulture);
	}

	public void Release()
	{
		if (_reader != null)
			_reader.Dispose();
		_command.Dispose();
	}
}
