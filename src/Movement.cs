/*
 * One rotation step: degrees between -360 and 360, a duration and a start delay.
 */
using UnityEngine;

[System.Serializable]
public class Movement
{
    [Range(-360, 360)]
    public int amount;
    public float duration;
    public float delay;
}
