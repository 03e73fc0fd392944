/*
 * Builds one scratch ticket's outcome and shows it on the card. Awake finds the Player on the
 * "EventSystem" object, counts the FCPanel children, then runs GenerateTicket. GenerateTicket
 * rolls a score, boosted for a lucky player, and picks the base prize from that score. It then
 * lists the ways to split the base prize into denomination values across the panels, sums the
 * bonus panel prizes, fills the game number and price texts, and updates the win-streak stats.
 * Panels read the split through GetBasePrizeSplitAmongPanels and the denominations through
 * GetPrizeDenominationValues. Start plays a slide-in and tilt animation.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FCScratchCardDesign : MonoBehaviour
{
	public string Name;
	public List<FCPrize> Prizes;
	public List<FCSymbol> PrizeDenominations;
	public Sprite BackgroundImage;
	public Sprite PreviewImage;
	public int Price;
	public Text PriceText;
	public Text GameNumberText;

	/// <summary>
	/// Each entry is a list of denomination values that sums to the base prize and has at most
	/// numberOfPanels items.
	/// </summary>
	private List<List<int>> prizeSplitAmongPanels;

	float score;
	int basePrize;
	int bonusPrize;
	int numberOfPanels;
	bool singleUse;
	int riggedCharms;
	int riggedCoins;
	
	Player player;

	void Awake()
	{
		player = GameObject.Find("EventSystem").GetComponent<Player>();

		prizeSplitAmongPanels = new List<List<int>>();
		// This count must be set before GenerateTicket, because the split search limits each split
		// to this many items.
		numberOfPanels = GetComponentsInChildren<FCPanel>().Length;
		
		GenerateTicket();
	}
	
	void Start ()
	{
		iTween.MoveFrom(gameObject,
						iTween.Hash("x", -10.0f, 
									"time", 0.5f,
									"easeType", iTween.EaseType.easeOutCubic));
		iTween.RotateFrom(gameObject,
						iTween.Hash("z", 5.0f,
									"time", 0.5f,
									"easeType", iTween.EaseType.easeOutCubic));
	}
	
	void GenerateTicket()
	{
		// The order matters: CalculateBasePrize reads score, and the split step reads basePrize.
		CalculateScore ();
		CalculateBasePrize ();
		CalculateBasePrizeSplitAmongPanels ();
		CalculateBonusPrize ();
		GenerateGameNumber ();
		ShowPrice();

		// A win bumps the streak, adds to the total won and raises both records if beaten; a loss
		// resets the streak to its default.
		if(basePrize > 0 || bonusPrize > 0) {
			PlayerStats.IncrementStat ("PlayerCurrentWinningStreak");
			PlayerStats.IncrementStat ("PlayerTotalAmountWon", basePrize + bonusPrize);
			PlayerStats.SetStatIfHigher ("PlayerHighestWinningStreak", PlayerStats.GetStat("PlayerCurrentWinningStreak"));
			PlayerStats.SetStatIfHigher ("PlayerHighestAmountWon", basePrize+bonusPrize);
		} else {
			PlayerStats.SetStat("PlayerCurrentWinningStreak", PlayerStats.GetStatDefault("PlayerCurrentWinningStreak"));
		}
	}

	public float GetScore() {
		return score;
	}

	public int GetPrize ()
	{
		return basePrize + bonusPrize;
	}

	public int GetBasePrize ()
	{
		return basePrize;
	}

	void GenerateGameNumber()
	{
		if(GameNumberText != null) {
			// Random.Range with ints excludes the maximum, so each group runs from 0000 to 9998,
			// zero-padded to four digits.
			string numberString = Random.Range(0,9999).ToString("0000") + "-" + Random.Range (0, 9999).ToString("0000") + "-" + Random.Range (0, 9999).ToString("0000");
			GameNumberText.text = numberString;
		}
	}

	void ShowPrice()
	{
		if (PriceText != null) {
			PriceText.text = Price.ToString ();
		}
	}

	public List<int> GetBasePrizeSplitAmongPanels()
	{
		List<int> returnList = new List<int>();
		// A stored split is used with about even odds; otherwise the whole base prize goes to one
		// slot. The list is then padded with zeros up to numberOfPanels and shuffled; e.g. a split
		// of [5,5] with 3 panels may become [5,0,5].
		if (prizeSplitAmongPanels.Count > 0 && Random.Range(0.0f, 1.0f) > 0.5f) {
			returnList = prizeSplitAmongPanels[Random.Range(0, prizeSplitAmongPanels.Count)];
		}
		else {
			returnList = new List<int>();
			returnList.Add(GetBasePrize());
		}

		if(returnList.Count < numberOfPanels) {
			int missingCount = numberOfPanels - returnList.Count;
			for (int i = 0; i < missingCount; i++)
			{
				returnList.Add(0);
			}
		}

		for (int i = 0; i < returnList.Count; i++) {
			int temp = returnList[i];
			int randomIndex = Random.Range(i, returnList.Count);
			returnList[i] = returnList[randomIndex];
			returnList[randomIndex] = temp;
		}

		return returnList;
	}

	public List<int> GetPrizeDenominationValues()
	{
		List<int> returnList = new List<int>();
		foreach(FCSymbol denomination in PrizeDenominations)
		{
			returnList.Add(denomination.Value);
		}
		return returnList;
	}

	public int GetTopPrize() {
		// Stays 0 when Prizes is empty.
		int topPrize = 0;
		foreach (FCPrize prize in Prizes) {
			if (prize.Value > topPrize)
				topPrize = prize.Value;
		}
		return topPrize;
	}

	public bool GetSingleUse () {
		return singleUse;
	}

	public void SetSingleUse(bool singleUse) {
		this.singleUse = singleUse;
	}

	public int GetRiggedCoins() {
		return riggedCoins;
	}

	public void SetRiggedCoins(int coins) {
		riggedCoins = coins;
	}

	public int GetRiggedCharms () {
		return riggedCharms;
	}

	public void SetRiggedCharms(int charms) {
		riggedCharms = charms;
	}

	void CalculateScore() {
		// A uniform roll in [0,1], rounded to six decimals.
		score = Mathf.Round(Random.Range(0.0f, 1.0f) * 1000000.0f) / 1000000.0f;

		// A lucky player's score doubles until it reaches 0.5 (zero jumps straight to 0.5). It is
		// then mapped into [0.95,1], and each successful coin flip, up to five, halves its
		// distance to 1. E.g. 0.3 becomes 0.6, then 0.96, then 0.98 after one success.
		if(player.IsLucky () == true) {
			
			while(score < 0.5f) {
				score = score > 0 ? score * 2 : 0.5f;
			}

			score = (score + 9) / 10.0f;

			bool RandomCheck = randomBool();
			for(int i = 0; RandomCheck && i < 5; RandomCheck = randomBool(), i++) {
				score = (score + 1) / 2.0f;
			}
		}
	}

	bool randomBool ()
	{
		if (Random.value >= 0.5)
			return true;
		return false;
	}

	void CalculateBasePrize()
	{
		int prize = 0;
		foreach (FCPrize p in Prizes)
		{
			// The comparison is strict, so a score equal to MinScore does not qualify. The highest
			// qualifying value wins, and basePrize is 0 if none qualify.
			if (score > p.MinScore
				&& p.Value > prize)
				prize = p.Value;
		}
		basePrize = prize;
	}

	void CalculateBasePrizeSplitAmongPanels()
	{
		int prizeToSplit = GetBasePrize ();
		List<int> myList = new List<int>();

		// A single panel takes the whole prize and a zero prize gives all zeros; only otherwise
		// are the denomination combinations searched.
		if (numberOfPanels == 1) {
			myList.Add (prizeToSplit);
			prizeSplitAmongPanels.Add (myList);
		} else if(prizeToSplit == 0) {
			for(int i = 0; i < numberOfPanels; i++) {
				myList.Add(0);
			}
			prizeSplitAmongPanels.Add(myList);
		} else {
			List<int> coins = new List<int>();

			Change(coins, GetPrizeDenominationValues(), 0, 0, prizeToSplit);
		}
	}

	int CalculateBonusPrize ()
	{
		FCBonusPanel[] bonusPanels = GetComponentsInChildren<FCBonusPanel>();
		int returnValue = 0;
		foreach (FCBonusPanel bp in bonusPanels)
		{
			// CalculateScore runs before GetPrize so each bonus panel's prize is computed first.
			bp.CalculateScore();
			returnValue += bp.GetPrize();
		}
		bonusPrize = returnValue;
		return bonusPrize;
	}

	/// <summary>
	/// Recursively lists every combination of denomination values that sums to goal, using at most
	/// numberOfPanels items. Requiring each amount to be at least the last one keeps the values
	/// non-decreasing, so a combination is not listed again in another order. E.g. goal 10,
	/// denominations {1,5,10} and 2 panels give [5,5] and [10].
	/// </summary>
	private void Change(List<int> coins, List<int> amounts, int highest, int sum, int goal)
	{
		if (sum == goal)
		{
			if (coins.Count <= numberOfPanels)
				prizeSplitAmongPanels.Add(coins);
			return;
		}
		
		if (sum > goal)
			return;

		if (coins.Count > numberOfPanels)
			return;

		foreach (int amount in amounts)
		{
			if (amount >= highest)
			{
				List<int> newCoins = new List<int>(coins);
				newCoins.Add(amount);
				
				Change(newCoins, amounts, amount, sum + amount, goal);
			}
		}
	}

}
