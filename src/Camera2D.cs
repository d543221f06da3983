using UnityEngine;

/// <summary>
/// Follows a target in an orthographic 2D view, zooming out with speed and looking ahead along
/// velocity, kept inside the level bounds, and drives parallax layers from its position within
/// those bounds.
/// </summary>
public class Camera2D : MonoBehaviour
{
	
	public bool staticLevelBounds = false;
	public LevelBounds levelBounds;	//	Only required if you want the camera to stick to the sides of the level
	
	public Transform target;										//	What the camera should follow
	public Rigidbody targetRigidbody;
	public Camera2DHelper targetCamera2DHelper;
	
	public float distance = 15;										//	How far along the Z axis the camera should be positioned from the target
	public float heightOffset = 0;									//	How far up along we'll have the camera above the target
	
	public float springinessH = 4.0f;								//	For harder increase, for softer decrease
	public float springinessV = 4.0f;								//	For harder increase, for softer decrease
	
	public float distanceModifier = 1.0f;
	
	public float velocityLookAhead = 0.5f;							//	How far ahead we should look based on velocity
	public float maxLookAheadX = 6.5f;								//	Maximum value for x look, based on velocity
	public float minLookAheadX = -6.5f;								//	Minimum value for x look, based on velocity
	public float maxLookAheadY = 6.5f;								//	Maximum value for y look, based on velocity
	public float minLookAheadY = -6.5f;								//	Minimum value for y look, based on velocity
	
	public float velocityZoom = 1.0f;								//	How strong we should be influed by velocity when zooming out
	public float initialOrthographicZoom = 6;						//	Starting zoom
	public float minOrthographicZoom = 6;							//	Max zoom in based on velocity
	public float maxOrthographicZoom = 12;							//	Max zoom out based on velocity
	public float minOrthographicZoomSlowMo = 6;						//	Max zoom in based on velocity
	public float maxOrthographicZoomSlowMo = 12;					//	Max zoom out based on velocity
	
	public float shakeTime = 1;										//	How long the camera should shake when ShakeCamera is called
	public float shakeAmount = 0.7f;								//	How intense the shaking should be (random offset added to camera position)
	
	public bool useBackgrounds = true;								//	Whether or not to use backgrounds
	public float zoomSeekTime = 0.4f;								//	The smooth damp value for how fast the camera should zoom in or out
	public bool smoothZoomIn = true;								//	If we should use smooth damp on zooming in too
	
	private ParallaxBackground[] parallaxBackgrounds;				//	A reference to all the parallax backgrounds that should be scrolled around
	private Transform[] parallaxBackgroundTransforms;				//	A reference to all the transforms so that we don't call parallaxBackgrounds[i].transform.position= ...;
	private Rect[] parallaxBackgroundPositionBoundary;				//	Each position bound, so we don't need to recalculate it per frame
	
	private Rect levelBoundsRect;									//	levelBounds rect to avoid that level bounds change during runtime interfere
	
	private float currentZoom;
	private float targetZoom;										//	What the camera zoom should be based on look ahead and velocity
	private float zoomVelocity;										//	the velocity for the camera on zoom, used only internally
	
	private RigidbodyInterpolation savedInterpolationSetting;
	
	private Rect positionBounds;									//	camera2D.cs position bounds based on current zoom
	
	private Vector3 parallaxPosition = new Vector3(0,0,0);			//	cached vector3 for ParallaxBackground calculation
	private Vector3 vector3TopRight = new Vector3(1,1,0);			//	cached vector3 for ParallaxBackground calculation
	private Vector3 v3 = new Vector3(0,0,0);						//	cached vector3 for camera position calculation
	private Vector3 lookAhead = new Vector3(0,0,0);					//	cached vector3 for camera lookAhead
	private Vector3 zeroV3 = new Vector3(0,0,0);					//	cached vector3(0)
	
	public Vector2 positionPercent;									//	The x position in percent based on positionBounds.xMin and positionBounds.xMax and currenct camera position
	private Transform myTransform;									//	Cached transform
	private Camera myCamera;										//	Cached camera
	
	public bool useRealTime = false;								//	Whether or not to use real time (Time.realtimeSinceStartup) or scaled / delta time (Time.deltaTime)
	
	private float lastRealtimeSinceStartup;							//	To calculate delta time based on real time
	
	public bool useTouchGestures = false;							//	If we should use touch gestures
	
	public bool updateBoundsOnZoom = true;							//	If we should update the camera bounds as we zoom
	
	private Vector2 pinchZoomPrevDist = new Vector2(0, 0);			//	To calculate pichzoom distance correctly
	private Vector2 pinchZoomCurDist = new Vector2(0, 0);			//	To calculate pichzoom distance correctly
	public float pinchZoomReqDist = 5;								//	The particles to move apart before activating pinch zoom
	private float pinchZoomDelta;									//	The particles distance delta
	public float pinchZoomMinGestureSpeed = 5;						//	At what difference in movement should pinchzoom recognize a pinch?
	public float pinchZoomSpeed = 4;								//	pinchZoomDelta multiplier
	private bool origTouchPositionIsGood = false;					//	If we should fire the old touch
	private Vector2 origTouchPositionSP = Vector2.zero;				//	Original touch position
	private Vector3 origTargetPositionWP = Vector3.zero;			//	Original position of target
	
	void Awake()
	{
		myTransform = transform;
		myCamera = camera;
	}
	
	void OnDestroy()
	{
		levelBounds = null;
		target = null;
		targetRigidbody = null;
		targetCamera2DHelper = null;
		
		parallaxBackgrounds = null;
		parallaxBackgroundTransforms = null;
		parallaxBackgroundPositionBoundary = null;
	}
	
	public void Restart()
	{
		_Start();
	}
	
	private void _Start()
	{
		camera.enabled = true;
		camera.orthographicSize = initialOrthographicZoom;
		currentZoom = camera.orthographicSize;
		targetZoom = currentZoom;
		
		parallaxBackgrounds = null;
		parallaxBackgroundTransforms = null;
		parallaxBackgroundPositionBoundary = null;
		
		if (!staticLevelBounds)
		{
			// When not static, bounds are fetched again on every restart so a new level replaces
			// the old one.
			levelBounds = GameMasterX.Instance().GetLevelBounds();
		}
		
		if (levelBounds)
		{
			// Copied once here so later edits to the LevelBounds component do not move the camera
			// mid-run.
			levelBoundsRect = levelBounds.bounds;
			
			if (useBackgrounds)
			{
				parallaxBackgrounds = (ParallaxBackground[])FindObjectsOfType(typeof(ParallaxBackground));
				parallaxBackgroundTransforms = new Transform[parallaxBackgrounds.Length];
				parallaxBackgroundPositionBoundary = new Rect[parallaxBackgrounds.Length];
				for (int i = 0; i < parallaxBackgrounds.Length; i++)
				{
					parallaxBackgroundTransforms[i] = parallaxBackgrounds[i].transform;
					
					// Each layer may travel from one level edge to the other minus half its own
					// size, so its edges stay inside the level.
					parallaxBackgroundPositionBoundary[i].xMin = levelBoundsRect.xMin + parallaxBackgrounds[i].dimensions.width/2;
					parallaxBackgroundPositionBoundary[i].xMax = levelBoundsRect.xMax - parallaxBackgrounds[i].dimensions.width/2;
					parallaxBackgroundPositionBoundary[i].yMin = levelBoundsRect.yMin + parallaxBackgrounds[i].dimensions.height/2;
					parallaxBackgroundPositionBoundary[i].yMax = levelBoundsRect.yMax - parallaxBackgrounds[i].dimensions.height/2;
				}
			}
			
			// Without level bounds nothing is computed here, and positionBounds and
			// levelBoundsRect keep their previous values.
			DetermineBounds();
		}
	}
	
	public bool IsTargetOnRightSide()
	{
		if (target != null && Camera.main != null)
		{
			return Camera.main.WorldToViewportPoint(target.position).x > 0.6f;
		}
		return false;
	}
	
	public void SetTarget(Transform newTarget, bool snap = false)
	{
		// Setting the same target again only applies the snap below.
		if (target != newTarget)
		{
			if (target)
			{
				// The outgoing target gets back the interpolation it had before it was followed.
				targetRigidbody = target.GetComponent(typeof(Rigidbody)) as Rigidbody;
				if (targetRigidbody)
				{
					targetRigidbody.interpolation = savedInterpolationSetting;
				}
			}
			
			target = newTarget;
			
			if (target)
			{
				targetRigidbody = target.GetComponent(typeof(Rigidbody)) as Rigidbody;
				if (targetRigidbody)
				{
					savedInterpolationSetting = targetRigidbody.interpolation;
					// Interpolation is forced on so that a physics-stepped target moves smoothly
					// under a LateUpdate camera.
					targetRigidbody.interpolation = RigidbodyInterpolation.Interpolate;
				}
				
				targetCamera2DHelper = target.GetComponent(typeof(Camera2DHelper)) as Camera2DHelper;
			}
		}
		
		// Snap jumps straight to the goal and skips the spring lerp for one frame.
		if (snap) myTransform.position = GetGoalPosition();
	}
	
	private Transform GetTarget()
	{
		return target;
	}
	
	private float shake = 0;							//	How much time we have left for the camera to shake
	
	public void ShakeCamera()
	{
		shake = shakeTime;
	}
	
	void LateUpdate()
	{
		// Real time keeps the camera moving when Time.timeScale is zero or slowed; the first
		// frame's delta is counted from startup.
		float timeDelta = useRealTime? Time.realtimeSinceStartup - lastRealtimeSinceStartup : Time.deltaTime;
		lastRealtimeSinceStartup = Time.realtimeSinceStartup;
		
		if (useTouchGestures)
		{
			if (Input.touchCount == 1)
			{
				if (Input.GetTouch(0).phase == TouchPhase.Began)
				{
					origTouchPositionSP = Input.GetTouch(0).position;
					// Panning moves the target itself, so target must be set while touch gestures
					// are on.
					origTargetPositionWP = target.position;
					origTouchPositionIsGood = true;
				}
			}
			
			if (Input.touchCount == 1)
			{
				if (Input.GetTouch(0).phase == TouchPhase.Moved && origTouchPositionIsGood)
				{
					Vector3 one = camera.ScreenToWorldPoint(new Vector3(0, 0, 10));
					Vector3 two = camera.ScreenToWorldPoint(new Vector3(100, 0, 10));
					// World units per screen pixel at the current zoom, e.g. 12 world units across
					// 100 pixels gives 0.12.
					float calibrateMovement = (two.x - one.x) / 100;	//	Distance between think worldcoords 100 x 0 and 100 x 0, devided with 100 gives us this magic number
					// Subtracting the delta below makes the view follow the finger like a dragged
					// map.
					Vector3 moveDelta = (Input.GetTouch(0).position - origTouchPositionSP) * calibrateMovement;
					
					v3.x = Mathf.Clamp(origTargetPositionWP.x - moveDelta.x, positionBounds.xMin, positionBounds.xMax);
					v3.y = Mathf.Clamp(origTargetPositionWP.y - moveDelta.y, positionBounds.yMin, positionBounds.yMax);
					
					v3.z = target.position.z;
					target.position = v3;
				}
			}
			
			if (Input.touchCount == 2)
			{
				if (Input.GetTouch(0).phase == TouchPhase.Moved)
				{
					if (Input.GetTouch(1).phase == TouchPhase.Moved)
					{
						// A pinch cancels a pending one-finger pan until a new touch begins.
						origTouchPositionIsGood = false;
						pinchZoomCurDist = Input.GetTouch(0).position - Input.GetTouch(1).position;
						pinchZoomPrevDist = (Input.GetTouch(0).position - Input.GetTouch(0).deltaPosition) - (Input.GetTouch(1).position - Input.GetTouch(1).deltaPosition);
						
						pinchZoomDelta = pinchZoomCurDist.magnitude - pinchZoomPrevDist.magnitude;
						
						// Fingers closing zooms out by pinchZoomSpeed per frame and opening zooms
						// in; speed of the pinch is ignored.
						if (pinchZoomDelta < 0)
						{
							targetZoom = Mathf.Clamp(targetZoom + (1 * pinchZoomSpeed), minOrthographicZoom, maxOrthographicZoom);
						}
						
						if (pinchZoomDelta > 0)
						{
							targetZoom = Mathf.Clamp(targetZoom - (1 * pinchZoomSpeed), minOrthographicZoom, maxOrthographicZoom);
						}
					}
				}
			}
		}
		else if (GameMasterX.Instance().IsNormalSpeed() || GameMasterX.Instance().IsPaused())
		{
			if (targetRigidbody)
			{
				// Zoom follows speed, e.g. speed 9 with velocityZoom 1 gives size 9, clamped to
				// 6..12.
				targetZoom = Mathf.Clamp(targetRigidbody.velocity.magnitude * velocityZoom, minOrthographicZoom, maxOrthographicZoom);
			}
			else if (targetCamera2DHelper)
			{
				targetZoom = Mathf.Clamp(targetCamera2DHelper.velocity.magnitude * velocityZoom, minOrthographicZoom, maxOrthographicZoom);
			}
			else
			{
				targetZoom = (maxOrthographicZoom + minOrthographicZoom) / 2;
			}
		}
		else if (GameMasterX.Instance().IsSlowSpeed())
		{
			if (targetRigidbody)
			{
				targetZoom = Mathf.Clamp(targetRigidbody.velocity.magnitude * velocityZoom, minOrthographicZoomSlowMo, maxOrthographicZoomSlowMo);
			}
			else if (targetCamera2DHelper)
			{
				targetZoom = Mathf.Clamp(targetCamera2DHelper.velocity.magnitude * velocityZoom, minOrthographicZoomSlowMo, maxOrthographicZoomSlowMo);
			}
			else
			{
				targetZoom = (maxOrthographicZoomSlowMo + minOrthographicZoomSlowMo) / 2f;
			}
		}

		if (currentZoom != targetZoom)
		{
			// Bounds depend on the visible size, so they are recomputed whenever the zoom is
			// changing.
			if (updateBoundsOnZoom)	DetermineBounds();
			
			// With smoothZoomIn off, a shrinking orthographic size (zooming in) is applied at once
			// and only growing is damped.
			if (!smoothZoomIn && (targetZoom - currentZoom) < 0)
			{
				currentZoom = targetZoom;
			}
			else
			{
				currentZoom = Mathf.SmoothDamp(currentZoom, targetZoom, ref zoomVelocity, zoomSeekTime, Mathf.Infinity,timeDelta);
			}
			myCamera.orthographicSize = currentZoom;
		}
		
		Vector3 goalPosition = GetGoalPosition();
		
		// Lerp factor is delta times springiness, e.g. 0.016 * 4 moves about 6% of the remaining
		// gap per frame.
		v3.x = Mathf.Lerp(myTransform.position.x, goalPosition.x, timeDelta * springinessH);
		v3.y = Mathf.Lerp(myTransform.position.y, goalPosition.y, timeDelta * springinessV);
		v3.z = goalPosition.z;
		
		myTransform.position = v3;
		
		if (shake > 0)
		{
			// Shake is added after the spring step, so the jitter is not carried into next frame's
			// lerp start.
			myTransform.localPosition += Random.insideUnitSphere * shakeAmount;
			shake -= timeDelta;
		}
		
		ScrollParallaxBackgrounds();
	}
	
	/// <summary>
	/// Computes where the camera should sit: target plus height offset and look-ahead, pushed back
	/// inside the level rect.
	/// </summary>
	private Vector3 GetGoalPosition()
	{
		if (!target)
		{
			return myTransform.position;
		}
		Vector3 targetPosition = target.position + new Vector3(0, heightOffset, -distance * distanceModifier);
		
		Vector3 velocity = Vector3.zero;
		if (targetRigidbody)
		{
			velocity = targetRigidbody.velocity;
		}
		else if (targetCamera2DHelper)
		{
			velocity = targetCamera2DHelper.velocity;
		}
		
		if (targetCamera2DHelper == null || targetCamera2DHelper.allowLookAhead)
		{
			float previousLookAheadY = lookAhead.y;
			
			lookAhead = velocity * velocityLookAhead;
			lookAhead.x = Mathf.Clamp(lookAhead.x, minLookAheadX, maxLookAheadX);
			// Vertical look-ahead applies only above altitude 5, eased 30% toward its clamp each
			// call; otherwise it resets to zero.
			if (targetCamera2DHelper != null && targetCamera2DHelper.altitude > 5.0f)
			{
				lookAhead.y = Mathf.Lerp(previousLookAheadY, Mathf.Clamp(lookAhead.y, minLookAheadY, maxLookAheadY), 0.3f);
			}
			else
			{
				lookAhead.y = 0.0f;
			}
			lookAhead.z = 0;
			
			targetPosition += lookAhead;
		}
		
		Vector3 minMaxPositionDelta = Vector3.zero;
		
		// The camera is moved temporarily so viewport-to-world conversions measure the view at the
		// goal position; it is put back at the end.
		Vector3 originalCameraPosition = myTransform.position;
		myTransform.position = targetPosition;
		
		Vector3 viewPortTopRight = myCamera.WorldToViewportPoint(target.position);
		Vector3 cameraTopRight = myCamera.ViewportToWorldPoint(new Vector3(1, 1, viewPortTopRight.z));
		
		// Top and right edges are corrected first, then bottom and left; when the view is larger
		// than the level, the bottom-left edge wins.
		minMaxPositionDelta.x = Mathf.Min(levelBoundsRect.xMax - cameraTopRight.x, 0);
		minMaxPositionDelta.y = Mathf.Min(levelBoundsRect.yMax - cameraTopRight.y, 0);
		
		targetPosition += minMaxPositionDelta;
		
		myTransform.position = targetPosition;
		Vector3 cameraBottomLeft = myCamera.ViewportToWorldPoint(new Vector3(0, 0, viewPortTopRight.z));
		
		minMaxPositionDelta.x = Mathf.Max(levelBoundsRect.xMin - cameraBottomLeft.x, 0);
		minMaxPositionDelta.y = Mathf.Max(levelBoundsRect.yMin - cameraBottomLeft.y, 0);
		
		targetPosition += minMaxPositionDelta;
		
		myTransform.position = originalCameraPosition;
		
		return targetPosition;
	}
	
	private void ScrollParallaxBackgrounds()
	{
		if (parallaxBackgrounds == null) return;
		
		// Fraction of the camera's allowed travel, e.g. x at xMin plus a quarter of the width
		// gives 0.25; zero width divides by zero.
		positionPercent.x = (myTransform.position.x - positionBounds.xMin) / positionBounds.width;
		positionPercent.y = (myTransform.position.y - positionBounds.yMin) / positionBounds.height;
		
		for (int i = 0; i < parallaxBackgrounds.Length; i++)
		{
			// A destroyed layer is skipped.
			if (parallaxBackgroundTransforms[i] == null) continue;
			
			parallaxPosition.x = parallaxBackgroundPositionBoundary[i].xMin + (parallaxBackgroundPositionBoundary[i].width * positionPercent.x);
			parallaxPosition.y = parallaxBackgroundPositionBoundary[i].yMin + (parallaxBackgroundPositionBoundary[i].height * positionPercent.y);
			parallaxPosition.z = parallaxBackgroundTransforms[i].position.z;
			
			parallaxBackgroundTransforms[i].position = parallaxPosition;
		}
	}
	
	/// <summary>
	/// Camera is placed at the origin so the top-right viewport corner equals half the view size,
	/// then restored.
	/// </summary>
	private void DetermineBounds()
	{
		Vector3 savedPosition = myTransform.position;
		zeroV3.z = myTransform.position.z;
		myTransform.position = zeroV3;
		
		Vector3 cameraTopRight = myCamera.ViewportToWorldPoint(vector3TopRight);
		positionBounds.xMin = levelBoundsRect.xMin + cameraTopRight.x;
		positionBounds.yMin = levelBoundsRect.yMin + cameraTopRight.y;
		positionBounds.xMax = levelBoundsRect.xMax - cameraTopRight.x;
		positionBounds.yMax = levelBoundsRect.yMax - cameraTopRight.y;
		
		myTransform.position = savedPosition;
	}
}
