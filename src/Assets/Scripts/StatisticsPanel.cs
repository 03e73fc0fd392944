using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// This class updates the UI on the statistics panel so that it displays 
// the correct data that is stored for the player in player prefs.

public class StatisticsPanel : MonoBehaviour {
    List<string> statistics;

    public StatisticsPanel() {
        var result = new List<string>();
        result.Add("PlayerCardsScratched");
        result.Add("PlayerLuckyCardsScratched");
        result.Add("PlayerCoinsSpent");
        result.Add("PlayerCharmsSpent");
        result.Add("PlayerTotalAmountWon");
        result.Add("PlayerHighestAmountWon");
        result.Add("PlayerCurrentWinningStreak");
        result.Add("PlayerHighestWinningStreak");
        statistics = result;
    }

    void Start() {
        foreach (string stat in statistics) {
            Transform statTransform = transform.Find("Stats/" + stat);
            if (statTransform){
                GameObject statGameObject = statTransform.gameObject;
                if (statGameObject != null) {
                    Transform statValueTransform = statGameObject.transform.Find("StatValue");
                    if (statValueTransform != null) {
                        GameObject statValueGameObject = statValueTransform.gameObject;
                        if (statValueGameObject != null) {
                            Text statText = statValueGameObject.GetComponent<Text>();
                            if (statText != null) {
                                statText.text = PlayerStats.GetStat(stat).ToString();
                            }
                        }
                    }
                }
            }
        }
    }
}
