/*
 * Shows a floating damage text above a world object: Init places a GUIText at the screen point
 * half a unit above the parent, and Update holds it for 0.2 seconds, then lifts and fades it. It
 * hands the effect to the static recycle callback after 0.8 seconds, or after 0.2 seconds once
 * PushAway is called. Init must run before Update, which reads the text and start time that Init
 * sets.
 */
using UnityEngine;

public class DPSText
{
    public string text;
    // fly direction and color
    public Color color;
    public int type;
    
    public DPSText(string text, Color color, int type)
    {
        this.text = text;
        this.color = color;
        this.type = type;
    }
}


[RequireComponent(typeof(GUIText))]
public class DPSTextEffect : MonoBehaviour
{
    
    private static float MAX_FONT_SIZE = 32;
    
    
    // once feature of textEffect is executed, it has been disabled, companion cannot use it. (compact source code)
    public bool invalid;
    
    private float screenRatio  = 1f;
    
    private Transform parent;
    private DPSText dpsText;
    
    private float createTime;
    
    private bool pushAway;
    
    public void Init(DPSText dpsText, Transform parent, float ratio)
    {
        this.dpsText = dpsText;
        this.parent = parent;
        this.screenRatio = ratio;
        
        pushAway = false;
        
        mainCamera = Camera.main;

        guiText.text = dpsText.text;
        guiText.material.color = dpsText.color;
        // text alignment - center
        guiText.anchor = TextAnchor.MiddleCenter;
        
        // position is many bullets overlap get maximum height
        Vector3 targetPos = parent.position + 0.5f * Vector3.up;
        Vector3 pos = mainCamera.WorldToScreenPoint(targetPos);
        
        createTime = Time.time;
        guiText.pixelOffset = pos;

        // The base size of 24 scales with the ratio, e.g. 1.5 gives 36.
        guiText.fontSize = (int) (24 * screenRatio);
    }

    void Update ()
    {
        // update text position and color
        
        // elapsed time
        float elapsedTime = Time.time - createTime;
        
        AnimationVerticalUp(elapsedTime);
        
        if (elapsedTime > 0.8f || (elapsedTime > 0.2f && pushAway)) {
            
            // This runs on each Update past the limit, and nothing happens when no callback is
            // set.
            if (recycle != null) {
                recycle(this);
            }
        }
    }
    
    Camera mainCamera;
    
    void AnimationVerticalUp(float elapsedTime)
    {
        if (mainCamera == null || parent == null) {
            return;
        }
        
        // position is many bullets overlap get maximum height
        Vector3 targetPos = parent.position + 0.5f * Vector3.up;
        Vector3 pos = mainCamera.WorldToScreenPoint(targetPos);

        if (elapsedTime > 0.2f || pushAway) {
            // The rise is 100 pixels per elapsed second, e.g. 50 pixels at 0.5 seconds, measured
            // from the parent's current screen point.
            pos.y += elapsedTime * 100f;
            guiText.pixelOffset = pos;
            
            // DPSText is a class, so this alpha is written into the shared text object; Lerp
            // clamps, so alpha falls from 1 at the start to 0.5 at one second, e.g. 0.75 at 0.5
            // seconds.
            dpsText.color.a = Mathf.Lerp(1f, 0.5f, Time.time - createTime);
            
            guiText.material.color = dpsText.color;
        }
    }
    
    public void PushAway()
    {
        pushAway = true;
    }
    
    public delegate void Recycle(DPSTextEffect dps);
    
    public static Recycle recycle;

    
    void OnDestroy() 
    {
        if(guiText.material != null) {
            Destroy(guiText.material);
        }
    }
}
