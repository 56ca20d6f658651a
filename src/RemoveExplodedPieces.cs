/*
 * Explodable add-on that appends each fragment it receives to a static list shared by all
 * instances, so pieces from every explosion accumulate there.
 */
using System.Collections.Generic;
using UnityEngine;

public class RemoveExplodedPieces : ExplodableAddon
{
    public static List<GameObject> allFragments = new List<GameObject>();
    public override void OnFragmentsGenerated(List<GameObject> fragments)
    {
        foreach(GameObject frag in fragments)
        {

            allFragments.Add(frag);
        }
    }
}
