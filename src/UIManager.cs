/*
 * Runs the game scene's HUD. Awake finds every widget by object name, hides the pop-ups, and picks
 * up whichever manager the GameManager object carries, either GameManager or GameManager_tutorial.
 * Start fades the cover out and then flags that manager as ready and starts the music. Every
 * frame, the two bars are refilled from that manager's speed and water. The managers push score,
 * combo, new-tree, fever and result events in through the public methods.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using DG.Tweening;

/// <summary>
/// The game scene's UI: score, combo, the speed and water bars, the new tree, the ad popup and
/// the result. Once it has faded in, it tells the scene's manager that the UI is up.
/// </summary>
public class UIManager : MonoBehaviour {
	/// <summary>
	/// Both flags are static, so they outlive the object; Awake sets them back to false on every
	/// scene load.
	/// </summary>
	public static bool isGameOver;
	public static bool isGameClear;
	/// <summary>
	/// Set in Awake so that the static GameClear can reach this scene's HUD; GameClear therefore
	/// needs Awake to have run first.
	/// </summary>
	static UIManager instance;

	public bool isTutorialing;

	public Text scoreText;
	public Text comboText;
	public Image speedBar;
	public Image waterBar;
	public Text newTreeText;
	public GameObject clearBonus;
	public GameObject result;
	public Text resultScore;
	public GameObject newRecord;
	public GameObject adsPopUp;
	public Text adsText;
	public Image fade;

	GameManager gameManager;
	GameManager_tutorial gameManagerTutorial;
	SoundManager soundManager;
	int score;

	void Awake() {
		instance = this;
		isGameOver = false;
		isGameClear = false;

		scoreText = GameObject.Find ("Score").GetComponent<Text> ();
		comboText = GameObject.Find ("Combo").GetComponent<Text> ();
		speedBar = GameObject.Find ("SpeedBar").GetComponent<Image> ();
		waterBar = GameObject.Find ("WaterBar").GetComponent<Image> ();
		newTreeText = GameObject.Find ("NewTree").GetComponent<Text> ();
		clearBonus = GameObject.Find ("ClearBonus");
		result = GameObject.Find ("Result");
		resultScore = GameObject.Find ("ResultScore").GetComponent<Text> ();
		newRecord = GameObject.Find ("NewRecord");
		adsPopUp = GameObject.Find ("AdsPopUp");
		adsText = adsPopUp.GetComponentInChildren<Text> ();
		fade = GameObject.Find ("Fade").GetComponent<Image> ();

		// Found before they are hidden, because GameObject.Find cannot find inactive objects.
		comboText.gameObject.SetActive (false);
		newTreeText.gameObject.SetActive (false);
		clearBonus.SetActive (false);
		result.SetActive (false);
		adsPopUp.SetActive (false);

		// Only one of the two components is expected on this object, so the other reference stays
		// null; ReadyUI and Update branch on gameManager being null.
		GameObject manager = GameObject.Find ("GameManager");
		gameManager = manager.GetComponent<GameManager> ();
		gameManagerTutorial = manager.GetComponent<GameManager_tutorial> ();
		soundManager = GameObject.Find ("SoundManager").GetComponent<SoundManager> ();
	}

	void Start () {
		// Fades the cover from its current alpha to 0 over one second. ReadyUI runs only when the
		// fade ends, so the manager waits until the scene is visible.
		fade.DOFade (0.0f, 1.0f).OnComplete (ReadyUI);
	}

	void ReadyUI() {
		// Disabling the image stops the fully transparent cover from still catching taps.
		fade.enabled = false;
		if (gameManager != null) {
			gameManager.isReadyUI = true;
		} else {
			gameManagerTutorial.isReadyUI = true;
		}
		soundManager.PlayBgm ();
	}

	void Update () {
		// The speed bar runs from 1.3 (empty) to 1.8 (full), the water bar from 0 to 5 drinks.
		if (gameManager != null) {
			// For example, animationSpeed 1.55 fills the speed bar to (1.55 - 1.3) / 0.5 = 0.5,
			// and waterCount 3 fills the water bar to 0.6.
			speedBar.fillAmount = (gameManager.animationSpeed - 1.3f) / 0.5f;
			waterBar.fillAmount = gameManager.waterCount / 5.0f;
		} else {
			speedBar.fillAmount = (gameManagerTutorial.animationSpeed - 1.3f) / 0.5f;
			waterBar.fillAmount = gameManagerTutorial.waterCount / 5.0f;
		}
	}

	public void UpdateScore(int tmpScore) {
		score = tmpScore;
		scoreText.text = score.ToString ();
	}

	public IEnumerator ComboPlay(int comboNum) {
		comboText.text = "COMBO " + comboNum.ToString ();
		comboText.gameObject.SetActive (true);
		yield return new WaitForSeconds (1.0f);
		ComboTextFalse ();
	}

	public void ComboTextFalse() {
		comboText.gameObject.SetActive (false);
	}

	public void DisappearBar() {
		speedBar.gameObject.SetActive (false);
		waterBar.gameObject.SetActive (false);
	}

	public void SpeedBarShake() {
		speedBar.transform.DOShakePosition (0.5f, 10.0f, 20, 90.0f);
	}

	public void FeverShakeStart() {
		// Stopping first keeps repeated calls from stacking several shake loops. Stopping by name
		// reaches only coroutines that were started by name, as here.
		StopCoroutine ("FeverShake");
		StartCoroutine ("FeverShake");
	}

	public void FeverShakeStop() {
		StopCoroutine ("FeverShake");
	}

	public IEnumerator FeverShake() {
		while (true) {
			waterBar.transform.DOShakePosition (0.3f, 10.0f, 20, 90.0f);
			yield return new WaitForSeconds (0.3f);
		}
	}

	public void NewTreeGain(int treeType) {
		// lang_Tree is indexed by language first, then by the tree kind returned by
		// MapManager.DecideTree.
		newTreeText.text = DataManager.getInstance.lang_Tree [(int)DataManager.getInstance.language, treeType];
		newTreeText.gameObject.SetActive (true);
	}

	public void ClearBonus() {
		clearBonus.SetActive (true);
	}

	public static void GameClear(bool isNewRecord) {
		isGameClear = true;
		instance.ShowResult (isNewRecord);
	}

	void ShowResult(bool isNewRecord) {
		resultScore.text = score.ToString ();
		newRecord.SetActive (isNewRecord);
		result.SetActive (true);
	}

	// The popup's answers: yes shows the rewarded ad, no turns the run home.
	public void AdsPopUpActive() {
		adsText.text = DataManager.getInstance.lang_AD [(int)DataManager.getInstance.language];
		adsPopUp.SetActive (true);
	}

	public void AdsOKeyDown() {
		adsPopUp.SetActive (false);
		DataManager.getInstance.ShowRewardedAd ();
	}

	public void AdsXKeyDown() {
		adsPopUp.SetActive (false);
		// Declining the ad sends the run home through the game scene's manager.
		gameManager.ChangeComing ();
	}

	public void HomeKeyDown() {
		// Time.timeScale carries over across scene loads, so it is restored before the title
		// scene, index 0, loads.
		Time.timeScale = 1;
		SceneManager.LoadScene (0);
	}
}
