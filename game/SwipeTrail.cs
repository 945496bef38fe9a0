/*
 * Moves this object's Rigidbody2D to the world point under the mouse each time UpdateTrail is
 * called; isSwiping is only a flag set by the start and stop methods.
 */
using UnityEngine;

public class SwipeTrail : MonoBehaviour {

    public GameObject SwipeTrailPrefab;
    public bool isSwiping;
    private Rigidbody2D rb;
    private Camera cam;

	// Use this for initialization
	void Start () {
        cam = Camera.main;
        rb = GetComponent<Rigidbody2D>();
	}

    public void StartSwiping()
    {
        isSwiping = true;
    }

    public void StopSwiping()
    {
        isSwiping = false;
    }

    public void UpdateTrail()
    {
        rb.position = cam.ScreenToWorldPoint(Input.mousePosition);
    }
}
