/*
 * Keeps a list of particle systems in step with the map's pause state, pausing them while the map
 * is paused and playing them again afterwards. At start it records each system's maximum y
 * velocity, and every unpaused frame it writes that value back as a constant.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParticlesSpeedSync_View : MonoBehaviour {
    public List<ParticleSystem> particlesSystems;

    IOnRoad car;
    
    [SerializeField]
    List<float> yVelocities = new List<float>();
    List<Color> colorMinOverTime = new List<Color>();

	// Use this for initialization
	void Start () {
        car = GetComponent<IOnRoad>();
        for (int i = 0; i < particlesSystems.Count; i++) {
            ParticleSystem.VelocityOverLifetimeModule velocityOverLifetime = particlesSystems[i].velocityOverLifetime;
            // Update reads yVelocities by the same index i, so particlesSystems must not grow
            // after Start. A two-constant range is recorded by its maximum only.
            yVelocities.Add(velocityOverLifetime.y.constantMax);
        }

    }
	
	// Update is called once per frame
	void Update () {

        for (int i = 0; i < particlesSystems.Count; i++) {

            if (Manager<MapManager>.Instance.IsPaused)
            {
                particlesSystems[i].Pause();
            }
            else {
                if (particlesSystems[i].isPaused)
                {
                    particlesSystems[i].Play();
                }
                ParticleSystem.VelocityOverLifetimeModule velocityOverLifetime = particlesSystems[i].velocityOverLifetime;
                // While unpaused, the y velocity is set back to the system's starting value every
                // frame.
                velocityOverLifetime.y = new ParticleSystem.MinMaxCurve(yVelocities[i]);
            }
        }
	}
}
