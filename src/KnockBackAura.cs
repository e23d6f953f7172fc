/*
 * While the player stays in the trigger, it is pushed every physics step through
 * FpsController.GetKnockback; with isDamaged set, any object with Life takes damage once per
 * entry.
 */
using UnityEngine;

public class KnockBackAura : MonoBehaviour
{
    public int directionType;
    public bool isDamaged;
    public float force = 5f;
    private Vector3 direction = Vector3.zero;
    public int damage = 10;

    private void OnTriggerStay(Collider other)
    {
        if(other.CompareTag("Player"))
        {
            // 0 pushes away from the aura's centre, 1 along its forward, 2 straight up; other
            // values reuse the last direction, which starts at zero.
            switch (directionType)
            {
                case 0:
                    direction = Vector3.Normalize(other.transform.position - transform.position);
                    break;
                case 1:
                    direction = transform.forward;
                    break;
                case 2:
                    direction = Vector3.up;
                    break;
            }
            other.GetComponent<FpsController>().GetKnockback(direction, force);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if(isDamaged)
        {
            if(other.GetComponent<Life>())
            {
                other.GetComponent<Life>().GetDmg(damage);
            }
        }
    }
}
