using System;
using System.Reflection;

/// <summary>
/// A row of the Games table, read by id when constructed and written back by DBSave. Each field is the column
/// of its name with an "n" prefix (GameType is nGameType). GameType 1 is a tournament game, 2 the tutorial game;
/// an id with no row leaves every field 0.
/// </summary>
public class GT_Game
{
	public int GameID;
	public int CareerID;
	public int GameType;
	public int GameStatus;
	public int GameWinner;
	public int Difficulty;
	public int Team1;
	public int Team2;
	public int Team1Score;
	public int Team2Score;
	public int TourneyID;
	public int TourneyBracketSlot;

	private static readonly FieldInfo[] _columns = typeof(GT_Game).GetFields();

	public GT_Game(int gameID)
	{
		SQLiteQuery q = DB.Query("SELECT * FROM Games WHERE nGameID = ?", gameID);
		if (q.Step())
		{
			foreach (FieldInfo f in _columns)
			{
				f.SetValue(this, q.GetInteger("n" + f.Name));
			}
		}
		q.Release();
	}

	public void DBSave()
	{
		object[] values = new object[_columns.Length + 1];
		for (int i = 0; i < _columns.Length; i++)
		{
			values[i] = _columns[i].GetValue(this);
		}
		values[_columns.Length] = GameID;

		DB.Execute("UPDATE Games SET " + string.Join(", ", Array.ConvertAll(_columns, f => "n" + f.Name + " = ?")) +
			" WHERE nGameID = ?", values);
	}
}
