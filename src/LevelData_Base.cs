/*
 * Serializable asset holding a flag, one object and level settings.
 */
using UnityEngine;
using System.Collections.Generic;


public class LevelData_Base : ScriptableObject 
{
    public bool ShouldUse = false;
    public GameObject MyObject;
    public List<LevelSettings_Base> myList;
}
