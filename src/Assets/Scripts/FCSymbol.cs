/*
 * Serializable symbol entry: the prefab, its numeric value and its winner flag.
 */
using UnityEngine;

[System.Serializable]
public class FCSymbol
{
	public string Name;
	public GameObject Symbol;
	public int Value;
	public bool IsWinningSymbol;
}
