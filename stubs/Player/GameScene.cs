// Stand-in for the editor's scene 0, "GameScene": the objects, components and inspector values the
// scripts expect, built in code. No art: sprites and clips are named placeholders.
using UnityEngine;

public static class GameScene
{
	public static void Build()
	{
		// Unity sets loadedLevelName by itself when a scene loads, but here the builder must set
		// it, and Engine.Load sets only loadedLevel.
		Application.loadedLevelName = "GameScene";
		GameObject mainCamera = Node("Main Camera", null, 0, 0);
		mainCamera.transform.position = new Vector3(0, 0, -10);
		mainCamera.tag = "MainCamera";
		mainCamera.AddComponent<Camera>();

		BGMove background = new GameObject("BG").AddComponent<BGMove>();
		background.speed = 2;
		background.bg1 = Sprite("bg1", background.gameObject, 0, 0, "1");
		background.bg2 = Sprite("bg2", background.gameObject, 7.92f, 0, "1");
		background.cloud1 = Sprite("cloud1", background.gameObject, -2, 3, "cloud").gameObject;
		background.cloud2 = Sprite("cloud2", background.gameObject, 3, 3.5f, "cloud").gameObject;
		background.moon = Sprite("moon", background.gameObject, 1.5f, 3.5f, "moon").gameObject;
		background.cloud1.SetActive(false);
		background.cloud2.SetActive(false);
		background.moon.SetActive(false);
		background.country = new AudioClip("country");
		background.night = new AudioClip("night");
		background.sea = new AudioClip("sea");
		background.snow = new AudioClip("snow");

		GameObject black = Sprite("BlackBG", null, 0, 0, "black").gameObject;
		black.GetComponent<tk2dSprite>().color = Color.clear;
		black.transform.position = new Vector3(0, 0, -5);

		GameControll game = new GameObject("GameControll").AddComponent<GameControll>();
		game.stickPrafab = Asset("stick");
		game.stickPrafab.AddComponent<tk2dSprite>().SetSprite("stick");
		game.groundPrefab = Asset("ground");
		game.groundPrefab.AddComponent<tk2dSprite>().SetSprite("ground");
		game.Hero1 = Asset("Hero1").AddComponent<tk2dSpriteAnimation>();
		game.Hero2 = Asset("Hero2").AddComponent<tk2dSpriteAnimation>();
		game.Hero3 = Asset("Hero3").AddComponent<tk2dSpriteAnimation>();
		game.stickSpeed = 3;
		game.playerSpeed = 2;
		game.player = Sprite("Player", null, 0, 0, "hero").gameObject;
		game.player.AddComponent<tk2dSpriteAnimator>().Library = game.Hero1;
		game.dead = new AudioClip("dead");
		game.fall = new AudioClip("fall");
		game.kick = new AudioClip("kick");
		game.score = new AudioClip("score");
		game.grow = new AudioClip("grow");
		game.gameMode = GameMode.normal;
		game.blackBG = black.GetComponent<tk2dSprite>();

		ScreenAndButtonManager ui = new GameObject("UI").AddComponent<ScreenAndButtonManager>();
		ui.hardDoor = 50;
		ui.survivalDoor = 100;
		ui.blackBG = game.blackBG;
		ui.enter = new AudioClip("enter");
		ui.newScore = new AudioClip("newScore");
		ui.particle = Sprite("Particle", ui.gameObject, 0, 2, "particle").gameObject;

		ui.screenHome = Node("Home", ui.gameObject, 0, 0);
		ui.startButton = Sprite("StartButton", ui.screenHome, 0, 0, "start").gameObject;
		ui.normalButton = Sprite("NormalButton", ui.screenHome, 0, 0, "normal").gameObject;
		ui.allnormalText = Text("NormalAll", ui.normalButton, 0, -0.5f);
		ui.hardButton = Sprite("HardButton", ui.screenHome, 0, 0, "hard").gameObject;
		ui.allGroundText = Text("HardAll", ui.hardButton, 0, -0.5f);
		ui.sirvivalButton = Sprite("SurvivalButton", ui.screenHome, 0, 0, "survival").gameObject;
		ui.allStickText = Text("SurvivalAll", ui.sirvivalButton, 0, -0.5f);
		ui.textBestScoreInHome = Text("Total", ui.screenHome, 0, 3.5f);
		ui.tips = Text("Tips", ui.screenHome, 0, 0);
		ui.musicSpriteInHome = Sprite("MusicButton", ui.screenHome, -2, -4, "on");
		Sprite("HelpButton", ui.screenHome, -1, -4, "help");
		Sprite("ShareButton", ui.screenHome, 0, -4, "share");
		Sprite("FeedBackButton", ui.screenHome, 1, -4, "feedback");
		Sprite("RankButton", ui.screenHome, 2, -4, "rank");

		ui.screemHelp = Node("Help", ui.gameObject, 0, 0);
		Sprite("HelpPage", ui.screemHelp, 0, 0, "helpPage");

		ui.screenInGame = Node("InGame", ui.gameObject, 0, 0);
		Sprite("PauseButton", ui.screenInGame, 2.2f, 4.2f, "pause");
		game.TextLevel = Text("TextLevel", ui.screenInGame, 0, 3.5f);
		game.face = Sprite("Face", ui.screenInGame, -1.8f, 2.88f, "表情1");
		game.help = Sprite("Tutorial", ui.screenInGame, 0.5f, 2.5f, "tutorial");

		ui.screenOver = Node("Over", ui.gameObject, 0, 0);
		ui.textBestScoreInOver = Text("Best", ui.screenOver, 0, 3);
		ui.textNowScoreInOver = Text("Score", ui.screenOver, 0, 2);
		ui.text1st = Text("1st", ui.screenOver, 0, 1);
		ui.text2nd = Text("2nd", ui.screenOver, 0, 0.5f);
		ui.text3rd = Text("3rd", ui.screenOver, 0, 0);
		Sprite("RetryButton", ui.screenOver, -1, -2, "retry");
		Sprite("HomeButton", ui.screenOver, 0, -2, "home");
		Sprite("ShareButton", ui.screenOver, 1, -2, "share");

		ui.screenPause = Node("Pause", ui.gameObject, 0, 0);
		Sprite("ResumeButton", ui.screenPause, 0, 1, "resume");
		ui.musicSpriteInPause = Sprite("MusicButton", ui.screenPause, 0, 0, "on");
		Sprite("HomeButton", ui.screenPause, 0, -1, "home");

		GameObject demo = new GameObject("Demo");
		demo.AddComponent<tk2dDemoButtonController>();
		demo.AddComponent<tk2dDemoReloadController>();
	}

	static GameObject Node(string name, GameObject parent, float x, float y)
	{
		GameObject node = new GameObject(name);
		// The x and y given to Node are world positions, because the node is placed before it is
		// parented and parenting here keeps its world position. An editor scene stores each
		// child's position relative to its parent instead.
		node.transform.position = new Vector3(x, y, 0);
		if (parent != null)
		{
			node.transform.parent = parent.transform;
		}
		return node;
	}

	static tk2dSprite Sprite(string name, GameObject parent, float x, float y, string sprite)
	{
		tk2dSprite component = Node(name, parent, x, y).AddComponent<tk2dSprite>();
		component.SetSprite(sprite);
		return component;
	}

	static tk2dTextMesh Text(string name, GameObject parent, float x, float y)
	{
		return Node(name, parent, x, y).AddComponent<tk2dTextMesh>();
	}

	// A prefab or asset: Instantiate's original, kept out of the scene.
	static GameObject Asset(string name)
	{
		GameObject asset = new GameObject(name);
		Engine.objects.Remove(asset);
		return asset;
	}
}
