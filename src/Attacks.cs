/*
 * Stores the Agent that owns this attack behind a plain get/set property.
 */
using UnityEngine;

public class Attacks : MonoBehaviour 
{
	Agent _myOwner;
	
	public Agent myOwner
	{
		get { return _myOwner; }
		set { _myOwner = value; }
	}
}
