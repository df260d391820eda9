/*
 * Moves the player sideways from touch and swipe input and runs the menu transitions around a run.
 * Awake records where the Bottom panel sits and subscribes three EasyTouch handlers. The first
 * touch while moveable does several things: it unsubscribes the touch handler, measures world
 * units per screen pixel, starts the game through PlayerMove and slides the menus off screen.
 * Swipes then move playerParent along x, easing toward a moving target with SmoothApproach, while
 * Update makes Lastposition trail playerParent. Fail drops all handlers, RestartMove re-adds them,
 * and ReSatrt slides the menus back and refreshes the new-item badges.
 */
using DG.Tweening;
using HedgehogTeam.EasyTouch;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Movemanager : MonoBehaviour
{
	public UITopPanel UITopPanel;

	public float test1 = 5f;

	public float test = 10f;

	public Text testtext;

	private float zDist = 15f;

	private Vector3 velocity = Vector3.zero;

	public GameObject Tail;

	public GuideMove guimove;

	public bool moveable;

	public bool StartMove;

	public Transform Lastposition;

	private Vector3 touch_targetPosition;

	private Vector3 LastVector3;

	private Vector3 currentTarget;

	private float deltaPosition_gesture;

	private float time;

	private Vector2 startPosition_gesture;

	public float screenWidthToWorldX;

	/// <summary>
	/// World units per screen pixel at the configured depth, set on the first touch of a run and
	/// used by every swipe.
	/// </summary>
	public float ratioScreenToWorldX;

	private float OffsetX;

	public GameObject BallTransform;

	public Camera cam;

	public GameObject GameManager;

	public GameManager1 gammanager1;

	public Text pow;

	public Text pow1;

	private float width;

	private float ratioWidth;

	public float positionY;

	public GameObject Bottom;

	public GameObject effect_SpeedLine;

	public GameObject BackMain;

	public Transform playerParent;

	private Vector3 OriginalTransform = Vector3.zero;

	private Vector3 OriginalbackTransform = Vector3.zero;

	private int startmove_count;

	private Vector3 position = Vector3.zero;

	private Vector3 playerPosition = Vector3.zero;

	private float followSpeed;

	private float x;

	private float y;

	private Vector3 b = Vector3.zero;

	private Vector3 a = Vector3.zero;

	private float smoothnum;

	public UILevelPanel UILevelPanel;

	private void Awake()
	{
		// The Bottom position saved here is where ReSatrt tweens the panel back to after a run.
		this.OriginalTransform = this.Bottom.GetComponent<Image>().rectTransform.position;
		this.OriginalbackTransform = this.BackMain.GetComponent<Image>().rectTransform.position;
		this.playerParent.transform.position = Vector3.zero;
		EasyTouch.On_Swipe += this.EasyTouch_On_Swipe;
		EasyTouch.On_SwipeStart += this.EasyTouch_On_SwipeStart;
		EasyTouch.On_TouchStart += this.EasyTouch_On_Touch_Start;
		this.effect_SpeedLine.SetActive(false);
	}

	public void ReSatrt()
	{
		Singleton<UICanvas>.Instance.gameObject.SetActive(true);
		this.guimove.Display();
		this.playerParent.transform.position = Vector3.zero;
		// In Endless mode the badge texts are cleared and the badges are scaled to 0 at once
		// (duration 0). DisplayNewCount then runs when Bottom finishes its 0.5 s slide back and
		// can pop the badges to full size.
		if (this.gammanager1.GamePlayMode == GameManager1.GameMode.Endless)
		{
			Singleton<UICanvas>.Instance.NewBallsText_Android.text = string.Empty;
			Singleton<UICanvas>.Instance.NewBalls_Android.transform.DOScale(0f, 0f);
			Singleton<UICanvas>.Instance.NewSongsText_Android.text = string.Empty;
			Singleton<UICanvas>.Instance.NewSongs_Android.transform.DOScale(0f, 0f);
			Singleton<UICanvas>.Instance.NewBallsText_IOS.text = string.Empty;
			Singleton<UICanvas>.Instance.NewBalls_IOS.transform.DOScale(0f, 0f);
			Singleton<UICanvas>.Instance.NewSongsText_IOS.text = string.Empty;
			Singleton<UICanvas>.Instance.NewSongs_IOS.transform.DOScale(0f, 0f);
			this.Bottom.SetActive(true);
			this.Bottom.GetComponent<Image>().rectTransform.DOMove(this.OriginalTransform, 0.5f, false).OnComplete(delegate
			{
				this.DisplayNewCount();
			});
		}
		else if (this.gammanager1.GamePlayMode == GameManager1.GameMode.Single)
		{
			// In Single mode only BackMain returns to local Y 0, undoing the 500 upward slide made
			// on the first touch.
			this.BackMain.transform.DOLocalMoveY(0f, 0.5f, false);
		}
	}

	public void DisplayNewCount()
	{
		// Counts balls of type 2 or 4 whose "<name>_isNew" flag is 0 and whose "<name>" flag is 1,
		// and stores the result in PlayerPrefs.
		int newBallsCount = 0;
		int num2 = PlayerPrefs.GetInt("HighestScore", 0);
		for (int i = 0; i < Singleton<DataManager>.Instance.BallAvatarSortList.Count; i++)
		{
			if (Singleton<DataManager>.Instance.BallAvatarSortList[i].type == 2 || Singleton<DataManager>.Instance.BallAvatarSortList[i].type == 4)
			{
				if (PlayerPrefs.GetInt(Singleton<DataManager>.Instance.BallAvatarSortList[i].prefabsBallName + "_isNew") == 0 && PlayerPrefs.GetInt(Singleton<DataManager>.Instance.BallAvatarSortList[i].prefabsBallName) == 1)
				{
					newBallsCount++;
				}
			}
		}
		PlayerPrefs.SetInt("NewBallsCount", newBallsCount);
		// Any platform other than Android uses the IOS badges. Each badge grows from 0 to 1 over
		// 0.3 s and gets its number only when that tween completes. A count of 0 leaves the badge
		// as it was.
		if (Application.platform == RuntimePlatform.Android)
		{
			if (PlayerPrefs.GetInt("NewBallsCount", 0) > 0)
			{
				Singleton<UICanvas>.Instance.NewBalls_Android.transform.DOScale(1f, 0.3f).OnComplete(delegate
				{
					Singleton<UICanvas>.Instance.NewBallsText_Android.text = PlayerPrefs.GetInt("NewBallsCount", 0).ToString();
				});
			}
			if (PlayerPrefs.GetInt("NewSongsCount", 0) > 0)
			{
				Singleton<UICanvas>.Instance.NewSongs_Android.transform.DOScale(1f, 0.3f).OnComplete(delegate
				{
					Singleton<UICanvas>.Instance.NewSongsText_Android.text = PlayerPrefs.GetInt("NewSongsCount", 0).ToString();
				});
			}
		}
		else
		{
			if (PlayerPrefs.GetInt("NewBallsCount", 0) > 0)
			{
				Singleton<UICanvas>.Instance.NewBalls_IOS.transform.DOScale(1f, 0.3f).OnComplete(delegate
				{
					Singleton<UICanvas>.Instance.NewBallsText_IOS.text = PlayerPrefs.GetInt("NewBallsCount").ToString();
				});
			}
			if (PlayerPrefs.GetInt("NewSongsCount", 0) > 0)
			{
				Singleton<UICanvas>.Instance.NewSongs_IOS.transform.DOScale(1f, 0.3f).OnComplete(delegate
				{
					Singleton<UICanvas>.Instance.NewSongsText_IOS.text = PlayerPrefs.GetInt("NewSongsCount").ToString();
				});
			}
		}
	}

	public void RestartMove()
	{
		// Removing before adding keeps exactly one subscription per handler whether or not Fail
		// ran, because removing a handler that isn't subscribed does nothing.
		EasyTouch.On_Swipe -= this.EasyTouch_On_Swipe;
		EasyTouch.On_SwipeStart -= this.EasyTouch_On_SwipeStart;
		EasyTouch.On_TouchStart -= this.EasyTouch_On_Touch_Start;
		EasyTouch.On_Swipe += this.EasyTouch_On_Swipe;
		EasyTouch.On_SwipeStart += this.EasyTouch_On_SwipeStart;
		EasyTouch.On_TouchStart += this.EasyTouch_On_Touch_Start;
	}

	private void OnDestroy()
	{
		EasyTouch.On_TouchStart -= this.EasyTouch_On_Touch_Start;
		EasyTouch.On_Swipe -= this.EasyTouch_On_Swipe;
		EasyTouch.On_SwipeStart -= this.EasyTouch_On_SwipeStart;
	}

	public void Fail()
	{
		Singleton<UICanvas>.Instance.gameObject.SetActive(true);
		this.effect_SpeedLine.SetActive(false);
		this.Tail.SetActive(false);
		this.StartMove = false;
		// From here no touch or swipe reaches this object until the handlers are added again, as
		// RestartMove does.
		EasyTouch.On_TouchStart -= this.EasyTouch_On_Touch_Start;
		EasyTouch.On_Swipe -= this.EasyTouch_On_Swipe;
		EasyTouch.On_SwipeStart -= this.EasyTouch_On_SwipeStart;
	}

	private void UpdateUpgradeManagerPosition()
	{
		this.position = this.LastVector3;
		float followSpeed = 0.05f;
		if (!this.gammanager1.IsStart)
		{
			followSpeed = 1000000f;
			this.positionY = 0f;
		}
		this.position.x = Mathf.Lerp(this.position.x, this.playerParent.position.x, Time.deltaTime * followSpeed);
		this.LastVector3 = this.position;
	}

	public void EasyTouch_On_Touch_Start(Gesture gesture)
	{
		if (this.moveable)
		{
			// Counts touches that begin a run. When the "GameStartTime" pref is 1, the first and
			// second such touches each log a one-time event.
			this.startmove_count++;
			if (PlayerPrefs.GetInt("GameStartTime") == 1)
			{
				if (this.startmove_count == 2)
				{
					AnalyticsWrapper.Instance.LogEventOnce("_towStartJump");
				}
				if (this.startmove_count == 1)
				{
					AnalyticsWrapper.Instance.LogEventOnce("_firstStartJump");
				}
			}
			this.Tail.SetActive(true);
			// Both edges are taken at the same depth, read from the "handle_damp_var" entry, so
			// their x difference is the screen width in world units. For example, a world width of
			// 10 on a 1000-pixel camera gives 0.01 units per pixel.
			Vector3 rightEdge = this.cam.ScreenToWorldPoint(new Vector3(this.cam.pixelWidth, this.cam.pixelHeight / 2f, Singleton<Preboot>.Instance.GlobalConfigDict["handle_damp_var"].floatValue));
			Vector3 leftEdge = this.cam.ScreenToWorldPoint(new Vector3(0f, this.cam.pixelHeight / 2f, Singleton<Preboot>.Instance.GlobalConfigDict["handle_damp_var"].floatValue));
			this.screenWidthToWorldX = rightEdge.x - leftEdge.x;
			this.ratioScreenToWorldX = this.screenWidthToWorldX / this.cam.pixelWidth;
			// The handler removes itself, so only the first touch starts a run.
			EasyTouch.On_TouchStart -= this.EasyTouch_On_Touch_Start;
			this.guimove.DispareSelf();
			this.UITopPanel.DisAppareMain();
			this.PlayerMove();
			this.StartMove = true;
			this.UILevelPanel.DisapparedButton();
			Singleton<UICanvas>.Instance.DisappareShards();
			// The UI canvas is deactivated only once Bottom has finished sliding down.
			this.Bottom.GetComponent<Image>().transform.DOMoveY(-500f, 0.5f, false).OnComplete(delegate
			{
				Singleton<UICanvas>.Instance.gameObject.SetActive(false);
			});
			this.BackMain.transform.DOLocalMoveY(500f, 0.5f, false);
		}
	}

	public void PlayerMove()
	{
		// The IsStart check lets tweens resume and scoring begin just once per run. "_enterGame"
		// is logged only while FirstStart is set.
		if (!this.gammanager1.IsStart && this.moveable)
		{
			DOTween.PlayAll();
			this.gammanager1.IsStart = true;
			if (this.gammanager1.FirstStart)
			{
				AnalyticsWrapper.Instance.LogEvent("_enterGame", false);
				this.gammanager1.FirstStart = false;
			}
			this.gammanager1.SetScore();
		}
	}

	public void EasyTouch_On_Swipe(Gesture gesture)
	{
		// Only the first finger counts, and only after a run has started. A zero deltaTime is
		// skipped because SmoothApproach divides by a value built from it.
		if (this.StartMove && gesture.fingerIndex == 0 && Time.deltaTime != 0f)
		{
			// Pixel movement since the previous swipe event becomes world units, scaled by 1.5 and
			// then by ratioWidth. For example, 20 pixels at 0.01 is 0.3, and with ratioWidth 2 the
			// target sits 0.6 units right of the player.
			this.deltaPosition_gesture = (gesture.position - this.startPosition_gesture).x * this.ratioScreenToWorldX * 1.5f;
			this.currentTarget = this.playerParent.position + Vector3.right * this.deltaPosition_gesture * this.ratioWidth;
			// Speed is 5 over the real seconds since the previous swipe event, so rapid events
			// track the target faster. Only x changes.
			this.playerParent.transform.position = new Vector3(this.SmoothApproach(this.playerParent.position, this.touch_targetPosition, this.currentTarget, 5f / (Time.realtimeSinceStartup - this.time)).x, this.playerParent.position.y, this.playerParent.position.z);
			this.touch_targetPosition = this.currentTarget;
			this.startPosition_gesture = gesture.position;
			this.time = Time.realtimeSinceStartup;
		}
	}

	private Vector3 SmoothApproach(Vector3 pastPosition, Vector3 pastTargetPosition, Vector3 targetPosition, float speed)
	{
		// Eases toward a target assumed to move linearly. smoothnum is the step, b is the target's
		// motion per step, and the remaining gap shrinks by exp(-smoothnum). For example, with a
		// still target and smoothnum 1, a gap of 1 becomes about 0.37.
		this.smoothnum = Time.deltaTime * speed;
		this.b = (targetPosition - pastTargetPosition) / this.smoothnum;
		this.a = pastPosition - pastTargetPosition + this.b;
		return targetPosition - this.b + this.a * Mathf.Exp(-this.smoothnum);
	}

	private void EasyTouch_On_SwipeStart(Gesture gesture)
	{
		if (this.StartMove && gesture.fingerIndex == 0)
		{
			// Resetting the start point, the past target and time here keeps a new swipe from
			// inheriting movement from the last one, or from the last run.
			this.startPosition_gesture = gesture.position;
			this.touch_targetPosition = this.playerParent.position;
			this.time = Time.realtimeSinceStartup;
		}
	}

	private void ScreenInch()
	{
		// Screen width in inches divided by 2.3, clamped to 2..4, gives ratioWidth. For example,
		// 1080 pixels at 400 dpi is 2.7 inches, and 2.7/2.3 ≈ 1.17 is raised to 2.
		if (Application.platform == RuntimePlatform.Android)
		{
			this.width = Screen.width / Screen.dpi;
		}
		else
		{
			this.width = Screen.width / Screen.dpi;
		}
		this.ratioWidth = this.width / 2.3f;
		if (this.ratioWidth < 2f)
		{
			this.ratioWidth = 2f;
		}
		if (this.ratioWidth > 4f)
		{
			this.ratioWidth = 4f;
		}
	}

	private void Start()
	{
		this.ScreenInch();
		this.positionY = 0f;
		this.DisplayNewCount();
	}

	private void Update()
	{
		this.position = this.Lastposition.position;
		// x follows at followSpeed and y test times faster, and Mathf.Lerp clamps its factor to 1.
		// For example, movespeed 2 with test1 5 gives 10. At deltaTime 0.016, x covers 16% of the
		// gap while y's factor of 1.6 snaps it. When not moveable, 1000000 snaps both axes.
		this.followSpeed = this.gammanager1.movespeed * this.test1;
		if (!this.moveable)
		{
			this.followSpeed = 1000000f;
			this.positionY = 0f;
		}
		this.playerPosition = this.playerParent.position;
		this.x = Mathf.Lerp(this.position.x, this.playerPosition.x, Time.deltaTime * this.followSpeed);
		this.y = Mathf.Lerp(this.position.y, this.playerPosition.y, Time.deltaTime * this.test * this.followSpeed);
		this.position.x = this.x;
		this.position.y = this.y;
		this.position.z = this.playerParent.position.z;
		this.Lastposition.position = this.position;
	}
}
