using UnityEngine;
using UnityEngine.UI;

public class GeneratedSymbol : MonoBehaviour
{
    public bool IsWinner;

    // Start is called before the first frame update
	void Start()
	{
    }

    // Update is called once per frame
	void Update()
	{
    }

    /// <summary>
    /// Requires an Image component; the scale pulse loops indefinitely.
    /// </summary>
    public void Highlight() {
        var image = gameObject.GetComponent<Image>();
        // Color takes channels from 0 to 1, so byte values are divided by 255.
        image.color = new Color(0f, 34f / 255, 255f / 255);
        // Scale the symbol
        iTween.ScaleBy(gameObject, iTween.Hash( 
            "loopType", iTween.LoopType.pingPong,
            "time", 0.3f,
            "x", 1.1f,
            "y", 1.1f,
            "easeType", iTween.EaseType.easeInOutQuad
        ));
    }

}
