/*
 * Turns a glitch into a spawned object after a delay. An accepted Glitch stores its force and
 * blinks the mesh for one second; at the end, DangerOff calls TrueGlitch and unlocks new glitches
 * 20 seconds later, so hits in between are ignored. TrueGlitch spawns a hard object when the force
 * is at least 75, a 20% roll passes and the Manager is not already hard, and then sets the
 * Manager's hard mode; otherwise it spawns a spike with 70% chance, else a flower.
 */
using UnityEngine;

public class Island : Glitchable
{
    private bool alreadyGliched;
    public GameObject[] hards;
    public GameObject[] flowers;
    public GameObject[] spikes;

    private Manager manager;

    private MeshRenderer meshRenderer;
    private bool isDangerous;
    private string boolGName;
    private float curDanTime;
    private int curGlich = 50;

    // Start is called before the first frame update
    void Start()
    {
        meshRenderer = GetComponent<MeshRenderer>();
        // Needs an object tagged Manager that carries a Manager component.
        manager = GameObject.FindGameObjectWithTag("Manager").GetComponent<Manager>();
    }

    // Update is called once per frame
    void Update()
    {
        if (isDangerous)
        {
            ItsDangerous();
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
        if (!alreadyGliched)
        {
            curGlich = glitchForce;
            DangerOn();
        }
    }

    private void TrueGlitch()
    {
        if (curGlich >= 75 && RndChance(0.2f) && !manager.IsHard())
        {
            Instantiate(hards[Rnd(hards.Length)], transform.position, Quaternion.identity);
            manager.HardOn();
        }
        
        else if (RndChance(0.7f)) Instantiate(spikes[Rnd(spikes.Length)], transform.position, Quaternion.identity);
        else Instantiate(flowers[Rnd(flowers.Length)], transform.position, Quaternion.identity);
    }

    private void ItsDangerous()
    {
        float t = Mathf.PingPong(Time.time, 0.18f);
        meshRenderer.enabled = t > 0.09f;

        curDanTime -= Time.deltaTime;
        if (curDanTime <= 0) DangerOff();
    }

    private void DangerOn()
    {
        alreadyGliched = true;
        isDangerous = true;
        curDanTime = 1;
    }

    private void GlichedOff()
    {
        alreadyGliched = false;
    }

    private void DangerOff()
    {
        // Counted from the end of the blink, about 21 seconds after the hit.
        Invoke("GlichedOff", 20);
        meshRenderer.enabled = true;
        isDangerous = false;
        TrueGlitch();
    }
}
