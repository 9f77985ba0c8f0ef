/*
 * Score keeper that only sets the conversion mode to None on Start.
 */
using UnityEngine;

public class Scorekeeper_Tutorial : ScoreKeeper_Base
{
  private void Start()
  {
    ConvertMode = ConvertModes.None;
  }

  private void Update()
  {

  }
}
