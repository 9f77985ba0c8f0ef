/*
 * Chooses the defensive play for the next snap. A distance type is drawn at random, with odds set
 * by field position, yards to go, time left and down. The playbook then returns a random play of
 * that type, or a test play. When nothing is returned, a copy of the playbook's first play is
 * used, and the cover type is always All.
 */
using UnityEngine;

public class DefensiveCoordinator : MonoBehaviour
{
    public enum DefensivePlays
    {
        Base,
        RotateLeft,
        RotateRight,
        DoubleRandom,
        DoubleBest,
        DoubleDeepest,
        DoubleFastest,
        DoubleTopScorer,
        UnderShadow,
        CenterField,
        DeepCenterField,
    };

    public static DefensivePlay GetDefensivePlay(bool useTestPlay)
    {
        GT2_DefensivePlaybook playbook = GT2_DefensivePlaybook.LoadPlaybook();
        DefensivePlay defPlay = null;

        DefensivePlay.DistanceTypes distType = DetermineDistanceType();
        DefensivePlay.CoverTypes coverType = CoverType();

        if (useTestPlay)
        {
            defPlay = playbook.GetTestPlay();
        }
        else
        {
            defPlay = playbook.GetRandom(distType, coverType, true);
        }
        if (defPlay == null)
        {
            defPlay = playbook.Plays[0].Duplicate<DefensivePlay>();
        }

        return defPlay;
    }

    public static DefensivePlay.DistanceTypes DetermineDistanceType()
    {
        return DetermineDistanceType(
            DownAndDistanceController.Instance.Down,
            DownAndDistanceController.Instance.Distance,
            DownAndDistanceController.Instance.BallFieldPosition,
            Clocks.Instance.GameTime,
            ScoreKeeper_Base.Instance.ScoreToBeat - ScoreKeeper_Base.Instance.CurrentScore);
    }

    /// <summary>
    /// Checks field position bands first, then short yardage under 3 yards. Within short yardage,
    /// little time left is checked before fourth down, so the late-game odds win on any down.
    /// </summary>
    public static DefensivePlay.DistanceTypes DetermineDistanceType(int down, float firstDownDistance, float fieldPos, float time, int scoreDifference)
    {
        float yardsToGo = firstDownDistance;
        float smallGoThresh = 3.0f;

        //On 30 yard line or closer
        if (fieldPos > 45)
        {
            // Random.value never exceeds 1, so this band never yields Long: 25% Medium and 75%
            // Short.
            return CalcDistType(0, 0.75f, 1.0f);
        }
        else if (fieldPos > 40)
        {
            if (yardsToGo < smallGoThresh)
            {
                if (time < 12) //75% of game over (Hurry up offense)
                {
                    // Late short yardage: 50% Long, 20% Medium, 30% Short.
                    return CalcDistType(0, 0.3f, 0.5f);
                }
                if (down == 4) //4th down and short
                {
                    return CalcDistType(0, 0.75f, 1);
                }
            }
            // Default in this band: 5% Long, 40% Medium, 55% Short.
            return CalcDistType(0, 0.55f, 0.95f);
        }
        else if (fieldPos > 30)
        {
            if (yardsToGo < smallGoThresh)
            {
                if (time < 12) //75% of game over
                {
                    return CalcDistType(0, 0.3f, 0.5f);
                }
                if (down == 4) //4th down and short
                {
                    // Fourth and short here: 20% Long, 30% Medium, 50% Short.
                    return CalcDistType(0, 0.5f, 0.8f);
                }
            }
            return CalcDistType(0, 0.55f, 0.95f);
        }
        //If we are anywhere else
        else
        {
            if (yardsToGo < smallGoThresh)
            {
                if (time < 12) //75% of game over
                {
                    return CalcDistType(0, 0.3f, 0.5f);
                }
                if (down == 4) //4th down and short
                {
                    return CalcDistType(0, 0.6f, 0.8f);
                }
            }
            // Default outside the bands: 40% Long, 30% Medium, 30% Short.
            return CalcDistType(0, 0.3f, 0.6f);
        }
    }

    /// <summary>
    /// Draws one value in [0, 1] and tests the thresholds from the top. With (0, 0.3, 0.5) it gives
    /// Long above 0.5 (50%), Medium above 0.3 (20%) and Short above 0 (30%). The combined flags
    /// come only when the draw is at or below shortPct, which with 0 means a draw of exactly 0.
    /// </summary>
    public static DefensivePlay.DistanceTypes CalcDistType(float shortPct, float medPct, float longPct)
    {
        float rand = Random.value;
        if (rand > longPct)
        {
            return DefensivePlay.DistanceTypes.Long;
        }
        else if (rand > medPct)
        {
            return DefensivePlay.DistanceTypes.Medium;
        }
        else if (rand > shortPct)
        {
            return DefensivePlay.DistanceTypes.Short;
        }
        else
        {
            return DefensivePlay.DistanceTypes.Long | DefensivePlay.DistanceTypes.Medium | DefensivePlay.DistanceTypes.Short;
        }
    }

    public static DefensivePlay.CoverTypes CoverType()
    {        
        return DefensivePlay.CoverTypes.All;
    }
}
