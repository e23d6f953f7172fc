using UnityEngine;

/// <summary>
/// First-person player: walks with the Vertical and Horizontal axes, turns with Mouse X, tilts the
/// head with Mouse Y, and is pushed by guns and auras.
/// </summary>
public class FpsController : MonoBehaviour
{
    public float speed = 10;
    public Transform head;
    private Rigidbody rb;

    void Awake()
    {
        rb = GetComponent<Rigidbody>();
    }

    public void GetKnockback(Vector3 direction, float force)
    {
        // Only the direction counts; callers pass vectors of any length.
        rb.AddForce(direction.normalized * force, ForceMode.Impulse);
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 move = transform.forward * Input.GetAxis("Vertical") + transform.right * Input.GetAxis("Horizontal");
        transform.position += move * speed * Time.deltaTime;
        transform.Rotate(Vector3.up, Input.GetAxis("Mouse X"));
        head.Rotate(Vector3.right, -Input.GetAxis("Mouse Y"));
    }
}
