/*
 * Serializable update prompt: the isToBeUsed and isForcefull flags, plus heading, body, name,
 * identifier and version strings.
 */
using System;

[System.Serializable]
public struct UpdateDialogue
{
	public bool isToBeUsed;
	public bool isForcefull;
	public string heading;
	public string body;
	public string name;
	public string identifier;
	public string version;
}
