/*
 * An invisible trigger: when the player enters, it activates the linked gimic if one is set, then
 * deactivates itself so it fires only once.
 */
using UnityEngine;

public class GimicStarter : MonoBehaviour
{

    [SerializeField]
    GameObject gimic;

    // Use this for initialization
    void Awake()
    {
        GetComponent<SpriteRenderer>().enabled = false;
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "Player")
        {
            if (gimic != null)
            {
                gimic.SetActive(true);
            }
            gameObject.SetActive(false);
        }
    }
}
