/*
 * Spawns a random prefab from the list as a child of this object every 1.53 seconds, starting 0.1
 * seconds after Start.
 */
using UnityEngine;

public class GimicMaker : MonoBehaviour
{

    [SerializeField]
    GameObject[] gameObjectList;

    // Use this for initialization
    void Start()
    {
        InvokeRepeating("MakeObject", 0.1F, 1.53f);
    }

    void MakeObject()
    {
        // The integer Random.Range excludes its upper bound, so with 3 prefabs the index is 0, 1
        // or 2.
        int randomIndex = Random.Range(0, gameObjectList.Length);
        GameObject.Instantiate(gameObjectList[randomIndex], this.transform);
    }
}
