/*
 * Declares a serializable class with no members of its own.
 */
using UnityEngine;

[System.Serializable]
public class ShopWindows
{
	
}
