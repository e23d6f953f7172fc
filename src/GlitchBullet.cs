/*
 * A projectile: Push sets its glitch force and gives it an impulse, and on entering a trigger that
 * has a Glitchable it hands that force over, spawns the prShot effect and destroys itself.
 */
using UnityEngine;
public class GlitchBullet : MonoBehaviour
{
    public GameObject prShot;
    private Rigidbody rb;
    public int glitchForce = 10;

    // Awake runs on Instantiate, before a gun calls Push.
    void Awake()
    {
        rb = GetComponent<Rigidbody>();
    }

    private void OnTriggerEnter(Collider other)
    {
        // Triggers without a Glitchable are passed through with no effect.
        if(other.gameObject.GetComponent<Glitchable>())
        {
            other.gameObject.GetComponent<Glitchable>().Glitch(glitchForce);
            Instantiate(prShot, transform.position, Quaternion.LookRotation(Vector3.up, other.transform.position - transform.position));
            Destroy(this.gameObject);
        }
    }

    public void Push(int gForce, Vector3 direction, float force)
    {
        glitchForce = gForce;
        rb.AddForce(direction * force, ForceMode.Impulse);
    }
}
