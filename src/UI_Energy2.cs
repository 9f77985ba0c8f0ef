using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Energy display: the fill of the charge in progress and the number of full charges.
/// </summary>
public class UI_Energy2 : MonoBehaviour
{
	/// <summary>Fill of the charge in progress, 0 to 1.</summary>
	public float Energy;
	public int Charges;
	public Image energyFill;
	public TextMeshProUGUI chargesLabel;

	void Update()
	{
		energyFill.fillAmount = Energy;
		chargesLabel.text = Charges.ToString();
	}
}
