/*
 * Keeps player counters in PlayerPrefs as ints keyed by stat name. Every read falls back to
 * GetStatDefault, which gives 0 for each listed name and for unknown names too, so a stat never
 * written reads as 0. GetNamesOfStatistics fixes the set that ResetAllStats walks.
 */
using System.Collections.Generic;
using UnityEngine;

public static class PlayerStats {
    public static int GetStatDefault(string stat) {
        // The dictionary is rebuilt on every call.
        Dictionary<string, int> defaults = new Dictionary<string, int>();
        defaults.Add("PlayerCardsScratched", 0);
        defaults.Add("PlayerLuckyCardsScratched", 0);
        defaults.Add("PlayerCoinsSpent", 0);
        defaults.Add("PlayerCharmsSpent", 0);
        defaults.Add("PlayerTotalAmountWon", 0);
        defaults.Add("PlayerHighestAmountWon", 0);
        defaults.Add("PlayerCurrentWinningStreak", 0);
        defaults.Add("PlayerHighestWinningStreak", 0);

        if (defaults.ContainsKey(stat))
        {
            return defaults[stat];
        }
        return 0;
    }

    public static List<string> GetNamesOfStatistics() {
        var result = new List<string>();
        result.Add("PlayerCardsScratched");
        result.Add("PlayerLuckyCardsScratched");
        result.Add("PlayerCoinsSpent");
        result.Add("PlayerCharmsSpent");
        result.Add("PlayerTotalAmountWon");
        result.Add("PlayerHighestAmountWon");
        result.Add("PlayerCurrentWinningStreak");
        result.Add("PlayerHighestWinningStreak");
        return result;
    }

    public static int IncrementStat(string stat) {
        // On a stat never written, this reads 0 and stores and returns 1.
        int currentStat = PlayerPrefs.GetInt(stat, GetStatDefault(stat));
        int newStat = currentStat + 1;
        PlayerStats.SetStat(stat, newStat);
        return newStat;
    }

    /// <summary>
    /// A negative amount subtracts, e.g. stored 10 with amount -3 stores 7.
    /// </summary>
    public static int IncrementStat(string stat, int amount) {
        int currentStat = PlayerPrefs.GetInt(stat, GetStatDefault(stat));
        int newStat = currentStat + amount;
        PlayerStats.SetStat(stat, newStat);
        return newStat;
    }

    public static void ResetStat(string stat) {
        PlayerStats.SetStat(stat, PlayerStats.GetStatDefault(stat));
    }

    /// <summary>
    /// Only the listed names are reset; other PlayerPrefs keys stay as they are.
    /// </summary>
    public static void ResetAllStats() {
        foreach (string stat in PlayerStats.GetNamesOfStatistics()) {
            PlayerStats.ResetStat(stat);
        }
    }

    public static void SetStat(string stat, int amount) {
        PlayerPrefs.SetInt(stat, amount);
    }

    public static int GetStat(string stat) {
        return PlayerPrefs.GetInt(stat, GetStatDefault(stat));
    }

    // Returns the set stat amount
    public static int SetStatIfHigher(string stat, int amount) {
        int currentStat = PlayerPrefs.GetInt(stat, GetStatDefault(stat));
        // A tie does not write. With 5 stored, amount 5 returns 5 unchanged, while amount 7 stores
        // and returns 7.
        if (amount > currentStat) {
            PlayerPrefs.SetInt(stat, amount);
            return amount;
        }
        return currentStat;
    }
}
