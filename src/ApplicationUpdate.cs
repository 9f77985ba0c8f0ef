/// <summary>
/// Checks used when a newer app version meets an older working database.
/// </summary>
public class ApplicationUpdate
{
	public static bool CheckIfTableExists(SQLiteDB db, string tableName)
	{
		SQLiteQuery qry = new SQLiteQuery(db, "SELECT name FROM sqlite_master WHERE type = 'table' AND name = ?");
		qry.Bind(tableName);
		bool exists = qry.Step();
		qry.Release();
		return exists;
	}
}
