/*
 * Holds one serializable zone layout. Duplicate creates a new T and Copy copies the four fields
 * into it; T must be ZoneData or a subclass, or the casts in Copy throw.
 */
using UnityEngine;

[System.Serializable]
public class ZoneData : ICopyPaste
{
	
	public Vector3 position;
	public Vector3 scale;
	public Vector3 playerAlignment;
	public DefensiveZone.ZoneTypes zoneType;
	
	public T Duplicate<T>() where T : new()
    {
        return Duplicate<T>(this);
    }
    public T Duplicate<T>(object src) where T : new()
    {
        T newobj = new T();
        object returned = Copy(src, newobj);
        return (T)returned;
         
         
    }
    
    public object Copy(object srcObj, object targetObj)
    {
        ZoneData zSrc = (ZoneData)srcObj;
		ZoneData zTarget = (ZoneData)targetObj;
		
        zTarget.position = zSrc.position;
		zTarget.scale = zSrc.scale;
		zTarget.playerAlignment = zSrc.playerAlignment;
		zTarget.zoneType = zSrc.zoneType;
		
		return zTarget;
    }
	
	
	
}
