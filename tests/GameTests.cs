/*
 * These tests drive the game only through Player.Run text commands ("down", "up", "wait N", "send
 * UI Button", "key Escape"), then check named scene objects, private GameControll fields read by
 * reflection, clips recorded on AudioSources, stored prefs and captured console text. The
 * constructor runs before every test because xUnit builds a new class instance for each one. It
 * switches to a temp working folder, deletes PlayerPrefs.txt there, redirects Console and calls
 * Player.Start. Restart writes pref values and starts the game again. Tests run one at a time
 * because they share static state: the working directory, Console.Out, GameControll.instance and
 * Engine.objects.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game afresh and plays scene 0 with the player's own commands.
public class GameTests
{
	/// <summary>
	/// Collects everything the game prints after the constructor redirects Console here, so tests
	/// can search logged messages with Contains.
	/// </summary>
	StringWriter output = new StringWriter();

	/// <summary>
	/// Deleting PlayerPrefs.txt in the shared temp folder stops one test's stored totals and scores
	/// from leaking into the next. Console must be redirected before Player.Start, or text printed
	/// during start-up is lost.
	/// </summary>
	public GameTests()
	{
		string folder = Path.Combine(Path.GetTempPath(), "stick-hero-tests");
		Directory.CreateDirectory(folder);
		Directory.SetCurrentDirectory(folder);
		File.Delete("PlayerPrefs.txt");
		Console.SetOut(output);
		Player.Start();
	}

	static void Run(params string[] lines)
	{
		foreach (string line in lines)
		{
			Player.Run(line);
		}
	}

	// Stores the values, then starts the game again so that it reads them.
	static void Restart(params object[] stored)
	{
		// Arguments alternate name and int value. For example ("all", 3, "music", 0) stores all=3
		// and music=0. Each value must be a boxed int, or the cast throws.
		for (int i = 0; i < stored.Length; i += 2)
		{
			CYVETOPrefs.SetInt((string)stored[i], (int)stored[i + 1]);
		}
		Player.Start();
	}

	static T Get<T>(string name)
	{
		// Find has to return the object at that moment, or GetComponent is called on null.
		return GameObject.Find(name).GetComponent<T>();
	}

	static string Text(string name)
	{
		return Get<tk2dTextMesh>(name).text;
	}

	static bool Active(string name)
	{
		// An object counts as active exactly when Find returns it, so hidden screens such as Home
		// or Over read as false.
		return GameObject.Find(name) != null;
	}

	static GameObject Field(string name)
	{
		// GetField gives null for a private field name that does not exist, and then GetValue
		// throws. The field must hold a GameObject for the cast to succeed.
		return (GameObject)typeof(GameControll).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(GameControll.instance);
	}

	static float Gap()
	{
		// The rounds build their stick lengths from this x distance between the current and target
		// platforms. Subtracting ground2's x scale gives the shortest length that still succeeds.
		return Field("ground2").transform.position.x - Field("ground1").transform.position.x;
	}

	// Holds the tap until the stick is the shortest it can be past length, then lets go.
	static float Grow(float length)
	{
		// The loop assumes that each "wait 0" adds one step, stickSpeed/60, to the stick. With a
		// step of 0.1 and length 0.35 it stops at 0.3, because 0.4 would pass length.
		float step = GameControll.instance.stickSpeed / 60;
		Run("down", "wait 0");
		while (Field("stick").transform.localScale.y + step <= length)
		{
			Run("wait 0");
		}
		// One frame after the release lets the game act on "up" before the height is read back.
		Run("up", "wait 0");
		// The real height is returned, not the target, so callers can work out where the stick tip
		// lands.
		return Field("stick").transform.localScale.y;
	}

	static void Play(string button)
	{
		// The 1.5 s wait lets the screen transition finish before the test acts.
		Run("send UI " + button, "wait 1.5");
	}

	static int Sounds(string objectName, string clip)
	{
		// Null entries are skipped. The count covers every play of the clip recorded on that
		// object so far in the test.
		return GameObject.Find(objectName).GetComponent<AudioSource>().shots.FindAll(c => c != null && c.name == clip).Count;
	}

	[Fact]
	public void HomeShowsStoredTotalsMusicAndBouncingHero()
	{
		// The stored totals 3+5+7 should show as Total 15. Music 0 should give the "off" icon and
		// zero listener volume.
		Restart("all", 3, "groundAll", 5, "stickAll", 7, "music", 0);

		Assert.Equal("共计：15", Text("Total"));
		Assert.Equal("累计：3", Text("NormalAll"));
		Assert.Equal("累计：5", Text("HardAll"));
		Assert.Equal("累计：7", Text("SurvivalAll"));
		Assert.Equal("off", Get<tk2dSprite>("MusicButton").spriteName);
		Assert.Equal(0, AudioListener.volume);
		Assert.Equal(0, GameObject.Find("HardButton").transform.localScale.x);
		Transform hero = GameObject.Find("Player").transform;
		Assert.Equal("(0.00, -3.00, 0.00)", hero.position.ToString());
		// After 0.1 s the hero's y scale should pass 1.02, which shows the bounce is running.
		Run("wait 0.1");
		Assert.True(hero.localScale.y > 1.02f);
	}

	[Fact]
	public void ModeMenuTintsOnlyPastEachThreshold()
	{
		// all=50 sits exactly at the hard threshold, so HardButton stays gray. groundAll=101 is
		// one past survival's 100, so SurvivalButton gets the unlocked tint.
		Restart("all", 50, "groundAll", 101);
		Run("send UI StartButton", "wait 1.2");

		Assert.Equal(0, GameObject.Find("StartButton").transform.localScale.x, 0.001);
		Assert.Equal(Color.gray, Get<tk2dSprite>("HardButton").color);
		Assert.Equal(new Color(0.09f, 0.5f, 0.5f, 1), Get<tk2dSprite>("SurvivalButton").color);
		Transform normal = GameObject.Find("NormalButton").transform;
		Assert.Equal("(1.56, 1.00, 0.00)", normal.position.ToString());
		Run("wait 0.5");
		Assert.True(normal.localScale.x > 1.005f);
	}

	[Fact]
	public void NormalGameFadesInWithFreshPlatformsStickAndBackground()
	{
		Run("send UI StartNormalButton", "wait 0.5");
		// Half a second into the fade the black overlay should be nearly opaque. One more second
		// should bring InGame in and Home out.
		Assert.True(Get<tk2dSprite>("BlackBG").color.a > 0.9f);
		Run("wait 1");

		Assert.True(Active("InGame") && !Active("Home"));
		Assert.Equal("0", Text("TextLevel"));
		Assert.Equal(-1.5f, Field("ground1").transform.position.x);
		Assert.Equal(0, Field("stick").transform.localScale.y);
		Assert.Equal("(-1.70, -2.00, 0.00)", GameObject.Find("Player").transform.position.ToString());
		tk2dSpriteAnimator hero = Get<tk2dSpriteAnimator>("Player");
		Assert.Equal("Hero1 stand", hero.Library.name + " " + hero.clip);
		string[] music = { "country", "night", "sea", "snow" };
		AudioSource audio = GameObject.Find("BackgroundMusicController").GetComponent<AudioSource>();
		HashSet<int> seen = new HashSet<int>();
		// Each TriggerGameStart picks a background at random. Up to 60 restarts are tried until
		// sprites 1 to 4 have all been seen. Sprite "1" maps to music[0], "country". The moon
		// should show only on 2 and cloud1 only on 3.
		for (int i = 0; i < 60 && seen.Count < 4; i++)
		{
			int background = int.Parse(Get<tk2dSprite>("bg1").spriteName);
			Assert.True(audio.isPlaying && audio.loop);
			Assert.Equal(music[background - 1], audio.clip.name);
			Assert.Equal(background == 2, Active("moon"));
			Assert.Equal(background == 3, Active("cloud1"));
			seen.Add(background);
			GameEventManager.TriggerGameStart();
		}
		Assert.Equal(4, seen.Count);
	}

	// At the threshold the tip fades in and out and no game starts; one past it, the mode's game.
	static void LockedThenUnlocked(string button, string total, int door, string tip, GameMode mode, string hero)
	{
		// With the total equal to door the mode stays locked. At 0.8 s the tip is fully shown, 1.5
		// s later it has faded to 0, and Home is still there.
		Restart(total, door);
		Run("send UI " + button, "wait 0.8");
		Assert.Equal(tip, Text("Tips"));
		Assert.True(Get<tk2dTextMesh>("Tips").color.a >= 1);
		Run("wait 1.5");
		Assert.Equal(0, Get<tk2dTextMesh>("Tips").color.a);
		Assert.True(Active("Home"));

		// door+1 unlocks the mode, so the same button starts that mode's game with its own hero
		// library.
		Restart(total, door + 1);
		Play(button);
		Assert.Equal(mode, GameControll.instance.gameMode);
		Assert.Equal(hero, Get<tk2dSpriteAnimator>("Player").Library.name);
	}

	[Fact]
	public void HardModeTipsWhileLockedAndHidesTheTargetOnceUnlocked()
	{
		LockedThenUnlocked("StartHardButton", "all", 50, "正常累计大于50以解锁", GameMode.HideGround, "Hero2");
		tk2dSprite target = Field("ground2").GetComponent<tk2dSprite>();
		// In HideGround mode the target platform stays clear while the stick grows. It is partly
		// back 0.25 s after release and fully opaque 0.5 s later.
		Run("down", "wait 0.3");
		Assert.Equal(Color.clear, target.color);
		Run("up", "wait 0.25");
		Assert.True(target.color.a > 0.2f && target.color.a < 1);
		Run("wait 0.5");
		Assert.Equal(1, target.color.a);
	}

	[Fact]
	public void SurvivalModeTipsWhileLockedAndHidesTheStickOnceUnlocked()
	{
		LockedThenUnlocked("StartSurvivalButton", "groundAll", 100, "困难累计大于100以解锁", GameMode.HideStick, "Hero3");
		tk2dSprite stick = Field("stick").GetComponent<tk2dSprite>();
		// In HideStick mode the stick stays clear while growing and is fully opaque again 0.4 s
		// after release.
		Run("down", "wait 0.3");
		Assert.Equal(Color.clear, stick.color);
		Run("up", "wait 0.4");
		Assert.Equal(1, stick.color.a);
	}

	[Fact]
	public void RoundsSucceedFromTheNearEdgeToTheFarCentreAndFailPastIt()
	{
		Play("StartNormalButton");
		Run("down", "wait 0.1");
		Assert.True(Sounds("AudioController", "grow") >= 2);
		Assert.True(GameObject.Find("Player").transform.localScale.y > 1.1f);
		// The first round aims at the near edge, gap minus target width, and must succeed. After
		// it the old target becomes ground1 at x -1.5, the level reads 1, the stick is reset and
		// input is accepted again.
		Grow(Gap() - Field("ground2").transform.localScale.x);
		Run("wait 1");
		Assert.Equal("表情2", Get<tk2dSprite>("Face").spriteName);
		GameObject target = Field("ground2");
		Run("wait 2");
		Assert.Equal("1", Text("TextLevel"));
		Assert.Same(target, Field("ground1"));
		Assert.Equal(-1.5f, target.transform.position.x, 0.01);
		Assert.Equal(0, Field("stick").transform.localScale.y);
		Assert.Equal(GameState.couldTouch, GameControll.instance.gameState);
		Run("wait 2");
		Assert.Equal(0, Get<tk2dSprite>("Tutorial").color.a, 0.02);

		// One frame's growth short of the full gap should still succeed and give level 2.
		Grow(Gap() - GameControll.instance.stickSpeed / 60);
		Run("wait 3");
		Assert.Equal("2", Text("TextLevel"));

		// A stick as long as the whole gap counts as too long. The game logs a message containing
		// 过长 and ends on Over.
		Grow(Gap());
		Run("wait 6");
		Assert.Contains("过长", output.ToString());
		Assert.True(Active("Over"));
	}

	[Fact]
	public void ShortStickDropsTheHeroShakesTheCameraAndEndsTheGame()
	{
		Play("StartNormalButton");
		// A press and release with no frame between them grows nothing, so the state stays
		// couldTouch and the tap is ignored.
		Run("down", "up", "wait 0");
		Assert.Equal(0, Field("stick").transform.localScale.y);
		Assert.Equal(GameState.couldTouch, GameControll.instance.gameState);
		// One step shorter than the near-edge length falls short. The hero should walk to the
		// stick tip, ground1 x plus length, then drop below -2.5 and tilt past -20 degrees.
		float length = Grow(Gap() - Field("ground2").transform.localScale.x - GameControll.instance.stickSpeed / 60);
		float end = Field("ground1").transform.position.x + length;
		Run("wait 1.95");
		Transform hero = GameObject.Find("Player").transform;
		Assert.Equal(end, hero.position.x, 0.01);
		Run("wait 0.45");
		Assert.True(hero.position.y < -2.5f);
		Assert.True(hero.rotation.euler.z < -20);
		Run("wait 0.3");
		// The camera is shaken off y 0, then put back to 0 once the game-over fade ends.
		Assert.NotEqual(0, Camera.main.transform.position.y);
		Run("wait 1.2");
		Assert.True(Get<tk2dSprite>("BlackBG").color.a > 0.9f);
		Run("wait 0.4");
		Assert.True(Active("Over") && !Active("InGame"));
		Assert.Equal(0, Camera.main.transform.position.y, 0.001);
	}

	[Fact]
	public void GameOverCountsUpThenRanksSavesAndAddsToTheModeTotal()
	{
		// Hard-mode results go to the ground* keys, and all=51 unlocks hard.
		Restart("groundAll", 5, "groundScore1st", 30, "groundScore2nd", 20, "groundScore3rd", 10, "all", 51);
		Play("StartHardButton");
		// Level is forced to 30 and a 0.1 stick fails at once. At 5 s the count-up should be
		// partway, above 5 and below 30.
		GameControll.instance.level = 30;
		Grow(0.1f);
		Run("wait 5");
		Assert.True(Active("Over"));
		int shown = int.Parse(Text("Score"));
		Assert.True(shown > 5 && shown < 30);
		Assert.Equal("30", Text("1st"));
		Run("wait 1.5");
		// A score of 30 ties the stored first, so the list becomes 30 30 20, 10 drops off and no
		// newScore sound plays. groundAll becomes 5+30 = 35.
		Assert.Equal("30 30 20", Text("1st") + " " + Text("2nd") + " " + Text("3rd"));
		Assert.Equal(0, Sounds("AudioController", "newScore"));
		Assert.Equal(30, CYVETOPrefs.GetInt("groundScore2nd", 0));
		Assert.Equal(20, CYVETOPrefs.GetInt("groundScore3rd", 0));
		Assert.Equal(35, CYVETOPrefs.GetInt("groundAll", 0));

		Run("send UI Retry", "wait 1.5");
		// Level 31 beats the best of 30, so it ranks first and newScore plays once.
		GameControll.instance.level = 31;
		Grow(0.1f);
		Run("wait 6.5");
		Assert.Equal("31 30 30", Text("1st") + " " + Text("2nd") + " " + Text("3rd"));
		Assert.Equal(1, Sounds("AudioController", "newScore"));
	}

	[Fact]
	public void TapOnGameOverEndsTheCountUpAndRanksOnce()
	{
		// Normal mode uses the score* keys. A tap at 5.5 s jumps the count-up to 25 and ranks it
		// between 30 and 20.
		Restart("score1st", 30, "score2nd", 20, "score3rd", 10);
		Play("StartNormalButton");
		GameControll.instance.level = 25;
		Grow(0.1f);
		Run("wait 5.5", "down", "wait 0");
		Assert.Equal("25", Text("Score"));
		Assert.Equal("30 25 20", Text("1st") + " " + Text("2nd") + " " + Text("3rd"));
		// A second tap must not rank again. Ranking 25 twice would give 30 25 25, so score3rd
		// staying 20 shows it ranked once.
		Run("down", "wait 2.5");
		Assert.Equal("30 25 20", Text("1st") + " " + Text("2nd") + " " + Text("3rd"));
		Assert.Equal(20, CYVETOPrefs.GetInt("score3rd", 0));
	}

	[Fact]
	public void RetryPlaysTheSameModeAndHomeReloadsWithNewTotals()
	{
		Restart("all", 51);
		Play("StartHardButton");
		// Level 4 in hard mode adds 4 to groundAll, so Total becomes 51+4 = 55 on the next home
		// load.
		GameControll.instance.level = 4;
		Grow(0.1f);
		// BackHomeButton pressed 0.1 s after Retry leaves the new hard game running at level 0
		// with Hero2.
		Run("wait 6", "send UI Retry", "wait 0.1", "send UI BackHomeButton", "wait 1.5");
		Assert.True(Active("InGame"));
		Assert.Equal("0", Text("TextLevel"));
		Assert.Equal("Hero2", Get<tk2dSpriteAnimator>("Player").Library.name);

		Run("send UI BackHomeButton", "wait 1.5");
		Assert.True(Active("Home"));
		Assert.Equal("共计：55", Text("Total"));
		// Returning home must not duplicate the music or effect controllers.
		Assert.Single(Engine.objects.FindAll(g => g.name == "BackgroundMusicController"));
		Assert.Single(Engine.objects.FindAll(g => g.name == "AudioController"));
	}

	[Fact]
	public void PauseStopsTimeAndMusicSwitchFlipsSoundAndIcons()
	{
		Play("StartNormalButton");
		// "down" while paused must not grow the stick, since timeScale is 0.
		Run("send UI PauseButton", "down", "wait 1");
		Assert.Equal(0, Time.timeScale);
		Assert.True(Active("Pause") && !Active("InGame"));
		Assert.Equal("on", Get<tk2dSprite>("MusicButton").spriteName);
		Assert.Equal(0, Field("stick").transform.localScale.y);

		// Pause, music, pause, pause and music are five presses, which is why "enter" is expected
		// 5 times. The music switch stores 0 and mutes, and a second press restores volume 1 and
		// the "on" icon.
		Run("send UI MusicButton", "send UI PauseButton", "send UI PauseButton");
		Assert.Equal(0, AudioListener.volume);
		Assert.Equal(0, CYVETOPrefs.GetInt("music", 1));
		Assert.Equal("off", Get<tk2dSprite>("MusicButton").spriteName);
		Run("send UI MusicButton");
		Assert.Equal(1, AudioListener.volume);
		Assert.Equal("on", Get<tk2dSprite>("MusicButton").spriteName);
		Assert.Equal(5, Sounds("AudioController", "enter"));
		Run("send UI PauseButton");
		Assert.Equal(1, Time.timeScale);
		Assert.True(Active("InGame") && !Active("Pause"));
	}

	[Fact]
	public void HelpShareFeedbackAndRankButtons()
	{
		Run("send UI HelpButton");
		Assert.True(Active("HelpPage") && !Active("Home"));
		Run("wait 1");
		Assert.True(Active("HelpPage") && !Active("Home"));
		Run("down", "wait 0");
		Assert.True(Active("Home") && !Active("HelpPage"));

		// Share from home logs nothing. Feedback and rank do log, and the three presses add 3
		// "enter" sounds.
		Run("send UI ShareButton", "send UI FeedBackButton", "send UI RankButton");
		Assert.DoesNotContain("EasySDK share", output.ToString());
		Assert.Contains("EasySDK feedback page", output.ToString());
		Assert.Contains("Rank", output.ToString());
		Assert.Equal(3, Sounds("AudioController", "enter"));

		Play("StartNormalButton");
		GameControll.instance.level = 7;
		Grow(0.1f);
		// After a failed game at level 7 the share text includes that level.
		Run("wait 6", "send UI ShareButton");
		Assert.Contains("EasySDK share: 我在英雄难过棍子关的正常模式里通过了7个", output.ToString());
	}

	[Fact]
	public void EscapeQuitsOnlyWhenPressedTwiceWithinHalfASecond()
	{
		// Presses 0.6 s apart do not quit. The third press, 0.1 s after the second, is within half
		// a second, so it quits.
		Run("key Escape", "wait 0.6", "key Escape", "wait 0.1");
		Assert.False(Application.quit);
		Run("key Escape", "wait 0.1");
		Assert.True(Application.quit);
	}

	[Fact]
	public void BackgroundScrollsAndWrapsOnlyWhileTheHeroWalks()
	{
		Play("StartNormalButton");
		Transform bg1 = GameObject.Find("bg1").transform;
		Transform cloud = GameObject.Find("BG").transform.children[2];
		// When bg1 is placed at -7.8 it stays there while the hero stands still.
		bg1.position = new Vector3(-7.8f, 0, 0);
		Run("wait 1");
		Assert.Equal(-7.8f, bg1.position.x);

		Grow(Gap() - Field("ground2").transform.localScale.x);
		Run("wait 1.3");
		Assert.Equal(GameState.PlyaerMove, GameControll.instance.gameState);
		Assert.True(bg1.position.x > 7);
		// While the hero walks, bg1 wraps past 7. Undoing the 15.84 wrap gives bg1's travel d = x
		// + 7.8 - 15.84, and the cloud should sit at -2 + d/2, half bg1's speed.
		Assert.Equal(-2 - (15.84f - 7.8f - bg1.position.x) / 2, cloud.position.x, 0.01);
	}

	[Fact]
	public void MusicControllersKeepOneLoopAndFollowTheStoredStates()
	{
		BackgroundMusicController music = BackgroundMusicController.Instance;
		AudioSource source = music.audio;
		// The music source starts at volume 0.3, and Play raises it to 0.4 with looping on.
		Assert.Equal(0.3f, source.volume);
		AudioClip a = new AudioClip("a");
		music.Play(a);
		Assert.True(source.isPlaying && source.loop);
		Assert.Equal(0.4f, source.volume);
		music.Play(new AudioClip("b"));
		Assert.Equal("b", source.clip.name);
		// This state is read from PlayerPrefs, not CYVETOPrefs. Setting it to 0 mutes the music
		// source.
		PlayerPrefs.SetInt("bgMusicState", 0);
		music.CheckBGMusicState();
		Assert.Equal(0, source.volume);
		Camera.main.transform.position = new Vector3(1, 2, -10);
		music.ChangePosition();
		Assert.Equal(Camera.main.transform.position, music.transform.position);

		EffectMusicController effects = EffectMusicController.Instance;
		// The effects controller records every Play and button click in shots, and Stop clears
		// them. Its volume is 0.5 unless soundEffectState is stored as 0.
		effects.Play(a);
		effects.PlayButtonAudio();
		Assert.Equal("a button_click", string.Join(" ", effects.audio.shots.ConvertAll(c => c.name)));
		Assert.Equal(Camera.main.transform.position, effects.transform.position);
		effects.Stop();
		Assert.Empty(effects.audio.shots);
		effects.CheckSoundEffectState();
		Assert.Equal(0.5f, effects.audio.volume);
		PlayerPrefs.SetInt("soundEffectState", 0);
		effects.CheckSoundEffectState();
		Assert.Equal(0, effects.audio.volume);
	}

	[Fact]
	public void GameOverCoroutineFadesToTheGameOverScreenAndBack()
	{
		Play("StartNormalButton");
		// Half a second into the coroutine the overlay is nearly opaque and InGame is still
		// active. By 1 s Over is shown and the overlay has nearly faded.
		Run("send UI GameOverIE", "wait 0.5");
		Assert.True(Get<tk2dSprite>("BlackBG").color.a > 0.9f);
		Assert.True(Active("InGame"));
		Run("wait 0.5");
		Assert.True(Active("Over"));
		Assert.True(Get<tk2dSprite>("BlackBG").color.a < 0.1f);
	}

	[Fact]
	public void DemoObjectSpinsAndReloadsTheScene()
	{
		// One second of SpinLeft gives 4 degrees, so the spin rate is 4 degrees per second. Two
		// seconds of SpinRight then end at -4, and StopSpinning holds that angle.
		Run("send Demo SpinLeft", "wait 1");
		Transform demo = GameObject.Find("Demo").transform;
		Assert.Equal(4, demo.rotation.euler.y, 0.01);
		Run("send Demo SpinRight", "wait 2");
		Assert.Equal(-4, demo.rotation.euler.y, 0.01);
		Run("send Demo StopSpinning", "wait 1");
		Assert.Equal(-4, demo.rotation.euler.y, 0.01);

		// Reload replaces the Demo object with a new transform whose rotation starts at 0.
		Run("send Demo Reload", "wait 0");
		Assert.NotSame(demo, GameObject.Find("Demo").transform);
		Assert.Equal(0, GameObject.Find("Demo").transform.rotation.euler.y);
	}
}
