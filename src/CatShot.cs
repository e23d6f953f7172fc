/*
 * Moves the hook: an impulse at start launches it, and touching an object tagged Terrain freezes
 * it and tells the linked CatGun that it has caught. A countdown, starting at lifeTime in flight
 * and reset to catchTime on a catch, ends the catch and destroys the hook when it reaches zero.
 */
using UnityEngine;

public class CatShot : MonoBehaviour
{
    Rigidbody rb;

    int curTime;
    public float force = 2;
    CatGun catGun;
    public int lifeTime = 100;
    public int catchTime = 100;
    public void SetCatGun(GameObject cg)
    {
        catGun = cg.GetComponent<CatGun>();
    }
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        rb.AddForce(transform.forward * force, ForceMode.Impulse);
        curTime = lifeTime;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Terrain"))
        {
            rb.isKinematic = true;
            rb.detectCollisions = false;
            curTime = catchTime;
            catGun.GetCatch();
        }
    }
    void Timer() 
    {
        // Counts frames, not seconds, so the hook's lifetime depends on frame rate.
        curTime -= 1;
        if (curTime <= 0) 
        { 
            catGun.LostCatch();
            Destroy(this.gameObject); 
        }
    }
    private void Update()
    {
        Timer();
    }
}
