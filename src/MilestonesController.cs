/// <summary>
/// Career milestones: each career gets its own, not yet reached, copy of ScriptedMilestones.
/// </summary>
public class MilestonesController
{
	/// <summary>
	/// Replaces the career's milestones with a fresh copy of the scripted ones.
	/// </summary>
	public static void CopyCareerMilestones(int careerID)
	{
		DB.Execute("DELETE FROM Milestones WHERE nCareerID = ?", careerID);
		DB.Execute("INSERT INTO Milestones (nCareerID, nMilestoneType, nLevel, sName, nComplete) " +
			"SELECT ?, nMilestoneType, nLevel, sName, 0 FROM ScriptedMilestones ORDER BY nScriptedMilestoneID", careerID);
	}
}
