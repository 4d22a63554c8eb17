/*
 * Runs the title screen. Awake finds objects by name, hides all four localized titles and the exit
 * popup, and shows the best score. It also subscribes to Google Play events, connects, and keeps
 * the sound manager alive across scene loads. Start either plays the logo intro or fades straight
 * in, chosen by DataManager flags, and then shows one title for the current language. While
 * isLogoPlaying is true the exit popup cannot open, close or quit. StartGame tweens the scarecrow
 * and fade, then loads scene 1.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;
using UnityEngine.SocialPlatforms;
using UnityEngine.SceneManagement;

public class TitleManager : MonoBehaviour {
	public GameObject scarecrow;
	public GameObject titleKOR;
	public GameObject titleJAP;
	public GameObject titleCHN;
	public GameObject titleENG;
	public Image fade;
	public Image logo;
	public Text bestScore;
	/// <summary>
	/// Cached in Awake so that StartGame can fire the jump trigger.
	/// </summary>
	Animator scarecrowAnimator;
	public GameObject restartButt;
	public SoundManager soundManager;

	public Sprite muteSprite;
	public Sprite noMuteSprite;
	public Image muteSpriteObject;

	/// <summary>
	/// True from Start until ShowLogo finishes. While it is set, the three exit handlers do
	/// nothing.
	/// </summary>
	public bool isLogoPlaying;
	public GameObject exitPopUp;


    /// <summary>
    /// Called when the fade tween completes, so the full-screen image stops drawing once it is
    /// clear. StartGame enables it again before fading out.
    /// </summary>
    void fadeToInactive() {
        fade.enabled = false;

    }
	void Awake() {
		titleKOR = GameObject.Find ("Title_KOR");
		titleJAP = GameObject.Find ("Title_JAP");
		titleCHN = GameObject.Find ("Title_CHN");
		titleENG = GameObject.Find ("Title_ENG");

		// GameObject.Find returns only active objects, so every lookup has to come before these
		// objects are deactivated. Start then re-enables exactly one title.
		titleKOR.SetActive (false);
		titleJAP.SetActive (false);
		titleCHN.SetActive (false);
		titleENG.SetActive (false);

		exitPopUp = GameObject.Find ("ExitPopUp");
		// The popup text is chosen by casting the language enum to an int index into lang_Exit, so
		// every language value needs an entry there.
		exitPopUp.GetComponentInChildren<Text> ().text = DataManager.getInstance.lang_Exit [(int)DataManager.getInstance.language];
		exitPopUp.SetActive (false);
		
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		restartButt = GameObject.Find ("Play");
		restartButt.SetActive (true);

		logo = GameObject.Find ("Logo").GetComponent<Image> ();
		fade = GameObject.Find ("Fade").GetComponent<Image> ();
		muteSpriteObject = GameObject.Find ("Speaker").GetComponent<Image> ();
        
		scarecrowAnimator = scarecrow.GetComponent<Animator>();
		bestScore.text = "BEST " + DataManager.getInstance.bestScore.ToString();

		// This handler stays attached for every submission until OnDestroy. The two handlers below
		// remove themselves after their first result.
		GooglePlayManager.ActionScoreSubmited += OnScoreSubmited;

		// The handler is attached before Connect, so it is in place when the result arrives.
		GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;
		GooglePlayConnection.Instance.Connect();

		
		GooglePlayManager.ActionLeaderboardsLoaded += OnLeaderBoardsLoaded;
		GooglePlayManager.Instance.LoadLeaderBoards();
		GooglePlayManager.Instance.LoadAchievements ();

		// Makes the speaker icon match the stored mute state before the player touches it.
		if (DataManager.getInstance.isMute) {
			muteSpriteObject.sprite = muteSprite;
		} else if (!DataManager.getInstance.isMute) {
			muteSpriteObject.sprite = noMuteSprite;
		}

		soundManager =  GameObject.Find ("SoundManager").GetComponent<SoundManager> ();
		// Keeps the sound manager alive across scenes; OnDestroy releases it when the title goes,
		// so its music does not play on over the next scene.
		DontDestroyOnLoad (soundManager);
	}

	void Start () {
		// If neither isShowOpening nor isReturnTitle is set, the logo intro plays. Otherwise,
		// whether coming from the opening or returning to the title, the music starts and the
		// screen fades in over 1 second.
		if (!DataManager.getInstance.isShowOpening && !DataManager.getInstance.isReturnTitle) {
			isLogoPlaying = true;
			StartCoroutine (ShowLogo ());
		} else if (DataManager.getInstance.isShowOpening) {
			soundManager.PlayBgm ();
			fade.DOFade (0.0f, 1.0f).OnComplete (fadeToInactive); 
		} else {
			soundManager.PlayBgm ();
			fade.DOFade (0.0f, 1.0f).OnComplete (fadeToInactive) ; 
		}

		// Any language other than Korean, Japanese or Chinese falls back to the English title.
		if (DataManager.getInstance.language == Language.KOREA) {
			titleKOR.SetActive (true);
		} else if(DataManager.getInstance.language == Language.JAPAN) {
			titleJAP.SetActive (true);
		} else if(DataManager.getInstance.language == Language.CHINA) {
			titleCHN.SetActive (true);
		} else {
			titleENG.SetActive (true);
		}

	}
	public void ExitPopUpActive(){
		if (!isLogoPlaying) {
			exitPopUp.SetActive (true);
		}
	}
	public void ExitXKeyDown(){
		if (!isLogoPlaying) {
			exitPopUp.SetActive (false);
		}
	}
	public void ExitOKeyDown(){
		if (!isLogoPlaying) {
			Application.Quit ();
		}
	}
	
	/// <summary>
	/// The logo fades in over 1 second and stays until 2 seconds, then fades out. At 3 seconds
	/// isNotFirst is checked. A value of 0 loads scene 3. A value of 1 starts the music and fades
	/// in the title. Any other value does neither.
	/// </summary>
	public IEnumerator ShowLogo()
    {
		logo.DOFade (1.0f, 1);
        yield return new WaitForSeconds(2f);
        logo.DOFade(0.0f, 1);

        yield return new WaitForSeconds(1f);
        if (DataManager.getInstance.isNotFirst == 0)
        {
			// LoadScene completes in a later frame, so the lines after this branch still run.
			SceneManager.LoadScene(3);
        } else if(DataManager.getInstance.isNotFirst == 1){
			soundManager.PlayBgm ();
			fade.DOFade(0.0f, 1.0f).OnComplete(fadeToInactive); 
		}

		isLogoPlaying = false;

		logo.enabled = false;
    }

	/// <summary>
	/// Removes itself, so only the first connection result is logged.
	/// </summary>
	void ActionConnectionResultReceived (GooglePlayConnectionResult result) {
		GooglePlayConnection.ActionConnectionResultReceived -= ActionConnectionResultReceived;
		if (result.IsSuccess) {
			Debug.Log("Connected!");
		} else {
			Debug.Log("Cnnection failed with code: " + result.code.ToString());
		}
	}

	void OnLeaderBoardsLoaded(GooglePlayResult result) {
		GooglePlayManager.ActionLeaderboardsLoaded -= OnLeaderBoardsLoaded;
		// A score is submitted only when the load succeeded, the leaderboard is found and the best
		// score is above 0. A failed load shows its message in an Android dialog instead.
		if(result.IsSucceeded) {

			if(GooglePlayManager.Instance.GetLeaderBoard("YOUR_LEADERBOARD_ID") == null) {
				return;
			}

			if(DataManager.getInstance.bestScore > 0)
				GooglePlayManager.Instance.SubmitScoreById("YOUR_LEADERBOARD_ID", DataManager.getInstance.bestScore);
		} else {
			AndroidMessage.Create("Leader-Boards Loaded error: ", result.Message);
		}
	}

	
	private void OnScoreSubmited(GP_LeaderboardResult result) {
		string leadrboardName =  result.ToString();
		string message = result.Message;

		Debug.Log("Score Submit Result for leaderboard " + leadrboardName + " :" + message);
	}

	// The score handler stays for every submission, so it goes with the title that added it,
	// as does the sound manager kept across scenes.
	void OnDestroy () {
		GooglePlayManager.ActionScoreSubmited -= OnScoreSubmited;
		Destroy (soundManager.gameObject);
	}

	void Update () {
        // Escape is also raised by the Android back button. Pressing it only opens the popup, and
        // quitting takes the popup's confirm button.
        if(Input.GetKeyDown(KeyCode.Escape)) {
			ExitPopUpActive ();
		}
	}

	public void ShowLeaderBoard() {
		// The best score is submitted before the leaderboard UI opens, so the board includes it.
		GooglePlayManager.Instance.SubmitScoreById("YOUR_LEADERBOARD_ID", DataManager.getInstance.bestScore);
		GooglePlayManager.Instance.ShowLeaderBoardsUI();
	}

	public void Mute() {
		// The icon follows the value SetMute returns, not the value read before the call.
		bool muteBol = DataManager.getInstance.SetMute ();
		if (muteBol) {
			muteSpriteObject.sprite = muteSprite;
		} else if (!muteBol) {
			muteSpriteObject.sprite = noMuteSprite;
		}
	}
	public void ShowMarket(){
		Application.OpenURL ("market://details?id=com.Norvelix.SeedOfDesert");
	}

	public void StartGame() {
		// Sets the time scale to 1 so the animator and tweens below run at normal speed.
		Time.timeScale = 1;
		
		scarecrowAnimator.SetTrigger("JumpTrigger");
		
		soundManager.Jumping.Play();
		
		// fadeToInactive disabled the image, so it must be enabled again before the fade can show.
		fade.enabled = true;
		fade.DOFade(1, 1.2f);
		// The 0.9 second jump ends before the 1.2 second fade finishes, so scene 1 loads at 0.9
		// seconds while the screen is not yet fully dark.
		scarecrow.transform.DOJump(new Vector3(0, -0.30f, -8), 0.4f, 1, 0.9f).OnComplete(() => {
			SceneManager.LoadScene(1);
		});
	}
}
