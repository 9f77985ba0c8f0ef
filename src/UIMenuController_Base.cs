/*
 * Adds nothing to MessengerEnabledBehavior; the info, share and currency menu controllers derive
 * from it.
 */
using UnityEngine;

public class UIMenuController_Base : MessengerEnabledBehavior
{
}
