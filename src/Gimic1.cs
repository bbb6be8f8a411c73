/*
 * A hazard that kills the player on solid collision; trigger contact adds nothing beyond the empty
 * base hook.
 */
using UnityEngine;

public class Gimic1 : GimicMaster
{
    protected override void CollidedPlayer()
    {
        player.GetComponent<PlayerDeath>().Death();
        base.CollidedPlayer();
    }

    protected override void TriggeredPlayer()
    {
        base.TriggeredPlayer();
    }
}
