/*
 * Reacts to glitch hits with timed effects. Glitch picks effects by force, and each effect sets
 * its parameters at once but enqueues its flag name and schedules PreBoolOn one second later,
 * which dequeues a name and switches that flag on. Update then drives every active flag each
 * frame: a fading spin about a random centre, a shake between two points, a scale lerp, or a
 * shrink-and-spin that ends by spawning a replacement prefab and destroying the house. Every
 * Glitch and DragonGlich also starts a one-second blink.
 */
using System.Collections.Generic;
using UnityEngine;

public class House : Glitchable
{
    private bool rotation;
    private Quaternion sourceRotation;
    private Vector3 rotationVector;
    private Vector3 centerVector;
    private float rotationSpeed;

    private bool quake;
    private Vector3 position1;
    private Vector3 position2;
    private float quakeTimer;

    public GameObject direction;

    private bool stretch;
    private Vector3 sourceScale;
    private Vector3 currentScale;
    private Vector3 glitchScale;
    private int stretchTime;
    private float currentStretchTime;

    private bool change;
    public GameObject[] replacementObjects;
    private GameObject reObject;

    private bool darkChange;
    public GameObject[] darkObjects;
    private GameObject darkObject;

    private Coroutine coroutine;

    private MeshRenderer meshRenderer;
    private bool isDangerous;
    /// <summary>
    /// Each Enqueue is paired with one Invoke of PreBoolOn, all with the same one-second delay, so
    /// names come out in the order they went in.
    /// </summary>
    private Queue<string> boolGNames;
    private float curDanTime;

    // Start is called before the first frame update
    void Start()
    {
        sourceRotation = Quaternion.identity;
        boolGNames = new Queue<string>();
        sourceScale = transform.localScale;
        // Both arrays need at least one element, since index 0 of an empty array throws;
        // darkObject is picked again in DarkChange, reObject is not.
        reObject = replacementObjects[Random.Range(0, replacementObjects.Length)];
        darkObject = darkObjects[Random.Range(0, darkObjects.Length)];
        meshRenderer = GetComponent<MeshRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        if (isDangerous)
        {
            ItsDangerous();
        }

        if (rotation)
        {
            transform.RotateAround(centerVector, rotationVector, rotationSpeed);
            // Speed is in degrees per frame and drops by 6 per second; force 30 gives 30 / 5 = 6,
            // so the spin fades out after one second.
            rotationSpeed -= Time.deltaTime * 6;
            if (rotationSpeed <= 0) rotation = false;
        }

        if (quake)
        {
            quakeTimer -= Time.deltaTime;
            if (quakeTimer <= 0) quake = false;
            // PingPong runs from 0 to 0.1 and back, scaled to 0..1, so the house sweeps between
            // the two points every 0.2 s and stays wherever the last frame leaves it.
            transform.position = Vector3.Lerp(position1, position2, 10.0f * Mathf.PingPong(Time.time, 0.1f));
        }

        if (stretch)
        {
            transform.localScale = Vector3.Lerp(currentScale, glitchScale, currentStretchTime / stretchTime);
            // Counts 60 per second, so stretchTime is in sixtieths of a second: force 30 gives
            // half a second.
            currentStretchTime += Time.deltaTime * 60;
            if (currentStretchTime >= stretchTime) stretch = false;
        }

        if (change)
        {
            transform.localScale *= 0.95f;
            transform.Rotate(Vector3.up, 10);
            // Scale shrinks 5% per frame; a unit scale, with sqrMagnitude 3, drops below 0.1 after
            // 34 frames.
            if (transform.localScale.sqrMagnitude < 0.1f)
            {
                Instantiate(reObject, transform.position, sourceRotation);
                Destroy(gameObject);
            }
        }

        if (darkChange)
        {
            transform.localScale *= 0.95f;
            transform.Rotate(Vector3.up, 10);
            if (transform.localScale.sqrMagnitude < 0.1f)
            {
                Instantiate(darkObject, transform.position, sourceRotation);
                Destroy(gameObject);
            }
        }
    }

    private int Rnd(int maxInt)
    {
        return Random.Range(0, maxInt);
    }

    private bool RndChance(float chance)
    {
        if (Random.Range(0f, 1f) <= chance) return true;
        return false;
    }

    public override void Glitch(int glitchForce)
    {
        // Integer halving: force 45 gives 22. Below 50 exactly one of the three effects runs; from
        // 50 up each runs on its own 40% roll, so none may run.
        int forcePower = glitchForce / 2;

        if (glitchForce < 50)
        {
            switch (Rnd(3))
            {
                case 0:
                    Quake(forcePower);
                    break;
                case 1:
                    Rotation(forcePower);
                    break;
                case 2:
                    Stretch(forcePower);
                    break;
            }
        }
        else
        {
            if (RndChance(0.4f)) Quake(forcePower);
            if (RndChance(0.4f)) Rotation(forcePower);
            if (RndChance(0.4f)) Stretch(forcePower);
        }

        // Forces 41 to 49 can get both one basic effect and a change; which change is a coin flip.
        if (glitchForce > 40 && RndChance(0.3f))
        {
            if (RndChance(0.5f)) Change(glitchForce);
            else DarkChange(glitchForce);
        }

        DangerOn();
    }

    public void DragonGlich()
    {
        DarkChange(1);
        DangerOn();
    }

    private void Rotation(int force)
    {
        boolGNames.Enqueue("rotation");
        // The flag is switched on one second later by PreBoolOn, which takes the queued names in
        // order.
        Invoke("PreBoolOn", 1f);
        // Integer division happens before the float: forces under 20 give 0, and the centre is the
        // house itself.
        float forcePower = force / 20;
        centerVector = transform.position + new Vector3(Random.Range(-forcePower, forcePower), Random.Range(-forcePower / 2, forcePower / 2), Random.Range(-forcePower, forcePower));
        rotationVector = new Vector3(Random.Range(-2f, 2f), Random.Range(-2f, 2f), Random.Range(-2f, 2f));
        rotationSpeed = force / 5;
    }

    private void Quake(int force)
    {
        boolGNames.Enqueue("quake");
        Invoke("PreBoolOn", 1f);
        float forcePower = force / 10;
        position1 = transform.position;
        position2 = transform.position + new Vector3(Random.Range(-forcePower, forcePower), Random.Range(-forcePower / 2, forcePower / 2), Random.Range(-forcePower, forcePower));
        // Integer arithmetic: force 30 lasts 150 / 60 = 2 seconds, while forces under 12 give 0
        // and the shake ends on the first frame it is on.
        quakeTimer = force * 5 / 60;
    }

    private void Stretch(int force)
    {
        // Forces of 7 or less queue no flag, but they still overwrite the target scale that an
        // already running stretch uses.
        if (force > 7)
        {
            boolGNames.Enqueue("stretch");
            Invoke("PreBoolOn", 1f);
        }
        float forcePower = force;
        currentScale = transform.localScale;
        // Offsets are taken from the scale saved in Start, so repeated stretches don't pile up: at
        // most force/100 on x and z, and force/50 on y.
        glitchScale = sourceScale + new Vector3(Random.Range(-forcePower, forcePower), Random.Range(-forcePower * 2, forcePower * 2), Random.Range(-forcePower, forcePower)) * 0.01f;
        stretchTime = force;
        currentStretchTime = 0;
    }

    private void Change(int force)
    {
        boolGNames.Enqueue("change");
        Invoke("PreBoolOn", 1f);
    }

    private void DarkChange(int force)
    {
        boolGNames.Enqueue("darkChange");
        Invoke("PreBoolOn", 1f);
        if (darkObjects.Length != 0) darkObject = darkObjects[Random.Range(0, darkObjects.Length)];
        else
        {
            Debug.LogWarning("darkObjects is NULL");
            darkObject = null;
        }
    }

    private void PreBoolOn()
    {
        BoolOn(boolGNames.Dequeue());
    }

    private void BoolOn(string boolName, float delayTime = 1f)
    {
        switch (boolName)
        {
            case "rotation":
                rotation = true;
                break;
            case "quake":
                quake = true;
                break;
            case "stretch":
                stretch = true;
                break;
            case "change":
                change = true;
                break;
            case "darkChange":
                darkChange = true;
                break;
            default:
                Debug.LogWarning("Unstandart glichName");
                break;
        }
    }

    private void ItsDangerous()
    {
        // PingPong climbs from 0 to 0.18 and back, so the mesh is shown for 0.18 s and then hidden
        // for 0.18 s.
        float t = Mathf.PingPong(Time.time, 0.18f);
        meshRenderer.enabled = t > 0.09f;
        
        curDanTime -= Time.deltaTime;
        if (curDanTime <= 0) DangerOff();
    }

    private void DangerOn()
    {
        isDangerous = true;
        // Repeated glitches reset the timer, extending the blink rather than stacking it.
        curDanTime = 1;
    }

    private void DangerOff()
    {
        meshRenderer.enabled = true;
        isDangerous = false;
    }
}
