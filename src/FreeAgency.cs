using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Free agents of the active career. Generated agents belong to one career and are for sale from
/// nMinAvailForSale to nMaxAvailForSale (career levels); the featured agents of career 0 are offered
/// in every career until that career has signed them. A refill reason is the roster slot the agent
/// is meant to fill: 1 quarterback, 2-4 receivers (FP_PlayerAttributes.Positions).
/// </summary>
public class FreeAgency
{
	private const int PotentialLevels = 5;
	private const int LevelsForSale = 3;

	/// <summary>
	/// A new free agent of the active career for the slot of refillReason, between minLevel and
	/// maxLevel with potential up to potentialLevels higher, for sale from the career level on for
	/// levelsForSale levels. Returns its free agent id.
	/// </summary>
	public static int GenerateRandomFreeAgent(int minLevel, int maxLevel, int potentialLevels, int levelsForSale, int refillReason)
	{
		int position = Mathf.Clamp(refillReason, (int)FP_PlayerAttributes.Positions.QB, (int)FP_PlayerAttributes.Positions.Receiver3);
		int careerLevel = Career.Instance.CareerLevel;
		PlayerAttributes attributes = PlayerAttributes.Generate(position, minLevel, maxLevel, potentialLevels);
		attributes._minAvailForSale = careerLevel;
		attributes._maxAvailForSale = careerLevel + Mathf.Max(1, levelsForSale) - 1;

		string columns = "nCareerID, nRefillReason, nOverall";
		string values = "?, ?, ?";
		List<object> args = new List<object> { Career.Instance.CareerID, refillReason, (int)attributes.Level(false) };
		foreach (System.Reflection.FieldInfo field in PlayerAttributes.Fields)
		{
			columns += ", " + PlayerAttributes.Column(field);
			values += ", ?";
			args.Add(field.GetValue(attributes));
		}
		DB.Execute("INSERT INTO FreeAgents (" + columns + ") VALUES (" + values + ")", args.ToArray());
		return (int)DB.Instance.db.LastInsertRowId();
	}

	/// <summary>
	/// Drops the career's agents whose sale has ended and, when none is left for sale at the career
	/// level, brings in a new one for every slot.
	/// </summary>
	public static void ProcessFreeAgentAvailability()
	{
		int careerID = Career.Instance.CareerID;
		int level = Career.Instance.CareerLevel;
		DB.Execute("DELETE FROM FreeAgents WHERE nCareerID = ? AND nMaxAvailForSale < ?", careerID, level);

		int forSale = DB.QueryInt("SELECT COUNT(*) AS n FROM FreeAgents WHERE nCareerID = ? AND nMinAvailForSale <= ?", "n", careerID, level);
		if (forSale > 0)
			return;

		for (int reason = (int)FP_PlayerAttributes.Positions.QB; reason <= (int)FP_PlayerAttributes.Positions.Receiver3; reason++)
		{
			GenerateRandomFreeAgent(level, level + 1, PotentialLevels, LevelsForSale, reason);
		}
	}

	/// <summary>
	/// The agents offered now: the featured ones the career has not signed, then the career's own
	/// agents for sale at its level.
	/// </summary>
	public static List<int> RetrieveCombinedFreeAgents()
	{
		int careerID = Career.Instance.CareerID;
		int level = Career.Instance.CareerLevel;
		return DB.QueryInts("SELECT nFreeAgentID FROM FreeAgents WHERE " +
			"(nCareerID = 0 AND nFreeAgentID NOT IN (SELECT nFreeAgentID FROM Players WHERE nCareerID = ?)) " +
			"OR (nCareerID = ? AND nMinAvailForSale <= ? AND nMaxAvailForSale >= ?) ORDER BY nCareerID, nFreeAgentID",
			"nFreeAgentID", careerID, careerID, level, level);
	}
}
