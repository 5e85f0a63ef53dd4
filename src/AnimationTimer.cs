/*
 * Plays a list of animation crossfades after timed pauses, once or repeatedly when loop is set.
 */
using UnityEngine;
using System.Collections;


public class AnimationTimer : MonoBehaviour
{
    // e.g. animation play delay animation name
    public string[] animations;
    public bool loop;
    
	// Use this for initialization
	void Start ()
    {
        StartCoroutine(PlayAnimations());
	}
    
    IEnumerator PlayAnimations()
    {
        if (animations == null || animations.Length == 0)
            yield break;
        do
        {
            for (int i = 0; i < animations.Length; ++i)
            {
                // Entries read "delay clip": "1.5 Attack" waits 1.5 seconds after the previous
                // step, then crossfades to Attack; invariant culture makes the decimal point a
                // dot.
                string[] parts = animations[i].Split(' ');
                float time = (float)System.Convert.ToDouble(parts[0], System.Globalization.CultureInfo.InvariantCulture);
                yield return new WaitForSeconds(time);
                animation.CrossFade(parts[1]);
            }
        } while (loop);
    }
}
