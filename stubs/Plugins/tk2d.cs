// Stand-ins for the 2D Toolkit (tk2d) classes the scripts use: components that only hold what the
// toolkit would draw (sprite, text, colour, animation clip). Nothing is drawn.
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
	public Color color = new Color(1, 1, 1, 1);
	internal string spriteName;

	public void SetSprite(string newName)
	{
		spriteName = newName;
	}
}

public class tk2dTextMesh : MonoBehaviour
{
	public string text;
	public Color color = new Color(1, 1, 1, 1);
}

public class tk2dSpriteAnimator : MonoBehaviour
{
	public tk2dSpriteAnimation Library;
	internal string clip;

	public void Play(string clipName)
	{
		clip = clipName;
	}
}

// An animation library asset: its clips are named placeholders.
public class tk2dSpriteAnimation : MonoBehaviour
{
}

public class tk2dSpriteCollectionData : MonoBehaviour
{
}
