/*
 * Enumerates the three login methods a player can choose from.
 */
using UnityEngine;

public enum DravoDorLoginMethod
{
	Classic,
	Email,
	Facebook
}
