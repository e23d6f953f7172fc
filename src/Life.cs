using UnityEngine;

/// <summary>
/// Hit points; at zero the game is over.
/// </summary>
public class Life : MonoBehaviour
{
    public int hp = 100;
    private Manager manager;

    void Start()
    {
        manager = GameObject.FindGameObjectWithTag("Manager").GetComponent<Manager>();
    }

    public void GetDmg(int damage)
    {
        hp -= damage;
        if (hp <= 0)
        {
            manager.GameOver();
        }
    }
}
