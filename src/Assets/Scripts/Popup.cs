using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/* This class is usually for Small Popups that need information but easily disappear after being read.
 * To show a popup, call FindObjectOfType<Popup>().ShowPopup(title, description, buttonText);
 */

public class Popup : MonoBehaviour {
    // GameObject Variables
    private Image backgroundImage;
    private Text titleText;
    private Text descriptionText;
    private Text buttonText;
    private Image buttonImage;
    private Button button;
    private GameObject popupMask;

    // Initializes Variables
    private void Awake() {
        // Popup's own Image plus children named PopupTitle, PopupDescription and PopupButton must
        // exist, or Awake throws.
        backgroundImage = gameObject.GetComponent<Image>();
        titleText = transform.Find("PopupTitle").GetComponent<Text>();
        descriptionText = transform.Find("PopupDescription").GetComponent<Text>();
        buttonText = transform.Find("PopupButton").GetComponentInChildren<Text>();
        buttonImage = transform.Find("PopupButton").GetComponent<Image>();
        button = transform.Find("PopupButton").GetComponent<Button>();
        popupMask = GameObject.Find("PopupMask");
    }

    // This function shows the popup with the given information
    public void ShowPopup(string title, string description, string button) {
        // Activates first because coroutines cannot start on an inactive object.
        gameObject.SetActive(true);
        // Cancels a pending hide, so its delayed SetActive(false) cannot close the popup again.
        StopCoroutine("PopupAnimationHide");
        titleText.text = title;
        descriptionText.text = description;
        buttonText.text = button;
        transform.SetAsLastSibling();
        StartCoroutine("PopupAnimation");
    }

    // This function hides the popup
    public void HidePopup() {
        popupMask.SetActive(false);
        StartCoroutine("PopupAnimationHide");
    }

    public Button GetButton() {
        return button;
    }

    // This function animates the popup into view
    private void PopupAnimation() {
        // Starts every element fully transparent so the fade-in does not flash at full opacity.
        Color transparent = new Color(1f, 1f, 1f, 0f);
        titleText.color = transparent;
        backgroundImage.color = transparent;
        descriptionText.color = transparent;
        transform.position = new Vector3(0f, 2.75f, 0);
        // Stops tweens still running from a hide, so they do not fight the new move and fade.
        iTween.Stop(gameObject);
        // iTween calls PopupAnimationColor by name on each update, so renaming the method breaks
        // the fade.
        iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "time", 0.3f, "onUpdate", "PopupAnimationColor", "easeType", iTween.EaseType.easeOutSine));
        iTween.MoveTo(gameObject, iTween.Hash("y", 0f, "time", 0.3f, "easeType", iTween.EaseType.easeOutSine));
    }
    
    // This function changes the colors of the popup
    private void PopupAnimationColor(float value) {
        Color yellowWithAlpha = new Color(232f / 255f, 214f / 255f, 116f / 255f, value);
        Color whiteWithAlpha = new Color(1f, 1f, 1f, value);
        backgroundImage.color = whiteWithAlpha;
        titleText.color = yellowWithAlpha;
        descriptionText.color = whiteWithAlpha;
        buttonImage.color = whiteWithAlpha;
    }

    // This function animates the popup back out of view
    private IEnumerator PopupAnimationHide() {
        // The hide tweens and the wait below all use 0.3 s, so the object is deactivated only
        // after it has faded out.
        iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "time", 0.3f, "onUpdate", "PopupAnimationColor", "easeType", iTween.EaseType.easeOutSine));
        iTween.MoveBy(gameObject, iTween.Hash("y", 1f, "time", 0.3f, "easeType", iTween.EaseType.easeInSine));
        yield return new WaitForSeconds(0.3f);
        gameObject.SetActive(false);
    }
}
