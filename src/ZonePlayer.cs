/*
 * Plain data linking a player, a defender and a coverage status.
 */
using UnityEngine;


public class ZonePlayer {

	public enum Statuses{None, Covered, DoubleCovered}
	public Statuses Status;
	public FP_Controller_Base Player;
	public FP_Controller_Base Defender;

	public ZonePlayer(){}
}
