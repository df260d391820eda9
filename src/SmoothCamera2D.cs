/*
 * Follow camera for the runner. Awake publishes the instance and places the camera at its start
 * pose with a pitch of -24. Start and Restart register DOUpdate with
 * ListenerManager.doUpdateSmoothCamera, snap the pitch to 24, and enable movemanager.moveable once
 * DOTween completes that tween. Each DOUpdate call forces a perspective camera, eases x toward the
 * target, keeps a fixed z distance from it, and moves both water objects along with the camera.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;
using DG.Tweening.Core.Easing;
using System;

public class SmoothCamera2D : MonoBehaviour
{
    public GameObject water;
    public GameObject water_old;
    public Movemanager movemanager;
    public static SmoothCamera2D instance;
    public MonoBehaviour[] feverEffects;

    public Camera cam;
    public Transform target;
    private float x;
    private float speed = 5;
    public float y = 6.4f;
    public Vector3 defaultRotationCameraMode = new Vector3(24, 0, 0);
    Vector3 defaultPositionCameraModeNormal = new Vector3(0, 7.2f, -13.22f);
    Vector3 defaultPositionCameraModeOrtho = new Vector3(0, 6.4f, -13.22f);
    Vector3 defaultPositionCameraModeInverse = new Vector3(0, 6.4f, 30);
    [NonSerialized] public float z = -13.22f;
    public float rotationCameraDefault = 24;
    float rotationCameraStart = -24;
    Vector3 defaultRotationInvertCameraMode = new Vector3(24, 180, 0);
    Vector3 rotationOrthographicCameraMode = new Vector3(24, -10, 0);
    public float cameraInitROtationDuration = 0.8f;

    void Awake()
    {
        // The static instance is overwritten by whichever SmoothCamera2D wakes last.
        instance = this;
        cam = GetComponent<Camera>();
        transform.position = defaultPositionCameraModeNormal;
      transform.eulerAngles = Vector3.right * rotationCameraStart;
    }

    private void Start()
    {
        ListenerManager.doUpdateSmoothCamera.AddListener(DOUpdate);
        transform.position = defaultPositionCameraModeNormal;
        transform.eulerAngles = Vector3.right * rotationCameraStart;
        // A zero duration makes the pitch snap instead of animating. Movement is enabled only
        // through OnComplete, after DOTween finishes the tween.
        this.transform.DORotate(Vector3.right * rotationCameraDefault, 0f).SetEase(Ease.Linear).OnComplete(() => { 
            movemanager.moveable = true;
        });

    }
    public void Restart()
    {
        // Removing the listener first keeps DOUpdate registered once, however often Restart is
        // called.
        ListenerManager.doUpdateSmoothCamera.RemoveListener(DOUpdate);
        ListenerManager.doUpdateSmoothCamera.AddListener(DOUpdate);
        transform.position = defaultPositionCameraModeNormal;
        transform.eulerAngles = Vector3.right * rotationCameraStart;
        this.transform.DORotate(Vector3.right * rotationCameraDefault, 0f).SetEase(Ease.Linear).OnComplete(() =>
        {
            movemanager.moveable = true;
        });
    }

    private void OnFeverModeStart()
    {
        foreach (MonoBehaviour effect in feverEffects)
        {
            effect.enabled = true;
        }
    }

    private void OnFeverModeEnd()
    {
        foreach (MonoBehaviour effect in feverEffects)
        {
            effect.enabled = false;
        }
    }

    private void OnClickedChallengeCameraType()
    {
        OnFeverModeEnd();
        // Fetched here if still unset, because DOUpdate writes cam.orthographic.
        if (cam == null)
            cam = GetComponent<Camera>();
        transform.position = defaultPositionCameraModeNormal;
        transform.eulerAngles = defaultRotationCameraMode;
        this.DOUpdate();
    }
    public void RefreshCameraPosition()
    {
        transform.position = defaultPositionCameraModeNormal;
        transform.eulerAngles = Vector3.right * rotationCameraStart;
        this.DOUpdate();

    }

    public void DOAnimInit(Action onUpdate, Action onComplete)
    {
    }

    public void DOAnimGameOver()
    {
        // Turns the camera to a pitch of -24 over 2 seconds at a constant rate.
        transform.DORotate(-Vector3.right * rotationCameraDefault, 2f).SetEase(Ease.Linear).OnStart(() =>
        {
        });
    }

    public void DOUpdate()
    {
        cam.orthographic = false;
        z = defaultPositionCameraModeNormal.z;
        transform.eulerAngles = defaultRotationCameraMode;
        // The lerp factor scales with frame time. With speed 5 and a 0.02 s frame the factor is
        // 0.1, so a camera at x 0 following a target at x 2 moves to 0.2.
        x = Mathf.Lerp(transform.position.x, target.transform.position.x, speed * Time.deltaTime);
        // y is left unchanged, and z stays 13.22 units behind the target.
        transform.position = new Vector3(x, transform.position.y, target.position.z + z);
        // Both water objects share the camera's x and sit at a fixed height and a fixed distance
        // ahead of it on z.
        water_old.transform.position = new Vector3(transform.position.x, -11.7804f, transform.position.z + 132.7852f);

        this.water.transform.position = new Vector3(transform.position.x, -11.7804f, transform.position.z + 132.7852f);
    }
}
