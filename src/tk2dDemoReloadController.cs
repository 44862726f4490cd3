using UnityEngine;

[AddComponentMenu("2D Toolkit/Demo/tk2dDemoReloadController")]
/// <summary>
/// Reloads the loaded level.
/// </summary>
public class tk2dDemoReloadController : MonoBehaviour
{
	void Reload()
	{
		// Loading the current index again restarts the scene's objects from scratch.
		Application.LoadLevel( Application.loadedLevel );
	}
}
