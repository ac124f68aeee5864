/*
 * Orthographic follow camera that tracks TargetT horizontally at XOffset and drags SeaT along on
 * x. It derives the screen size and fixed vertical bounds in Awake. LateUpdate writes the position
 * each frame while the camera is active. The Shake coroutine moves y instead, and LateUpdate keeps
 * that y for as long as the shake flag is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MainCameraScript : MonoBehaviour
{
    public Transform TargetT;
    private float XOffset;
    /// <summary>
    /// Distance kept between the target and the camera on x; PullBackCamera lowers it to 2.
    /// </summary>
    private float DefaultOffset = 5;
    private float DefaultY;
    private float _ScreenW;
    private float _ScreenH;
    /// <summary>
    /// Set once in Awake from the starting y, so these bounds do not follow later vertical moves.
    /// </summary>
    private float _MaxY = -1;
    private float _MinY = -1;


    public Transform SeaT;
    private Transform MyTransform;
    private GameManager MyGameManager;

    private bool IsShakeDuringHeadStartOn;
    private bool IsActive;
    private bool IsCameraPositionAnimatioonOn;
    private bool IsCameraShakeCoroutineOn;

    [HideInInspector]
    public float MaxX { get { return MyTransform.position.x + _ScreenW / 2; } }

    [HideInInspector]
    public float MinX { get { return MyTransform.position.x - _ScreenW / 2; } }

    [HideInInspector]
    public float MaxY { get { return _MaxY; } }

    [HideInInspector]
    public float MinY { get { return _MinY; } }
    public float ScreenW { get { return _ScreenW; } }
    public float ScreenH { get { return _ScreenH; } }


    private void Awake()
    {
        MyTransform = transform;
        Camera cam = GetComponent<Camera>();

        // orthographicSize is half the view height. For example, size 5 with aspect 1.6 gives a
        // height of 10 and a width of 16.
        _ScreenH = cam.orthographicSize * 2;
        _ScreenW = _ScreenH * cam.aspect;
        _MaxY = Camera.main.transform.position.y + _ScreenH / 2;
        _MinY = Camera.main.transform.position.y - _ScreenH / 2;
        // The "up" and "down" children are placed at the top and bottom screen edges, relative to
        // the camera.
        transform.Find("up").localPosition = new Vector3(0, _MaxY - MyTransform.position.y);
        transform.Find("down").localPosition = new Vector3(0, _MinY - MyTransform.position.y);


        MyGameManager = GameManager.Instance;
        XOffset = DefaultOffset;
        DefaultY = MyTransform.position.y;
        // Starts the camera at x = XOffset, as if the target were at x = 0, until ResetPosition or
        // LateUpdate moves it.
        MyTransform.position = new Vector3(XOffset, MyTransform.position.y, MyTransform.position.z);
    }

    void LateUpdate()
    {
        if (IsActive)
        {
            // Skips all movement while the game is paused at time scale 0.
            if (Time.timeScale > 0)
            {
                // A running shake keeps its own y.
                float targetY = IsCameraShakeCoroutineOn ? MyTransform.position.y : DefaultY;

                if (IsShakeDuringHeadStartOn)
                {
                    // Adds a random 0–0.4 lift above the base y each frame while the head-start
                    // shake is on.
                    targetY += Random.Range(0.0f, 0.4f);
                }

                MyTransform.position = new Vector3(TargetT.position.x + XOffset, targetY, MyTransform.position.z);
                // Only SeaT's x follows the camera; its y and z stay unchanged.
                SeaT.position = new Vector3(MyTransform.position.x, SeaT.position.y, SeaT.position.z);
            }
        }
    }

    public void Enable()
    {
        IsActive = true;
    }

    public void PullBackCamera()
    {
        StartCoroutine(AnimateCameraPosition(DefaultOffset, 2));
    }

    public void PushCameraToDefaultPosition()
    {
        StartCoroutine(AnimateCameraPosition(2, DefaultOffset));
    }

    /// <summary>
    /// Because t advances by Time.deltaTime, the blend lasts about 1 s. A call made while an
    /// animation is running is ignored, and the final assignment lands exactly on offset1.
    /// </summary>
    public IEnumerator AnimateCameraPosition(float offset0, float offset1)
    {
        if (!IsCameraPositionAnimatioonOn)
        {
            IsCameraPositionAnimatioonOn = true;
            float t = 0;
            while (t < 1)
            {
                XOffset = Mathf.Lerp(offset0, offset1, t);
                t += Time.deltaTime;
                yield return null;
            }

            XOffset = offset1;
            IsCameraPositionAnimatioonOn = false;
        }
    }

    public void ResetPosition()
    {
        // Snaps x to the target without touching y.
        MyTransform.position = new Vector3(TargetT.position.x + XOffset, MyTransform.position.y, MyTransform.position.z);
    }

    public void ShakeCamera(float shakeScale = 1)
    {
        StartCoroutine(Shake(shakeScale));
        // The device vibrates even when a running shake makes this Shake call do nothing.
        Handheld.Vibrate();
    }

    /// <summary>
    /// Moves y at 10 units/s and reverses once it passes camY ± tarDY, multiplying the amplitude by
    /// 0.3 at each reversal. With a scale of 1 the bounds are 0.5, 0.15, 0.045 and so on, over 8
    /// reversals. Afterwards it restores the starting y.
    /// </summary>
    public IEnumerator Shake(float shakeScale = 1)
    {
        if (!IsCameraShakeCoroutineOn)
        {
            IsCameraShakeCoroutineOn = true;
            int shakeCount = 0;
            float camY = MyTransform.position.y;
            float dy = 10;

            float tarDY = 0.5f * shakeScale;

            float shakeDamping = 0.3f;

            while (shakeCount < 8)
            {
                MyTransform.position = new Vector3(MyTransform.position.x, MyTransform.position.y + dy * Time.deltaTime, MyTransform.position.z);

                if (dy > 0)
                {
                    if (MyTransform.position.y > camY + tarDY)
                    {
                        dy = -dy;
                        tarDY *= shakeDamping;
                        shakeCount++;
                    }
                }
                else
                {
                    if (MyTransform.position.y < camY - tarDY)
                    {
                        dy = -dy;
                        tarDY *= shakeDamping;
                        shakeCount++;
                    }
                }
                yield return null;
            }

            MyTransform.position = new Vector3(MyTransform.position.x, camY, MyTransform.position.z);
            IsCameraShakeCoroutineOn = false;
        }
    }

    public void ShakeDuringHeadStart(bool isOn)
    {
        // Switches on or off the per-frame jitter that LateUpdate adds.
        IsShakeDuringHeadStartOn = isOn;
    }
}
