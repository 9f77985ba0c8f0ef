using UnityEngine;

/// <summary>
/// Career events: each career gets its own copy of the scripted events (CareerEvents), and the
/// coach pops up the ones unlocked by the career level, each once, in the Characters panel.
/// After a game the coach says a line from CoachLines unless a career event is due.
/// </summary>
public class EventController : MonoBehaviour
{
	public enum EventTypes
	{
		Coach = 1
	}

	private static EventController _instance;

	#region Singleton

	public static EventController Instance
	{
		get
		{
			if (!_instance)
			{
				EventController[] controllers = FindObjectsOfType(typeof(EventController)) as EventController[];
				if (controllers.Length > 0)
				{
					_instance = controllers[0];
				}
			}

			if (_instance == null)
			{
				GameObject container = GameObject.Find("__MenuControllers");
				if (container == null)
				{
					container = new GameObject();
					container.name = "__MenuControllers";
				}
				_instance = container.AddComponent<EventController>();
			}
			return _instance;
		}
	}

	#endregion

	#region Career events

	/// <summary>
	/// Replaces the career's events with a fresh, unshown copy of ScriptedEvents.
	/// </summary>
	public static void CopyScriptedEventsToCareerEvents(SQLiteDB db, int careerID)
	{
		Run(db, "DELETE FROM CareerEvents WHERE nCareerID = ?", careerID);
		Run(db, "INSERT INTO CareerEvents (nCareerID, nEventType, nLevel, sHeader, sBody, nShown) " +
			"SELECT ?, nEventType, nLevel, sHeader, sBody, 0 FROM ScriptedEvents ORDER BY nScriptedEventID", careerID);
	}

	private static void Run(SQLiteDB db, string sql, int careerID)
	{
		SQLiteQuery qry = new SQLiteQuery(db, sql);
		qry.Bind(careerID);
		qry.Step();
		qry.Release();
	}

	/// <summary>
	/// Shows the first unshown event of the type that the career level has reached; once shown it
	/// never comes again.
	/// </summary>
	public void ProcessCareerEvents(EventTypes type, int careerLevel)
	{
		ShowNextCareerEvent(type, careerLevel);
	}

	private bool ShowNextCareerEvent(EventTypes type, int careerLevel)
	{
		SQLiteQuery qry = DB.Query("SELECT * FROM CareerEvents WHERE nCareerID = ? AND nEventType = ? AND nLevel <= ? AND nShown = 0 ORDER BY nLevel, nCareerEventID LIMIT 1",
			Career.Instance.CareerID, (int)type, careerLevel);
		if (!qry.Step())
		{
			qry.Release();
			return false;
		}
		int eventID = qry.GetInteger("nCareerEventID");
		string header = qry.GetString("sHeader");
		string body = qry.GetString("sBody");
		qry.Release();

		if (!ShowCoach(header, body))
			return false;
		DB.Execute("UPDATE CareerEvents SET nShown = 1 WHERE nCareerEventID = ?", eventID);
		return true;
	}

	#endregion

	#region Post-game coach

	/// <summary>
	/// After a game: a due coach event, otherwise a random win or loss line. A test run never
	/// uses up career events.
	/// </summary>
	public void DisplayPostGameCharacter(bool didWin, bool testMode)
	{
		if (!testMode && ShowNextCareerEvent(EventTypes.Coach, Career.Instance.CareerLevel))
			return;

		RandomCoachPostGame(didWin);
	}

	/// <summary>
	/// A random coach line for a win (true) or a loss.
	/// </summary>
	public void RandomCoachPostGame(bool didWin)
	{
		int count = DB.QueryInt("SELECT COUNT(*) AS v FROM CoachLines WHERE nWin = ?", "v", didWin ? 1 : 0);
		if (count == 0)
			return;

		SQLiteQuery qry = DB.Query("SELECT * FROM CoachLines WHERE nWin = ? ORDER BY nCoachLineID LIMIT 1 OFFSET ?", didWin ? 1 : 0, Random.Range(0, count));
		if (qry.Step())
		{
			string header = qry.GetString("sHeader");
			string body = qry.GetString("sBody");
			qry.Release();
			ShowCoach(header, body);
			return;
		}
		qry.Release();
	}

	/// <summary>
	/// Opens the Characters panel with the coach saying the line; false when there is no such panel.
	/// </summary>
	private bool ShowCoach(string header, string body)
	{
		GameObject panel = PanelController2.Instance.FetchPanelGameObject("Characters");
		UIMenuController_Characters2 characters = (panel != null) ? panel.GetComponent<UIMenuController_Characters2>() : null;
		if (characters == null)
			return false;

		Panel_Base panelBase = panel.GetComponent<Panel_Base>();
		if (panelBase != null)
		{
			panelBase.ShowPanel(false);
		}
		characters.SetCharacterDialogue(UIMenuController_Characters2.DialogueType.Coach, header, body, "hide", "OK", "nothing", 0, gameObject);
		return true;
	}

	#endregion
}
