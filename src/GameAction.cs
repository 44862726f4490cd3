/*
 * Enums naming game modes, game states and an off/on review switch.
 */
using UnityEngine;

public  enum GameMode
{
	HideStick,
	HideGround,
	normal,
}

public  enum GameState
{
	PlyaerMove,
	nullState,
	couldTouch,
	beforStart,
}

public enum ReviewState
{
	Off,
	On
}
