/*
 * Serializable settings: a priority string plus separate unity and admob string lists.
 */
using System;
using System.Collections.Generic;

[System.Serializable]
public struct Rewarded{
	public string priority;
	public List<string> unity;
	public List<string> admob;
}
