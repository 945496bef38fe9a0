/*
 * Turns a mouse drag into a ball throw. While the button is held, the screen position is recorded
 * every frame. On release, the points are projected onto a world plane, optionally drawn with the
 * LineRenderer, and reduced to a four-point curve from first to last point. The ball is tweened
 * along that curve for one second. The fields strength and percent set how far the curve bows
 * sideways and where its control points sit.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class ControllerPrototype : MonoBehaviour {
	/// <summary>
	/// This plane has a +z normal through z = 10, and every touch point is projected onto it.
	/// </summary>
	Plane xy = new Plane(Vector3.forward, new Vector3(0, 0, 10));
	public Vector3[] path;
	bool isSwiping = false;
	float swipeBeginTime = 0, swipeTotalTime = 0;
	public List<Vector3> touchPositionsInSwipe { get; set; }

	[Range (1.0f, 5.0f)] public float strength = 2.0f;
	[Range (0.1f, 0.5f)] public float percent = 0.2f;

	public LineRenderer lineRenderer;
	public GameObject ball;
	public UnityEngine.UI.Toggle drawOrNotToggle;

	// Use this for initialization
	void Start () {
		touchPositionsInSwipe = new List<Vector3>();
		lineRenderer = FindObjectOfType<LineRenderer>();
	}
	
	// Update is called once per frame
	void Update () {
		// A press records its own frame, and a release records its frame before EndSwipe stops
		// recording.
		if (Input.GetMouseButtonDown(0))
			BeginSwipe();	
		if (isSwiping)
			SaveCurrentTouchPosition();
		if (Input.GetMouseButtonUp(0))
			EndSwipe();	
	}

	void SaveCurrentTouchPosition()
	{
		touchPositionsInSwipe.Add(Input.mousePosition);
	}

	void BeginSwipe()
	{
		isSwiping = true;
		touchPositionsInSwipe.Clear();
		swipeBeginTime = Time.time; 
	}

	void EndSwipe()
	{
		isSwiping = false;
		swipeTotalTime = Time.time - swipeBeginTime; 
		ConvertAndDrawTouchPositionsInSwipe();
	}		

	void ConvertAndDrawTouchPositionsInSwipe()
	{
		// Fewer than four samples, as from a tap, produce no path and no throw.
		if (touchPositionsInSwipe.Count < 4)
			return;
		
		path = new Vector3[touchPositionsInSwipe.Count];

		for (int i = 0; i < touchPositionsInSwipe.Count; i++)
		{
			path[i] = GetWorldPositionOnPlane(touchPositionsInSwipe[i], 10 );		
		}
		DrawPath(path);	
		SplineAndForcePath(path);
	}
	
	void DrawPath(Vector3[] pathToDraw)
	{
		if (drawOrNotToggle.isOn)
		{
			lineRenderer.positionCount = pathToDraw.Length;
			lineRenderer.SetPositions(pathToDraw);
		}
		else
			lineRenderer.positionCount = 0;
	}

	public Vector3 GetWorldPositionOnPlane(Vector3 screenPosition, float z = 10, bool swapYZ = false)
	{
		Ray ray = UnityEngine.Camera.main.ScreenPointToRay(screenPosition);
		float distance;
		xy.Raycast(ray, out distance);
		Vector3 v3 = ray.GetPoint(distance);
		return swapYZ ? new Vector3(v3.x, v3.z, v3.y) : v3;
	}

	void MoveBallSpline()
	{
		LeanTween.moveSpline(ball, path, 1f);
	}
	
	/// <summary>
	/// Uses the first touch, the leftmost and rightmost touches, and an end scaled by three times
	/// the swipe duration. For example, a 0.5 s swipe ending at (2,1,10) targets (3,1.5,10) over
	/// 1.5 s.
	/// </summary>
	void MoveBallBezier(Vector3[] bigPath)
	{
				

		Vector3[] orderedBigPathByX = bigPath.OrderBy(v => v.x).ToArray();

		Vector3 p3 = new Vector3(bigPath[bigPath.Length-1].x * swipeTotalTime * 3,
								bigPath[bigPath.Length-1].y * swipeTotalTime * 3,
								bigPath[bigPath.Length-1].z);

		Vector3[] path = {bigPath[0]
						 , orderedBigPathByX[0]
						 , orderedBigPathByX[orderedBigPathByX.Length-1]
						 , p3};

		try {
		LeanTween.move(this.ball, path, swipeTotalTime*3)
			.setEaseOutQuad();
		}
		catch {}		
	}

	void SplineAndForcePath(Vector3[] fingerPath)
	{
		Vector3 start = fingerPath[0];
		Vector3 end = fingerPath[fingerPath.Length-1];
		
		// A swipe ending where it began has a zero-length baseline, which would divide by zero
		// below.
		if (Mathf.Approximately((end - start).magnitude, 0))
			return;

		Vector3 triCenter = start;
		float maxHeight = 0;
		
		// The cross-product magnitude divided by the baseline length is each point's perpendicular
		// distance from the start–end line.
		for (int i = 1; i < fingerPath.Length - 1; i++)
		{
			Vector3 point = fingerPath[i];
			
			float height = Vector3.Cross(point - start, point - end).magnitude / (end - start).magnitude;
			if (height > maxHeight)
			{
				maxHeight = height;
				triCenter = point;
			}
		}

		// point1 lies (1 - percent) along the baseline and point2 lies at percent. Crossing the
		// direction with -forward turns it 90° left in xy. With percent 0.2, strength 2, and a
		// baseline from (0,0) to (10,0), the controls are (8,2) and (2,2).
		float xPoint = start.x + (end.x - start.x) * (1 - percent);
		float yPoint = start.y + (end.y - start.y) * (1 - percent);
		float zPoint = end.z;
		Vector3 point1 = new Vector3(xPoint, yPoint, zPoint);
		Vector3 antCenter = Vector3.Cross((end - point1).normalized * strength, -Vector3.forward);

		xPoint = start.x + (end.x - start.x) * (percent);
		yPoint = start.y + (end.y - start.y) * (percent);
		zPoint = end.z;
		Vector3 point2 = new Vector3(xPoint, yPoint, zPoint);
		Vector3 antCenter2 = Vector3.Cross((end - point2).normalized * strength, -Vector3.forward);


		// Shows both offsets in the Scene view for 10 seconds.
		Debug.DrawRay(point1, antCenter, Color.red, 10);
		Debug.DrawRay(point2, antCenter2, Color.green, 10);

		Vector3[] path = {start
						 , antCenter + point1
						 , antCenter2 + point2
						 , end};

		LeanTween.move(ball, path, 1f);
	}
}
