/*
 * Declares creating new instances of a type, optionally from a source object, and copying one
 * object onto another.
 */
using UnityEngine;

public interface ICopyPaste {
	
	T Duplicate<T>() where T : new();

	T Duplicate<T>(object src)	where T :new();

	object Copy (object srcObj, object targetObj);


}
