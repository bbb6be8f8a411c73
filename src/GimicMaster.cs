/*
 * Base class for stage hazards. Unity's 2D collision and trigger callbacks check for the Player
 * tag, store that object in player, and then call a virtual hook that subclasses override. Both
 * base hooks are empty.
 */
using UnityEngine;

public class GimicMaster : MonoBehaviour
{
    protected GameObject player;

    void OnCollisionEnter2D(Collision2D col)
    {
        if (col.gameObject.tag == "Player")
        {
            player = col.gameObject;
            CollidedPlayer();
        }
    }

    protected virtual void CollidedPlayer()
    {
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "Player")
        {
            player = col.gameObject;
            TriggeredPlayer();
        }
    }

    protected virtual void TriggeredPlayer()
    {
    }
}
