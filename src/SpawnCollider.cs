/*
 * Takes its name from the parent SpawnRotator and, when it collides with another SpawnCollider,
 * keeps that one's name. IsThisNearly compares a given name with the name from the most recent
 * such collision.
 */
using UnityEngine;

public class SpawnCollider : MonoBehaviour
{
    private string myObsectName;
    private string nearlyObjectName;

    private void Start()
    {
        myObsectName = GetComponentInParent<SpawnRotator>().GetObjName();
    }

    public string GetObjName()
    {
        return myObsectName;
    }

    private void OnCollisionEnter(Collision other)
    {
        Debug.Log("Collision smtng");
        if (other.gameObject.GetComponent<SpawnCollider>())
        {
            Debug.Log("Collision collider");
            nearlyObjectName = other.gameObject.GetComponent<SpawnCollider>().GetObjName();
        }
    }

    public bool IsThisNearly(string nameOfObject)
    {
        if (nameOfObject == nearlyObjectName) return true;
        return false;
    }
}
