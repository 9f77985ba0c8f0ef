using UnityEngine;

/// <summary>
/// This is a value type, so every getter or assignment hands out a copy. Setting Flipped on a copy
/// leaves the stored play unchanged.
/// </summary>
public struct OffensivePlay
{

    #region Structure Variables

    private string _playName;
    private int _playID;
    private int _xRoute;
    private int _yRoute;
    private int _zRoute;
    private int _playLength;
    private int _playCost;
    private int _playStatus;
    private bool _flipped;
    
    private Vector3 _xRouteStartPos;
    private Vector3 _zRouteStartPos;
    private Vector3 _yRouteStartPos;
    private Vector3 _QBStartPos;
    #endregion

    #region Accessors

    //returns the play id
    public int PlayID
    {
        get { return _playID; }
        set { _playID = value; }
    }

    //returns the play Name
    public string PlayName
    {
        get { return _playName; }
        set { _playName = value; }
    }

    //returns the xroute id
    public int XRoute
    {
        // When flipped, the X and Z routes swap roles and Y stays put. The setter always writes
        // the unflipped field.
        get {
            if (_flipped)
                return _zRoute;
            else
                return _xRoute;
        }
        set { _xRoute = value; }
    }

    //returns the yRoute id
    public int YRoute
    {
        get { return _yRoute; }
        set { _yRoute = value; }
    }

    //returns the zRoute id
    public int ZRoute
    {
        get {
            if (_flipped)
                return _xRoute;
            else
                return _zRoute; 
        }
        set { _zRoute = value; }
    }

    //returns the XRoutestartpos
    public Vector3 XRouteStartPos
    {
        get
        {
            // Flipped start positions swap X and Z and mirror through GT_Helpers.FlipV3Horizontal.
            // Setters always store unflipped values.
            if (_flipped)
                return GT_Helpers.FlipV3Horizontal(_zRouteStartPos);
            else
                return _xRouteStartPos;
        }
        set { _xRouteStartPos = value; }
    }

    //returns the yroutestartpos
    public Vector3 YRouteStartPos
    {
        get
        {
            // Y keeps its own position but is still mirrored when flipped.
            if (_flipped)
                return GT_Helpers.FlipV3Horizontal(_yRouteStartPos);
            else
                return _yRouteStartPos;
        }
        set { _yRouteStartPos = value; }
    }

    //returns the zroutestartpos
    public Vector3 ZRouteStartPos
    {
        get
        {
            if (_flipped)
                return GT_Helpers.FlipV3Horizontal(_xRouteStartPos);
            else
                return _zRouteStartPos;
        }
        set { _zRouteStartPos = value; }
    }

    //returns the QBStartpos
    public Vector3 QBStartPos
    {
        get { return _QBStartPos; }
        set { _QBStartPos = value; }
    }

    //returns the play length
    public int PlayLength
    {
        get { return _playLength; }
        set { _playLength = value; }
    }

    //returns the cost of the play
    public int PlayCost
    {
        get { return _playCost; }
        set { _playCost = value; }
    }

    //returns the speed up cost of the play
    public int PlaySpeedUpCost
    {
        // Integer division truncates, so a cost of 25 gives a speed-up cost of 12.
        get { return _playCost/2; }
    }

    //returns the flipped status
    public bool Flipped
    {
        get { return _flipped; }
        set { _flipped = value; }
    }

    //returns the play status
    public int PlayStatus
    {
        get { return _playStatus; }
        set { _playStatus = value; }
    }
    
    //returns an integer value from the playbook (int)
    public static int GetOffensivePlaybookInt(string field, int careerID)
    {
        // Reads the field from the first Playbook row of this career only.
        string query = "SELECT * FROM Playbook Where nCareerID = " + careerID;

        SQLiteQuery qry = new SQLiteQuery(DB.Instance.db, query);
        qry.Step();
        int result = qry.GetInteger(field);
        qry.Release();

        return result;
    }

    //commits an integer value to the playbook
    public static void SetOffensivePlaybookInt(string field, int fieldValue, int playID)
    {
        // Writes to career 0.
        SetOffensivePlaybookInt(field, fieldValue, playID, 0);
    }

    //commits an integer value to the playbook
    public static void SetOffensivePlaybookInt(string field, int fieldValue, int playID, int careerID)
    {
        // The column name is double-quoted with inner quotes doubled, so it is used as a single
        // identifier. The numbers are concatenated directly.
        string query = "UPDATE Playbook SET \"" + field.Replace("\"", "\"\"") + "\" = " + fieldValue + " WHERE nCareerID = " + careerID + " AND nPlayID = " + playID;

        SQLiteQuery qry = new SQLiteQuery(DB.Instance.db, query);
        qry.Step();
        qry.Release();
    }

    #endregion

}
