/*
 * Ends the stage when the player enters: it plays the clear sound, stops the music, freezes and
 * hides the player, then calls Clear on the scene's StageManager.
 */
using UnityEngine;

public class Goal : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
		
	}
	
	void OnTriggerEnter2D (Collider2D col) {
        if (col.gameObject.tag == "Player") {

            SoundManager.Instance.PlayLongSE(0);
            SoundManager.Instance.StopBGM();

            col.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
            col.gameObject.SetActive(false);
            FindObjectOfType<StageManager>().Clear();
        }
    }
}
