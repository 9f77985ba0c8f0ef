using UnityEngine;
using System;
using SIS;

/// <summary>
/// Energy gate for games, kept in the one-row Energy table: a number of charges (nMaxCharges when
/// full), one used per game, one coming back every nRefillSeconds of real time since nLastRefill.
/// The unlimited-energy purchase (nUnlimited) lifts the gate.
/// </summary>
public class EnergyController : MonoBehaviour
{
	public const string UnlimitedEnergyProductID = "gt2_unlimited_energy";

	private static EnergyController _instance;

	#region Singleton

	/// <summary>
	/// An EnergyController in the scene, else a new one on "__MenuControllers" (created when absent).
	/// </summary>
	public static EnergyController Instance
	{
		get
		{
			if (!_instance)
			{
				EnergyController[] controllers = FindObjectsOfType(typeof(EnergyController)) as EnergyController[];
				if (controllers.Length > 0)
				{
					_instance = controllers[0];
				}
			}

			if (_instance == null)
			{
				GameObject container = GameObject.Find("__MenuControllers");
				if (container == null)
				{
					container = new GameObject();
					container.name = "__MenuControllers";
				}
				_instance = container.AddComponent<EnergyController>();
			}
			return _instance;
		}
	}

	#endregion

	#region Energy

	/// <summary>
	/// The menu's energy display starts from the energy refilled for the time passed.
	/// </summary>
	void Start()
	{
		CheckAndRefill();
		ShowEnergy();
	}

	public bool CanPlay()
	{
		CheckAndRefill();
		return GetEnergyInt("nUnlimited") > 0 || GetEnergyInt("nCharges") > 0;
	}

	/// <summary>
	/// Uses one charge for a game. Leaving a full bar starts the refill clock.
	/// </summary>
	public void IncrementDrain()
	{
		CheckAndRefill();
		if (GetEnergyInt("nUnlimited") > 0)
			return;

		int charges = GetEnergyInt("nCharges");
		if (charges >= GetEnergyInt("nMaxCharges"))
		{
			SetEnergyInt("nLastRefill", Now());
		}
		SetEnergyInt("nCharges", Mathf.Max(0, charges - 1));
		ShowEnergy();
	}

	/// <summary>
	/// Gives back one charge for every refill period passed since the last refill, up to full.
	/// </summary>
	public void CheckAndRefill()
	{
		int charges = GetEnergyInt("nCharges");
		int maxCharges = GetEnergyInt("nMaxCharges");
		if (charges >= maxCharges)
			return;

		int period = Mathf.Max(1, GetEnergyInt("nRefillSeconds"));
		int lastRefill = GetEnergyInt("nLastRefill");
		int periods = (Now() - lastRefill) / period;
		if (periods <= 0)
			return;

		SetEnergyInt("nCharges", Mathf.Min(maxCharges, charges + periods));
		SetEnergyInt("nLastRefill", lastRefill + periods * period);
		ShowEnergy();
	}

	public void FillEnergyMax()
	{
		SetEnergyInt("nCharges", GetEnergyInt("nMaxCharges"));
		SetEnergyInt("nLastRefill", Now());
		ShowEnergy();
	}

	/// <summary>
	/// Hands the charges and the fill of the charge in progress (full when the bar is full or
	/// unlimited) to the menu's energy display.
	/// </summary>
	private void ShowEnergy()
	{
		int charges = GetEnergyInt("nCharges");
		float fill = 1f;
		if (GetEnergyInt("nUnlimited") == 0 && charges < GetEnergyInt("nMaxCharges"))
		{
			fill = Mathf.Clamp01((Now() - GetEnergyInt("nLastRefill")) / (float)Mathf.Max(1, GetEnergyInt("nRefillSeconds")));
		}
		MenuScriptsController.Instance.SetEnergy(fill, charges);
	}

	#endregion

	#region Unlimited purchase

	/// <summary>
	/// Records the unlimited-energy purchase when the store reports it paid.
	/// </summary>
	public void CheckIfUnlimitedEnergyPurchased()
	{
		if (DBManager.isPurchased(UnlimitedEnergyProductID))
		{
			SetUnlimitedPurchase(true);
		}
	}

	public void SetUnlimitedPurchase(bool purchased)
	{
		SetEnergyInt("nUnlimited", purchased ? 1 : 0);
		ShowEnergy();
	}

	#endregion

	#region Database

	private static int Now()
	{
		return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
	}

	private static int GetEnergyInt(string column)
	{
		return DB.QueryInt("SELECT " + column + " FROM Energy WHERE nEnergyID = 1", column);
	}

	private static void SetEnergyInt(string column, int value)
	{
		DB.Execute("UPDATE Energy SET " + column + " = ? WHERE nEnergyID = 1", value);
	}

	#endregion
}
