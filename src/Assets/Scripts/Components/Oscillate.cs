/*
 * Scales this object up and down by 8% on a 0.3 s ping-pong loop from Start.
 */
using UnityEngine;

public class Oscillate : MonoBehaviour
{
    void Start() {
        iTween.ScaleBy(gameObject, iTween.Hash(
            "loopType", iTween.LoopType.pingPong,
            "time", 0.3f,
            "x", 1.08f,
            "y", 1.08f,
            "easeType", iTween.EaseType.easeInOutQuad
        ));
    }
}
