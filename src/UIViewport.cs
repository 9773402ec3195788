/*
 * Every LateUpdate, fits this camera's viewport to the screen rectangle between two world-space
 * markers, as seen by the source camera. The camera is turned off while topLeft is inactive and
 * left unchanged when either marker is unset.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;

	Camera mCam;

	void Start ()
	{
		mCam = GetComponent<Camera>();
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			if (topLeft.gameObject.activeInHierarchy)
			{
				Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
				Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);

				// On a 1000x800 screen, tl at (100,600) and br at (500,200) give the rect (0.1,
				// 0.25, 0.4, 0.5).
				Rect rect = new Rect(tl.x / Screen.width, br.y / Screen.height,
					(br.x - tl.x) / Screen.width, (tl.y - br.y) / Screen.height);

				// The orthographic size follows the viewport's height fraction, so a viewport half
				// the screen high gives fullSize times 0.5.
				float size = fullSize * rect.height;
				
				if (rect != mCam.rect) mCam.rect = rect;
				if (mCam.orthographicSize != size) mCam.orthographicSize = size;
				mCam.enabled = true;
			}
			else
			{
				mCam.enabled = false;
			}
		}
	}
}
