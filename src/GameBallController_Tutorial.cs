/*
 * Adds nothing; it inherits all behavior from GameBallController_Base.
 */
using UnityEngine;

public class GameBallController_Tutorial : GameBallController_Base
{
}
