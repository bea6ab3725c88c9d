/*
 * Holds diamond settings and the Explosion-to-FallDown state. SetExplosionTargetPosition tweens
 * the object to the target over 0.5 seconds, and ExplosionEnd then sets FallDown.
 */
using DG.Tweening;
using QFramework;
using UnityEngine;

public class DiamondController : DropItemController
{
    public int score = 10;

    public Vector3 explosionTargetPosition;

    public DiamondState state;

    public float followSpeed = 0.1f;
    public float moveSpeed = 0.06f;

    protected bool isFollow;

    public virtual void SetExplosionTargetPosition(Vector3 targetPosition)
    {
        explosionTargetPosition = targetPosition;
        base.transform.DOMove(explosionTargetPosition, 0.5f).OnComplete(ExplosionEnd);
    }

    protected virtual void ExplosionEnd()
    {
        state = DiamondState.FallDown;
    }
}
