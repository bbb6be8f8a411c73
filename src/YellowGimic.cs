/*
 * Makes a child block blink: while hidden it waits disTime seconds, then it is shown for appTime
 * seconds, and the cycle repeats. The first switch turns the block on.
 */
using UnityEngine;

public class YellowGimic : MonoBehaviour
{

    [SerializeField]
    GameObject childBlock;

    [SerializeField]
    float disTime;

    [SerializeField]
    float appTime;

    float timer;

    bool isApper;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // e.g. with disTime 2 and appTime 1, the block appears once the timer passes 2 and
        // disappears 1 second later. Any time past the limit is dropped when the timer resets to
        // 0.
        timer += Time.deltaTime;

        if (isApper)
        {
            if(timer > appTime)
            {
                isApper = false;
                timer = 0f;
                childBlock.SetActive(false);
            }
        }
        else
        {
            if(timer> disTime)
            {
                isApper = true;
                timer = 0f;
                childBlock.SetActive(true);
            }
        }

    }
}
