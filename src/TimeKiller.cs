/*
 * Destroys its object TimeInMin seconds after start, optionally spawning the spawn prefab at its
 * position first.
 */
using UnityEngine;

public class TimeKiller : MonoBehaviour
{
    public bool isPostSpawn;
    public GameObject spawn;

    public float TimeInMin = 0.1f;

    void Start()
    {

        Invoke(nameof(KillMe), TimeInMin);
    }

    void KillMe()
    {
        if (isPostSpawn)
        {
            Instantiate(spawn, transform.position, Quaternion.identity);
        }
        Destroy(this.gameObject);
    }
}
