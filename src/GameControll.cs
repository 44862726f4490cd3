/*
 * Runs a stick-bridging platform game. Holding the mouse button grows a stick on the current
 * platform, and releasing it kicks the stick flat, so the player either walks across to the next
 * platform or falls. GameControll subscribes to GameEventManager's static GameStart and GameOver
 * events, which rebuild or tear down the platforms. Mouse input in Update and LateUpdate starts
 * coroutines, and the shared gameState decides when a press is accepted and when the looping
 * tweens and sounds stop. CheckLength compares the stick with the gap, and on success it shifts
 * the platforms left, spawns a new target and stick, and raises the level.
 */
using UnityEngine;
using System.Collections;

public class GameControll : MonoBehaviour
{

	/// <summary>
	/// Assigned in OnEnable, so it refers to the most recently enabled instance.
	/// </summary>
	public static GameControll instance;

	public GameObject stickPrafab;
	public GameObject groundPrefab;
    public tk2dSpriteAnimation Hero1;
    public tk2dSpriteAnimation Hero2;
    public tk2dSpriteAnimation Hero3;
    /// <summary>
    /// ground1 is the platform the player stands on, ground2 is the target, and groundtemp is the
    /// previous platform, which is renamed "old" and slid off to the left.
    /// </summary>
    private GameObject ground1;
	private GameObject ground2;
	private GameObject groundtemp;
	private GameObject stick;

	public float stickSpeed;
	public float playerSpeed;

	public GameObject player;
	public GameState gameState;

	public AudioClip dead, fall, kick, score, grow;

	/// <summary>
	/// Horizontal distance between the two platforms' positions, captured when the stick is
	/// released.
	/// </summary>
	private float  g1TOg2;

	private float g2Length;
	private float stickLength;

	public tk2dTextMesh TextLevel;
	public int level = 0;

	public tk2dSprite face;
	public tk2dSprite help;
	public tk2dSprite blackBG;

	/// <summary>
	/// True only for the first stick of a run; it gates the face animations and is cleared after
	/// the first successful crossing.
	/// </summary>
	private bool isStart = false;

	public GameMode gameMode;

    private tk2dSpriteAnimator heroAnimator;
    private tk2dSprite heroSprite;
    private bool isGrow = false;

	/// <summary>
	/// Subscribing here and unsubscribing in OnDisable keeps the static events from calling a
	/// disabled component.
	/// </summary>
	void OnEnable()
	{
		instance = this;
		GameEventManager.GameStart += GameStart;
		GameEventManager.GameOver += GameOver;
	}

	void OnDisable()
	{
		GameEventManager.GameStart -= GameStart;
		GameEventManager.GameOver -= GameOver;
	}
	void GameStart()
	{
        // Picks the hero animation library by mode; a mode not listed here keeps whatever library
        // was set before.
        if (gameMode == GameMode.normal)
        {
            heroAnimator.Library = Hero1;
        }
        else if (gameMode == GameMode.HideGround)
        {
            heroAnimator.Library = Hero2;
        }
        else if (gameMode == GameMode.HideStick)
        {
            heroAnimator.Library = Hero3;
        }
        isGrow = false;
        heroAnimator.Play("stand");
        // Removes the platforms of the previous run, including the one created in Start, before
        // new ones are made.
        DestroyAll();
		isStart = true;

		face.SetSprite ("表情1");
		face.transform.localScale = new Vector3 (1.5f, 1.5f, 0);
		face.transform.rotation = Quaternion.identity;
		face.transform.position = new Vector3 (-1.8f, 2.88f,0);

		face.color = new Color (0, 0, 0, 1);
		help.color = new Color (0, 0, 0, 1);

		level = 0;
		TextLevel.text = level + string.Empty;
		
		gameState = GameState.couldTouch;

		ground1 = Instantiate (groundPrefab, new Vector3 (-1.5f, -2f, 0), Quaternion.identity) as GameObject;
		// The integer overload of Random.Range excludes its maximum, so the first target sits at x
		// 1 or x 2.
		ground2 = Instantiate (groundPrefab, new Vector3 (Random.Range (1, 3), -2f, 0), Quaternion.identity) as GameObject;
		ground2.transform.localScale = new Vector3 (Random.Range (1f, 2f), 1, 1);

		ground1.transform.tag = "ground1";
		ground2.transform.tag = "ground2";
		stick = Instantiate (stickPrafab, ground1.transform.position, Quaternion.identity) as GameObject;
		// The stick starts with zero height and Update grows its y scale. Parenting it to ground1
		// makes it follow that platform's moves.
		stick.transform.localScale = new Vector3 (1, 0, 0);
		stick.transform.parent = ground1.transform;

		player.transform.position = new Vector3 (-1.7f, -2.0f, 0);
	}

	void GameOver()
	{
		DestroyAll ();
	}

	void Start()
	{
        isGrow = false;
        // beforStart keeps BeforeStartTween bouncing the player until GameStart sets couldTouch.
        gameState = GameState.beforStart;

        ground1 = Instantiate(groundPrefab, new Vector3(0.5f, -3, 0), Quaternion.identity) as GameObject;

        player.transform.position = new Vector3(0f, -3, 0);
        heroAnimator = player.GetComponent<tk2dSpriteAnimator>();
        heroSprite = player.GetComponent<tk2dSprite>();
        heroAnimator.Play("stand");
        StartCoroutine("BeforeStartTween");
	}

	void Update()
	{
		// The check runs before the increment, so the stick can pass 8 by one frame's growth
		// before it stops.
		if (isGrow&&stick.transform.localScale.y <= 8)
		{
			stick.transform.localScale += Vector3.up * stickSpeed * Time.deltaTime;
		}
		// A press starts growth and two loops that run for as long as the state stays couldTouch.
		if (Input.GetMouseButtonDown (0) && gameState == GameState.couldTouch)
		{
            isGrow = true; 
			StartCoroutine ("GrowSound");
			StartCoroutine ("GrowTween");
		}
	}

	void LateUpdate()
	{
		if (Input.GetMouseButtonUp (0) && gameState == GameState.couldTouch)
		{
            // A release while the stick still has zero height is ignored, so the state stays
            // couldTouch.
            if (stick.transform.localScale.y > 0)
            {
                isGrow = false;
                // Leaving couldTouch ends the GrowSound and GrowTween loops and blocks further
                // presses until the round resolves.
                gameState = GameState.nullState;
                StartCoroutine("CheckLength");
                StartCoroutine("DisplayObject");
            }
		}
	}

	/// <summary>
	/// Bobs and tilts the face in 0.2 s steps until the float counter reaches 1, then starts fading
	/// out the face and help sprites.
	/// </summary>
	IEnumerator Laugh()
	{
		for (float i = 0; i < 1; i+=0.2f) {
			iTween.MoveAdd (face.gameObject, iTween.Hash ("y", 0.1f,"time",0.12f));
			iTween.RotateTo (face.gameObject, iTween.Hash ("z", 10,"time",0.12f));

			yield return new WaitForSeconds (0.1f);
			iTween.MoveAdd (face.gameObject, iTween.Hash ("y", -0.1f,"time",0.12f));
			iTween.RotateTo (face.gameObject, iTween.Hash ("z", 0,"time",0.12f));

			yield return new WaitForSeconds (0.1f);
		}

		StartCoroutine ("DestroyHelp");

	}
	IEnumerator DestroyHelp()
	{
		yield return new WaitForSeconds (1);

		// Fades both sprites from full to zero alpha over about one second of frame time.
		for (float i = 1;i > 0; i -= Time.deltaTime) {
			face.color = new Color (0, 0, 0, i);
			help.color = new Color (0,0 ,0,i);
			yield return new WaitForEndOfFrame();
		}
	}

    IEnumerator CheckLength()
    {

        // In HideStick mode the measurements are taken 0.2 s later, about when DisplayObject has
        // finished revealing the stick.
        if (gameMode == GameMode.HideStick)
        {
            yield return new WaitForSeconds(0.2f);
        }
		// Read after the optional HideStick delay, so the distance uses the platforms' settled
		// positions.
		g1TOg2 = ground2.transform.position.x - ground1.transform.position.x;
        
        stickLength = stick.transform.localScale.y;
		g2Length = ground2.transform.localScale.x;
        Debug.Log(g1TOg2 +"1to2");
        Debug.Log(stickLength +"sticklenth");
        Debug.Log(g2Length + "geLength");

		Debug.Log ("踢板");

       
        yield return new WaitForSeconds(0.2f);
        heroAnimator.Play("kick");
        yield return new WaitForSeconds(0.2f);
        heroAnimator.Play("stand");
        EffectMusicController.Instance.Play(kick);
        iTween.RotateTo(stick,iTween.Hash("time",0.5f,"z",-90,"easetype",iTween.EaseType.easeInCubic));
		yield return new WaitForSeconds (0.5f);
		EffectMusicController.Instance.Play (fall);
		gameState = GameState.PlyaerMove;

		// Example: ground1 at -1.5 and ground2 at 2 with width scale 1.5 give g1TOg2 = 3.5 and a
		// threshold of 2.0. A stick of 1.8 falls short, 3.0 lands, and 4.0 overshoots into the
		// last branch.
		if (stickLength < g1TOg2 - g2Length) { 

			Debug.Log ("小于");

			// The player walks to the tip of the stick, then the stick drops and the player tips
			// over and falls.
			iTween.MoveTo (player, iTween.Hash ("x", ground1.transform.position.x + stickLength, "time", 1.0f,"easetype",iTween.EaseType.linear));
            heroAnimator.Play("move");

			yield return new WaitForSeconds (1.1f);
			gameState = GameState.nullState;
			iTween.RotateTo (stick, new Vector3 (0, 0, -180), 0.7f);
			iTween.RotateTo (player, iTween.Hash ("z", -90f, "time ", .1f,"islocal",false));
			iTween.MoveAdd (player, iTween.Hash ("time", 0.8f, "y", -5, "x", -0.3,"space",Space.World));

            yield return new WaitForSeconds(0.5f);

		    Debug.Log ("震动");

			EffectMusicController.Instance.Play (dead);

			iTween.ShakePosition (Camera.main.gameObject,iTween.Hash("time",.6f,"y",0.1f,"easetype",iTween.EaseType.linear));
			
			yield return new WaitForSeconds (1f);

			player.transform.rotation = Quaternion.identity;

			for (float i = 0; i < 1; i += Time.deltaTime*3) {
				blackBG.color = new Color (0, 0, 0, i);
				yield return new WaitForEndOfFrame ();
			}
			yield return new WaitForSeconds (0.3f);
            // GameOver fires while the screen is fully black, so the platforms disappear out of
            // sight, and the fade then clears again.
            GameEventManager.TriggerGameOver();

			for (float i = 1; i > 0; i -= Time.deltaTime*3) {
				blackBG.color = new Color (0, 0, 0, i);
				yield return new WaitForEndOfFrame ();
			}

		}

		//大于
		else if (stickLength <= g1TOg2) {
            
			// Success: the first crossing of a run switches the face sprite and starts the laugh.
			Debug.Log("成功");


			if (isStart) {
				face.SetSprite ("表情2");
				isStart = false;
				StartCoroutine ("Laugh");
			}


			// The player stops 0.2 units left of the target platform's position.
			iTween.MoveTo (player, iTween.Hash ("x", ground2.transform.position.x - .2f, "time", 1.0f,"easetype",iTween.EaseType.linear));
            heroAnimator.Play("move");
			yield return new WaitForSeconds (1f);
			gameState = GameState.nullState;
            heroAnimator.Play("stand");
			isStart = false;
			
			
			// Measured before the swap. The new ground1 tweens to -1.5, which is where ground1
			// always starts, so the old platform slides left by this same distance and keeps its
			// spacing.
			float distance = ground2.transform.position.x - ground1.transform.position.x;

			// Only one "old" platform exists at a time; the previous one is destroyed before the
			// next is renamed.
			if (GameObject.Find("old") != null)
				Destroy (GameObject.Find("old"));

			groundtemp = ground1;
			groundtemp.transform.name = "old";

			ground1 = ground2;
			// Parenting lets the player ride along while the platform tweens left.
			player.transform.parent = ground1.transform;

			g2Length = Random.Range (0.2f, 2f);
			// Spawned at x 7 and then tweened into view.
			ground2 = Instantiate (groundPrefab, new Vector3 (7f, -2f, 0), Quaternion.identity) as GameObject;
			ground2.transform.localScale = new Vector3 (Random.Range (0.2f, 2f), 1, 1);

			Debug.Log ("视角移动");

			iTween.MoveAdd (groundtemp, iTween.Hash ("x",-distance, "time",0.8f,"easetype",iTween.EaseType.easeOutCubic));
			iTween.MoveTo (ground1, iTween.Hash ("x",-1.5f, "time",0.8f,"easetype",iTween.EaseType.easeOutCubic));
			// The target's x is drawn between -1.5 + width + 0.3 and 3.1. For example, a width of
			// 1 gives a range of 0.8 to 3.1.
			iTween.MoveTo (ground2, iTween.Hash ("x",Random.Range(-1.5f + ground2.transform.localScale.x + 0.3f,3.1f), "time",0.8f,"easetype",iTween.EaseType.easeOutCubic));

			EffectMusicController.Instance.Play(score);

			yield return new WaitForSeconds (0.6f);

			// The new stick is created 0.6 s into the 0.8 s slide and is parented so it follows
			// the rest of the motion.
			stick = Instantiate (stickPrafab, ground1.transform.position, Quaternion.identity) as GameObject;
			stick.transform.localScale = new Vector3 (1, 0, 0);
			stick.transform.parent = ground1.transform;
			yield return new WaitForSeconds (0.2f);

			// Once the slide ends, the player is unparented, presses are accepted again and the
			// level counter increases.
			player.transform.parent = null;
			gameState = GameState.couldTouch;
			level ++;

			TextLevel.text = string.Empty + level;
            

		}
		//长
		else 
		{
            
			Debug.Log("过长");
			// Overshoot: the player walks to the stick's tip, which lies past the target, and then
			// falls just like the short case.
			iTween.MoveTo (player, iTween.Hash ("x", ground1.transform.position.x + stickLength, "time", 1.0f,"easetype",iTween.EaseType.linear));

            heroAnimator.Play("move");

			yield return new WaitForSeconds (1f);
			gameState = GameState.nullState;
			iTween.RotateTo (stick, new Vector3 (0, 0, -180), 0.7f);
			iTween.RotateTo (player, iTween.Hash ("z",-90f,"time ",.03f,"easetype",iTween.EaseType.easeOutCirc,"islocal",false));
			iTween.MoveAdd (player, iTween.Hash ("time", 0.8f, "y", -5, "x", -0.3,"space",Space.World));

            yield return new WaitForSeconds(0.5f);

		    Debug.Log ("震动");

			EffectMusicController.Instance.Play (dead);

			iTween.ShakePosition (Camera.main.gameObject,iTween.Hash("time",.4f,"y",0.1f,"easetype",iTween.EaseType.linear));
			
			yield return new WaitForSeconds (1f);

			player.transform.rotation = Quaternion.identity;

			for (float i = 0; i < 1; i += Time.deltaTime*3) {
				blackBG.color = new Color (0, 0, 0, i);
				yield return new WaitForEndOfFrame ();
			}
			yield return new WaitForSeconds (0.3f);
            GameEventManager.TriggerGameOver();

			for (float i = 1; i > 0; i -= Time.deltaTime*3) {
				blackBG.color = new Color (0, 0, 0, i);
				yield return new WaitForEndOfFrame ();
			}

		}
	}

	/// <summary>
	/// Clears every platform reference that a round may have left in the scene.
	/// </summary>
	void DestroyAll()
	{
		Destroy (ground1);
		Destroy (ground2);
		Destroy (groundtemp);
	}

	/// <summary>
	/// Repeats the grow sound every 0.06 s while presses are still accepted, so it stops when the
	/// stick is released.
	/// </summary>
	IEnumerator GrowSound()
	{
		while (gameState == GameState.couldTouch)
		{
			EffectMusicController.Instance.Play (grow);
			yield return new WaitForSeconds (0.06f);
		}
	}

	/// <summary>
	/// Fades a hidden object back in over 20 alpha steps of 0.05, taking about 0.5 s for the ground
	/// and 0.2 s for the stick.
	/// </summary>
	IEnumerator DisplayObject()
	{
		if (gameMode == GameMode.HideGround) {
			tk2dSprite groundSprite = ground2.GetComponent<tk2dSprite> ();
			for (float i = 0; i< 1; i+= 0.05f) {
				groundSprite.color = new Color (0, 0, 0, i);
				yield return new WaitForSeconds (0.025f);
			}
			groundSprite.color = new Color (0,0,0,1);
		}
		if (gameMode == GameMode.HideStick) {
			tk2dSprite stickSprite  = stick.GetComponent<tk2dSprite>();
			for (float i = 0;i < 1;i+= .05f)
			{
				stickSprite.color = new Color (0,0,0,i);
				yield return new WaitForSeconds(0.01f);
			}
			stickSprite.color = new Color (0,0,0,1);
		}
	}

	/// <summary>
	/// Idle bounce before the game starts. Afterwards the scale is reset, because tweens cut short
	/// can leave it partly stretched.
	/// </summary>
	IEnumerator BeforeStartTween()
	{
		while (gameState == GameState.beforStart) {
			iTween.ScaleAdd (player, iTween.Hash ("y", 0.1f, "time", 0.15f));

			yield return new WaitForSeconds (0.15f);

			iTween.ScaleAdd (player, iTween.Hash ("y", -0.1f, "time", 0.1f));

			yield return new WaitForSeconds (0.1f);
		}
		// Resets any stretch left by tweens that were cut short.
		player.transform.localScale = new Vector3 (1, 1, 0);
	}

	/// <summary>
	/// Hides the object the current mode conceals, then pulses the player, and the face on the
	/// first stick, every 0.2 s while the stick grows.
	/// </summary>
	IEnumerator GrowTween()
	{
		if (isStart) {
			face.SetSprite ("表情3");
		}

		if (gameMode == GameMode.HideStick)
		{
			// In HideStick the stick is invisible while it grows, and in HideGround the target
			// is hidden. DisplayObject reveals it after release.
			stick.GetComponent<tk2dSprite>().color = Color.clear;
		}
		if (gameMode == GameMode.HideGround) {
			ground2.GetComponent<tk2dSprite> ().color = Color.clear;
		}

		while (gameState == GameState.couldTouch) {
			if (isStart) {
				iTween.ScaleAdd (face.gameObject, iTween.Hash ("x", 0.1f,"y",0.1f, "time", 0.1f));
			}
			iTween.ScaleAdd (player, iTween.Hash ("y", 0.15f, "time", 0.1f));

			yield return new WaitForSeconds (0.1f);
			if (isStart) {
				iTween.ScaleAdd (face.gameObject, iTween.Hash ("x", -0.1f,"y",-0.1f, "time", 0.1f));
			}
			iTween.ScaleAdd (player, iTween.Hash ("y", -0.15f, "time", 0.1f));

			yield return new WaitForSeconds (0.1f);
		}
	}
}

/// <summary>
/// Static events let GameControll react to start and game-over without holding a reference to the
/// sender.
/// </summary>
public class GameEventManager : MonoBehaviour
{
	public delegate void GameEvent();
	public static event GameEvent GameStart;
	public static event GameEvent GameOver;

	public static void TriggerGameStart()
	{
		// The null check makes a trigger with no subscribers do nothing.
		if (GameStart != null)
		{
			GameStart();
		}
	}
	public static void TriggerGameOver()
	{
		if (GameOver != null)
		{
			GameOver();
		}
	}

}
