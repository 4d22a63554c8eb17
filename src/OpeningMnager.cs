/*
 * Plays the opening scene and then loads scene 0. Start looks up the scene objects by name, pans
 * the camera 5 units right over 8 seconds and starts two coroutines in the same frame, so both
 * count their waits from Start. CrowFly sends the crows and wind across at 3 seconds. Fade shows
 * the scene and later covers it again before the load. Neither coroutine waits for the other.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class OpeningMnager : MonoBehaviour {
	public GameObject mainCamera;
	public Image fadeUI;
    public GameObject crow1;
    public GameObject crow2;
    public GameObject wind;
	public AudioSource windSound;
	public AudioSource birdSound;

	// Use this for initialization
	void Start () {
		DataManager.getInstance.ShowOpening ();

		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		wind = GameObject.Find ("Wind");
        windSound = GameObject.Find("windSound").GetComponent<AudioSource>();
        birdSound = GameObject.Find("birdSound").GetComponent<AudioSource>();

        crow1 = GameObject.Find ("Crow1");
		crow2 = GameObject.Find ("Crow2");
		// Crow2 also travels 30 units against Crow1's 25 in the same 3 seconds, so it flies
		// visibly faster than Crow1.
		crow2.GetComponent<Animator> ().speed = 1.5f;

		mainCamera = GameObject.Find ("MainCamera");
		fadeUI = GameObject.Find ("Fade").GetComponent<Image>();

		mainCamera.transform.DOMoveX (mainCamera.transform.position.x + 5, 8);
		StartCoroutine (Fade ());
		StartCoroutine (CrowFly ());
		windSound.Play ();
    }
    public IEnumerator CrowFly() {
		yield return new WaitForSeconds (3.0f);

		birdSound.Play();

        // The wind tween runs 4.5 seconds, so the wind keeps drifting for 1.5 seconds after both
        // crows have arrived.
        wind.transform.DOMoveX(wind.transform.position.x + 3.3f, 4.5f);
        crow1.transform.DOMoveX(crow1.transform.position.x + 25.0f, 3.0f);
        crow2.transform.DOMoveX(crow2.transform.position.x + 30.0f, 3.0f);
    }
    /// <summary>
    /// The timeline from Start runs as follows. The fade image turns clear between 2 and 3 seconds.
    /// It turns opaque again between 8 and 9 seconds, just as the 8 second camera pan ends. Scene 0
    /// loads at 11 seconds, because each DOFade returns at once and only the waits advance the
    /// time.
    /// </summary>
    public IEnumerator Fade() {
        yield return new WaitForSeconds(2.0f);

		fadeUI.DOFade (0.0f, 1.0f);

        yield return new WaitForSeconds(6.0f);

		fadeUI.DOFade (1.0f, 1.0f);

        yield return new WaitForSeconds(3.0f);


        SceneManager.LoadScene(0);
    }
}
