/*
 * Drives the home, help, in-game, pause and game-over screens of a scene, animating changes with
 * iTween and a full-screen black sprite, and keeps per-mode score totals and top-three tables in
 * CYVETOPrefs. Button handlers start named coroutines that fade to black, raise the GameStart or
 * GameOver event, and fade back; the handlers subscribed in OnEnable then swap screens and load or
 * save scores. The isIdle flag is the shared lock that stops these coroutines and the unlock tip
 * from overlapping. On game over the score counts up, and either a tap or the tween's completion
 * ranks it once, guarded by isRanked.
 */
using UnityEngine;
using System.Collections;

//GameObject can not prefab, so use script to manage the screen and button.
public class ScreenAndButtonManager : MonoBehaviour {

    /// <summary>
    /// Unlock thresholds: hard mode opens once the stored normal total "all" exceeds hardDoor,
    /// survival once "groundAll" exceeds survivalDoor; a total equal to the threshold, such as 50
    /// with hardDoor 50, stays locked.
    /// </summary>
    public int hardDoor;                 //门锁控制器
    public int survivalDoor;
    //objs
    public GameObject screenHome;
    public GameObject screemHelp;
    public GameObject screenInGame;
    public GameObject screenOver;
    public GameObject screenPause;

    public tk2dSprite musicSpriteInHome;
    public tk2dSprite musicSpriteInPause;
    public tk2dSprite blackBG;

    public tk2dTextMesh textBestScoreInHome;
    public tk2dTextMesh textBestScoreInOver;
    public tk2dTextMesh textNowScoreInOver;
    public tk2dTextMesh text1st;
    public tk2dTextMesh text2nd;
    public tk2dTextMesh text3rd;

    public tk2dTextMesh tips;

    public tk2dTextMesh allnormalText;
    public tk2dTextMesh allGroundText;
    public tk2dTextMesh allStickText;

    public AudioClip enter;
    public AudioClip newScore;

    public GameObject particle;

    public int nowScore = 0;

    /// <summary>
    /// Top three scores of the current mode, loaded in GameStart, shown by ValueAdd, then shifted
    /// and saved by LocalRank.
    /// </summary>
    private int score1st = 0;
    private int score2nd = 0;
    private int score3rd = 0;

    /// <summary>
    /// Sprite names for the music toggle, set once by InitMusicButton and reused by PauseButton and
    /// MusicButton.
    /// </summary>
    private string musicOnName;
    private string musicOffName;
    /// <summary>
    /// Idle flag shared by the transition and tip coroutines. It is false while one runs, so
    /// repeated taps are ignored until it is restored to true.
    /// </summary>
    private bool isIdle;
    /// <summary>
    /// True from GameOver until LocalRank has run once, so a tap in Update and the tween's
    /// oncomplete cannot both insert the same score.
    /// </summary>
    private bool isRanked = false;
    /// <summary>
    /// True for half a second after an Escape press; a second press within that window quits.
    /// </summary>
    private bool isReadyToQuit = false;

    //for bubbles in first scene,which as startbutton,normalbutton and hardbutton.
    public GameObject startButton;
    public GameObject normalButton;
    public GameObject hardButton;
    public GameObject sirvivalButton;

    /// <summary>
    /// Resetting the flags here clears any lock left by a coroutine that did not finish; the event
    /// subscriptions are paired with the removals in OnDisable.
    /// </summary>
    private void OnEnable() {
        isReadyToQuit = false;
        isIdle = true;
        GameEventManager.GameStart += GameStart;
        GameEventManager.GameOver += GameOver;
    }

    private void OnDisable() {
        GameEventManager.GameStart -= GameStart;
        GameEventManager.GameOver -= GameOver;
    }
    /// <summary>
    /// 游戏开始状态处理
    /// </summary>
    private void GameStart() {
        // Stops a still-running menu pop-out, then cancels all tweens, including the endless
        // button pulses, and fades the black overlay in by sending each interpolated colour to a
        // BlackColor method on the overlay object.
        StopCoroutine("StartButtonTween");

        iTween.Stop();
        iTween.ValueTo(blackBG.gameObject, iTween.Hash("from", Color.clear, "to", new Color(0, 0, 0, 1), "time", 0.3f,
            "onupdate", "BlackColor"));

        screenHome.SetActive(false);
        screenInGame.SetActive(true);

        screemHelp.SetActive(false);
        screenPause.SetActive(false);
        screenOver.SetActive(false);
        particle.SetActive(false);

        // Each mode reads its own key set, for example HideGround reads groundScore1st to
        // groundScore3rd; a mode not listed keeps the previous values.
        if (GameControll.instance.gameMode == GameMode.normal) {               //不同游戏模式，不同得分及梯队分数
            score1st = CYVETOPrefs.GetInt("score1st", 0);
            score2nd = CYVETOPrefs.GetInt("score2nd", 0);
            score3rd = CYVETOPrefs.GetInt("score3rd", 0);
        } else if (GameControll.instance.gameMode == GameMode.HideGround) {
            score1st = CYVETOPrefs.GetInt("groundScore1st", 0);
            score2nd = CYVETOPrefs.GetInt("groundScore2nd", 0);
            score3rd = CYVETOPrefs.GetInt("groundScore3rd", 0);
        } else if (GameControll.instance.gameMode == GameMode.HideStick) {
            score1st = CYVETOPrefs.GetInt("stickScore1st", 0);
            score2nd = CYVETOPrefs.GetInt("stickScore2nd", 0);
            score3rd = CYVETOPrefs.GetInt("stickScore3rd", 0);
        }
    }

    /// <summary>
    /// 游戏结束状态处理
    /// </summary>
    private void GameOver() {
        // Arms ranking for this round; LocalRank clears it after running once.
        isRanked = true;
        screenOver.SetActive(true);
        screenHome.SetActive(false);
        screenInGame.SetActive(false);

        screemHelp.SetActive(false);
        screenPause.SetActive(false);
        particle.SetActive(false);

        textBestScoreInOver.text = CYVETOPrefs.GetInt("score1st", 0) + string.Empty;     //历史最高分


        nowScore = GameControll.instance.level;
        Debug.Log("此处为nowScore赋值");

        // Counts the shown score from 0 up to nowScore over 2 seconds; the tween is named "over"
        // so Update can cut it short.
        ValueAdd(0, nowScore, 2, textNowScoreInOver);
        Debug.Log("得分参数设置");

        // Adds this round to the mode's running total; these totals drive the unlock checks and
        // the home-screen figures.
        if (GameControll.instance.gameMode == GameMode.normal) {
            CYVETOPrefs.SetInt("all", CYVETOPrefs.GetInt("all", 0) + nowScore);
        } else if (GameControll.instance.gameMode == GameMode.HideGround) {
            CYVETOPrefs.SetInt("groundAll", CYVETOPrefs.GetInt("groundAll", 0) + nowScore);
        } else if (GameControll.instance.gameMode==GameMode.HideStick) {
            CYVETOPrefs.SetInt("stickAll", CYVETOPrefs.GetInt("stickAll", 0) + nowScore);
        }
    }


    private void Start() {
        // The tip stays invisible until ShowTip fades it in.
        tips.color = Color.clear;
        tips.transform.position = new Vector3(1.20f, -0.45f, 0.00f);

        CYVETOPrefs.Init("cnStickHero");
        Debug.Log("此处初始化Prefs");


        // The home total sums the three mode totals, for example 30 normal, 12 ground and 5 stick
        // show as 47.
        int all = CYVETOPrefs.GetInt("all", 0) + CYVETOPrefs.GetInt("groundAll", 0) + CYVETOPrefs.GetInt("stickAll", 0);            //累计分数
        textBestScoreInHome.text = "共计：" + all;
        allnormalText.text = "累计：" + CYVETOPrefs.GetInt("all", 0);
        allGroundText.text = "累计：" + CYVETOPrefs.GetInt("groundAll", 0);
        allStickText.text = "累计：" + CYVETOPrefs.GetInt("stickAll", 0);

        InitMusicButton("on", "off");                                                                                   //音量开关贴图
        Debug.Log("此处音量开关图片赋值");

        iTween.Init(gameObject);

        // Mode buttons start collapsed at the origin so StartButtonTween can scale and move them
        // out to their places.
        hardButton.transform.localScale = Vector3.zero;
        normalButton.transform.localScale = Vector3.zero;
        sirvivalButton.transform.localScale = Vector3.zero;

        hardButton.transform.position = Vector3.zero;
        normalButton.transform.position = Vector3.zero;
        sirvivalButton.transform.position = Vector3.zero;

        screenHome.SetActive(true);
        screemHelp.SetActive(false);
        screenInGame.SetActive(false);
        screenPause.SetActive(false);
        screenOver.SetActive(false);
        particle.SetActive(false);
    }

    private void InitMusicButton(string onName, string offName) {
        musicOnName = onName;
        musicOffName = offName;

        // Music counts as on when the key was never saved (default 1); it is applied through the
        // global AudioListener volume, which silences music and effects together.
        if (CYVETOPrefs.GetInt("music", 1) == 0) {
            AudioListener.volume = 0;
            musicSpriteInHome.SetSprite(musicOffName);
        } else {
            AudioListener.volume = 1;
            musicSpriteInHome.SetSprite(musicOnName);
        }

    }

    private void Update() {
        // Escape quits only when pressed twice within ReadyToQuit's half-second window.
        if (Input.GetKeyDown(KeyCode.Escape)) {                                //检测Esc输入
            if (isReadyToQuit) {
                Application.Quit();
            } else {
                StartCoroutine(ReadyToQuit());
            }
        }

        // A tap during the count-up stops the "over" tween, jumps to the final score and ranks at
        // once; later taps do nothing because LocalRank clears isRanked.
        if (screenOver.activeInHierarchy && Input.GetMouseButtonDown(0) && isRanked) {              //分数比较，排名记录
            iTween.StopByName("over");
            textNowScoreInOver.text = string.Empty + nowScore;
	        LocalRank ();
		}

        // Any tap on the help screen returns to the home screen.
        if (screemHelp.activeInHierarchy && Input.GetMouseButtonDown(0)) {  //教程界面
            EffectMusicController.Instance.Play(enter);             
            screemHelp.SetActive(false);
            screenHome.SetActive(true);
        }
    }

    private void StartButton() {           //主界面进入模式界面
        StartCoroutine("StartButtonTween");
    }

    /// <summary>
    /// Hides the start bubble, tints each mode button by its lock state, then pops the buttons out.
    /// isIdle ends as true even when the body was skipped.
    /// </summary>
    IEnumerator StartButtonTween() {
        // Skipped while another transition or the tip holds isIdle.
        if (isIdle) {
            EffectMusicController.Instance.Play(enter);
            isIdle = false;

            iTween.ScaleTo(startButton, iTween.Hash("scale", Vector3.zero, "time", 0.4f, "easetype", iTween.EaseType.easeInBack));
            // Waits 0.3 s, before the 0.4 s shrink ends, so the mode buttons begin appearing as
            // the start bubble vanishes.
            yield return new WaitForSeconds(0.3f);

            // Same rule as StartHardButton: locked buttons are tinted gray, and tapping one shows
            // a tip instead of starting.
            if (CYVETOPrefs.GetInt("all", 0) > hardDoor) {   //困难模式未解锁，通过累计分数设置
                hardButton.GetComponent<tk2dSprite>().color = new Color(0.996f, 0.396f, 0.02f, 1);
            } else {
                hardButton.GetComponent<tk2dSprite>().color = Color.gray;
            }

            if (CYVETOPrefs.GetInt("groundAll", 0) > survivalDoor) {  //残酷模式未解锁，通过累计分数设置
                sirvivalButton.GetComponent<tk2dSprite>().color = new Color(0.09f, 0.5f, 0.5f, 1);
            } else {
                sirvivalButton.GetComponent<tk2dSprite>().color = Color.gray;
            }

            Debug.Log("hard" + hardButton.GetComponent<tk2dSprite>().color);
            Debug.Log("sir" + sirvivalButton.GetComponent<tk2dSprite>().color);
            Debug.Log(CYVETOPrefs.GetInt("all", 0));

            //three difficulty mode come out slowly 缓出效果设置
            iTween.ScaleTo(hardButton, iTween.Hash("scale", new Vector3(1.0f, 1.0f, 1.0f), "time", Random.RandomRange(0.5f, 0.9f), "easetype", iTween.EaseType.easeOutBack));
            // Each scale and move tween gets its own random duration from 0.5 to 0.9 s, so the
            // buttons arrive out of step.
            iTween.ScaleTo(normalButton, iTween.Hash("scale", new Vector3(1.0f, 1.0f, 1.0f), "time", Random.RandomRange(0.5f, 0.9f), "easetype", iTween.EaseType.easeOutBack));
            iTween.ScaleTo(sirvivalButton, iTween.Hash("scale", new Vector3(1.0f, 1.0f, 1.0f), "time", Random.RandomRange(0.5f, 0.9f), "easetype", iTween.EaseType.easeOutBack));
            iTween.MoveTo(normalButton, iTween.Hash("position", new Vector3(1.56f, 1.0f, 0), "time", Random.RandomRange(0.5f, 0.9f), "easetype", iTween.EaseType.easeOutBack));
            iTween.MoveTo(hardButton, iTween.Hash("position", new Vector3(-1.70f, 0.2f, 0), "time", Random.RandomRange(0.5f, 0.9f), "easetype", iTween.EaseType.easeOutBack));
            iTween.MoveTo(sirvivalButton, iTween.Hash("position", new Vector3(1.3f, -1.83f, 0), "time", Random.RandomRange(0.5f, 0.9f), "easetype", iTween.EaseType.easeOutBack));

            // Waits 0.8 s for the pop-out tweens, most of which have ended by then, before adding
            // the idle pulse.
            yield return new WaitForSeconds(0.8f);


            //the three buttons magnify out slowly and magnify in repeatedly
            iTween.ScaleAdd(normalButton, iTween.Hash("amount", new Vector3(0.05f, 0.05f, 0), "time", Random.Range(1.3f, 2f), "easetype", iTween.EaseType.easeInOutSine, "looptype", iTween.LoopType.pingPong));
            // Looping pingPong tweens grow each button by 0.05 and back, each at its own random
            // pace, until GameStart's iTween.Stop ends them.
            iTween.ScaleAdd(hardButton, iTween.Hash("amount", new Vector3(0.05f, 0.05f, 0), "time", Random.Range(1.3f, 2f), "easetype", iTween.EaseType.easeInOutSine, "looptype", iTween.LoopType.pingPong));
            iTween.ScaleAdd(sirvivalButton, iTween.Hash("amount", new Vector3(0.05f, 0.05f, 0), "time", Random.Range(1.3f, 2f), "easetype", iTween.EaseType.easeInOutSine, "looptype", iTween.LoopType.pingPong));
        }

        isIdle = true;
    }

    /// <summary>
    /// Starts again in the mode already set on GameControll, with the same fade and event as the
    /// mode buttons.
    /// </summary>
    private void Retry() {                      //重试比较简单，不需要磨蹭，直接
        StartCoroutine("StartButtonIE");
    }

    /// <summary>
    /// When locked, the tip appears only if nothing holds isIdle, so repeated taps do not stack
    /// fades.
    /// </summary>
    private void StartHardButton() {    //模式具体梯队设置
        if (CYVETOPrefs.GetInt("all", 0) > hardDoor) {
            GameControll.instance.gameMode = GameMode.HideGround;
            StartCoroutine("StartButtonIE");
        } else if (isIdle) {
            tips.text = "正常累计大于" + hardDoor + "以解锁";
            StartCoroutine("ShowTip");
            Debug.Log("<50");
        }

    }

    private void StartNormalButton() {
        GameControll.instance.gameMode = GameMode.normal;
        StartCoroutine("StartButtonIE");
    }

    private void StartSurvivalButton() {
        if (CYVETOPrefs.GetInt("groundAll", 0) > survivalDoor) {
            GameControll.instance.gameMode = GameMode.HideStick;
            StartCoroutine("StartButtonIE");
        } else if (isIdle) {
            tips.text = "困难累计大于" + survivalDoor + "以解锁";
            StartCoroutine("ShowTip");
            Debug.Log("<100");
        }
    }

    /// <summary>
    /// Fades alpha up in 0.05 steps with a 0.02 s wait each, about 20 steps, holds for 0.5 s, then
    /// fades down the same way.
    /// </summary>
    IEnumerator ShowTip() {
        isIdle = false;
        tips.color = Color.clear;

        for (float i = 0; i < 1.0f; i += 0.05f) {
            tips.color = new Color(0, 0, 0, i);
            yield return new WaitForSeconds(0.02f);
        }

        // The stepped loop can stop just short of 1, so adding 1 makes sure the tip ends fully
        // opaque.
        tips.color += new Color(0, 0, 0, 1);

        yield return new WaitForSeconds(0.5f);

        for (float i = 1.0f; i > 0.0f; i -= 0.05f) {
            tips.color = new Color(0, 0, 0, i);
            yield return new WaitForSeconds(0.02f);
        }

        // Clears the small alpha the downward steps may leave.
        tips.color = Color.clear;

        isIdle = true;
    }

    IEnumerator ReadyToQuit() {
        isReadyToQuit = true;
        yield return new WaitForSeconds(0.5f);
        isReadyToQuit = false;
    }

    /// <summary>
    /// Each fade adds Time.deltaTime * 3 per frame, so it lasts about a third of a second at any
    /// frame rate.
    /// </summary>
    IEnumerator StartButtonIE() {
        Debug.Log("startbuttonIE");
        if (isIdle) {
            EffectMusicController.Instance.Play(enter);
            isIdle = false;

            for (float i = 0; i < 1.0f; i += Time.deltaTime * 3) {
                blackBG.color = new Color(0, 0, 0, i);
                yield return new WaitForEndOfFrame();
            }

            yield return new WaitForSeconds(0.3f);

            // Raised while the screen is black, so the screen swap done by GameStart is hidden.
            GameEventManager.TriggerGameStart();

            for (float i = 1.0f; i > 0.0f; i -= Time.deltaTime * 3) {
                blackBG.color = new Color(0, 0, 0, i);
                yield return new WaitForEndOfFrame();
            }

            isIdle = true;
        }
    }


    private void BackHomeButton() {
        EffectMusicController.Instance.Play(enter);
        StartCoroutine("BackHomeButtonIE");
    }

    /// <summary>
    /// The same fade pattern as StartButtonIE, but it waits 0.5 s and loads scene index 0 in place
    /// of raising an event.
    /// </summary>
    IEnumerator BackHomeButtonIE() {
        if (isIdle) {
            isIdle = false;

            for (float i = 0; i < 1.0f; i += Time.deltaTime * 3) {
                blackBG.color = new Color(0, 0, 0, i);
                yield return new WaitForEndOfFrame();
            }

            yield return new WaitForSeconds(0.5f);

            Application.LoadLevel(0);

            for (float i = 1.0f; i > 0.0f; i -= Time.deltaTime * 3) {
                blackBG.color = new Color(0, 0, 0, i);
                yield return new WaitForEndOfFrame();
            }

            isIdle = true;
        }
    }

    /// <summary>
    /// Public, unlike the other transitions: it fades to black, raises GameOver, which shows the
    /// over screen and starts the count-up, then fades back.
    /// </summary>
    public IEnumerator GameOverIE() {
        if (isIdle) {
            isIdle = false;

            for (float i = 0; i < 1.0f; i += Time.deltaTime * 3) {
                blackBG.color = new Color(0, 0, 0, i);
                yield return new WaitForEndOfFrame();
            }

            yield return new WaitForSeconds(0.3f);

            GameEventManager.TriggerGameOver();

            for (float i = 1.0f; i > 0.0f; i -= Time.deltaTime * 3) {
                blackBG.color = new Color(0, 0, 0, i);
                yield return new WaitForEndOfFrame();
            }

            isIdle = true;
        }
    }

    /// <summary>
    /// Time.timeScale serves as the pause state: 1 pauses, 0 resumes, and any other value matches
    /// neither branch.
    /// </summary>
    private void PauseButton() {                                              //暂停设置，与页面切换共用，主界面教程界面
        EffectMusicController.Instance.Play(enter);
        if (Time.timeScale == 1) {
            // The pause screen's sprite is set from the stored setting each time the game pauses.
            if (CYVETOPrefs.GetInt("music", 1) == 1) {
                musicSpriteInPause.SetSprite(musicOnName);
            } else {
                musicSpriteInPause.SetSprite(musicOffName);
            }

            Time.timeScale = 0;
            screenPause.SetActive(true);
            screenInGame.SetActive(false);
        } else if (Time.timeScale == 0) {
            Time.timeScale = 1;
            screenPause.SetActive(false);
            screenInGame.SetActive(true);
        }
    }

    private void MusicButton() {                                                    //音效开关设置
        // Toggles by the current listener volume and saves 0 or 1 under "music", so
        // InitMusicButton restores it on the next start.
        if (AudioListener.volume == 1) {
            CYVETOPrefs.SetInt("music", 0);
            AudioListener.volume = 0;
            musicSpriteInHome.SetSprite(musicOffName);
            musicSpriteInPause.SetSprite(musicOffName);
        } else {
            AudioListener.volume = 1;
            CYVETOPrefs.SetInt("music", 1);
            musicSpriteInHome.SetSprite(musicOnName);
            musicSpriteInPause.SetSprite(musicOnName);
            // The click plays only after unmuting, since while muted it could not be heard.
            EffectMusicController.Instance.Play(enter);
        }
    }

    private void HelpButton() {                                                     //主界面教程暂停界面设置
        EffectMusicController.Instance.Play(enter);
        screenHome.SetActive(false);
        screemHelp.SetActive(true);
    }

    private void FeedBackButton() {
        EasySDK.CallFeedBack();
        Debug.Log("FeedBack");
    }

    /// <summary>
    /// On the over screen the shared text is chosen by mode and carries the last round's nowScore;
    /// on the home screen only a log line is written.
    /// </summary>
    private void ShareButton() {
        Debug.Log("Share");                                                             //分享按钮
        if (screenHome.activeInHierarchy) {
            Debug.Log("此处接入SSWPfres.GetInt(“score1st”，0）");
        }

        if (screenOver.activeInHierarchy) {
            if (GameControll.instance.gameMode == GameMode.normal) {
                EasySDK.CallShare("我在英雄难过棍子关的正常模式里通过了" + nowScore + "个，你也来试试吧！", "我在英雄难过棍子关的正常模式里通过了" + nowScore + "个，你也来试试吧！");
                Debug.Log("此处接入NowScore");
            }

            if (GameControll.instance.gameMode == GameMode.HideGround) {
                EasySDK.CallShare("我在英雄难过棍子关的困难模式里通过了" + nowScore + "个，你也来试试吧！", "我在英雄难过棍子关困难模式里通过了" + nowScore + "个，你也来试试吧！");
                Debug.Log("此处接入NowScore");
            }

            if (GameControll.instance.gameMode == GameMode.HideStick) {
                EasySDK.CallShare("我在英雄难过棍子关里解锁了残酷模式并通过了" + nowScore + "个，你也来试试吧！", "我在英雄难过棍子关里解锁残酷模式并通过了" + nowScore + "个，你也来试试吧！");
                Debug.Log("此处接入NowScore");
            }
        }
    }

    private void RankButton() {                                                             //排名按钮
        EffectMusicController.Instance.Play(enter);
        Debug.Log("Rank");
    }


    /// <summary>
    /// The tween calls ItweenUpdate with each intermediate value and LocalRank when it completes.
    /// </summary>
    private void ValueAdd(int from, int to, float time, tk2dTextMesh nowScoreText) {
        Hashtable hash = new Hashtable();
        hash.Add("name", "over");
        hash.Add("from", from);
        hash.Add("to", to);
        hash.Add("time", time);
        hash.Add("onupdate", "ItweenUpdate");
        hash.Add("oncomplete", "LocalRank");

        // Shows the stored top three before ranking; LocalRank rewrites them once the new score is
        // placed.
        text1st.text = score1st + string.Empty;
        text2nd.text = score2nd + string.Empty;
        text3rd.text = score3rd + string.Empty;

        iTween.ValueTo(gameObject, hash);
    }

    private void ItweenUpdate(int value) {
        textNowScoreInOver.text = string.Empty + value;
    }

    /// <summary>
    /// Inserts nowScore into the three-entry table by shifting the lower entries down, for example
    /// 10/7/3 with a score of 8 becomes 10/8/7. A score equal to an entry does not displace it, and
    /// only a new first place plays the newScore sound. The table is then saved under the current
    /// mode's keys.
    /// </summary>
    private void LocalRank() {                          //排名分数对比，设置自动输出，对应不同的模式
        if (isRanked) {
            if (score1st < nowScore) {
                score3rd = score2nd;
                score2nd = score1st;
                score1st = nowScore;
                NewScore();
            } else if (nowScore > score2nd) {
                score3rd = score2nd;
                score2nd = nowScore;
            } else if (nowScore > score3rd) {
                score3rd = nowScore;
            }

            text1st.text = score1st + string.Empty;
            text2nd.text = score2nd + string.Empty;
            text3rd.text = score3rd + string.Empty;

            if (GameControll.instance.gameMode == GameMode.normal) {
                CYVETOPrefs.SetInt("score1st", score1st);
                CYVETOPrefs.SetInt("score2nd", score2nd);
                CYVETOPrefs.SetInt("score3rd", score3rd);

            } else if (GameControll.instance.gameMode == GameMode.HideGround) {
                CYVETOPrefs.SetInt("groundScore1st", score1st);
                CYVETOPrefs.SetInt("groundScore2nd", score2nd);
                CYVETOPrefs.SetInt("groundScore3rd", score3rd);
            } else if (GameControll.instance.gameMode == GameMode.HideStick) {
                CYVETOPrefs.SetInt("stickScore1st", score1st);
                CYVETOPrefs.SetInt("stickScore2nd", score2nd);
                CYVETOPrefs.SetInt("stickScore3rd", score3rd);
            }

        }
        // Cleared on every call, so a later oncomplete call or another tap changes nothing.
        isRanked = false;
    }

    private void NewScore() {
        EffectMusicController.Instance.Play(newScore);
    }

}
