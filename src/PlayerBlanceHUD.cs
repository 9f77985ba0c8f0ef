using UnityEngine;
using DG.Tweening;

public class PlayerBlanceHUD : MonoBehaviour {

	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
