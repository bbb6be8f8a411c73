using UnityEngine;

public class Gimic1 : GimicMaster
{
    protected override void ColledPlayer()
    {
        player.GetComponent<PlayerDeath>().Death();
        base.ColledPlayer();
    }

    protected override void TriggeredPlayer()
    {
        base.TriggeredPlayer();
    }
}
