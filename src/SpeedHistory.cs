/*
 * Keeps a rolling window of the last 10 speed samples and averages them. The constructor seeds a
 * 0, so the average starts at 0 and includes that seed until ten more samples push it out. For
 * example, after adding 10 and 20, the samples are 0, 10 and 20 and the average is 10.
 */
using UnityEngine;
using System.Collections.Generic;

		
public class SpeedHistory
{

	List<float> _speedHistory;
	const int maxSpeedHistory = 10;
		
	#region constuctor
		// constructor
	public SpeedHistory()
	{
		_speedHistory = new List<float>();
		AddSpeed(0);
	}
	#endregion
		
	#region methods
	public void AddSpeed(float newSpeed)
	{
		_speedHistory.Add(newSpeed);

		// Dropping the oldest sample keeps the count at or below 10.
		if (_speedHistory.Count > maxSpeedHistory) {
			_speedHistory.RemoveAt (0);
		}
	}
		
	public float AverageSpeed {
		get {
			float sum = 0;
			foreach( float speed in _speedHistory) {
				sum += speed;
			}
			// The constructor's seed means the count is never zero after construction.
			if (_speedHistory.Count > 0) {
				return sum / _speedHistory.Count;
			} else {
				return 0;
			}
		}
	}
	#endregion

}
