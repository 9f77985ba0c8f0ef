using UnityEngine;

/// <summary>
/// Marks the root bone of a player model: the reaction camera follows this bone rather than the player's root.
/// </summary>
public class FP_RootBoneLocator : MonoBehaviour
{
}
