/*
 * Applies one speed multiplier to every animation state on the object when it starts.
 */
using UnityEngine;

public class NPCConfig : MonoBehaviour {

	public float speed = 1.0f;

	// Use this for initialization
	void Start () {
		if (this.animation != null) {
			foreach (AnimationState state in this.animation) {
				state.speed = speed;				
			}			
		}
	}
}
