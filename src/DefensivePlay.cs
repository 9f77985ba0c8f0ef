/*
 * Defines a serializable defensive play: assignments for three defensive backs and a linebacker, a
 * cover category, distance flags, and a list of zone data. Static helpers compute randomized
 * pre-snap spots, either beside a receiver or behind the line of scrimmage, using the
 * DownAndDistanceController and Team_Offense singletons. PreSnapZones reads the assignments to
 * report the zones that are covered at the snap. Copy builds an independent copy by assigning the
 * plain fields and duplicating each assignment and zone entry through its own Duplicate.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class DefensivePlay :ICopyPaste {

    [System.FlagsAttribute]
    public enum DistanceTypes { Short = 1 << 0, Medium = 1 << 1, Long = 1 << 2}
    public enum CoverTypes { Man, Zone, Hybrid, All, Template }

    public float shiftDelay;
    public string playName;
    public DefenderAssignments DB1Assignments;
    public DefenderAssignments DB2Assignments;
    public DefenderAssignments DB3Assignments;
    public DefenderAssignments LBAssignments;

    public CoverTypes CoverType;
    public DistanceTypes DistType;

    public int BitMask;

    public int ZoneCount;

    public List<ZoneData> ZoneDataList;

    public bool TestPlay;
    public bool foldout;

    public DefensivePlay(){
        DB1Assignments = new DefenderAssignments();
        DB2Assignments = new DefenderAssignments();
        DB3Assignments = new DefenderAssignments();
        LBAssignments = new DefenderAssignments();
        ZoneDataList = new List<ZoneData>();
    }


    
    /// <summary>
    /// Only the X, Y and Z receiver alignments have a position; any other alignment logs an error
    /// and returns Vector3.zero.
    /// </summary>
    public static Vector3 AssignStartPos(DefenderAssignments.Align assignment){

        switch(assignment){
            case DefenderAssignments.Align.XWR:
                return RelativePosRand(Team_Offense.Instance.X_Receiver.transform.position);
            case DefenderAssignments.Align.YWR:
                return RelativePosRand(Team_Offense.Instance.Y_Receiver.transform.position);
            case DefenderAssignments.Align.ZWR:
                return RelativePosRand(Team_Offense.Instance.Z_Receiver.transform.position);
            default:
                Debug.LogError("SHOULDNT BE HERE");
                return Vector3.zero;
        }

    }

     /// <summary>
     /// Defenders are checked in the fixed order DB1, DB2, DB3, LB, and only the first zone of each
     /// is taken. Defenders not in Zone cover at the snap, or with no zones, are skipped, so the
     /// result can hold zero to four entries.
     /// </summary>
     public List<int> PreSnapZones(){
        List<int> tempZones = new List<int>();
        List<DefenderAssignments> dAssigns = new List<DefenderAssignments>(){DB1Assignments,DB2Assignments,DB3Assignments,LBAssignments};

        foreach (DefenderAssignments assign in dAssigns)
        {
            if(assign.Snap == DefenderAssignments.Cover.Zone && assign.Zones.Count > 0)
                tempZones.Add(assign.Zones[0]);
        }

        return tempZones;
    }

    public static Vector3 LBStartPos(){
        // X is random within two units of the field center, and Z is eight units past the line of
        // scrimmage.
        return new Vector3(Random.Range(-2f,2f), 0f,DownAndDistanceController.Instance.LineOfScrimmage + 8f);
    }

    public static Vector3 RelativePosRand(Vector3 receiverPos){
        // The receiver's own depth is replaced by the line of scrimmage, so only its x and y carry
        // over before the random offsets are added.
        receiverPos.z = DownAndDistanceController.Instance.LineOfScrimmage;
        return receiverPos + new Vector3(xOffsetPos(receiverPos),0f,BumpDistance());
    }

    public static float xOffsetPos(Vector3 recPos){
        // The lateral range grows with the receiver's distance from center. At x = 14, offset is 2
        // and max is 4.75, so temp falls in [-0.25, 4.75]. Because x is positive the sign flips,
        // giving [-4.75, 0.25], which mostly moves toward the center. At x = 0 the range is only
        // [-0.25, 0.25].
        float offset = Mathf.Abs(recPos.x)/7f;
        float max = offset * 2.25f + 0.25f;
        float temp = Random.Range(-0.25f, max);
        float xSign = (recPos.x > 0f)? -1 : 1;
        return temp * xSign;
    }

    public static float BumpDistance(){
        // The initial 4 is always overwritten by one of the two branches.
        float dist = 4f;
        if(DownAndDistanceController.Instance.LineOfScrimmage > 40f){ // Goal Line
           // Gives 0.5 to 1.5 units.
           dist = 1f + Random.Range(-0.5f, 0.5f);
        }
        else{ // Normal
            // Gives 0.5 to 3.5 units.
            dist = 2f + Random.Range(-1.5f, 1.5f);
        }

        return dist;
    }


    #region ICopyPaste

    /// <summary>
    /// T must be DefensivePlay or a subclass, because Copy casts the new object back to
    /// DefensivePlay and the cast fails otherwise.
    /// </summary>
    public T Duplicate<T>() where T : new() {
        return Duplicate<T>(this);
    }

    public T Duplicate<T>(object src) where T : new() {
        T dest = new T();
        object returnVal = Copy(src, dest);
        return (T)returnVal;
    }


    public object Copy(object srcObj, object targetObj) {
        DefensivePlay source = (DefensivePlay)srcObj;
        DefensivePlay target = (DefensivePlay)targetObj;

        target.foldout = source.foldout;
        target.shiftDelay = source.shiftDelay;
        target.playName = source.playName;
        target.CoverType = source.CoverType;
        target.DistType = source.DistType;
        target.BitMask = source.BitMask;
        target.ZoneCount = source.ZoneCount;
        target.TestPlay = source.TestPlay;
        
        // The assignments are duplicated rather than shared, so later edits to the target's
        // defenders do not reach the source.
        target.DB1Assignments = source.DB1Assignments.Duplicate<DefenderAssignments>();
        target.DB2Assignments = source.DB2Assignments.Duplicate<DefenderAssignments>();
        target.DB3Assignments = source.DB3Assignments.Duplicate<DefenderAssignments>();
        target.LBAssignments = source.LBAssignments.Duplicate<DefenderAssignments>();

        // A new list is built so that adding zones to or removing zones from the copy leaves the
        // source list untouched.
        target.ZoneDataList = new List<ZoneData>();
        foreach(ZoneData data in source.ZoneDataList){
            target.ZoneDataList.Add(data.Duplicate<ZoneData>());
        }

        return target;
    }
    #endregion


}
