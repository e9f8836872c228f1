/*
 * Orbits the camera around a target, spinning slowly on its own until touch input takes over. Each
 * Update reads the scroll wheel, one-finger drags and two-finger pinches. It adjusts yaw x, pitch
 * y and distance, clamps pitch and distance, then places the camera distance units behind the
 * target along that rotation. Drags and pinches call ManualRotate, which pauses the automatic spin
 * for delay seconds.
 */
using UnityEngine;

public class MouseOrbitImproved : MonoBehaviour
{
	public bool useTouch;

	public Transform target;

	public float pinchSpeed;

	private float lastDist;

	private float curDist;

	public float distance = 1.5f;

	public int cameraSpeed = 5;

	public float xSpeed = 175.0f;

	public float ySpeed = 75.0f;

	public int yMinLimit = 10;

	public int yMaxLimit = 80;

	public float minDistance = .5f;

	public float maxDistance = 1.5f;

	public int yStart;

	private float x = 0.0f;

	private float y = 0.0f;

	private Touch touch;

	private float delay = 1.0f;
	private bool isManualRotate;

	private float startTime;


	private float endTime;


	void Start ()
	{
		var angles = transform.eulerAngles;

		x = angles.y;
		y = angles.x;

		if (GetComponent<Rigidbody>()) {
			GetComponent<Rigidbody>().freezeRotation = true;
		}
	}

	void Update ()
	{
		if (target && GetComponent<Camera>()) {

			// Scroll is scaled by the current distance, so zoom steps are proportional: at
			// distance 1.0, a wheel value of 0.1 adds 0.1.
			distance += Input.GetAxis ("Mouse ScrollWheel") * distance;
			distance = Mathf.Clamp (distance, minDistance, maxDistance);


			if (!isManualRotate) {
				x += cameraSpeed * Time.deltaTime;
			} else {
				// startTime is seeded to the level time of the last touch and then advances by
				// frame time. The spin therefore resumes once delay seconds of frames have passed
				// since the last touch.
				startTime += Time.deltaTime;
				isManualRotate = startTime <= endTime;
			}

			if (Input.touchCount == 1) {
				if (Input.GetTouch(0).phase == TouchPhase.Moved && useTouch == true)
				{
					touch = Input.GetTouch(0);

					x += touch.deltaPosition.x * xSpeed * 0.02f;
					y -= touch.deltaPosition.y * ySpeed * 0.02f;

					ManualRotate ();
				}
			}

			if (Input.touchCount > 1) {
				// A new pinch measures from the spacing its fingers land at, not the last gesture's.
				if (Input.GetTouch (0).phase == TouchPhase.Began || Input.GetTouch (1).phase == TouchPhase.Began)
					lastDist = Vector2.Distance (Input.GetTouch (0).position, Input.GetTouch (1).position);
				else if (Input.GetTouch (0).phase == TouchPhase.Moved || Input.GetTouch (1).phase == TouchPhase.Moved) {
					if (useTouch == true) {
						Touch touchZero = Input.GetTouch (0);
						Touch touchOne = Input.GetTouch (1);

						curDist = Vector2.Distance (touchZero.position, touchOne.position);

						// The change in finger spacing only picks the sign. The amount is the
						// distance between the two fingers' frame deltas, scaled by pinchSpeed/10.
						if (curDist > lastDist) {
							distance += Vector2.Distance (touchZero.deltaPosition, touchOne.deltaPosition) * pinchSpeed / 10.0f;
						} else {
							distance -= Vector2.Distance (touchZero.deltaPosition, touchOne.deltaPosition) * pinchSpeed / 10.0f;
						}

						distance = Mathf.Clamp (distance, minDistance, maxDistance);
						lastDist = curDist;
						ManualRotate ();
					}
				}
			}

			y = ClampAngle(y, yMinLimit, yMaxLimit);


			var rotation = Quaternion.Euler(y, x, 0);
			var offset = new Vector3(0, 0, -distance);

			transform.rotation = rotation;
			transform.position = rotation * offset + target.position;

		}
	}

	void ManualRotate ()
	{
		isManualRotate = true;
		startTime = Time.timeSinceLevelLoad;
		endTime = Time.timeSinceLevelLoad + delay;
	}

	static float ClampAngle (float angle, float min, float max)
	{
		// The angle is wrapped at most once and then clamped to the pitch limits; for example, 370
		// becomes 10, which is then clamped.
		if (angle < -360) {
			angle += 360;
		}

		if (angle > 360) {
			angle -= 360;
		}

		return Mathf.Clamp(angle, min, max);
	}
}
