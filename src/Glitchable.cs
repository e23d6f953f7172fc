using UnityEngine;

/// <summary>
/// Something a glitch bullet can hit; it reacts to the bullet's glitch force.
/// </summary>
public abstract class Glitchable : MonoBehaviour
{
    public abstract void Glitch(int glitchForce);
}
