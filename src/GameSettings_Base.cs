/*
 * ScriptableObject listing a mini-game's levels, plus static path fragments. LevelController_Base
 * uses subFolderName to build the Resources.Load path.
 */
using UnityEngine;
using System.Collections.Generic;


public class GameSettings_Base : ScriptableObject 
{
    public static string assetPath = "Assets/Resources/";
    public static string subFolderName = "GameSettings/";
    public static string targetPrefabPath = "MiniGamePrefabs/Targets/";
    public static string miniGamePrefabResourcePath = "MiniGamePrefabs/";

    public List<LevelSettings_Base> levels;
}
