/*
 * Data asset for tombstone flight: speed along its heading, constant sink speed, and a bounce
 * count copied at each throw.
 */
using UnityEngine;


[CreateAssetMenu(fileName = "TombstoneStats", menuName = "TombstoneStats", order = 0)]

public class TombstoneStats : ScriptableObject
{
    public float strength;
    public float gravityPull;
    public int bounces;
}
