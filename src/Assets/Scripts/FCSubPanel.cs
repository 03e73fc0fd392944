/*
 * Holds one sub panel's generated symbols, its prize symbols and its prize share, which FCPanel
 * fills and then instantiates into the two containers.
 */
using System.Collections.Generic;
using UnityEngine;

public class FCSubPanel : MonoBehaviour
{
	public Transform symbolContainer;
	public Transform prizeContainer;
	public List<FCSymbol> generatedSymbols;
	public List<FCSymbol> generatedPrizeSymbols;
	public int prize;

	public void AddGeneratedSymbol(FCSymbol symbol) {
		generatedSymbols.Add (symbol);
	}

	public void AddGeneratedPrizeSymbol(FCSymbol symbol) {
		generatedPrizeSymbols.Add (symbol);
	}

	// Use this for initialization
	void Awake ()
	{
		// Only generatedSymbols is reset here; generatedPrizeSymbols keeps its serialized list.
		generatedSymbols = new List<FCSymbol>();
		prizeContainer.SetSiblingIndex(1);
		// Both containers move up to the grandparent.
		prizeContainer.SetParent(transform.parent.parent);
		symbolContainer.SetParent(transform.parent.parent);
		prizeContainer.SetSiblingIndex(1);
		symbolContainer.SetSiblingIndex(1);
	}
}
