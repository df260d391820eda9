/*
 * Moves BallTransform sideways while the first touch drags. The finger's x movement times 1.3 and
 * smoothDeltaTime gives the step, which is capped at 2.5 units per frame and applied in the drag's
 * direction.
 */
using UnityEngine;
using UnityEngine.UI;

public class Movetest : MonoBehaviour
{
	private float OffsetX;

	public GameObject BallTransform;

	public Text pow;

	public Text pow1;

	private Vector3 velocity = Vector3.zero;

	private void Start()
	{
	}

	private void Update()
	{
		if (Input.touchCount > 0)
		{
			if (Input.GetTouch(0).phase == TouchPhase.Moved)
			{
				this.OffsetX = Input.GetTouch(0).deltaPosition.x;
				if (this.OffsetX < 0f)
				{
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
