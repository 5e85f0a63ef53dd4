using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class AnimatedTextureUV : MonoBehaviour
{
    // Tile Setting.
    public int tileX = 1;
    public int tileY = 1;

    // Animation Speed.
    public float framesPerSecond = 10f;
         
    private Vector2 size;
    private Vector2 offset;
         
    void OnBecameVisible() 
    {
        enabled = true;
    }
     
    void OnBecameInvisible() 
    {
        enabled = false;
    }
         
    void Start()
    {
        // Each frame is one tile, e.g. tileX 4 gives a width of 0.25.
        size = new Vector2(1f/tileX, 1f/tileY);
        
        renderer.material.SetTextureScale("_MainTex", size);
         
        // The script does not work when it was executed in Start(),In order to operate the script when beginning to play
        enabled = false;
    }
     
    void Update()
    {
        // The frame comes from Time.time, so every instance with the same settings shows the same
        // frame.
        int index = (int)(Time.time * framesPerSecond);

        // make it lie within the range of texture.                    
        index %= tileX * tileY;

        int u = index % tileX;
        int v = index / tileX;
 
        offset.x = u * size.x;
        // Rows count from the top. With tileX 4 and tileY 2, index 5 gives u 1 and v 1, so the
        // offset is (0.25, 0).
        offset.y = 1.0f-size.y - v * size.y;
         
        renderer.material.SetTextureOffset("_MainTex", offset);
    }
    
    void OnDestroy()
    {
        if(renderer.material) {
            // Touching renderer.material makes a per-object copy, which is freed here.
            Destroy(renderer.material);
        }
    }
}
