/*
 * Scrolls two background tiles and two clouds left, and picks a random theme each round. Enabling
 * subscribes to the game start and game over events. A start calls SetBG, which plays that theme's
 * music, gives both tiles one sprite and shows the moon or the clouds. Game over hides the moon
 * and clouds. Start lays the tiles side by side, and Update wraps and moves them each frame.
 */
using UnityEngine;

public class BGMove : MonoBehaviour {
	
	public tk2dSprite bg1;
	public tk2dSprite bg2;
	
	public float speed;
	
	public GameObject cloud1;
	public GameObject cloud2;
	public GameObject moon;
	
	public AudioClip country;
	public AudioClip night;
	public AudioClip sea;
	public AudioClip snow;
	

	
	void OnEnable()
	{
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
		SetBG();
	}
	
	void GameOver()
	{
		cloud1.SetActive(false);
		cloud2.SetActive(false);
		moon.SetActive(false);
	}
	
	void Start () 
	{
		bg1.transform.position = Vector3.zero;
		// The second tile starts one tile width, 7.92 units, to the right, so the two cover the
		// view edge to edge.
		bg2.transform.position = new Vector3(7.92f, 0, 0);
	}
	
	void Update () 
	{
		// A tile that has moved a full width off the left jumps two widths right, landing behind
		// the other tile; for example, x = -7.95 becomes 7.89.
		if(bg1.transform.position.x <= -7.92)
		{
			bg1.transform.position += new Vector3(7.92f+7.92f, 0, 0);
		}
		
		if(bg2.transform.position.x <= -7.92)
		{
			bg2.transform.position += new Vector3(7.92f+7.92f, 0, 0);
		}
		
		if(cloud1.transform.position.x <= -7.92)
		{
			cloud1.transform.position += new Vector3(7.92f+7.92f, 0, 0);
		}
		
		if(cloud2.transform.position.x <= -7.92)
		{
			cloud2.transform.position += new Vector3(7.92f+7.92f, 0, 0);
		}
		
		// Wrapping runs in every state, but scrolling happens only while the hero walks.
		if(GameControll.instance.gameState == GameState.PlyaerMove)
		{
			bg1.transform.Translate(Vector3.left*speed*Time.deltaTime);
			bg2.transform.Translate(Vector3.left*speed*Time.deltaTime);
			// Clouds move at half the tiles' speed but wrap over the same distance.
			cloud1.transform.Translate(Vector3.left*speed*Time.deltaTime*0.5f);
			cloud2.transform.Translate(Vector3.left*speed*Time.deltaTime*0.5f);
		}
	}
	
	void SetBG()
	{
		// The integer upper bound is exclusive, so the result is 0 to 3 and each value has a case.
		int random = Random.Range(0,4);
		
		switch(random)
		{
		case 0:	//country
			BackgroundMusicController.Instance.Play(country);
			bg1.SetSprite("1");
			bg2.SetSprite("1");
			moon.SetActive(false);
			cloud1.SetActive(false);
			cloud2.SetActive(false);
			break;
		case 1: //night
			BackgroundMusicController.Instance.Play(night);
			bg1.SetSprite("2");
			bg2.SetSprite("2");
			moon.SetActive(true);
			cloud1.SetActive(false);
			cloud2.SetActive(false);
			break;
		case 2:	//sea
			BackgroundMusicController.Instance.Play(sea);
			bg1.SetSprite("3");
			bg2.SetSprite("3");
			moon.SetActive(false);
			cloud1.SetActive(true);
			cloud2.SetActive(true);
			break;
		case 3: //snow
			BackgroundMusicController.Instance.Play(snow);
			bg1.SetSprite("4");
			bg2.SetSprite("4");
			moon.SetActive(false);
			cloud1.SetActive(false);
			cloud2.SetActive(false);
			break;
		default:
			break;
		}
	}
}
