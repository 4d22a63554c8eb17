/*
 * Drives the tree collection popup. Awake fills twenty tree slots from the children of TreeList
 * and collapses the book, the panel and the text boxes at once. ActiveTreeBook uncovers the
 * unlocked trees and opens the book, and UnActiveTreeBook closes it again. TreeClick shows a
 * localized text for one tree. A coroutine collapses that text one second after the latest click.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

public class TreeBook : MonoBehaviour {
    public GameObject treeBookObject;
    public Image panelImage;
    public GameObject textImgObject;
    public GameObject textObject;
	public Text text;
	public GameObject[] treeList;
	public bool isTextActive;
	public bool isMute;
    public string[] treeHint_KOR;
    // Use this for initialization
    void Awake() {
		treeBookObject = GameObject.Find ("TreeBookObject");
		textImgObject = GameObject.Find ("TextImgObject");
		textObject = GameObject.Find ("TextObject");
		panelImage = this.gameObject.transform.FindChild ("TreePanelImage").gameObject.GetComponent<Image> ();

		Debug.Log (this.panelImage);
		text = textImgObject.transform.GetChild (0).gameObject.GetComponent<Text>();

		// The size is fixed at 20, so TreeList needs at least 20 children or the GetChild loop
		// below fails.
		treeList = new GameObject[20];
		treeHint_KOR = new string[20];

		treeHint_KOR [0] = "모든 일의 시작은 처음이다";
		treeHint_KOR [1] = "여러 번의 시작은 꽃을 피우리라";
		treeHint_KOR [2] = "시작이 익숙해질 때 즈음";
		treeHint_KOR [3] = "익숙함 속에 소중함";
		treeHint_KOR [4] = "세 번째 사막의 별";
		treeHint_KOR [5] = "세 번째 사막의 달";
		treeHint_KOR [6] = "네 번째 무대의 관중";
		treeHint_KOR [7] = "네 번째 무대의 연기자";
		treeHint_KOR [8] = "세계의 끝에도 나무가 있을까";
		treeHint_KOR [9] = "많은 길을 걸어왔다";
		treeHint_KOR [10] = "사막의 오아시스";
		treeHint_KOR [11] = "오아시스 속에 핀 꽃";
		treeHint_KOR [12] = "인생은 회전의 연속";
		treeHint_KOR [13] = "진퇴양난";
		treeHint_KOR [14] = "이곳이 천국이로다";
		treeHint_KOR [15] = "행운의 연속";
		treeHint_KOR [16] = "세 번의 행운";
		treeHint_KOR [17] = "처음 보는 행운";
		treeHint_KOR [18] = "유종의 미를 거두길";
		treeHint_KOR [19] = "행운 가득한 귀향길";

		GameObject treeParent = GameObject.Find ("TreeList");
		for (int i = 0; i < 20; i++) {
			treeList[i] = treeParent.transform.GetChild (i).gameObject;
		}

		// Zero-duration tweens set the collapsed state immediately, so nothing shows on the first
		// frame.
		textImgObject.GetComponent<RectTransform> ().DOScaleY (0, 0);
		textObject.GetComponent<RectTransform> ().DOScaleY (0, 0);
		this.treeBookObject.transform.DOScale (new Vector3 (0, 0, 0), 0);
        this.panelImage.DOFade(0, 0);
		// The panel starts inactive, and ActiveTreeBook activates it before fading it in to 0.8
		// alpha.
		panelImage.gameObject.SetActive (false);
    }
    void Update() {       
		
	}

    public void ActiveTreeBook() {
		for(int i=0; i<20; i++) {
			// Only an entry equal to 1 hides the slot's second child. Any other value leaves that
			// child shown.
			if (DataManager.getInstance.treeBook [i] == 1) {
				treeList [i].transform.GetChild (1).gameObject.SetActive (false);
			}
		}
		panelImage.gameObject.SetActive (true);
        treeBookObject.transform.DOScale(new Vector3(1, 1, 1), 0.1f);
        panelImage.DOFade(0.8f, 0.1f);
    }
    public void UnActiveTreeBook() {
        treeBookObject.transform.DOScale(new Vector3(0, 0, 0), 0.1f);
        // The panel is deactivated once its 0.1 second fade has played.
        panelImage.DOFade(0.0f, 0.1f).OnComplete(() => panelImage.gameObject.SetActive (false));
    }

    /// <summary>
    /// The index is 1-based, so TreeClick(1) reads column 0 of lang_Tree. An index of 0 falls
    /// outside the array.
    /// </summary>
    public void TreeClick(int index) {
		// The background only pops open when it is not already showing. The text box below
		// collapses and reopens on every click, so a new text is seen to change.
		if (!isTextActive) {
			// Pausing stops any running scale tween, so the snap to 0 is not overwritten by an
			// earlier tween.
			textImgObject.GetComponent<RectTransform> ().DOPause ();
			textImgObject.GetComponent<RectTransform> ().DOScaleY (0, 0);
			textImgObject.GetComponent<RectTransform> ().DOScaleY (1, 0.1f);
		}
		isTextActive = true;

		textObject.GetComponent<RectTransform> ().DOPause ();
		textObject.GetComponent<RectTransform> ().DOScaleY (0, 0);
		text.text = DataManager.getInstance.lang_Tree[(int)DataManager.getInstance.language, index-1];
		Debug.Log (Application.systemLanguage + " " + DataManager.getInstance.language);
		textObject.GetComponent<RectTransform> ().DOScaleY (1, 0.1f);

		// Stopping by name and restarting restarts the one second countdown, so the text stays a
		// full second after the latest click.
		StopCoroutine ("IsTextActiveToFalse");
		StartCoroutine ("IsTextActiveToFalse");
    }
    /// <summary>
    /// After the wait, both boxes collapse over 0.1 seconds and the flag is cleared, so the next
    /// click reopens the background.
    /// </summary>
    public IEnumerator IsTextActiveToFalse() {
		yield return new WaitForSeconds(1.0f);
		if (isTextActive) {
			textImgObject.GetComponent<RectTransform> ().DOPause ();
			textObject.GetComponent<RectTransform> ().DOPause ();
			textImgObject.GetComponent<RectTransform> ().DOScaleY (0, 0.1f);
			textObject.GetComponent<RectTransform> ().DOScaleY (0, 0.1f);
			isTextActive = false;
		}
    }
}
