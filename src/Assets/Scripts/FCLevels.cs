using System.Collections.Generic;
using UnityEngine;

/* This class is for determining levels and their associated rewards */

public static class FCLevels {
    // Get level from exp
    public static int getLevelFromExp(int exp) {
        // Starts at level 1, whose minimum is 0, so any exp of 0 or more enters the loop; negative
        // exp skips it and returns 0.
        int targetLevel = 1;

        // Stops at the first level whose minimum exceeds exp, which is one past the answer.
        // Example: exp 200 passes level 2 (170) and stops at level 3 (540).
        while(exp >= getMinExp(targetLevel)) {
            targetLevel++;
        }

        targetLevel = targetLevel - 1;
        return targetLevel;
    }

    // Get exp needed to reach the next level
    public static int getMinExp(int level) {
        // Special-cased because the formula gives 18*10-200 = -20 for level 1.
        if(level == 1) {
            return 0;
        }
        // Level 2: floor(37.08)=37 → 170. Level 3: floor(74.16)=74 → 540. Level 4: 148 → 1280.
        return (int)(Mathf.Floor(18.54102f * Mathf.Pow(2, level - 1)))*10-200;
    }

    // Get new cards to unlock at a specific level
    public static string[] getNewCardsAvailableAtLevel(int level) {
        Dictionary<int, string[]> newCardKeyDictionary = new Dictionary<int, string[]>();
        newCardKeyDictionary.Add(1, new[] { "bootycove", "merrymoney" });
        newCardKeyDictionary.Add(2, new[] { "luckyclovers"});
        newCardKeyDictionary.Add(3, new[] { "spookycash"});
        newCardKeyDictionary.Add(4, new[] { "golddigger"});
        newCardKeyDictionary.Add(5, new[] { "candycash"});
        newCardKeyDictionary.Add(6, new[] { "cashmoney"});
        newCardKeyDictionary.Add(8, new[] { "overthemoon"});
        newCardKeyDictionary.Add(9, new[] { "luxuryclub"});
        newCardKeyDictionary.Add(10, new[] { "hearts"});

        // Levels with no entry, such as 7, get an empty array, never null.
        if (newCardKeyDictionary.ContainsKey(level))
        {
            return newCardKeyDictionary[level];
        }
        return new string[0]; // Empty string array
    }

    // Get getBonusRefillCoins for level
    public static int getBonusRefillCoins(int level) {
        // Level 1 gives 30, level 5 gives 70.
        return 20 + level * 10;
    }

    // Get getBonusLevelCoins for level
    public static int getBonusLevelCoins(int level) {
        // Level 1 gives 0, level 3 gives 100.
        return (level-1)*50;
    }
}
