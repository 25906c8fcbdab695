/*
 * Base class for the Eventor job detail blocks, holding their shared isActive switch.
 */
using UnityEngine;

public class EventorJobDetailsBase {
	public bool isActive			= false;
}
