/*
 * Holds a single public canCollide flag, on by default, for other code to read.
 */
using UnityEngine;

public class Block : MonoBehaviour
{
    public bool canCollide = true;

}
