/*
 * Holds the defensive plays in a ScriptableObject asset loaded from Resources. It picks a play by
 * index, by test flag, or at random among the plays that match a distance and cover filter. Every
 * pick except PlayFromID returns the result of Duplicate rather than the stored entry.
 */
using UnityEngine;
using System.Collections.Generic;

public class GT2_DefensivePlaybook : ScriptableObject
{
    public static string filePath = "Playbooks/GT2_DefensivePlaybook";

	public List<DefensivePlay> Plays;
	public List<int> myints;

	public static GT2_DefensivePlaybook LoadPlaybook()
	{
		GT2_DefensivePlaybook asset = Resources.Load<GT2_DefensivePlaybook>( filePath );
		return asset;
	}

    public DefensivePlay PlayFromID(int playID)
    {
        // The lookup uses the asset that LoadPlaybook returns, not this instance's Plays list; an
        // index at or past its end gives null.
        GT2_DefensivePlaybook book = GT2_DefensivePlaybook.LoadPlaybook();
        if (playID < book.Plays.Count)
        {
            return book.Plays[playID];
        }
        else
        {
            return null;
        }

    }

    public DefensivePlay GetTestPlay()
    {
        foreach (DefensivePlay play in Plays)
        {
            if (play.TestPlay == true)
                return play.Duplicate<DefensivePlay>();
        }

        return Plays[0].Duplicate<DefensivePlay>();
    }

	public DefensivePlay GetRandom( DefensivePlay.DistanceTypes distType , DefensivePlay.CoverTypes coverType , bool IncludeAllDistanceTypes )
	{
		List<int> playIDs = GetPlayIDs( distType , coverType );
		if( playIDs.Count == 0 )
		{
			Debug.LogError( "No Plays Exist" );
			return null;
		}
		// Random.Range with ints excludes the upper bound, so for three matches it yields position
		// 0, 1 or 2, which is then mapped back to an index into Plays.
		int playIDIdx = playIDs[ Random.Range( 0 , playIDs.Count ) ];
	
		return Plays[playIDIdx].Duplicate<DefensivePlay>();
	}

	public List<int> GetPlayIDs( DefensivePlay.DistanceTypes distType , DefensivePlay.CoverTypes coverType )
	{
		List<int> playIDs = new List<int>();
		for( int i = 0 ; i < Plays.Count ; i ++ )
		{
			// A play matches when its DistType has every flag that distType has: a filter of flags
			// A|B accepts a play flagged A|B|C but rejects one flagged only A.
			if( ( Plays[i].DistType & distType ) == distType )
			{
				if( coverType == DefensivePlay.CoverTypes.All )
				{
					playIDs.Add( i );
				}
				else if( Plays[i].CoverType == coverType )
				{
					playIDs.Add( i );
				}
				else
				{
					// Not the right type of play
				}
			}
		}

		return playIDs;
	}
	
	void LogList( List<int> list )
	{
		string listString = string.Empty;
		
		foreach( int t in list )
		{
			listString += t.ToString() + ", ";
		}
		
		Debug.Log( "PlayIDs: " + listString );
	}
}
