/*
 * Runs the game flow as a state machine with four states: title, game, pause and result. Update
 * first reacts to a back or menu key, then does the per-state work. In the title it lets
 * InputScript auto-play. In the game it takes input, tracks the static CatchFishNum that other
 * scripts raise, and counts down. In the result it times the return to the title. Each transition
 * method sets the state, relabels the shared UI from the language-chosen arrays, fades menus
 * through FadeCtrl and shows or hides plugin icons. setupFish respawns fish, pushers and pusher
 * views each round.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameCtrlScript : MonoBehaviour {

	private string applicationCode = "YOUR_APPLICATION_CODE";
	private int orientation = DirectTapPluginAndroid.FullScreenOrientationPortrait;
	private bool testMode = false;

	public GameObject[] fishPrefab = new GameObject[4];
	public GameObject rolBase;
	public GameObject hari;
	public GameObject pusherPrefab;
	public GameObject pusherViewPrefab;

	public Text timeText;
	public Text fishText;
	public Button muteButton;
	public Button pauseButton;
	public Button startButton;
	public Text startText;
	public Button moreButton;
	public Text moreText;
	public Button otherButton;
	public Text otherText;
	public Text copyright;
	public Image labelImage;
	public Image timePanel;
	public Image statePanel;
	public AudioClip[] audioClip = new AudioClip[2];

	public InputScript saoScript;

	/// <summary>
	/// SpriteEn and SpriteJp are index-aligned: 0 title, 1 pause, 2 result with fish left, 3 result
	/// with all fish caught.
	/// </summary>
	public Sprite[] SpriteEn = new Sprite[4];
	public Sprite[] SpriteJp = new Sprite[4];

	/// <summary>
	/// TextEn and TextJp are index-aligned: 0 start, 1 more, 2 other, 3 again, 4 resume.
	/// </summary>
	string[] TextEn = new string[] { "Start", "More Games", "Other Games", "Again", "Resume"};
	string[] TextJp = new string[] { "はじめる", "おすすめアプリ", "ほかのアプリ", "もういちど", "もどる"};

	static readonly int FISH_NUM = 15;

	private GameObject[] fishs = new GameObject[FISH_NUM];
	private GameObject[] pushers = new GameObject[FISH_NUM];
	private GameObject[] pviews = new GameObject[FISH_NUM];
	private AudioSource audioSrc;

	/// <summary>
	/// Static so other scripts can raise it; setupFish sets it back to 0 each round.
	/// </summary>
	public static int CatchFishNum;

	private enum States {Title, Game, Pause, Result}
	private States state;
	/// <summary>
	/// Holds half-seconds left during play, and seconds left on the result screen.
	/// </summary>
	private float ftime;
	private int itime;
	private int dispFishNum;
	/// <summary>
	/// Last frame's key state, so a held key acts only once, on the press edge.
	/// </summary>
	private bool pushBack;
	private Sprite[] crntSprite;
	private string[] crntText;
	
	void Start () {
		if (Application.systemLanguage == SystemLanguage.Japanese) {
			crntSprite = SpriteJp;
			crntText = TextJp;
		} else {
			crntSprite = SpriteEn;
			crntText = TextEn;
		}

		pauseButton.gameObject.SetActive(false);
		pushBack = false;
		audioSrc = GetComponent<AudioSource>();		
		float abuff = 60f;
		float kbuff = 20f;
		// Moves the status panels and the mute and pause buttons down by 60 units, and the three
		// menu buttons up by 20, once at startup.
		statePanel.rectTransform.position = new Vector3(statePanel.rectTransform.position.x, statePanel.rectTransform.position.y - abuff, statePanel.rectTransform.position.z);
		timePanel.rectTransform.position = new Vector3(timePanel.rectTransform.position.x, timePanel.rectTransform.position.y - abuff, timePanel.rectTransform.position.z);
		muteButton.image.rectTransform.position = new Vector3(muteButton.image.rectTransform.position.x, muteButton.image.rectTransform.position.y - abuff, muteButton.image.rectTransform.position.z);
		pauseButton.image.rectTransform.position = new Vector3(pauseButton.image.rectTransform.position.x, pauseButton.image.rectTransform.position.y - abuff, pauseButton.image.rectTransform.position.z);
		startButton.image.rectTransform.position = new Vector3(startButton.image.rectTransform.position.x, startButton.image.rectTransform.position.y + kbuff, startButton.image.rectTransform.position.z);
		moreButton.image.rectTransform.position = new Vector3(moreButton.image.rectTransform.position.x, moreButton.image.rectTransform.position.y + kbuff, moreButton.image.rectTransform.position.z);
		otherButton.image.rectTransform.position = new Vector3(otherButton.image.rectTransform.position.x, otherButton.image.rectTransform.position.y + kbuff, otherButton.image.rectTransform.position.z);

		// AD Initialize
		if (!Application.isEditor){
			// Attaches this thread to the JVM before the plugin's calls; this is skipped in the
			// editor, where no plugin runs.
			AndroidJNI.AttachCurrentThread();

			DirectTapPluginAndroid.Starter starter = new DirectTapPluginAndroid.Starter(applicationCode);
			starter.SetIconSize(100)
				.SetIconPosition(DirectTapPluginAndroid.IconPositionTopLeft)
				.SetFullScreenOrientation(orientation)
				.SetTestMode(testMode)
				.Start();

			DirectTapPluginAndroid.Icon icon = new DirectTapPluginAndroid.Icon();
			icon.SetIconNumber(5)
				.SetIconPosition(DirectTapPluginAndroid.IconPositionBottom)
				.SetRefreshTimeInterval(10000L)
				.SetIconSize(75)
				.Show();
		}

		titleStart();
	}

	void Update(){
		// A press during play pauses the game; in any other state it opens the plugin's finish
		// screen. The return skips the state work for that frame.
		bool pb = Input.GetKey(KeyCode.Menu) || Input.GetKey(KeyCode.Escape) || Input.GetKey (KeyCode.Home);
		if (pushBack != pb) {
			pushBack = pb;
			if (pushBack) {
				if (state == States.Game) {
					OnPauseButton();
				} else {
					OnExitButton();
				}
				return;
			}
		}

		switch (state) {
		case States.Title:
			saoScript.UpdateAutoPlay();
			break;
		case States.Game:
			saoScript.UpdateInput();
			// A rise in the count plays the catch sound. Reaching FISH_NUM ends the round at once;
			// any other change makes the status panel blink.
			if (dispFishNum != CatchFishNum) {
				if (dispFishNum < CatchFishNum) {
					audioSrc.PlayOneShot(audioClip[1]);
				}
				dispFishNum = CatchFishNum;
				fishText.text = dispFishNum.ToString();
				if (dispFishNum >= FISH_NUM) {
					resultStart();
					return;
				} else {
					statePanel.gameObject.GetComponent<FadeCtrl>().SetBlink(3);
				}
			}
			// Counts down twice as fast as real time, so 600 half-seconds make a 300-second round.
			ftime -= Time.deltaTime * 2f;
			if (ftime <= 0f) {
				ftime = 0f;
				resultStart();
			} else {
				setTimeText(false);
			}
			break;
		case States.Result:
			// On the result screen ftime starts at 15. The menu fades out when it falls to 1, and
			// the title returns when it falls to 0, about 15 seconds in all.
			if (ftime > 1f) {
				ftime -= Time.deltaTime;
				if (ftime <= 1f) {
					DispMenu(false);
				}
			} else	if (ftime > 0f) {
				ftime -= Time.deltaTime;
				if (ftime <= 0f) {
					titleStart();
				}
			}
			break;
		}
	}

	void Awake() {
	}

	void OnDisable()
	{
	}
	
	private void DispMenu(bool visible) {
		labelImage.gameObject.GetComponent<FadeCtrl>().SetFade(visible);
		startButton.gameObject.GetComponent<FadeCtrl>().SetFade(visible);
		moreButton.gameObject.GetComponent<FadeCtrl>().SetFade(visible);
		otherButton.gameObject.GetComponent<FadeCtrl>().SetFade(visible);
	}

	private void playOk() {
		audioSrc.PlayOneShot(audioClip[0]);
	}

	private void OnExitButton() {
		if (!Application.isEditor) {
			DirectTapPluginAndroid.FinishScreen finishScreen = new DirectTapPluginAndroid.FinishScreen();
			finishScreen.SetUseListener(true)
				.SetNoWait(true)
				.Show();
		}
	}
	
	/// <summary>
	/// Toggles between Game and Pause; it does nothing in the title or result state.
	/// </summary>
	public void OnPauseButton() {
		if (state == States.Game || state == States.Pause) {
			playOk();
			if (state == States.Game) {
				setPause(true);
			} else {
				setPause(false);
			}
		}
	}

	public void OnStartButton() {
		playOk();
		// In Pause the start button works as resume, through OnPauseButton.
		if (state == States.Title || state == States.Result) {
			gameStart();
		} else if (state == States.Pause) {
			OnPauseButton();
		}
	}

	public void OnDispAd(bool disp) {
		if (!Application.isEditor) {
			DirectTapPluginAndroid.Icon.MakeVisible(disp);
		}
	}

	public void OnMoreButton() {
		playOk();
		if (!Application.isEditor) {
			DirectTapPluginAndroid.FullScreen fullscreen = new DirectTapPluginAndroid.FullScreen();
			fullscreen.SetUseListener(true)
				.SetNoWait(false)
					.Show();
		}
	}


	public void OnOtherButton() {
		playOk();
		Application.OpenURL("market://search?q=pub:CalriVio");
	}

	private void titleStart() {
		state = States.Title;
		setupFish();
		saoScript.Reset();
		labelImage.sprite = crntSprite[0];
		startText.text = crntText[0];
		moreText.text = crntText[1];
		otherText.text = crntText[2];
		DispMenu(true);
		pauseButton.gameObject.GetComponent<FadeCtrl>().SetFade(false);
		copyright.gameObject.GetComponent<FadeCtrl>().SetFade(true);
		OnDispAd(false);
	}
	
	private void gameStart() {
		if (state == States.Title) {
			copyright.gameObject.GetComponent<FadeCtrl>().SetFade(false);
		}
		state = States.Game;
		setupFish();
		saoScript.Reset();
		dispFishNum = 0;
		fishText.text = dispFishNum.ToString();
		pauseButton.gameObject.GetComponent<FadeCtrl>().SetFade(true);
		DispMenu(false);
		// 600 half-seconds, shown as 5:00.
		ftime = 600f;
		OnDispAd(false);
	}

	private void resultStart() {
		state = States.Result;
		setTimeText(true);
		playOk();
		pauseButton.gameObject.GetComponent<FadeCtrl>().SetFade(false);
		statePanel.gameObject.GetComponent<FadeCtrl>().SetBlink(8);
		timePanel.gameObject.GetComponent<FadeCtrl>().SetBlink(8);
		// Picks the label: sprite 2 if some fish are left, sprite 3 if all were caught.
		if (dispFishNum < FISH_NUM) {
			labelImage.sprite = crntSprite[2];
		} else {
			labelImage.sprite = crntSprite[3];
		}
		startText.text = crntText[3];
		DispMenu(true);
		// Seconds until Update fades the menu and returns to the title.
		ftime = 15f;
		OnDispAd(true);
	}

	/// <summary>
	/// Freezes or resumes the hook, the rotating base and every fish and pusher. The pusher views
	/// follow their pushers, so they stop too.
	/// </summary>
	private void setPause(bool pause){
		hari.GetComponent<HariScript>().SetPause(pause);
		rolBase.GetComponent<BaseRolling>().SetPause(pause);
		for (int i = 0; i < FISH_NUM; i++) {
			fishs[i].GetComponent<FishScript>().SetPause(pause);
			pushers[i].GetComponent<PusherScript>().SetPause(pause);
		}
		if (pause) {
			state = States.Pause;
			labelImage.sprite = crntSprite[1];
			startText.text = crntText[4];
			DispMenu(true);
			OnDispAd(true);
		} else {
			state = States.Game;
			DispMenu(false);
			OnDispAd(false);
		}
	}

	private void setTimeText (bool forcedot) {
		// Redraws only when the whole half-second count changes, or when forced. For example,
		// itime 599 gives 299 s, shown as "4 59", while 598 shows "4:59". The colon blanks on odd
		// half-seconds so it blinks; forcedot keeps it lit on the result screen.
		if (itime != (int)ftime || forcedot) {
			itime = (int)ftime;
			int nseccnt = itime / 2;
			int nmin =  nseccnt / 60;
			int nsec = nseccnt % 60;
			timeText.text = nmin.ToString() + ((((itime & 0x1) != 0) && !forcedot) ? " " : ":") + (nsec >= 10 ? nsec.ToString() : ("0" + nsec.ToString()));
		}
	}

	private void setupFish () {
		// Fifteen triples of x, z and yaw, one per fish slot.
		float[] fishInitPos = new float[] {
			-0.56f,0.98f,60f, -0.62f,0f,0f, -0.56f,-0.98f,-60f,
			0.32f,-0.56f,-120f, 1.14f,0f,-180f, 0.32f,0.56f,-240f,
			-1.53f,0.88f,30f, -1.76f,0f,0f, -1.53f,-0.88f,-30f,
			0f,-1.75f,-90f, 0.88f,-1.53f,-120f, 1.53f,-0.88f,-150f,
			1.53f,0.88f,-210f, 0.88f,1.53f,-240f, 0f,1.75f,-270f
		};
		// reset
		rolBase.transform.position = Vector3.zero;
		// The base is reset before spawning so each round starts from the same pose. The views are
		// parented to it afterwards.
		rolBase.transform.rotation = Quaternion.AngleAxis (0, Vector3.up);

		// fishs
		for (int i = 0; i < FISH_NUM; i++) {
			if (fishs[i] != null) {
				Destroy (fishs [i]);
			}
			if (pushers[i] != null) {
				Destroy (pushers [i]);
			}
			if (pviews[i] != null) {
				Destroy (pviews [i]);
			}
			// The integer Random.Range excludes its upper bound, so each fish uses one of prefabs
			// 0 to 3 and a yaw of 0 to 359.
			fishs [i] = Instantiate (fishPrefab[Random.Range(0,4)], new Vector3 (fishInitPos [i * 3], 0.5f, fishInitPos [i * 3 + 1]), Quaternion.AngleAxis (Random.Range (0, 360), Vector3.up)) as GameObject;
			pushers [i] = Instantiate (pusherPrefab, new Vector3 (fishInitPos [i * 3], -0.85f, fishInitPos [i * 3 + 1]), Quaternion.AngleAxis (fishInitPos [i * 3 + 2], Vector3.up)) as GameObject;
			pviews [i] = Instantiate (pusherViewPrefab, new Vector3 (fishInitPos [i * 3], -0.85f, fishInitPos [i * 3 + 1]), Quaternion.AngleAxis (fishInitPos [i * 3 + 2], Vector3.up)) as GameObject;
			// Only the view is parented, so it turns with the base; the pusher stays in world
			// space, and the view copies its height.
			pviews [i].transform.parent = rolBase.transform;
			pviews [i].GetComponent<PusherViewScript>().pusher = pushers [i];
		}
		CatchFishNum = 0;
	}
}
