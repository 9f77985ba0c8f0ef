using UnityEngine;
using Heyzap;

/// <summary>
/// The game's ads through the Heyzap mediation: interstitials and incentivised (rewarded) videos, each
/// fetched and shown by placement tag.
/// </summary>
public class GT_AdController : MonoBehaviour
{
	#region PropertiesMemberVariables
	private static GT_AdController _instance;

	/// <summary>Placement of the interstitial shown when leaving the game summary.</summary>
	public static string gameSummary = "gameSummary";
	/// <summary>Placement of the rewarded video behind the summary's earn-cash button.</summary>
	public static string bonusCash = "bonusCash";
	#endregion

	void Start()
	{
		HZIncentivizedAd.SetDisplayListener(IncentivisedAdListener);
		PreloadGameSummaryAd();
		PreloadIncentivizedBonusCashAd();
	}

	#region Interstitials
	public static void RequestInterstitial(string placement)
	{
		HZInterstitialAd.Fetch(placement);
	}

	public static bool IsInterstitialAvailable(string placement)
	{
		return HZInterstitialAd.IsAvailable(placement);
	}

	/// <summary>
	/// Shows the placement's ad if one is fetched; either way asks for the next one.
	/// </summary>
	public static void ShowInterstitial(string placement)
	{
		if (IsInterstitialAvailable(placement))
		{
			HZInterstitialAd.Show(placement);
		}
		else
		{
			Debug.Log("No interstitial to show: " + placement);
		}
		RequestInterstitial(placement);
	}

	public void PreloadGameSummaryAd()
	{
		RequestInterstitial(gameSummary);
	}

	/// <summary>
	/// Ogury ads come through the same mediation as interstitials.
	/// </summary>
	public void ShowOguryAd(string placement)
	{
		ShowInterstitial(placement);
	}
	#endregion

	#region IncentivisedAds
	public static void RequestIncentivizedAd(string placement)
	{
		HZIncentivizedAd.Fetch(placement);
	}

	public static bool IsIncentivisedAdAvailable(string placement)
	{
		return HZIncentivizedAd.IsAvailable(placement);
	}

	public static void ShowIncentivisedAd(string placement)
	{
		if (IsIncentivisedAdAvailable(placement))
		{
			HZIncentivizedAd.Show(placement);
		}
		else
		{
			Debug.Log("No incentivised ad to show: " + placement);
		}
		RequestIncentivizedAd(placement);
	}

	public void PreloadIncentivizedBonusCashAd()
	{
		RequestIncentivizedAd(bonusCash);
	}

	/// <summary>
	/// A rewarded video watched to the end offers its bonus.
	/// </summary>
	void IncentivisedAdListener(string state, string tag)
	{
		if (state == "incentivized_result_complete")
		{
			PanelController2.Instance.ShowCollectBonusPanel(UIMenuController_CollectBonus.BonusTypes.Video);
		}
	}
	#endregion

	#region PropertiesSingleton
	public static GT_AdController Instance
	{
		get
		{
			if (!_instance)
			{
				GT_AdController[] controllers = FindObjectsOfType(typeof(GT_AdController)) as GT_AdController[];
				if (controllers.Length > 0)
				{
					_instance = controllers[0];
				}
			}
			if (_instance == null)
			{
				GameObject go = new GameObject();
				_instance = go.AddComponent<GT_AdController>();
				go.name = "__MenuControllers";
			}
			return _instance;
		}
	}
	#endregion
}
