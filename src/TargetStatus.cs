/*
 * Single query reporting whether an implementing target is currently live.
 */
using UnityEngine;

public interface TargetStatus
{
	bool IsLive();
}
