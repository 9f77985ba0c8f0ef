using UnityEngine;

/// <summary>
/// What a hit on this object is worth: targets score their hit value (ScoreKeeper_Base works out the points),
/// bonuses add their bonus value as time or balls.
/// </summary>
public class Scoreable : MonoBehaviour, IScoreable
{
	#region Fields
	[SerializeField] int _baseHitValue = 1;
	[SerializeField] int _bonusValue;
	[SerializeField] float _scoreMultiplier = 1f;
	[SerializeField] TargetRigNode.TargetTypes _targetType;
	#endregion

	#region Properties
	public int BaseHitValue
	{
		get { return _baseHitValue; }
		set { _baseHitValue = value; }
	}

	public int BonusValue
	{
		get { return _bonusValue; }
		set { _bonusValue = value; }
	}

	public float ScoreMultiplier
	{
		get { return _scoreMultiplier; }
		set { _scoreMultiplier = value; }
	}

	public TargetRigNode.TargetTypes TargetType
	{
		get { return _targetType; }
	}

	public GameObject IGameObject
	{
		get { return gameObject; }
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// Reports one hit to the score keeper; returns the points scored (0 for a bonus).
	/// </summary>
	public int ReportHit()
	{
		if (_targetType == TargetRigNode.TargetTypes.BonusTime || _targetType == TargetRigNode.TargetTypes.BonusBalls)
		{
			ScoreKeeper_Base.Instance.ReportBonus(this);
			return 0;
		}
		return ScoreKeeper_Base.Instance.CalculateAndReportScore(gameObject);
	}
	#endregion
}
