using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class FCPanel : MonoBehaviour
{
	public enum PanelType
	{
		Match3,
		Match3SymbolPrize,
		WinningNumbers,
		HigherNumber,
		MinNumberOfSymbols,
		HigherSum}
		;



	//**** USER SETTABLE VARIABLES ****\\

	// Possible symbols included in
	public List<FCSymbol> PossibleSymbols;					// the ticket panel if WinningSymbol is false
	public List<FCSymbol> WinningSymbols;					// the ticket panel.  Winning symbols always
	// take precedence over the PossibleSymbols
	// in a panel.

	public List<FCMinNumSymbolsForPrizeValue> MinNumSymbolsForPrizeValue;
	public int NumberOfSymbols;								// Number of icons/symbols shown in ticket panel -- can be higher than possible/winning symbol list count
	public int NumberOfWinningNumbers;						// Number of winning numbers
	public int MinNumberOfSymbolsNeeded;					// Minimum number of symbols needed to get prize

	public PanelType PanelPanelType;						// panel type in ticket
	public bool HasSubPanels;								// does this panel contain sub panels?

	//**** OTHER USER SETTABLE VARIABLES ****\\

	public Sprite ScratchableImage;


	// ********************************************
	// ***** PRIVATE VARIABLES ********************
	// ********************************************

	private Transform symbolContainer;				// Contains list of all symbols on top of ticket panel scratch layer
	private Transform winningSymbolContainer;		// Contains the winning numbers on the main ticket portion
	private Transform prizeContainer;				// Contains the pennies/prize values on top of scratch layer for ticket panel
	private FCSubPanel[] subPanels;					// Array of all sub panels within a ticket panel

	// Lists containing generated symbols/winning symbol numbers/prize values for things like the Prize Container, etc.
	private List<FCSymbol> generatedSymbols;
	private List<FCSymbol> generatedWinningSymbols;
	private List<FCSymbol> generatedPrizeSymbols;

	private int prize;								// Base prize assigned by panel at random
	private int targetScore;						// Target score needed for winning

	// Symbol score values for panel -- meaning how much do symbols get you toward Target Score -- made private because "Symbol" type  has a public value within it.
	private int lowestPossibleSum;							// Lowest sum possible for symbols in this panel from PossibleSymbols list.
	private int highestPossibleSum;							// Highest sum possible for symbols in this panel from PossibleSymbols list.
	private int lowestPossibleSymbol;						// Lowest value symbol
	private int highestPossibleSymbol;						// Highest Value symbol

	private List<List<int>> prizeSplitAmongSymbols;
	private List<List<int>> prizeSplitAmongSubPanels;


	private Dictionary<int,FCSymbol> indexedPrizeDenominationFCSymbols;
	private Dictionary<int,FCSymbol> indexedValueFCSymbols;

	// Private card variable
	private FCScratchCardDesign card; // The ticket

	// *******************
	// *******************


	// This method calculates what the lowest/highest symbol values and sums are for this ticket
	// Don't want this public because "Symbol is public and has its own value within it.
	private void CalculateHighestAndLowestPossibleSum()
	{
		PossibleSymbols.ForEach(x =>
			{
				if(x.Value > highestPossibleSymbol  || highestPossibleSymbol == 0)
					highestPossibleSymbol = x.Value;
				if(x.Value < lowestPossibleSymbol || lowestPossibleSymbol == 0)
					lowestPossibleSymbol = x.Value;
			}
		);

		highestPossibleSum = highestPossibleSymbol * NumberOfSymbols;
		lowestPossibleSum = lowestPossibleSymbol * NumberOfSymbols;
	}

	/// <summary>
	/// On awake find the various gameobject panels that make up a scratch card ticket and fit in their various spots, etc.
	/// </summary>
	private void Awake()
	{
		// *****
		// Set local variable
		// *****
		card = GetComponentInParent<FCScratchCardDesign>();

		// *****
		// Find this panel's symbol container
		// *****
		symbolContainer = transform.Find("ScratchIcons");

		// If this container was found then make it not a child and make sure that the gameobject comes before its parent in the scene's hierarchy
		if (symbolContainer)
		{
			symbolContainer.SetParent(transform.parent);
			symbolContainer.SetSiblingIndex(1);
		}

		// ******
		// Find this panel's symbol container for prizes
		// ******
		prizeContainer = transform.Find("ScratchPrize");

		// If this container was found then make it not a child and make sure that the gameobject comes before its parent in the scene's hierarchy
		if (prizeContainer)
		{
			prizeContainer.SetParent(transform.parent);
			prizeContainer.SetSiblingIndex(1);
		}

		// ******
		// Find container for winning symbol in Winning Numbers panels
		// ******
		winningSymbolContainer = transform.Find("ScratchWinners");

		// If this container was found then make it not a child and make sure that the gameobject comes before its parent in the scene's hierarchy
		if (winningSymbolContainer)
		{
			winningSymbolContainer.SetParent(transform.parent);
			winningSymbolContainer.SetSiblingIndex(1);
		}

		// ******
		// Find subpanels within tickets
		// ******
		subPanels = GetComponentsInChildren<FCSubPanel>();

		// Index all symbols by prize defined within this panel
		IndexPrizeDenominationFCSymbolsByValue();

		generatedSymbols = new List<FCSymbol>();
		generatedPrizeSymbols = new List<FCSymbol>();
		generatedWinningSymbols = new List<FCSymbol>();
		prizeSplitAmongSymbols = new List<List<int>>();
		prizeSplitAmongSubPanels = new List<List<int>>();
	}

	private void IndexPrizeDenominationFCSymbolsByValue()
	{
		indexedPrizeDenominationFCSymbols =  new Dictionary<int, FCSymbol>();
		foreach (FCSymbol prizeDenomination in card.PrizeDenominations)
		{
			indexedPrizeDenominationFCSymbols.Add(prizeDenomination.Value,prizeDenomination);
		}


	}

	private void IndexFCSymbolsByValue()
	{
		indexedValueFCSymbols = new Dictionary<int, FCSymbol>();
		foreach (FCSymbol possibleSymbol in PossibleSymbols)
		{
			indexedValueFCSymbols.Add(possibleSymbol.Value,possibleSymbol);
		}
	}


	/// <summary>
	/// Fills this panel with generated symbols for the given prize value
	/// </summary>
	public void Fill(int prizeValue)
	{

		// *****
		// *****

		prize = prizeValue;	// set local variable so it can be used in methods below

		// *********************
		// *********************
		// Go through various types of tickets and create a ticket panel for each type
		// *********************
		// *********************
		switch (PanelPanelType) 
		{

			// *****
			// MATCH 3
			// *****
			case PanelType.Match3:
			case PanelType.Match3SymbolPrize:

				// ******
				// Scenario where prize had no value
				// ******************
				if (prizeValue == 0)
				{
					generatedSymbols.AddRange(PossibleSymbols);							// Take the 'possible' (randomly generated) symbols in this ticket panel...
					generatedSymbols.AddRange(PossibleSymbols);							// ...and put in generatedSymbols list

					for (int i = 0; i < generatedSymbols.Count; i++)					// scramble the symbols within that list
					{
						FCSymbol temp = generatedSymbols[i];
						int randomIndex = Random.Range(i, generatedSymbols.Count);
						generatedSymbols[i] = generatedSymbols[randomIndex];
						generatedSymbols[randomIndex] = temp;
					}

					generatedSymbols = generatedSymbols.GetRange(0, NumberOfSymbols);	// Establish the range of items (break down to new list randomly) -- takes through and through number of symbols and puts them in a new list

					if (prizeContainer)													// if we are using a prize container for scratch off area...
					{
						generatedPrizeSymbols.Add(GetRandomPrizeDenominationSymbol());	// if no prize for symbol we need to generate a prize
					}
				}

				// *******
				// Scenario where prize has value
				// *******
				else
				{

					// ************
					// Winning Symbol Fill
					// ************
					FCSymbol winningSymbol = null;


					// ************
					// Scenario where Match 3 Symbol Prize Panel Type
					// ************
					if(PanelPanelType == PanelType.Match3SymbolPrize)									// What is the type of panel???
					{

						// Look through all possible symbols in this panel...
						foreach(FCSymbol fcs in PossibleSymbols)			
						{
							// If it fits the prize value, then that symbol is the winning match, so save it off
							if(fcs.Value == prizeValue)		
							{
								winningSymbol = fcs;
							}
						}

						// If I didn't find a match, report it
						if(winningSymbol == null)					
						{
							Debug.LogError ("There is no matching symbol for that prize value.");
						}

						// Mark winning symbol as 'true'
						else
						{
							winningSymbol.IsWinningSymbol = true;
						}
					}


					// Scenario where all other Panel types
					else 
					{
						// randomly grab a symbol from the list of possible symbols
						winningSymbol = PossibleSymbols[Random.Range(0, PossibleSymbols.Count)];

						// mark that symbol as a winner
						winningSymbol.IsWinningSymbol = true;

						// if we are using this prize container / scratch off container, generate prize
						if (prizeContainer)
							generatedPrizeSymbols.Add(GetPrizeDenominationSymbol(prizeValue));
					}

					// Remove symbol from list of possible symbols -- by Isolating winning symbols, you can push any number of symbols onto the panel
					// and isolate them as winning pieces/symbols out of the possibles.
					PossibleSymbols.Remove(winningSymbol);


					// *****
					// Randomly generate the rest of the symbols (that don't have to be winners, etc.)
					// *****


					// If we have chosen Match 3 Symbol Prize Panel Type we have to push onto the existing list of Generated Symbols the same thing over again
					// Why?  Because we are looking for duplictes and need non winning symbols to also be filled with something.  Remember, winning symbols are
					// those that match prizes, but the symbol needs to be filled with something when we're looking for duplicates.
					if(PanelPanelType == PanelType.Match3 || PanelPanelType == PanelType.Match3SymbolPrize)
					{
						generatedSymbols.AddRange(PossibleSymbols);		// add again into generatedSymbols
						generatedSymbols.AddRange(PossibleSymbols);
					}

					// Scramble the ticket symbols in the generatedSymbols list
					for (int i = 0; i < generatedSymbols.Count; i++)
					{
						FCSymbol temp = generatedSymbols[i];
						int randomIndex = Random.Range(i, generatedSymbols.Count);
						generatedSymbols[i] = generatedSymbols[randomIndex];
						generatedSymbols[randomIndex] = temp;
					}

					// Get range of generatedSymbols if we have more than 3
					if (NumberOfSymbols > 3)
						generatedSymbols = generatedSymbols.GetRange(0, NumberOfSymbols-3);

					// If we have 3 or less...clear the list
					else
						generatedSymbols.Clear ();

					// Add the symbols back into the generatedSymbols
					for (int i = 0; i < 3; i ++) 
					{
						generatedSymbols.Add(winningSymbol);
					}

					// Scramble the symbols again for displaying either row or column playing area
					for (int i = 0; i < generatedSymbols.Count; i++)
					{
						FCSymbol temp = generatedSymbols[i];
						int randomIndex = Random.Range(i, generatedSymbols.Count);
						generatedSymbols[i] = generatedSymbols[randomIndex];
						generatedSymbols[randomIndex] = temp;
					}
				}

				// *****
				// Add to ticket
				// *****
				AddGeneratedSymbolsToTicket(false);

				break;

			// *****

			// *****
			// WINNING NUMBERS
			// *****
			case PanelType.WinningNumbers:

				// Create new list of generated winning symbols (like the winning number at the top of the ticket)
				generatedWinningSymbols = new List<FCSymbol>();

				// add them onto list in order of number of winning numbers for ticket
				for (int i = 0; i < NumberOfWinningNumbers; i++)
				{

					// Randomly create symbol
					FCSymbol genWinningSymbol = PossibleSymbols[Random.Range(0, PossibleSymbols.Count)];

					// add it to the generatedWinningSymbols List
					generatedWinningSymbols.Add(genWinningSymbol);

					// remove it from the possibleSymbols List (because we just created it, so it should be removed from this possible list so that we cannot
					// recreate it again, just in case)
					PossibleSymbols.Remove(genWinningSymbol);

				}


				// Scenario where a prize value of 0 returned
				if (prizeValue == 0)
				{
					// Need to ensure that none of the symbols matched the winning symbols
					for (int i = 0; i < NumberOfSymbols; i++)
					{
						FCSymbol generatedSymbol = PossibleSymbols[Random.Range(0, PossibleSymbols.Count)];

						generatedSymbols.Add(generatedSymbol);

					}

					// Generate the prize container symbols
					generatedPrizeSymbols = GetRandomPrizeDenominationSymbols(NumberOfSymbols);
				}

					// Scenario where some value of prize has been returned
					else
				{
					// Calc split for generated winning symbols...maybe 3 $1 bills, etc.
					CalculatePrizeSplitAmongSymbols(prizeValue);
					List<int> prizeValuesFromSplit = GetPrizeSplitAmongSymbols();

					foreach (int prizeVal in prizeValuesFromSplit)
					{
						// If prize generated should be > 0
						if(prizeVal > 0)
						{
							FCSymbol generatedWinningSymbol = generatedWinningSymbols[Random.Range(0, generatedWinningSymbols.Count)];
							generatedWinningSymbol.IsWinningSymbol = true;
							generatedSymbols.Add(generatedWinningSymbol);

							// if prize value for the number plus prize define in our ticket 'thingy that holds prize denominations', then use this value, otherwise use a random one
							if(indexedPrizeDenominationFCSymbols.ContainsKey(prizeVal))
							{
								FCSymbol indexPrizeDenominationFcSymbol = indexedPrizeDenominationFCSymbols[prizeVal]; 
								indexPrizeDenominationFcSymbol.IsWinningSymbol = true;
								generatedPrizeSymbols.Add(indexPrizeDenominationFcSymbol);
							}
							else
							{
								Debug.Log("Error: invalid prize value of " + prizeVal + ".");
								generatedPrizeSymbols.Add(GetRandomPrizeDenominationSymbol());
							}
						}
						else
						{
							FCSymbol generatedSymbol = PossibleSymbols[Random.Range(0, PossibleSymbols.Count)];
							generatedSymbols.Add(generatedSymbol);
							generatedPrizeSymbols.Add(GetRandomPrizeDenominationSymbol());
						}
					}
				}

				// Create ticket
				AddGeneratedSymbolsToTicket(true);

				break;
			// *****

			// *****
			// HIGHER NUMBER
			// *****
			case PanelType.HigherNumber:

				// add two random symbols onto ticket
				for (int i = 0; i < 2; i++)
				{
					// Randomly create symbol
					int randomPossibleIndex = Random.Range(0,PossibleSymbols.Count);

					// add it to the generatedWinningSymbols List
					generatedSymbols.Add(PossibleSymbols[randomPossibleIndex]);

					// remove it from the possibleSymbols List (because we just created it, so it should be removed from this possible list so that we cannot
					// recreate it again, just in case)
					PossibleSymbols.RemoveAt(randomPossibleIndex);
				}

				// Scenario where prize value return is 0
				if (prizeValue== 0)
				{
					// Sort generated symbols
					generatedSymbols.Sort(SortBySymbolValueAsc);

					// Generate prize symbol
					if(prizeContainer)
					{
						FCSymbol prizeSymbol = GetRandomPrizeDenominationSymbol();
						generatedPrizeSymbols.Add(prizeSymbol);
					}
				}

				// Scenario where all else
				else
				{
					// Make sure the first symbol > than second symbol
					generatedSymbols.Sort(SortBySymbolValueDesc);

					// mark both as winners
					foreach (FCSymbol fcs in generatedSymbols) {
						fcs.IsWinningSymbol = true;
					}

					// generate prize symbol
					if(prizeContainer)
					{
						FCSymbol prizeSymbol = GetPrizeDenominationSymbol(prizeValue);
						prizeSymbol.IsWinningSymbol = true;
						generatedPrizeSymbols.Add(prizeSymbol);
					}
				}

				// Actually create the physical ticket
				AddGeneratedSymbolsToTicket(false);

				break;
			// *****

			// *****
			// MIN NUMBER OF SYMBOLS
			// *****
			case PanelType.MinNumberOfSymbols:

				// Determine how many winning you should have
				int minWinningSymbolCount = 0;
				// Non lucky scenario
				if(prizeValue == 0)
				{
					minWinningSymbolCount = Random.Range(0, MinNumberOfSymbolsNeeded);
				}
				else
				{
					minWinningSymbolCount = Random.Range(MinNumberOfSymbolsNeeded, NumberOfSymbols);
				}

				int randomWinningSymbolIndex = Random.Range(0,WinningSymbols.Count);
				FCSymbol winningSymbolToUse = WinningSymbols[randomWinningSymbolIndex];
				if(prizeValue > 0)
				{
					winningSymbolToUse.IsWinningSymbol = true;
				}

				// add the winning symbols
				for (int i = 0; i < minWinningSymbolCount; i++)
				{
					generatedSymbols.Add(winningSymbolToUse);
				}

				// Determine how many other symbols you will need:
				int otherNumberOfSymbols = NumberOfSymbols - minWinningSymbolCount;

				// Create the other symbols randomly
				for (int i = 0; i < otherNumberOfSymbols; i++)
				{
					FCSymbol otherSymbol = PossibleSymbols[Random.Range(0,PossibleSymbols.Count)];
					generatedSymbols.Add(otherSymbol);
				}

				// Randomize the results so all the winning symbols are not together
				for (int i = 0; i < generatedSymbols.Count; i++)
				{
					FCSymbol temp = generatedSymbols[i];
					int randomIndex = Random.Range(i, generatedSymbols.Count);
					generatedSymbols[i] = generatedSymbols[randomIndex];
					generatedSymbols[randomIndex] = temp;
				}

				// Create prize
				if(prizeContainer)
				{
					FCSymbol prizeSymbol = GetPrizeDenominationSymbol(prizeValue);
					prizeSymbol.IsWinningSymbol = true;
					generatedPrizeSymbols.Add(prizeSymbol);
				}

				// Create ticket
				AddGeneratedSymbolsToTicket(false);

				break;
			// *****

			// *****
			// HIGHER SUM
			// *****
			case PanelType.HigherSum:

				IndexFCSymbolsByValue();
				// calculate high and low
				CalculateHighestAndLowestPossibleSum();

				targetScore = Random.Range(lowestPossibleSum + 1, highestPossibleSum - 1);	// Keep the target away from the lowest and highest possible sums

				// Raise symbol values randomly until their sum reaches the target score
				List<int> symbolRange = new List<int>();
				int[] symbolSets = new int[NumberOfSymbols];
				int sum = 0;
				for (int i = 0; i < NumberOfSymbols; i++)
				{
					symbolRange.Add(i);
					symbolSets[i] = lowestPossibleSymbol;
					sum += lowestPossibleSymbol;
				}
				while (sum < targetScore)
				{
					int randomIndex = Random.Range(0, symbolRange.Count);	// Pick a random symbol slot that can still grow
					symbolSets[symbolRange[randomIndex]]++;					// Raise that slot's value by one
					sum++;													// Keep track of sum
					if (symbolSets[symbolRange[randomIndex]] >= highestPossibleSymbol)	// Slot reached the highest symbol value...
					{
						symbolRange.RemoveAt(randomIndex);	// ...so stop raising it
					}
				}
				for (int i = 0; i < NumberOfSymbols; i++)
				{
					FCSymbol symbolToUse = indexedValueFCSymbols[symbolSets[i]];
					generatedSymbols.Add(symbolToUse);
				}

				// Create prize for subpanels
				// Does this particular panel have subpanels?
				if(HasSubPanels)
				{
					CalculatePrizeSplitAmongSubPanels(prizeValue);
					List<int> prizeValuesFromSplit = GetPrizeSplitAmongSubPanels();

					// Loop through the subpanels within this scratch panel (if we have them)
					for (int i = 0; i < subPanels.Length; i++)
					{
						// Assign this sub panel's share of the prize
						subPanels[i].prize = prizeValuesFromSplit[i];

						int symbolTargetScore = 0;
						int sum2 = 0;
						int[] symbolSets2= new int[NumberOfSymbols];

						if(prizeValuesFromSplit[i]==0)
						{
							symbolTargetScore = Random.Range(lowestPossibleSum, targetScore);		// Losing sub panel stays below the target score
							FCSymbol prizeSymbol = GetRandomPrizeDenominationSymbol();				// Grab a Prize Value -- single symbol grab from the panel
							subPanels[i].AddGeneratedPrizeSymbol(prizeSymbol);						// Add that prize value to the generated Prize Symbols list for the subpanel
						}
						else
						{
							symbolTargetScore = Random.Range(targetScore + 1,highestPossibleSum);	// Winning sub panel beats the target score
							FCSymbol prizeSymbol = GetPrizeDenominationSymbol(prizeValuesFromSplit[i]); // Generate a prize...0 or some dollar amount for a prize
							subPanels[i].AddGeneratedPrizeSymbol(prizeSymbol);							// Add that prize value to the generated Prize Symbols list for the subpanel
						}

						// Change symbol randomly
						List<int> symbolRange2 = new List<int>();
						for (int j = 0; j < NumberOfSymbols; j++)				// Loop through all symbol slots
						{
							symbolRange2.Add(j);								// add them to a list...
							symbolSets2[j] = lowestPossibleSymbol;				// Symbol set at j = base possible (lowest prize)
							sum2+=lowestPossibleSymbol;							// Sum of the starting symbol values
						}

						while (sum2 < symbolTargetScore)								// until the sum reaches this sub panel's target score
						{
							int randomIndex2 = Random.Range(0, symbolRange2.Count);				// Pick a random symbol slot that can still grow
							symbolSets2[symbolRange2[randomIndex2]]++;							// Raise that slot's value by one
							sum2++;																// Keep track of sum
							if (symbolSets2[symbolRange2[randomIndex2]] >= highestPossibleSymbol)	// Slot reached the highest symbol value...
							{
								symbolRange2.RemoveAt(randomIndex2);					// ...so stop raising it
							}
						}
						for (int j = 0; j < NumberOfSymbols; j++)								// Loop through the indexed number of symbols
						{
							FCSymbol symbolToUse = indexedValueFCSymbols[symbolSets2[j]];		// Grab the symbol based on key stored at that index (of that symbol's set)
							subPanels[i].AddGeneratedSymbol(symbolToUse);						// Add that symbol to the generated symbols list in that subpanel
						}
					}
				}

				/// <summary>
				/// Actually create the ticket in Unity - scratch off layer, has symbol layer next below inside this panel, etc.
				/// </summary>
				AddGeneratedSymbolsToTicket(false);

				break;
			// *****
		}
	}

	private static int SortBySymbolValueAsc(FCSymbol s1, FCSymbol s2)
	{
		return s1.Value.CompareTo(s2.Value);
	}

	private static int SortBySymbolValueDesc(FCSymbol s1, FCSymbol s2)
	{
		return s2.Value.CompareTo(s1.Value);
	}

	/// <summary>
	/// Returns the currently set prize for the ticket...
	/// </summary>
	/// <returns>The prize.</returns>
	private int GetPrize()
	{
		return prize;
	}

	private void CalculatePrizeSplitAmongSymbols(int totalPrize)
	{
		List<int> coins = new List<int>();
		Change(coins, card.GetPrizeDenominationValues(), 0, 0, totalPrize);
	}


	// Calculate the prize and assign it...
	private void CalculatePrizeSplitAmongSubPanels(int totalPrize)
	{

		List<int> coins = new List<int>();
		ChangeSubPanels(coins, card.GetPrizeDenominationValues(), 0, 0, totalPrize);
	}

	private List<int> GetPrizeSplitAmongSymbols()
	{

		List<int> returnList = new List<int>();
		if (prizeSplitAmongSymbols.Count > 0 && Random.Range(0.0f, 1.0f) > 0.5f) {
			returnList = prizeSplitAmongSymbols[Random.Range(0, prizeSplitAmongSymbols.Count)];
		}
		else {
			returnList.Add(prize);
		}

		int returnCount = returnList.Count;
		for (int i = 0; i < (NumberOfSymbols-returnCount); i++)
		{
			returnList.Add(0);
		}

		for (int i = 0; i < returnList.Count; i++) {
			int temp = returnList[i];
			int randomIndex = Random.Range(i, returnList.Count);
			returnList[i] = returnList[randomIndex];
			returnList[randomIndex] = temp;
		}

		return returnList;
	}

	private List<int> GetPrizeSplitAmongSubPanels()
	{
		List<int> returnList = new List<int>();
		if (prizeSplitAmongSubPanels.Count > 0 && Random.Range(0.0f, 1.0f) > 0.5f) {
			returnList = prizeSplitAmongSubPanels[Random.Range(0, prizeSplitAmongSubPanels.Count)];
		}
		else {
			returnList.Add(prize);
		}

		int returnCount = returnList.Count;
		for (int i = 0; i < (subPanels.Length-returnCount); i++)
		{
			returnList.Add(0);
		}

		for (int i = 0; i < returnList.Count; i++) {
			int temp = returnList[i];
			int randomIndex = Random.Range(i, returnList.Count);
			returnList[i] = returnList[randomIndex];
			returnList[randomIndex] = temp;
		}

		return returnList;
	}

	private void Change(List<int> coins, List<int> amounts, int highest, int sum, int goal)
	{
		if (sum == goal)
		{
			if (coins.Count <= NumberOfSymbols)
				prizeSplitAmongSymbols.Add(coins);
			return;
		}

		if (sum > goal)
			return;

		if (coins.Count > NumberOfSymbols)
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

	private void ChangeSubPanels(List<int> coins, List<int> amounts, int highest, int sum, int goal)
	{
		if (sum == goal)
		{
			if (coins.Count <= subPanels.Length)
				prizeSplitAmongSubPanels.Add(coins);
			return;
		}

		if (sum > goal)
			return;

		if (coins.Count > subPanels.Length)
			return;

		foreach (int amount in amounts)
		{
			if (amount >= highest)
			{
				List<int> newCoins = new List<int>(coins);
				newCoins.Add(amount);

				ChangeSubPanels(newCoins, amounts, amount, sum + amount, goal);
			}
		}
	}

	private FCSymbol GetPrizeDenominationSymbol(int value)
	{
		FCSymbol returnSymbol = GetRandomPrizeDenominationSymbol();
		foreach(FCSymbol symbol in  card.PrizeDenominations)
		{
			if(symbol.Value == value)
				returnSymbol = symbol;
		}

		return returnSymbol;
	}

	private FCSymbol GetRandomPrizeDenominationSymbol()
	{
		return card.PrizeDenominations[Random.Range(0, card.PrizeDenominations.Count)];
	}

	private List<FCSymbol> GetRandomPrizeDenominationSymbols(int count)
	{
		List<FCSymbol> returnList = new List<FCSymbol>();
		for (int i = 0; i < count; i++)
		{
			returnList.Add(GetRandomPrizeDenominationSymbol());
		}

		return returnList;
	}



	/// <summary>
	/// Creates the generated symbols, prize symbols and winning symbols in the scene
	/// </summary>
	/// <param name="prizePerSymbol">If set to <c>true</c> prize per symbol.</param>
	private void AddGeneratedSymbolsToTicket(bool prizePerSymbol)
	{
		// Loop through the generated symbol list with all of our collected symbols from $1, $5, and $20...or a $0 gag
		for (int i = 0; i < generatedSymbols.Count; i++)
		{
			// Create the game object inside this panel and set parent to container of symbols
			GameObject symbol = Instantiate(generatedSymbols[i].Symbol);

			// Set the 'IsWinner' flag so we can check on the status of the symbol during scratch off
			GeneratedSymbol generatedSymbol = symbol.GetComponent<GeneratedSymbol>();
			if(generatedSymbol != null)
			{
				generatedSymbol.IsWinner = generatedSymbols[i].IsWinningSymbol;
			}
			symbol.transform.SetParent(symbolContainer);
			symbol.transform.localScale = Vector3.one;

			// Need to place this inside the main ticket portion, not the actual scratch off layer
			// Do we have a prize per symbol? and are there more prize symbols than number symbols
			if(prizePerSymbol && generatedPrizeSymbols.Count > i)
			{
				// Create the prize symbol shown under this symbol
				GameObject prizeSymbolObject = Instantiate(generatedPrizeSymbols[i].Symbol);

				prizeSymbolObject.transform.SetParent(symbol.transform.Find("prize"));
				prizeSymbolObject.transform.localScale = Vector3.one;

				RectTransform prizeSymbolRectTransform = prizeSymbolObject.GetComponent<RectTransform>();
				prizeSymbolRectTransform.offsetMin = Vector2.zero;
				prizeSymbolRectTransform.offsetMax = Vector2.zero;

				GeneratedSymbol prizeGeneratedSymbol = prizeSymbolObject.GetComponent<GeneratedSymbol>();
				if(prizeGeneratedSymbol != null)
				{
					prizeGeneratedSymbol.IsWinner = generatedSymbols[i].IsWinningSymbol;
				}
			}
		}

		// Same routine for SubPanels within bigger panels
		if(HasSubPanels)
		{
			// Go through subpanels and create symbols
			for (int i = 0; i < subPanels.Length; i++)
			{
				for (int j = 0; j < subPanels[i].generatedSymbols.Count; j++)
				{
					// Create the physical symbol
					GameObject symbol = Instantiate(subPanels[i].generatedSymbols[j].Symbol);

					// Mark the symbol as a winner if the sub panel has a prize
					GeneratedSymbol generatedSymbol = symbol.GetComponent<GeneratedSymbol>();
					if(generatedSymbol != null && subPanels[i].prize > 0)
					{
						generatedSymbol.IsWinner = true;
					}


					symbol.transform.SetParent(subPanels[i].symbolContainer);
					symbol.transform.localScale = Vector3.one;
				}

				for (int j = 0; j < subPanels[i].generatedPrizeSymbols.Count; j++)
				{
					// Create the prize symbol
					GameObject symbol = Instantiate(subPanels[i].generatedPrizeSymbols[j].Symbol);
					symbol.transform.SetParent(subPanels[i].prizeContainer);
					symbol.transform.localScale = Vector3.one;
				}
			}
		}


		// If we aren't using prize per symbols AND we aren't using subpanels
		if(!prizePerSymbol && !HasSubPanels)
		{
			for (int i = 0; i < generatedPrizeSymbols.Count; i++)
			{
				// Generate the panels
				GameObject symbol = Instantiate(generatedPrizeSymbols[i].Symbol);
				symbol.transform.SetParent(prizeContainer);
				symbol.transform.localScale = Vector3.one;
			}
		}

		for (int i = 0; i < generatedWinningSymbols.Count; i++)
		{
			// Generate the panels
			GameObject symbol = Instantiate(generatedWinningSymbols[i].Symbol);
			symbol.transform.SetParent(winningSymbolContainer);
			symbol.transform.localScale = Vector3.one;
		}
	}
}
