/*
 * Moves a UI element back and forth forever. Each pair of methods calls the other through
 * OnComplete, so every tween starts the next one. The object's tag picks the motion: NextBtn
 * slides horizontally, BeforeBtn slides horizontally in the opposite order, and anything else
 * moves diagonally. Distances come from the screen width read once in Start. For example, a 1000
 * pixel wide screen gives 60 pixels across and, on the diagonal, 40 pixels up or down.
 */
using UnityEngine;
using DG.Tweening;

public class TouchUI : MonoBehaviour {
	int screenWidth;
	int screenHeight;
    // Use this for initialization
    void Start () {
        screenWidth = Screen.width;
		screenHeight = Screen.height;
		if (this.gameObject.tag == "NextBtn") {
			// Each loop starts with its 0.3 second step, then the 0.6 second step, and repeats.
			DoMoveNext2 ();
		} else if (this.gameObject.tag == "BeforeBtn") {
			DoMoveBefore2 ();
		} else {
			DoMove2 ();
		}
    }

	void DoMove1() {
		// Each offset is added to the current position, so the two steps cancel only when both run
		// to completion.
		transform.DOMove(transform.position + new Vector3(screenWidth * 0.06f, -screenWidth * 0.04f, 0), 0.6f).OnComplete(DoMove2);
	}
	void DoMove2() {
		transform.DOMove (transform.position + new Vector3(-screenWidth * 0.06f, screenWidth * 0.04f, 0), 0.3f).OnComplete(DoMove1);
	}
	void DoMoveNext1() {
		transform.DOMove(transform.position + new Vector3(screenWidth * 0.06f, 0, 0), 0.6f).OnComplete(DoMoveNext2);
	}
	void DoMoveNext2() {
		transform.DOMove (transform.position + new Vector3(-screenWidth * 0.06f, 0, 0), 0.3f).OnComplete(DoMoveNext1);
	}
	void DoMoveBefore1() {
		transform.DOMove(transform.position + new Vector3(-screenWidth * 0.06f, 0, 0), 0.6f).OnComplete(DoMoveBefore2);
	}
	void DoMoveBefore2() {
		transform.DOMove (transform.position + new Vector3(screenWidth * 0.06f, 0, 0), 0.3f).OnComplete(DoMoveBefore1);
	}
        
        // Update is called once per frame
        void Update () {
        
    }
}
