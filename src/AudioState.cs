/*
 * Two-value enum recording whether audio is switched off or on.
 */
using UnityEngine;

public enum AudioState
{
	turnOff,
	turnOn
}
