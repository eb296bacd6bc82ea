/*
 * Creates and manages a car's particle effects. MakeParticle spawns a crash effect that is
 * parented to the car, and for a hit from below also a crash cloud that is left in world space.
 * SpeedUpChange creates or removes a boost effect. Each frame, Update pauses or resumes whichever
 * effects exist to follow the map's pause state, and destroys crash effects once their particles
 * have finished.
 */
using UnityEngine;

public class CarParticle_View : MonoBehaviour {

    IOnRoad _selfCar;
    ParticleSystem crashEffect, crashCloud, speedUp;
    
	void Start () {
        _selfCar = GetComponent<IOnRoad>();
	}

    void MakeParticle(bool isBelow)
    {
        // While a crash effect is still alive, a second crash adds no new one.
        if (crashEffect == null)
        {
            GameObject newParticles = Instantiate(Manager<MapManager>.Instance.crashEffectPrefab) as GameObject;
            newParticles.transform.parent = transform;
            // The effect rides on the car. isBelow places it half a box height up, otherwise half a
            // box height down; z -1 puts it in front of the car.
            newParticles.transform.localPosition = new Vector3(0, ((isBelow ? 1 : -1) * _selfCar.bc.size.y / 2), -1);
            crashEffect = newParticles.GetComponent<ParticleSystem>();
        }

        // The cloud is not parented, so it stays where the crash happened while the car drives on.
        // Its y is half a box height above the car's centre.
        if (crashCloud == null && isBelow) {
            GameObject newParticles = Instantiate(Manager<MapManager>.Instance.crashCloudPrefab) as GameObject;
            newParticles.transform.position = new Vector3(transform.position.x, transform.position.y + _selfCar.bc.size.y / 2, -1);
            crashCloud = newParticles.GetComponent<ParticleSystem>();
        }
    }


    void SpeedUpChange(bool isActive) {
        Debug.Log("YYYYYYYYYYY");
        if (isActive) {
            if (speedUp == null) {
                GameObject newParticles = Instantiate(Manager<MapManager>.Instance.speedUpEffectPrefab) as GameObject;
                newParticles.transform.parent = transform;
                newParticles.transform.localPosition = Vector3.zero;
                speedUp = newParticles.GetComponent<ParticleSystem>();
            }
        }
        else if(speedUp != null){
            // Unity treats a destroyed object as null, so the next activation creates a fresh
            // effect.
            Destroy(speedUp.gameObject);
        }
    }

	void Update () {
        if (Manager<MapManager>.Instance.IsPaused)
        {

            if (crashEffect != null)
                crashEffect.Pause();

            if (crashCloud != null)
                crashCloud.Pause();

            if (speedUp != null)
                speedUp.Pause();
        }
        else {
            if (crashEffect != null && crashEffect.isPaused)
                crashEffect.Play();

            if (crashCloud != null && crashCloud.isPaused)
                crashCloud.Play();

            if (speedUp != null && speedUp.isPaused)
                speedUp.Play();
        }

        // Finished effects are destroyed, and their fields then compare equal to null. A later
        // MakeParticle call can therefore spawn them again.
        if (crashCloud != null && !crashCloud.IsAlive()) {
            Destroy(crashCloud.gameObject);
        }

        if (crashEffect != null && !crashEffect.IsAlive())
        {
            Destroy(crashEffect.gameObject);
        }
	}
}
