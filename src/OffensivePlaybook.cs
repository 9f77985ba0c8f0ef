using UnityEngine;
using System.Xml.Serialization;

/// <summary>
/// Offensive playbook is a singleton unity game component.  The idea was to load
/// plays from this class based on play number.  This is used by the Team_Offense component in conjuction with
/// the GameplayController.
/// </summary>
public class OffensivePlaybook : MonoBehaviour {

    ///
    /// definition of the plays that we have
    ///
    public enum OffensivePlays
    {
        Short = 0,
        Medium,
        Long,
        Short2,
        Medium2,
        Long2
    };

    // Use this for initialization
    void Start () 
    {

	}
	
	public static OffensivePlay GetOffensivePlay(OffensivePlays play)
	{
        return new OffensivePlay();
	}

    /// <summary>
    /// Reads one play by joining PlayDefinitions with Playbook. Only the first row is read, after a
    /// single Step.
    /// </summary>
    public static OffensivePlay LoadOffensivePlay(int playID)
    {
        //establish an OffensivePlay object
        OffensivePlay offPlay = new OffensivePlay();

        //get the play from the Playbook in the DB
        string query = "SELECT *, nPlayStatus FROM PlayDefinitions JOIN Playbook ON (PlayDefinitions.nPlayID = Playbook.nPlayID) WHERE PlayDefinitions.nPlayID = " + playID;

        SQLiteQuery qry = new SQLiteQuery(DB.Instance.db, query);
        qry.Step();

        //set the data
        offPlay.PlayID = playID;
        offPlay.PlayName = qry.GetString("sPlayName");
        offPlay.XRoute = qry.GetInteger("nXRoute");
        offPlay.YRoute = qry.GetInteger("nYRoute");
        offPlay.ZRoute = qry.GetInteger("nZRoute");
        offPlay.XRouteStartPos = new Vector3((float)qry.GetDouble("nXStartPos_X"), 0f, (float)qry.GetDouble("nXStartPos_Z"));
        offPlay.YRouteStartPos = new Vector3((float)qry.GetDouble("nYStartPos_X"), 0f, (float)qry.GetDouble("nYStartPos_Z"));
        offPlay.ZRouteStartPos = new Vector3((float)qry.GetDouble("nZStartPos_X"), 0f, (float)qry.GetDouble("nZStartPos_Z"));
        // The QB start is always (0, 0, 3); it is not read from the database.
        offPlay.QBStartPos = SetQBPosition(3f);
        offPlay.PlayCost = qry.GetInteger("nPlayCost");
        offPlay.PlayStatus = qry.GetInteger("nPlayStatus");

        // Release runs only after every column has been copied into the struct, since the getters
        // read the current row.
        qry.Release();

        //return the offense play
        return offPlay;

    }

    private static Vector3 SetQBPosition(float QBZoffset)
    {
        return new Vector3(0f, 0f, QBZoffset);
    }

    public static Vector3 StartPosition(Vector3 startPos)
    {
        return StartPosition(startPos.x, startPos.y, startPos.z);
    }

    public static Vector3 StartPosition(float x, float y, float z)
    {
        // Mirrors z against the line of scrimmage and keeps x and y. Example: LineOfScrimmage 40
        // and z 5 give 40 - 5 - 0.5 = 34.5.
        return new Vector3(x, y, DownAndDistanceController.Instance.LineOfScrimmage - z - 0.5f);
    }
}
