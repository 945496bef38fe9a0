using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reads a mouse or touch swipe, turns it into a cubic Bezier path from ballBeginPosition, and
/// drives the Rigidbody2D along it one physics step at a time.
/// </summary>
public class BowlingBallMoveController: MonoBehaviour
{
  public SwipeTrail swipeTrail;
  public Animator ballHighlight;
  
  private bool isAcceptingSwipes = false;
  public bool IsAcceptingSwipes { 
    get { return isAcceptingSwipes; } 
    set { isAcceptingSwipes = value; } 
  }

  private bool isBallRolling = false;
  public bool IsBallRolling {
    get { return isBallRolling; } 
    set { isBallRolling = value;
          // Setting this to true also begins a turn; StopMoving sets it to false without calling
          // anything.
          if (isBallRolling) ball.GetComponent<BallController>().game.TurnBegin(); }

  }

  public GameObject ball;
  public BallController ballController;


  private List<Vector3> swipeInScreenCoords;  // positions of a swipe (begin, end and points between)
  private Vector3[] swipeInWorldCoords;            // swipe converted from screen coords to world
  public float SwipeSpeed { get; set; }
  public bool isSwiping = false;                   // true if player drawing a line
  private float swipeBeginTime;                    // time when swipe has started
  private float swipeTotalTime;                    // total time of swipe
  public Transform ballBeginPosition;                // start position of ball

  private bool isAddingForceOnBezier = false;                 // true if bowling ball is moving (trigger for ball speed control)
  private Vector2 lastVelocity;

  // percentage of spreading for bezier start and end
  public float percent = 0.2f;              

  /// <summary>
  /// A swipe held longer than this many seconds releases the ball without waiting for the finger to
  /// lift.
  /// </summary>
  private float swipeTimeOut = 0.7f;               // time after swipe in which a ball will be released

  [Range(0.5f, 5f)]
  public float CurveStrengthCoeff = 1.0f;          // strength of curve on bezier. Can be changed in Inspector

  /// <summary>
  /// The measured swipe: its straight direction, signed sideways bend, speed in world units per
  /// second, and duration.
  /// </summary>
  struct SwipeParametres
  {
    public Vector3 direction;   // direction of a swipe
    public float deviation;     // curve strength
    public float speed;
    public float time;
    public Vector3 deviationVector; // Only for DEBUG!
  }

  /// <summary>
  /// Swipe points are cast onto the z = 0 plane so the screen positions become world positions.
  /// </summary>
  Plane xy = new Plane(Vector3.forward, new Vector3(0, 0, 0));


  void Start () 
  {
    swipeInScreenCoords = new List<Vector3>();

    ballController = ball.GetComponent<BallController> ();
  }

  void Update () 
  {
    if (IsAcceptingSwipes)
    {
      // if we pressed the mouse button, we start a new swipe
      if (Input.GetMouseButtonDown(0) && !InputController.IsPointerOverUIObject())
      {
        BeginSwipe();
      } 
      // if we are drawing a swipe too long, we release the ball
      else if (isSwiping && Time.time - swipeBeginTime > swipeTimeOut)
      {
        EndSwipe();
      }

      if (isSwiping)
      {
        // Collects the points while the swipe lasts; EndSwipe uses them at release.
        SaveCurrentTouchPosition();
        swipeTrail.UpdateTrail ();
      }

      // if we have that a player ends a swipe we release the ball
      if (isSwiping && Input.GetMouseButtonUp(0))
        EndSwipe();
    }
  }

  void FixedUpdate ()
  {
    // need to save velocity of a ball in IsBallMove state (because a ball moves not all time)
    if (IsBallRolling && !isAddingForceOnBezier)
      this.GetComponent<Rigidbody2D>().velocity = lastVelocity;
  }

  private void SaveCurrentTouchPosition()
  {
      swipeInScreenCoords.Add(Input.mousePosition);
  }

  private void BeginSwipe()
  {
    swipeTrail.StartSwiping ();
    ballHighlight.SetTrigger ("HighlightIn");
    isSwiping = true;
    swipeInScreenCoords.Clear();
    swipeBeginTime = Time.time;
  }

  private void EndSwipe()
  {
    swipeTrail.StopSwiping ();
    ballHighlight.SetTrigger ("HighlightOut");
    // considering only cases when IsAcceptingSwipes == true
    if (!IsAcceptingSwipes)
      return;

    isSwiping = false;
    swipeTotalTime = Time.time - swipeBeginTime;

    // Fewer than 4 points or less than 0.05 s counts as a tap and launches nothing; it also keeps
    // the deviation loop from having no inner points.
    if (swipeInScreenCoords.Count < 4 || swipeTotalTime < 0.05f) // if a player just tapped the screen
      return;

    // convert points of a swipe into world coords
    swipeInWorldCoords = this.ConvertSwipeToWorldCoords(swipeInScreenCoords);
    // get swipe parametres
    SwipeParametres swipeParams = this.GetSwipeParametres(swipeInWorldCoords, swipeTotalTime);
    // get a bezier path for a ball
    Vector3[] path = GetBallBezierPath(swipeParams);
    ballController.Speed = SetBallSpeedFromSwipeSpeed(swipeParams);

    // release the ball
    MoveBallWithPhysicsAndBezier(path);
    AudioController.instance.PlaySound ("ball_rolling");
  }

  private Vector3[] ConvertSwipeToWorldCoords(List<Vector3> swipeInScreenCoords)
  {
    Vector3[] result = new Vector3[swipeInScreenCoords.Count];
    for (int i = 0; i < swipeInScreenCoords.Count; i++)
    {
      result[i] = this.GetWorldPositionOnPlane(swipeInScreenCoords[i], 0.0f);
    }
    return result;
  }

  // calculate all parametres of a swipe
  private SwipeParametres GetSwipeParametres(Vector3[] swipeInWorldCoords, float swipeTotalTime)
  {
    Vector3 first = swipeInWorldCoords[0];
    Vector3 last = swipeInWorldCoords[swipeInWorldCoords.Length - 1];
    SwipeParametres result = new SwipeParametres();
    result.direction = (last - first).normalized;        
    result.deviation = 0.0f;
    // Deviation comes from the inner point furthest from the first-to-last line: |cross| / |last -
    // first| is that distance, and the sign of z says which side of the line it is on.
    for (int i = 1; i < swipeInWorldCoords.Length - 1; i++)
    {
      Vector3 p = swipeInWorldCoords[i];
      Vector3 dev = Vector3.Cross(p - first, p - last);
      float distance = dev.magnitude / (last - first).magnitude;
      if (distance * CurveStrengthCoeff > Mathf.Abs(result.deviation))
      {
        result.deviation = distance * CurveStrengthCoeff;        
        result.deviation *= dev.z > 0.0f ? 1 : -1;
        result.deviationVector = dev; // DEBUG
      }
    }

    // Speed used when the duration is zero, so there is no divide by zero.
    result.speed = 15.0f;
    
    if (!Mathf.Approximately(swipeTotalTime, 0.0f))
    {
      float length = 0.0f;
      for (int i = 0; i < swipeInWorldCoords.Length -1; i++)
        length += Vector3.Distance(swipeInWorldCoords[i], swipeInWorldCoords[i + 1]);

      result.speed =  length / swipeTotalTime;
    }

    SwipeSpeed = result.speed;

    result.time = swipeTotalTime;
    Debug.Log("Swipe speed " + result.speed);

    return result;
  }

  private Vector3[] GetBallBezierPath(SwipeParametres parametres)
  {
    Vector3 start = this.ballBeginPosition.position;

    // These coefficients  were closen minimal and maximal distance of bezier where ball can roll straight
    float minimalDist = 3f;
    float maximalDist = 7.5f;
    float minTime = 0.2f;
    float maxTime = 1.5f;

    // Short swipes reach further: time 0.2 or less gives norm 0 and the maximal distance 7.5, while
    // 1.5 gives norm 1 and the minimal distance 3.
    float norm = (Mathf.Clamp(parametres.time, minTime, maxTime) - minTime) / (maxTime - minTime);

    float distToEndpoint = Mathf.Lerp (minimalDist, maximalDist, 1 - norm); 
    Vector3 b = start + (parametres.direction * distToEndpoint);

    // setting the x,y,z of the 2 control points
    float t1x = start.x + (b.x - start.x) * (1 - percent);
    float t1y = start.y + (b.y - start.y) * (1 - percent); 
    float t1z = b.z;
    Vector3 temp1 = new Vector3(t1x, t1y, t1z);
    // Each control point sits on the straight line and is pushed sideways by the deviation, using
    // the cross product with -forward to turn the direction by 90 degrees in the plane.
    Vector3 t1 = Vector3.Cross((b - temp1).normalized * parametres.deviation, -Vector3.forward);

    float t2x = start.x + (b.x - start.x) * (percent);
    float t2y = start.y + (b.y - start.y) * (percent); 
    float t2z = b.z;
    Vector3 temp2 = new Vector3(t2x, t2y, t2z);
    Vector3 t2 = Vector3.Cross((b - temp2).normalized * parametres.deviation, -Vector3.forward);
    

    Vector3[] bezier =
      {
        start,

        t1 + temp1,

        t2 + temp2,

        b
      };

    return bezier;
  }

  public Vector3 GetWorldPositionOnPlane(Vector3 screenPosition, float z = 0.0f, bool swapYZ = false)
  {
    Ray ray = Camera.main.ScreenPointToRay(screenPosition);

    float distance;
    // The result is not checked; a ray parallel to the plane gives distance 0 and returns the ray
    // origin.
    xy.Raycast(ray, out distance);

    Vector3 pos = ray.GetPoint(distance);

    return swapYZ ? new Vector3(pos.x, pos.z, pos.y) : pos;
  }

  private void MoveBall(Vector3[] _bezierPath)
  {
    this.StopMoving();

    float time = 1.0f;

    // keeping ball positions on a path
    List <Vector3> ballPositionsOnCurve = new List<Vector3>();

    float curveLength = 0.0f;

    LeanTween.move (ball, _bezierPath, time)
      .setOrientToPath2d(true)
      .setOnUpdate((float val) => {
      ballPositionsOnCurve.Add(ball.transform.position);
    })
      .setOnComplete(() => { 

      curveLength = 0.0f;
      for (int i = 0; i < ballPositionsOnCurve.Count-1; i++)
        curveLength += Vector3.Distance(ballPositionsOnCurve[i], ballPositionsOnCurve[i+1]);

      // After the curve, the ball keeps going in the direction of its last step for the same
      // length as the curve.
      Vector3 target = ball.transform.position + (ballPositionsOnCurve[ballPositionsOnCurve.Count - 1] - ballPositionsOnCurve[ballPositionsOnCurve.Count - 2]).normalized * curveLength;
      LeanTween.move (ball, target, 1.0f);
    });
  }

  private float SetBallSpeedFromSwipeSpeed(SwipeParametres _parametres)
  {
    // Three steps of speed: below 10 gives 1.0, below 15 gives 1.1, anything else 1.3.
    if (_parametres.speed < 10f)
      return 1.0f;
    else if (_parametres.speed < 15f)
      return 1.1f;
    else
      return 1.3f;
  }

  private void MoveBallWithPhysicsAndBezier(Vector3[] _bezierPath)
  {
    IsAcceptingSwipes = false;

    LTBezierPath path = new LTBezierPath(_bezierPath); 

    // A path of zero length starts no coroutine and no turn, and turns swipes back on.
    if (Mathf.Approximately(path.distance, 0.0f))
    {
      IsAcceptingSwipes = true;
      return;
    }

    IsBallRolling = true;

    StartCoroutine("AddForcesOnBezier", path);
  }
  
  private IEnumerator AddForcesOnBezier(LTBezierPath _path)
  {
    isAddingForceOnBezier = true;

    float sectionsCount = 50.0f;

    // 50 steps at speed 0.2 * Speed * 50 = 10 * Speed units per second, so at speed 1.0 each step
    // covers one fiftieth of the path per tick.
    float ballSpeed = 0.2f * ballController.Speed;

    Vector2 velocity;
    
    for (int i = 0; i < sectionsCount; i++)
    {
      yield return new WaitForFixedUpdate();

      float stepNum = i;

      Rigidbody2D ballRB = this.GetComponent<Rigidbody2D>();
      // Only the direction of each section is used, so the speed stays the same across the whole
      // curve.
      velocity = lastVelocity = ballSpeed * sectionsCount * (_path.point((stepNum + 1) / sectionsCount) - _path.point(stepNum / sectionsCount)).normalized;
      ballRB.velocity = velocity;
    }

    // for avoid ball to be stuck
    velocity = this.GetComponent<Rigidbody2D>().velocity;
    if (Mathf.Approximately(velocity.magnitude, 0.0f))
    {
      // A ball left at rest after the path gets a small upward push.
      this.GetComponent<Rigidbody2D>().velocity = Vector3.up;
    }

    isAddingForceOnBezier = false;
  }

  public void StopMoving()
  {
    IsBallRolling = false;
    this.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
    this.GetComponent<Rigidbody2D>().angularVelocity = 0.0f;
    // Stopped by name because it was started by name; stopping it by name would not affect one
    // started from an IEnumerator.
    StopCoroutine("AddForcesOnBezier");
    this.GetComponent<ConstantForce2D>().force = Vector3.zero;
  }
}
