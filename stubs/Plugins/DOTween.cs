// Stand-in for DOTween / DOTween Pro (DG.Tweening): restart by id finds the DOTweenAnimation components.
using UnityEngine;

namespace DG.Tweening
{
	public static class DOTween
	{
		/// <summary>Restarts every active DOTweenAnimation whose id matches; returns how many.</summary>
		public static int Restart(object id)
		{
			string key = System.Convert.ToString(id);
			int count = 0;
			foreach (DOTweenAnimation anim in (DOTweenAnimation[])Object.FindObjectsOfType(typeof(DOTweenAnimation)))
			{
				if (anim.id == key)
				{
					anim.DORestart();
					count++;
				}
			}
			return count;
		}
	}

	public class DOTweenAnimation : MonoBehaviour
	{
		public string id = "";

		/// <summary>How often this animation was (re)started.</summary>
		public int restarts { get; private set; }

		public void DORestart()
		{
			restarts++;
		}

		public void DORestartById(string id)
		{
			DOTween.Restart(id);
		}
	}
}
