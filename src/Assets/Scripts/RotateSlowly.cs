/*
 * Turns its object one full revolution around z every 12 seconds, repeating.
 */
using UnityEngine;

public class RotateSlowly : MonoBehaviour
{
    void Start()
    {
        iTween.RotateBy(gameObject, iTween.Hash("z", -1, "time", 12, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.loop));
    }
    
    void Update()
    {
    
    }
}
