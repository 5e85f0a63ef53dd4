/*
 * Data-only component: its public fields are serialized by Unity and can be set per object in the
 * editor.
 */
using UnityEngine;

[System.Serializable]
public class MonsterConfig : MonoBehaviour {	
	public string attackEffect;
	
	public float walkStartTime;
	public float walkEndTime;
	
	public float walkSpeed;
	public float runSpeed;
	
	public string leftHand;
	public string rightHand;	
	public string hurtEffect;
	public string destroyEffect;
	public string hurtSound;
	public string dieSound;
}
