/*
 * Holds three public UILabel references and defines no behaviour of its own.
 */
using UnityEngine;

public class UIMenuController_CurrencyManager : UIMenuController_Base
{
    public UILabel accountBalance;
    public UILabel teamBalance;
	public UILabel transferLabel;
}
