using UnityEngine;

/// <summary>
/// A coin on a trigger: the player picks it up.
/// </summary>
public class Coin : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            GameObject.FindGameObjectWithTag("Manager").GetComponent<Manager>().GetCoin();
            Destroy(gameObject);
        }
    }
}
