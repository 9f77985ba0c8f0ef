/*
 * Base for target rig nodes that react to hits. A Blast-tagged trigger or a Football-tagged
 * collision clears the live flag and starts an overridable coroutine. The blast path ignores the
 * live flag, while the football path only runs while IsLive is true.
 */
using UnityEngine;
using System.Collections;

public class ColliderNode_Base : TargetRigNode 
{
    [SerializeField] protected TargetSpecialTypes _targetSpecialType;
    public virtual TargetRigNode.TargetSpecialTypes TargetSpecialType
    {
        get { return _targetSpecialType; }
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Blast")
        {
            _isLive = false;
            // The default TriggerEnter_CR only logs, so subclasses override it to give the blast
            // its effect.
            StartCoroutine(TriggerEnter_CR(other));
        }
    }
    
    public virtual IEnumerator TriggerEnter_CR(Collider other)
    {
        Debug.Log ("Collision from Blast");
        yield return null; 
    }

    /// <summary>
    /// Unity runs an IEnumerator collision callback as a coroutine. The reaction starts as a
    /// separate coroutine, so subclasses override CollisionReaction rather than this method.
    /// </summary>
    public virtual IEnumerator OnCollisionEnter(Collision collision)
    {
        if(collision.collider.tag == "Football" && IsLive) 
        {
            _isLive = false;
            StartCoroutine(CollisionReaction(collision));
        }
        
        yield return null;
    }
    
    protected virtual IEnumerator CollisionReaction(Collision collision)
    {
        yield return null;
    }
}
