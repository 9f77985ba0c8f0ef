// Stand-in for Camera Path Animator's CameraPathAnimator: Play only records that the path is playing.
using UnityEngine;

public class CameraPathAnimator : MonoBehaviour
{
	public bool isPlaying { get; private set; }

	public void Play()
	{
		isPlaying = true;
	}
}
