/*
 * Caches the names of every clip in the sibling Animation component during Awake, in enumeration
 * order, so callers can look up a clip name by its position.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnimIndex : MonoBehaviour {

	List<string> _clipNames								= new List<string>();
	
	// Use this for initialization
	void Awake () {
		if(string.Equals(gameObject.name, "Panel-Player"))
			print("Panel Player is Awake");



		InitList();
	}

	void OnEnable()
	{
	}

	void Start () {
	}
	
	public void showClipNames () {
	}
	
	void InitList()
	{
		foreach(AnimationState state in GetComponent<Animation>())
		{
			_clipNames.Add(state.name);
		}
	}
	
	/// <summary>
	/// Returns null for an index at or past the clip count; with three clips, index 3 yields null.
	/// </summary>
	public string ClipByIndex(int index)
	{
		if(index < _clipNames.Count)
		{
			return _clipNames[index];
		}
		else
			return null;
	}
}
