/*
 * Fires a hook forward on Fire1 and, while that hook reports a catch, pulls the player toward it
 * every frame. The hook is linked when its collider enters this object's trigger, which sets
 * hookReal. catOpened then blocks new shots until that hook object is destroyed.
 */
using UnityEngine;

public class CatGun : MonoBehaviour
{
    public GameObject hookPrefab;
    bool catOpened;
    public FpsController fpsController;
    public float force = 2;
    GameObject hookReal;
    bool catCached;

    void Shot()
    {
        if (!catOpened)
        {
            Instantiate(hookPrefab, transform.position + transform.forward, transform.rotation);
        }
    }
    void Catched()
    {
        // Runs every frame while catCached is set, so the pull keeps repeating until LostCatch
        // clears it.
        fpsController.GetKnockback(hookReal.transform.position - transform.position, force);
    }
    public void GetCatch()
    {
        catCached = true;
    }
    public void LostCatch()
    {
        catCached = false;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<CatShot>())
        {
            other.GetComponent<CatShot>().SetCatGun(this.gameObject);
            hookReal = other.gameObject;
        }
    }
    // Update is called once per frame
    void Update()
    {
        if (Input.GetButtonDown("Fire1"))
            Shot();
        if (catCached)
            Catched();
        if (hookReal == null)
            catOpened = false;
        else
            catOpened = true;
    }
}
