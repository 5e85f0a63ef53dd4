/*
 * Plays a repeating sequence of animation clips, each repeated a fixed or random number of times,
 * and can play a touch clip when this object's collider is tapped or clicked; the visibility
 * callbacks turn Update off while no camera sees the object.
 */
using UnityEngine;
using System;

public class ActionGroup : MonoBehaviour
{
    
    [Serializable]
    public class ActionClip
    {
        public string name;
        /// <summary>
        /// Extra plays after the first; with randomPlay the extra count is drawn from 0 to
        /// loopCount minus one.
        /// </summary>
        public int loopCount;
        public bool randomPlay;
    }
    
    public bool interactive;
    public string touchAction;
    public ActionClip[] loopActions;
    
    private int index;
    private int loopLeft;
    
    private Vector2 touchPosition;
    
    void OnBecameVisible()
    {
        enabled = true;
    }
    
    void OnBecameInvisible()
    {
        enabled = false;
    }

    // Use this for initialization
    void Start ()
    {
        index = 0;
        loopLeft = 0;
        foreach (var action in loopActions) {
            // Once mode makes isPlaying turn false at the clip's end, which is what Update waits
            // for before starting the next play.
            animation[action.name].wrapMode = WrapMode.Once;
        }
        
        if (interactive) {
            animation[touchAction].wrapMode = WrapMode.Once;
        }
    }
    
    // Update is called once per frame
    void Update ()
    {
        // loop sequence
        if (!animation.isPlaying && loopActions.Length > 0) {
            string name = null;
            // The index is advanced after each new clip, so a repeat plays the one before it, and
            // the index wraps once the last clip's repeats are done.
            if (index == loopActions.Length && loopLeft == 0) {
                index = 0;
            }
            if (loopLeft > 0) {
                // Example: clips A with loopCount 2 and B with 0 play A, A, A, B, then the index
                // resets to 0 and A starts again.
                name = loopActions[index - 1].name;
                --loopLeft;
            }
            else {
                ActionClip clip = loopActions[index];
                if (clip.randomPlay) {
                    loopLeft = UnityEngine.Random.Range(0, clip.loopCount);
                }
                else {
                    loopLeft = clip.loopCount;
                }
                name = clip.name;
                ++index;
            }
            animation.Play(name);
        }
        
        // touch play
        if (interactive && Camera.main != null) {
            // Vector2.zero marks no input, so a press at the exact screen corner is ignored.
            touchPosition = Vector2.zero;
            if (Input.touchCount == 1) {
                Touch touch = Input.GetTouch(0);
                if (touch.phase == TouchPhase.Ended) {
                    touchPosition = touch.position;
                }
            } else if (Input.GetMouseButtonDown(0)) {
                touchPosition = Input.mousePosition;
            }
            
            if (touchPosition != Vector2.zero) {
                GUILayer layer = Camera.main.GetComponent<GUILayer>();
                // A press on a GUI element is taken by the GUI, so the model does not react under
                // it.
                if (layer.HitTest(touchPosition)) {
                    return;
                }
                Ray ray = Camera.main.ScreenPointToRay(new Vector3(touchPosition.x, touchPosition.y));
                RaycastHit hit;
                // Only a ray within 50 units that strikes this object's own collider counts.
                if (Physics.Raycast(ray, out hit, 50) && hit.collider == collider) {
                    animation[touchAction].wrapMode = WrapMode.Once;
                    animation.Play(touchAction);
                }
            }
        }
    }
}
