/*
 * Turns a list of Movement steps into a paused, endlessly looping DOTween sequence of z rotations
 * on a transform. minLevel and maxLevel bound the levels the routine may be chosen for, with -1
 * meaning no bound.
 */
using DG.Tweening;
using UnityEngine;

[System.Serializable]
public class MovementRotine
{
    public Movement[] movements;
    public float interval;
    public Ease ease = Ease.Linear;
    public int minLevel = -1, maxLevel = -1;

    private Sequence animation;

    /// <summary>
    /// Must run before getAnimation, and each call replaces the sequence. With isRelative, each
    /// step's angle adds to the current rotation instead of targeting an absolute angle.
    /// </summary>
    public void Init(Transform transform, bool isRelative)
    {
        animation = DOTween.Sequence();
        for (int i = 0; i < movements.Length; i++)
        {
            Movement step = movements[i];

            Tweener tween = transform.DORotate(new Vector3(0, 0, step.amount), step.duration, RotateMode.FastBeyond360)
                .SetDelay(step.delay)
                .SetEase(ease);
            
            animation.Append(tween);

            if(isRelative)
                animation.SetRelative();
        }

        animation.SetLoops(-1);
        animation.Pause();
    }

    public Sequence getAnimation()
    {
        return animation;
    }
}
