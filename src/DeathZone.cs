/*
 * Calls Death on a Player-tagged object that collides with this one and destroys any other
 * colliding object.
 */
using UnityEngine;

public class DeathZone : MonoBehaviour
{

    private void OnCollisionEnter2D(Collision2D col)
    {
        if (col.gameObject.tag == "Player")
        {
            col.gameObject.GetComponent<PlayerDeath>().Death();
        }
        else
        {
            Destroy(col.gameObject);
        }
    }
}
