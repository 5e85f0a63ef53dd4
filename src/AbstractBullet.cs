/*
 * Moves a bullet each frame toward a target point at its own height, spinning it, and on arrival
 * passes the point to the emitting weapon's OnDamage and destroys itself; subclasses hook in
 * through AfterEnabled and OnUpdate.
 */
using UnityEngine;


public class AbstractBullet : MonoBehaviour
{
    
    
    
    // Bullet's speed move forward.
    public float speed = 20f;
    // Bullet rotate clockwise by an axis.
    public int rotateSpeed = 360;
    
    protected float spawnTime;
    
    protected Transform tr;

    protected AbstractWeaponEffect emitter;
    
    protected Vector3 targetPosition;
    
    
    public void SetEmitter(AbstractWeaponEffect emitter) 
    {
        this.emitter = emitter;
    }
    
    /// <summary>
    /// This reads tr, so it must run after Awake; the target keeps the bullet's current height so
    /// the flight stays level.
    /// </summary>
    public void SetTarget(Vector3 targetPosition) 
    {
        this.targetPosition = new Vector3(targetPosition.x, tr.position.y, targetPosition.z);
    }

    void OnEnable() 
    {
        spawnTime = Time.time;
        
        AfterEnabled();
    }
    
    void OnDisable() 
    {
    }
    
    void Awake()
    {
        tr = transform;
    }

    void Update()
    {
        // look at with target
        tr.LookAt(targetPosition);
        
        tr.position += tr.forward * speed * Time.deltaTime;
        
        if (rotateSpeed > 0) {
            // rotate at forward
            tr.Rotate(Vector3.forward, Time.deltaTime * rotateSpeed);
        }
        
        if (Vector3.Distance(tr.position, targetPosition) < 0.5f) 
        {
            if (emitter != null) {
                emitter.OnDamage(targetPosition);
            }
            
            Destroy(gameObject);
        }
        
        // Destroy only takes effect at the end of the frame, so OnUpdate still runs on the arrival
        // frame.
        OnUpdate();
    }
    
    protected virtual void OnUpdate() {
    }
    
    protected virtual void AfterEnabled() {
    }
}
