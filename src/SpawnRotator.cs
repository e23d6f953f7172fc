/*
 * Chooses a level piece from its neighbours. Each Update casts four 13-unit rays along its local
 * forward, back, left and right, and sets a flag when the first thing hit is a SpawnRotator with
 * the same objectName. Spawn, run through the spawn flag or by Manager.SpawnLevel, picks a prefab
 * set from that pattern: all four give X, none give 0, an opposite pair gives I, three give T, two
 * adjacent give L, and one gives V, rotated to match. T and L also need every ray to hit
 * something; otherwise an X is spawned.
 */
using UnityEngine;

public class SpawnRotator : MonoBehaviour
{
    public string objectName = "House";
    public bool spawn;
    
    public GameObject[] ObjectX;
    public GameObject[] Object0;
    public GameObject[] ObjectT;
    public GameObject[] ObjectI;
    public GameObject[] ObjectL;
    public GameObject[] ObjectV;

    /// <summary>
    /// Refreshed every frame; Spawn reads the last values, so calling it before the first Update
    /// sees all four as false and picks Object0.
    /// </summary>
    private bool front;
    private bool back;
    private bool left;
    private bool right;

    public string GetObjName()
    {
        return objectName;
    }

    private void Update()
    {
        if(spawn)
        {
            Spawn();
            spawn = false;
        }

        front = Check(this.transform.forward);
        back = Check(-this.transform.forward);
        left = Check(-this.transform.right);
        right = Check(this.transform.right);
    }

    private bool RoundUniversal()
    {
        bool frontU = CheckUniversal(this.transform.forward);
        bool backU = CheckUniversal(-this.transform.forward);
        bool leftU = CheckUniversal(-this.transform.right);
        bool rightU = CheckUniversal(this.transform.right);

        if (frontU && backU && leftU && rightU) return true;
        return false;
    }

    private bool CheckUniversal(Vector3 direction)
    {
        // Any collider within 13 units counts here, whatever its type or name.
        if (Physics.Raycast(transform.position, direction, out RaycastHit hit, 13f)) return true;
        return false;
    }

    private bool Check(Vector3 direction)
    {
        if (Physics.Raycast(transform.position, direction, out RaycastHit hit, 13f))
        {
            Debug.DrawRay(transform.position, direction * (hit.distance), Color.red);
            // Only the first collider on the ray is tested, so a spawner behind another object
            // leaves this side unconnected.
            if (hit.transform.gameObject.GetComponent<SpawnRotator>())
            {
                if (hit.transform.gameObject.GetComponent<SpawnRotator>().GetObjName() == objectName) return true;
                else return false;
            }
            else return false;
            
        }
        else
        {
            // The blue miss ray is drawn 15 units long, longer than the 13 tested.
            Debug.DrawRay(transform.position, direction * 15, Color.blue);
            return false;
        }
    }

    private void SpawnX()
    {
        Instantiate(ObjectX[Random.Range(0, ObjectX.Length)], transform.position, Quaternion.LookRotation(transform.forward));
    }

    public void Spawn()
    {
        // Each of the sixteen combinations of the four flags is covered once (1 X, 1 zero, 2 I, 4
        // T, 4 L, 4 V), so each call instantiates exactly one piece.
        if (front && back && left && right)
        {
            Instantiate(ObjectX[Random.Range(0, ObjectX.Length)], transform.position, Quaternion.LookRotation(transform.forward));
        }
        else if (!front && !back && !left && !right)
        {
            Instantiate(Object0[Random.Range(0, Object0.Length)], transform.position, Quaternion.LookRotation(transform.forward));
        }
        else if (front && back && !left && !right)
        {
            Instantiate(ObjectI[Random.Range(0, ObjectI.Length)], transform.position, Quaternion.LookRotation(transform.forward));
        }
        else if (!front && !back && left && right)
        {
            Instantiate(ObjectI[Random.Range(0, ObjectI.Length)], transform.position, Quaternion.LookRotation(transform.right));
        }
        else if (front && !back && left && right)
        {
            // A T faces away from its missing side: here back is missing, so it faces forward, and
            // the other three cases follow the same rule.
            if(RoundUniversal()) Instantiate(ObjectT[Random.Range(0, ObjectT.Length)], transform.position, Quaternion.LookRotation(transform.forward));
            else SpawnX();
        }
        else if (front && back && !left && right)
        {
            if (RoundUniversal()) Instantiate(ObjectT[Random.Range(0, ObjectT.Length)], transform.position, Quaternion.LookRotation(transform.right));
            else SpawnX();
        }
        else if (front && back && left && !right)
        {
            if (RoundUniversal()) Instantiate(ObjectT[Random.Range(0, ObjectT.Length)], transform.position, Quaternion.LookRotation(-transform.right));
            else SpawnX();
        }
        else if (!front && back && left && right)
        {
            if (RoundUniversal()) Instantiate(ObjectT[Random.Range(0, ObjectT.Length)], transform.position, Quaternion.LookRotation(-transform.forward));
            else SpawnX();
        }
        else if (front && !back && !left && right)
        {
            // An L faces the connected side whose next side in the order forward, right, back,
            // left is the other connected one: front with right faces forward, and back with left
            // faces back.
            if(RoundUniversal()) Instantiate(ObjectL[Random.Range(0, ObjectL.Length)], transform.position, Quaternion.LookRotation(transform.forward));
            else SpawnX();
        }
        else if (front && !back && left && !right)
        {
            if (RoundUniversal()) Instantiate(ObjectL[Random.Range(0, ObjectL.Length)], transform.position, Quaternion.LookRotation(-transform.right));
            else SpawnX();
        }
        else if (!front && back && !left && right)
        {
            if (RoundUniversal()) Instantiate(ObjectL[Random.Range(0, ObjectL.Length)], transform.position, Quaternion.LookRotation(transform.right));
            else SpawnX();
        }
        else if (!front && back && left && !right)
        {
            if (RoundUniversal()) Instantiate(ObjectL[Random.Range(0, ObjectL.Length)], transform.position, Quaternion.LookRotation(-transform.forward));
            else SpawnX();
        }
        else if (front && !back && !left && !right)
        {
            // A V faces its one connected side.
            Instantiate(ObjectV[Random.Range(0, ObjectV.Length)], transform.position, Quaternion.LookRotation(transform.forward));
        }
        else if (!front && !back && !left && right)
        {
            Instantiate(ObjectV[Random.Range(0, ObjectV.Length)], transform.position, Quaternion.LookRotation(transform.right));
        }
        else if (!front && !back && left && !right)
        {
            Instantiate(ObjectV[Random.Range(0, ObjectV.Length)], transform.position, Quaternion.LookRotation(-transform.right));
        }
        else if (!front && back && !left && !right)
        {
            Instantiate(ObjectV[Random.Range(0, ObjectV.Length)], transform.position, Quaternion.LookRotation(-transform.forward));
        }

        Invoke("KillMe", 1);
    }

    private void KillMe()
    {
    }
}
