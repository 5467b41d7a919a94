// Stand-in for the flame of the PyroParticles asset: lit or out, with no particles.
using UnityEngine;

namespace DigitalRuby.PyroParticles;

public class FireBaseScript : MonoBehaviour {
    public bool lit;

    public void Stop() => lit = false;

    public void StartFire() => lit = true;

    public void StopFire() => lit = false;
}

public class FireProjectileScript : FireBaseScript { }

public class MeteorSwarmScript : FireBaseScript { }
