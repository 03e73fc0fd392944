/*
 * Writes each stored statistic into the panel's text fields when the panel starts. The constructor
 * fills a list of stat names. Start then looks up Stats/<name>/StatValue under this object and
 * sets its Text from PlayerStats.GetStat, skipping any name whose child or Text is missing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// This class updates the UI on the statistics panel so that it displays 
// the correct data that is stored for the player in player prefs.

public class StatisticsPanel : MonoBehaviour {
    List<string> statistics;

    /// <summary>
    /// This list repeats the names in PlayerStats.GetNamesOfStatistics, so a new stat must be added
    /// to both places to appear here.
    /// </summary>
    public StatisticsPanel() {
        statistics = new List<string>();
        statistics.Add("PlayerCardsScratched");
        statistics.Add("PlayerLuckyCardsScratched");
        statistics.Add("PlayerCoinsSpent");
        statistics.Add("PlayerCharmsSpent");
        statistics.Add("PlayerTotalAmountWon");
        statistics.Add("PlayerHighestAmountWon");
        statistics.Add("PlayerCurrentWinningStreak");
        statistics.Add("PlayerHighestWinningStreak");
    }

    /// <summary>
    /// Values are read once, so later stat changes are not shown until Start runs again on a new
    /// instance.
    /// </summary>
    void Start() {
        foreach (string stat in statistics) {
            Transform statTransform = transform.Find("Stats/" + stat);
            // A Transform tests false when it is null, so a stat with no matching child is
            // skipped.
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
