/*
 * Data asset of player tuning. PlayerController uses jumpStrength as the jump impulse and runSpeed
 * as horizontal speed.
 */
using UnityEngine;


[CreateAssetMenu(fileName = "PlayerStats", menuName = "PlayerStats", order = 0)]

public class PlayerStats : ScriptableObject {

    public float jumpStrength;
    public float runSpeed;

    [Range(0, 50)]
    public float gravityPull;

    public float throwStrength;

    public bool canWallJump;
    public bool airControl;
    public bool godMode;
}
