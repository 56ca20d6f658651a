/*
 * Singleton pool of wheel motion routines. initAnimations builds one sequence per routine on a
 * given transform. getAnimation then randomly picks one whose level range covers the requested
 * level, rewinds it and plays it, so it must follow initAnimations.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class MovementRotines : MonoBehaviour   
{
    public MovementRotine[] rotines;
    public bool isRelative;
    public static MovementRotines instance;
    public int testRoutine = -1;

    public List<Sequence> animations = new List<Sequence>();

    void Awake()
    {
        if (instance == null) instance = this;
        else
        {
            Destroy(gameObject);
        }
    }

    public void initAnimations(Transform objectToMove)
    {
        animations = new List<Sequence>();
        for (int i=0; i<rotines.Length; i++)
        {
            MovementRotine routine = rotines[i];
            routine.Init(objectToMove, isRelative);
            animations.Add(routine.getAnimation());
        }
    }

    public Sequence getAnimation(int totalLevel)
    {
        Debug.Log(animations);

        // The random index is drawn from animations but applied to rotines, which have equal
        // counts after initAnimations.
        int idx = Random.Range(0, animations.Count);
        MovementRotine routine = rotines[idx];
        // If no routine covers the level, any pick is accepted. Otherwise a pick outside its range
        // recurses for a fresh random pick.
        bool anyFits = System.Array.Exists(rotines, r => (totalLevel >= r.minLevel || r.minLevel == -1) && (totalLevel <= r.maxLevel || r.maxLevel == -1));
        if (!anyFits || totalLevel >= routine.minLevel || routine.minLevel == -1)
        {
            
            if(!anyFits || totalLevel <= routine.maxLevel || routine.maxLevel == -1)
            {
                // testRoutine, when not -1, replaces the pick after the range check, forcing that
                // routine.
                if(testRoutine != -1)
                {
                    idx = testRoutine;
                }
                Sequence anim = animations[idx];

                anim.Rewind(true);
                anim.Play();

                return anim;
            }

        }

        return getAnimation(totalLevel);
    }
}
