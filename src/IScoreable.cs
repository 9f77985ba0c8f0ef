/*
 * Exposes an object's hit and bonus values, score multiplier, GameObject and target type.
 */
using UnityEngine;

public interface IScoreable
{
    int BaseHitValue { get; set; }

    int BonusValue { get; set; }

    float ScoreMultiplier { get; set; }

    GameObject IGameObject { get; }

    TargetRigNode.TargetTypes TargetType { get; }
}
