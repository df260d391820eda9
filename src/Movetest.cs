using UnityEngine;
using UnityEngine.UI;

public class Movetest : MonoBehaviour
{
	// Token: 0x04007500 RID: 29952
	private float OffsetX;

	// Token: 0x04007501 RID: 29953
	public GameObject BallTransform;

	// Token: 0x04007502 RID: 29954
	public Text pow;

	// Token: 0x04007503 RID: 29955
	public Text pow1;

	// Token: 0x04007508 RID: 29960
	private Vector3 velocity = Vector3.zero;

	// Token: 0x0600B550 RID: 46416 RVA: 0x003723D2 File Offset: 0x003707D2
	private void Start()
	{
	}

	// Token: 0x0600B551 RID: 46417 RVA: 0x003723D4 File Offset: 0x003707D4
	private void Update()
	{
		// Only the first touch is read, and only on frames where it moved.
		if (Input.touchCount > 0)
		{
			if (Input.GetTouch(0).phase == TouchPhase.Moved)
			{
				this.OffsetX = Input.GetTouch(0).deltaPosition.x;
				if (this.OffsetX < 0f)
				{
					// The movement per frame is the finger movement times 1.3 times
					// smoothDeltaTime, capped at 2.5 units in either direction.
					float step = -this.OffsetX * 1.3f * Time.smoothDeltaTime;
					this.BallTransform.transform.Translate(-Vector3.right * Mathf.Min(step, 2.5f));
				}
				else
				{
					float step = this.OffsetX * 1.3f * Time.smoothDeltaTime;
					this.BallTransform.transform.Translate(Vector3.right * Mathf.Min(step, 2.5f));
				}
			}
		}
	}
}
