using UnityEngine;

/// <summary>
/// A loaded player's record and ratings. Ratings read from the stored record plus the temporary modifiers
/// (boosts add a Mod, turbo sets an Ovr that replaces the rating, OverrideAllAttributes replaces every rating).
/// </summary>
public class FP_PlayerAttributes : MonoBehaviour
{
	public enum Positions
	{
		None,
		QB,
		Receiver1,
		Receiver2,
		Receiver3,
		DB1,
		DB2,
		DB3,
		LB
	}

	/// <summary>
	/// PlayerAttributes._status values (1 is the active roster, 2 the bench).
	/// </summary>
	public enum PlayerTeamStatus
	{
		ForSale = 3
	}

	public PlayerAttributes _attributes = new PlayerAttributes();
	/// <summary>The Players row, or the FreeAgents row for a free agent.</summary>
	public int PlayerID;
	public int UniformID = 1;
	/// <summary>While set, a change of UniformID is applied on the next frame.</summary>
	public bool updateAppearance = true;
	/// <summary>While set, the renderers stay off until the appearance is next updated.</summary>
	public bool hiddenUntilUniformApplied;

	public float SpeedMod;
	public float AccelerationMod;
	public float AgilityMod;
	public float SpeedOvr;
	public float AccelerationOvr;

	private float _overrideAll;
	private FP_PlayerAppearance _appearance;

	#region Record

	public string FirstName
	{
		get { return _attributes._firstName; }
	}

	public string LastName
	{
		get { return _attributes._lastName; }
	}

	public Positions Position
	{
		get { return (Positions)_attributes._position; }
	}

	public int PlayerNumber
	{
		get { return _attributes._number; }
		set { _attributes._number = value; }
	}

	public int Cost
	{
		get { return _attributes._cost; }
	}

	public int BodyType
	{
		get { return _attributes._bodyType; }
	}

	/// <summary>
	/// The player's level, 0-10.
	/// </summary>
	public float Overall
	{
		get { return _attributes.Level(false); }
	}

	public static int CalcOverallPotentialLevel(PlayerAttributes attributes)
	{
		return (int)attributes.Level(true);
	}

	#endregion

	#region Ratings

	public float Speed
	{
		get { return Rated(_attributes._speed + SpeedMod, SpeedOvr); }
		set { _attributes._speed = value; }
	}

	public float Acceleration
	{
		get { return Rated(_attributes._acceleration + AccelerationMod, AccelerationOvr); }
		set { _attributes._acceleration = value; }
	}

	public float Agility
	{
		get { return Rated(_attributes._agility + AgilityMod, 0f); }
		set { _attributes._agility = value; }
	}

	public float Awareness
	{
		get { return Rated(_attributes._awareness, 0f); }
		set { _attributes._awareness = value; }
	}

	public float Strength
	{
		get { return Rated(_attributes._strength, 0f); }
		set { _attributes._strength = value; }
	}

	public float Jump
	{
		get { return Rated(_attributes._jump, 0f); }
		set { _attributes._jump = value; }
	}

	public float Catch
	{
		get { return Rated(_attributes._catch, 0f); }
		set { _attributes._catch = value; }
	}

	public float ThrowPower
	{
		get { return Rated(_attributes._throwPower, 0f); }
		set { _attributes._throwPower = value; }
	}

	public float Tackle
	{
		get { return Rated(_attributes._tackle, 0f); }
	}

	public float SpeedP { get { return _attributes._speedP; } }
	public float AccelerationP { get { return _attributes._accelerationP; } }
	public float AgilityP { get { return _attributes._agilityP; } }
	public float AwarenessP { get { return _attributes._awarenessP; } }
	public float StrengthP { get { return _attributes._strengthP; } }
	public float JumpP { get { return _attributes._jumpP; } }
	public float CatchP { get { return _attributes._catchP; } }
	public float ThrowPowerP { get { return _attributes._throwPowerP; } }
	public float TackleP { get { return _attributes._tackleP; } }

	/// <summary>
	/// Replaces every rating with value until called again; 0 clears the override.
	/// </summary>
	public void OverrideAllAttributes(int value)
	{
		_overrideAll = value;
	}

	private float Rated(float rating, float ratingOverride)
	{
		if (ratingOverride > 0f)
			return ratingOverride;
		return (_overrideAll > 0f) ? _overrideAll : rating;
	}

	#endregion

	#region Appearance

	public FP_PlayerAppearance Appearance
	{
		get
		{
			if (_appearance == null)
			{
				_appearance = new FP_PlayerAppearance(this);
			}
			return _appearance;
		}
	}

	public void ChangeUniform(int uniformID)
	{
		UniformID = uniformID;
		Appearance.UpdateAppearance();
	}

	private void Update()
	{
		if (hiddenUntilUniformApplied)
		{
			Appearance.SetVisible(false);
		}
		else if (updateAppearance && Appearance.AppliedUniformID != UniformID)
		{
			Appearance.UpdateAppearance();
		}
	}

	#endregion
}
