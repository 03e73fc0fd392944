/*
 * Shows a timed level-up popup that climbs up from below the top of the canvas in two steps, then
 * slides off above it and deactivates itself. ShowLevelUpPopup sets the coin text and the
 * new-cards row, caches the canvas height, then starts PopupAnimation, which chains into
 * PopupAnimationHide.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelUpPopup : MonoBehaviour
{
    public GameObject BonusCoins;
    public GameObject NewCardsAtLevel;
    private float canvasHeight;

    public void ShowLevelUpPopup(int coins, bool newCards)
    {
        // Both coroutines compute every target y from this cached height, so it must be set before
        // they start.
        canvasHeight = Player.canvas.GetComponent<RectTransform>().rect.height;
        // Zero or negative coins hide the bonus row.
        if (coins > 0)
        {
            BonusCoins.SetActive(true);
            BonusCoins.transform.Find("BonusText").GetComponent<Text>().text = coins + " Bonus Coins";
        }
        else
        {
            BonusCoins.SetActive(false);
        }
        NewCardsAtLevel.SetActive(newCards);

        // Show the popup
        StartCoroutine(PopupAnimation());
    }

    /// <summary>
    /// Targets sit 420, 320 and 220 below half the canvas height, less the safe-area bottom; with
    /// height 1920 and yMin 0 that is 540, 640, then 740.
    /// </summary>
    IEnumerator PopupAnimation()
    {
        // Set to desired location
        transform.localPosition = new Vector3(0, (canvasHeight / 2) - 420 - Screen.safeArea.yMin, 0);
        // Overwrite existing animations
        iTween.Stop(gameObject);
        // Move up when displayed
        iTween.MoveTo(gameObject, iTween.Hash(
                    "y", (canvasHeight / 2) - 320 - Screen.safeArea.yMin,
                    "time", 0.3f,
                    "isLocal", true,
                    "easeType", iTween.EaseType.easeOutSine
                ));
        yield return new WaitForSeconds(3);
        // Move up again and wait before hiding
        iTween.MoveTo(gameObject, iTween.Hash(
                    "y", (canvasHeight / 2) - 220 - Screen.safeArea.yMin,
                    "time", 0.3f,
                    "isLocal", true,
                    "easeType", iTween.EaseType.easeOutSine
                ));
        yield return new WaitForSeconds(6);
        StartCoroutine(PopupAnimationHide());
    }

    IEnumerator PopupAnimationHide()
    {
        // Hide the popup
        iTween.MoveTo(gameObject, iTween.Hash(
                    "y", (canvasHeight / 2) + 120 - Screen.safeArea.yMin,
                    "time", 0.3f,
                    "isLocal", true,
                    "easeType", iTween.EaseType.easeInSine
                ));

        // Matches the 0.3 s tween, so deactivation waits until the slide out ends.
        yield return new WaitForSeconds(0.3f);
        gameObject.SetActive(false);
    }
}
