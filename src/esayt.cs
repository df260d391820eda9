/*
 * Bounces playerParent up and down forever, shifts it sideways by swipe distance converted from
 * pixels to world units, and keeps drifting the camera upward. The first touch measures the
 * camera's world width at depth zDist, derives a world-per-pixel ratio, unsubscribes itself and
 * starts the bounce loop. Each frame, Lastposition eases toward the parent's x and toward
 * positionY.
 */
using HedgehogTeam.EasyTouch;
using UnityEngine;
using DG.Tweening;

public class esayt : MonoBehaviour
{
    public Transform Lastposition;
    public Transform playerParent;
    public Transform playerSphere;
    public float positionY;
    public Transform playerShadow;
    public Transform characterTransform;

    float time;
    Vector2 startPosition_gesture;

    float deltaPosition_gesture = 0;
    public float currentPosY = 5;
    private float zDist = 15f;

    public float ratioScreenToWorldX;//px : worldX
    public Camera cam;

    public float screenWidthToWorldX;//worldSize

    public float width;
    Vector3 currentTarget;

    float ratioWidth;
    Vector3 touch_targetPosition;
    private void Start()
    {
        ScreenInch();
    }
    private void Update()
    {
        Vector3 finalPosition = Lastposition.position;
        float ratio = 10;
        // At 60 fps the x factor is about 0.17, but the y factor is about 1.67, and Lerp clamps it
        // to 1, so y snaps to positionY.
        finalPosition.x = Mathf.Lerp(finalPosition.x, playerParent.position.x, Time.deltaTime * ratio);
        finalPosition.y = Mathf.Lerp(finalPosition.y, positionY, Time.deltaTime * 10 * ratio);
        Lastposition.position = finalPosition;
    }
 
 
    private void Awake()
    {
        playerParent.transform.position = new Vector3(0, 0, 0);
        playerSphere.transform.position = new Vector3(0, 0, 0);

        EasyTouch.On_Swipe += EasyTouch_On_Swipe;
        EasyTouch.On_SwipeStart += EasyTouch_On_SwipeStart;


        EasyTouch.On_TouchStart += EasyTouch_On_Touch_Start;
    }

    private void OnDestroy()
    {
        EasyTouch.On_Swipe -= EasyTouch_On_Swipe;
        EasyTouch.On_SwipeStart -= EasyTouch_On_SwipeStart;
        EasyTouch.On_TouchStart -= EasyTouch_On_Touch_Start;
    }

    /// <summary>
    /// 屏幕的inch
    /// </summary>
    void ScreenInch()
    {
        // Physical width in inches, divided by 2.3 and clamped to [2, 4]. For example, 1080 px at
        // 400 dpi gives 2.7 in, then 1.17, which is raised to 2. A dpi of 0 gives infinity, which
        // is clamped to 4.
        width= Screen.width / Screen.dpi;
         ratioWidth = width / 2.3f;
        if (ratioWidth <2)
        {
            ratioWidth = 2;
        }else if (ratioWidth>4)
        {
            ratioWidth = 4;
        }
    }

    public void EasyTouch_On_Touch_Start(Gesture gesture)
    {

        Debug.Log("Touch in " + gesture.position);
        // Samples the right and left screen edges at mid height, zDist in front of the camera, to
        // get the visible world width.
        Vector3 positionWorld = cam.ScreenToWorldPoint(new Vector3(cam.pixelWidth, cam.pixelHeight / 2f, zDist));
        float right = positionWorld.x;


        Vector3 positionWorld2 = cam.ScreenToWorldPoint(new Vector3(0, cam.pixelHeight / 2f, zDist));
        screenWidthToWorldX = right - positionWorld2.x;

        //计算比例 screenWidthToWorldX : cam.pixelWidth
        ratioScreenToWorldX = screenWidthToWorldX / cam.pixelWidth;
        // Unsubscribing keeps the measurement and the bounce loop from starting again on later
        // touches.
        EasyTouch.On_TouchStart -= EasyTouch_On_Touch_Start;
        PlayerMove();
    }

    public void EasyTouch_On_Swipe(Gesture gesture)
    {
        Debug.Log("EasyTouch_On_Swipe in " + gesture.position);
        // Uses only the pixel movement since the previous swipe event, because
        // startPosition_gesture is reset below.
        deltaPosition_gesture = (gesture.position - startPosition_gesture).x * ratioScreenToWorldX;
        currentTarget = playerParent.position + Vector3.right * deltaPosition_gesture * ratioWidth;
        playerParent.position = currentTarget;
        touch_targetPosition = currentTarget;
        startPosition_gesture = gesture.position;
        time = Time.realtimeSinceStartup;
    }

    private void EasyTouch_On_SwipeStart(Gesture gesture)
    {
        // Only the first finger sets the swipe origin.
        if (gesture.fingerIndex == 0)
        {

            startPosition_gesture = gesture.position;
            time = Time.realtimeSinceStartup;


        }

    }

    void PlayerMove()
    {
        Transform target = playerParent;
        // Rises to y 5 in 0.15 s and returns to 0, then restarts from the completion callback, so
        // there is no recursion on the stack.
        target.DOMoveY(5, 0.15f).SetEase(Ease.OutCubic).OnComplete(() =>
        {

            target.DOMoveY(0, 0.15f).SetEase(Ease.InCubic).OnComplete(() =>
            {
                PlayerMove();

            });
        });
        // A new 7 s tween starts on every bounce, which replaces the target before the previous
        // tween finishes.
        cam.transform.DOMoveY(SmoothCamera2D.instance.y + currentPosY, 7f).SetEase(Ease.Linear);
    }

    /// <summary>
    /// 缓入到追随点。
    /// 
    /// pastPosition
    ///     是之前我们所在的位置。
    ///     第一次调用时，设这个值和pastTargetPosition一样
    ///     
    /// pastTargetPosition
    ///     是之前调用时传入的targetPosition
    ///     第一次调用时，设这个值和pastPosition一样
    ///     
    /// targetPosition
    ///     是将要去往的位置
    /// 
    /// speed
    ///     值越大越灵敏
    /// </summary>
    Vector3 SmoothApproach(Vector3 pastPosition, Vector3 pastTargetPosition, Vector3 targetPosition, float speed)
    {
        float t = Time.deltaTime * speed;
        Vector3 v = (targetPosition - pastTargetPosition) / t;
        Vector3 f = pastPosition - pastTargetPosition + v;
        // If the target has not moved, v is zero and the result is target + (past − target)·e^−t.
        return targetPosition - v + f * Mathf.Exp(-t);
    }
}
