/*
 * Base for weapon effects: bullets call OnDamage on arrival, and PlaySound plays a stub's
 * AudioSource only when allowed and present.
 */
using UnityEngine;

public abstract class AbstractWeaponEffect : MonoBehaviour
{
    protected void PlaySound(GameObject stub, bool allowSound)
    {
        if(allowSound) {
            AudioSource aud = stub.GetComponent<AudioSource>();
            if(aud != null)
                aud.Play();
        }
    }
    
    public virtual void Fire(Vector3 targetPosition) {
    }
    
    public virtual void OnDamage(Vector3 position) {
    }
}
