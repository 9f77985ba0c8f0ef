/*
 * Uses PlayerLoader_Base's loading and spawning as they are, overriding nothing.
 */
using UnityEngine;

public class PlayerLoader_MiniGame1 : PlayerLoader_Base {

}
