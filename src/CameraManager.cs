/*
 * Moves a camera rig and its child camera with DOTween tweens. FocusOn saves the child camera's
 * world position, Euler rotation and orthographic size, then tweens toward a new pose; UnFocus
 * tweens back to that saved pose, so it expects FocusOn to have run first. TransformCamera runs
 * the move and size tweens alongside a coroutine that aims the camera at a point each frame while
 * isFocus is false.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class CameraManager : MonoBehaviour
{

    public GameObject mainCamera;
    public Camera mainCameraScript;

    /// <summary>
    /// Starts false; UnFocus sets it true, which stops RotateCamera from re-aiming the camera.
    /// </summary>
    bool isFocus;

    public float transformTime = 2.0f;

    public Vector3 beforeDragPosition;
    public Vector3 beforeCameraPosition;
    public Vector3 beforeCameraRotation;
    public float beforeCameraSize;

    void Start()
    {

        // Expects the camera to be the rig's first child.
        mainCamera = this.transform.GetChild(0).gameObject;
        mainCameraScript = mainCamera.GetComponent<Camera>();

        beforeDragPosition = this.transform.localPosition;

    }

    public void BeforeDragViewState(bool isPause)
    {

        if (isPause)
        {

            transform.DOPause();

        }
        else
        {

            transform.DOLocalMove(beforeDragPosition, 1.0f, false);

        }

    }

    public void TransTravelState()
    {

        mainCamera.transform.DOLocalMoveY(-0.4f, 1.0f, false);

    }

    public void FocusOn(Vector3 destination, Vector3 lookAt, float size)

    {

        beforeCameraRotation = mainCamera.transform.eulerAngles;
        beforeCameraPosition = mainCamera.transform.position;
        beforeCameraSize = mainCameraScript.orthographicSize;

        TransformCamera(destination, lookAt, size);

        // This is set after the coroutine starts, yet the coroutine still sees it, since
        // RotateCamera waits a frame before its first check.
        isFocus = false;

    }

    public void UnFocus(bool isKill)
    {

        if (isKill)
        {

            TransformCamera(beforeCameraPosition,beforeCameraPosition,beforeCameraSize);

            // The shake runs once this rotation tween completes.
            mainCamera.transform.DORotate(beforeCameraRotation, transformTime, RotateMode.Fast).OnStepComplete(() =>
            {

                ShakeCamera(2.0f, 1.0f, 10);

            });
            
        }
        else
        {

            TransformCamera(beforeCameraPosition, beforeCameraPosition, beforeCameraSize);

            mainCamera.transform.DORotate(beforeCameraRotation, transformTime, RotateMode.Fast);

        }
        
        isFocus = true;

    }

    public void TransformCamera(Vector3 destination, Vector3 lookAt, float size)
    {

        mainCamera.transform.DOMove(destination, transformTime, false);
        mainCameraScript.DOOrthoSize(size, transformTime);
        StartCoroutine(RotateCamera(lookAt, transformTime));

    }

    IEnumerator RotateCamera(Vector3 lookAt, float transformTime)
    {

        float timer = 0;

        yield return null;

        while (timer < transformTime)
        {

            // Adds frame time, so with a transformTime of 2 at 60 fps the loop runs about 120
            // frames.
            timer += Time.deltaTime;

            if(!isFocus)

            mainCamera.transform.LookAt(lookAt);

            yield return null;

        }

    }

    public void ShakeCamera(float time, float str, int vibrato)
    {

        mainCameraScript.DOShakeRotation(time, str, vibrato, 0);

    }

    public void ShakeCameraPosition(float time, float str, int vibrato, float rand)
    {

        mainCameraScript.DOPause();
        mainCameraScript.DOShakePosition(time, str, vibrato, rand).OnComplete(()=>
        {

            CloseUpCameraEnd(4.0f, 2.0f);

        });

    }

    public void CloseUpCamera(float size, float time)
    {

        // Pausing the camera's tweens halts any running size tween before this one starts; the
        // size then eases to 4 over 2 seconds.
        mainCameraScript.DOPause();
        mainCameraScript.DOOrthoSize(size, time).OnComplete(() =>
        {

            CloseUpCameraEnd(4.0f, 2.0f);

        });

    }

    public void CloseUpCameraEnd(float size, float time)
    {

        mainCameraScript.DOOrthoSize(size, time);

    }

}
