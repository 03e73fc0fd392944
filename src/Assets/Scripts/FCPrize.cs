/*
 * Serializable prize tier: the score threshold and the value it pays.
 */
using UnityEngine;

[System.Serializable]
public class FCPrize
{
	public string Name;
	public float MinScore;
	public int Value;
}
