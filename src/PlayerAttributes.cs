using UnityEngine;
using System;
using System.Reflection;

/// <summary>
/// One player's record as the Players and FreeAgents tables store it. Each field is the column named after it:
/// "_speedP" is nSpeedP and "_firstName" sFirstName (text fields take "s", the rest "n"). Ratings run 0-100 and
/// each P field is the potential its rating can be raised to.
/// </summary>
[Serializable]
public class PlayerAttributes
{
	public string _firstName = string.Empty;
	public string _lastName = string.Empty;
	public string _biography = string.Empty;
	/// <summary>FP_PlayerAttributes.Positions</summary>
	public int _position;
	public int _number;
	public int _bodyType;
	public int _cost;
	/// <summary>1 active roster, 2 bench, 3 for sale.</summary>
	public byte _status;
	public int _minAvailForSale;
	public int _maxAvailForSale;

	public float _speed;
	public float _speedP;
	public float _acceleration;
	public float _accelerationP;
	public float _agility;
	public float _agilityP;
	public float _strength;
	public float _strengthP;
	public float _jump;
	public float _jumpP;
	public float _awareness;
	public float _awarenessP;
	public float _catch;
	public float _catchP;
	public float _throwPower;
	public float _throwPowerP;
	public float _tackle;
	public float _tackleP;
	public float _block;
	public float _blockP;
	public float _evade;
	public float _evadeP;

	public static readonly FieldInfo[] Fields = typeof(PlayerAttributes).GetFields(BindingFlags.Public | BindingFlags.Instance);
	private static readonly string[] _ratings = { "speed", "acceleration", "agility", "strength", "jump", "awareness", "catch", "throwPower", "tackle", "block", "evade" };
	private static readonly string[] _firstNames = { "Jake", "Marcus", "Tyler", "Andre", "Chris", "Devin", "Luke", "Sam", "Ray", "Omar" };
	private static readonly string[] _lastNames = { "Carter", "Hayes", "Brooks", "Foster", "Reed", "Walsh", "Porter", "Grant", "Mills", "Stone" };

	#region Columns

	/// <summary>
	/// The column a field is stored in.
	/// </summary>
	public static string Column(FieldInfo field)
	{
		return (field.FieldType == typeof(string) ? "s" : "n") + char.ToUpper(field.Name[1]) + field.Name.Substring(2);
	}

	public static PlayerAttributes FromQuery(SQLiteQuery q)
	{
		PlayerAttributes a = new PlayerAttributes();
		foreach (FieldInfo f in Fields)
		{
			string column = Column(f);
			if (f.FieldType == typeof(string))
				f.SetValue(a, q.GetString(column));
			else if (f.FieldType == typeof(float))
				f.SetValue(a, (float)q.GetDouble(column));
			else
				f.SetValue(a, Convert.ChangeType(q.GetInteger(column), f.FieldType));
		}
		return a;
	}

	#endregion

	#region Ratings

	/// <summary>
	/// A rating by its name without the underscore ("throwPower"), or its potential.
	/// </summary>
	public float Rating(string name, bool potential)
	{
		return (float)GetType().GetField("_" + name + (potential ? "P" : string.Empty)).GetValue(this);
	}

	/// <summary>
	/// How far an upgrade of up to increment can raise the named rating without passing its potential.
	/// </summary>
	public float GetMaxPossible(string name, float increment)
	{
		return Mathf.Clamp(Rating(name, true) - Rating(name, false), 0f, increment);
	}

	/// <summary>
	/// The player's level 0-10: a tenth of the mean of the six athletic ratings and the position's own skill
	/// (throw power for a quarterback, catch for a receiver, tackle for a defender), rounded.
	/// </summary>
	public float Level(bool potential)
	{
		string skill = _position == 1 ? "throwPower" : (_position <= 4 ? "catch" : "tackle");
		float sum = Rating(skill, potential);
		for (int i = 0; i < 6; i++)
		{
			sum += Rating(_ratings[i], potential);
		}
		return Mathf.Clamp(Mathf.Round(sum / 70f), 0f, 10f);
	}

	/// <summary>
	/// A new player of the position at a random level between minLevel and maxLevel: each rating lies within 5 of
	/// ten times the level, and its potential up to potentialLevels levels higher (at most 100).
	/// </summary>
	public static PlayerAttributes Generate(int position, int minLevel, int maxLevel, int potentialLevels)
	{
		PlayerAttributes a = new PlayerAttributes();
		int level = UnityEngine.Random.Range(minLevel, maxLevel + 1);
		a._position = position;
		a._firstName = _firstNames[UnityEngine.Random.Range(0, _firstNames.Length)];
		a._lastName = _lastNames[UnityEngine.Random.Range(0, _lastNames.Length)];
		a._number = UnityEngine.Random.Range(1, 100);
		a._bodyType = UnityEngine.Random.Range(0, 3);
		foreach (string name in _ratings)
		{
			float rating = Mathf.Clamp(level * 10 + UnityEngine.Random.Range(-5, 5), 1, 99);
			a.GetType().GetField("_" + name).SetValue(a, rating);
			a.GetType().GetField("_" + name + "P").SetValue(a, Mathf.Min(100f, rating + UnityEngine.Random.Range(0, potentialLevels * 10 + 1)));
		}
		a._cost = 1000 * level;
		a._biography = "No. " + a._number + "|Level " + level;
		return a;
	}

	#endregion
}
