/*
 * Rotates the object about its up axis at 4 degrees per second, -4, or 0, as set by SpinLeft,
 * SpinRight or StopSpinning.
 */
using UnityEngine;

[AddComponentMenu("2D Toolkit/Demo/tk2dDemoButtonController")]
/// <summary>
/// Just a spinny button thing.
/// </summary>
public class tk2dDemoButtonController : MonoBehaviour
{
	float spinSpeed = 0;
	
	void Update() 
	{
		transform.Rotate(Vector3.up, spinSpeed * Time.deltaTime);
	}
	
	void SpinLeft() 
	{
		spinSpeed = 4;
	}
	
	void SpinRight() 
	{
		spinSpeed = -4;
	}

	void StopSpinning() 
	{
		spinSpeed = 0;
	}
}
