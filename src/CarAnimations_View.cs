/*
 * Plays one of three crash animations, CarCrash_1 to CarCrash_3, when JustCrashed runs; integer
 * Random.Range never returns its upper bound of 4.
 */
using UnityEngine;

public class CarAnimations_View : MonoBehaviour {
    public Animator animator;
    
    void JustCrashed(IOnRoad carThatCrashed) {

        animator.Play("CarCrash_" + Random.Range(1, 4));

    }

    void CarDestroid(IOnRoad carDestroid) {
        
    }

	// Update is called once per frame
	void Update () {
	
	}
}
