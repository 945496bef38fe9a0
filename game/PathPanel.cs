/*
 * Places the object midway between two points with its up axis along the path. It grows the Y
 * scale from 0 to the distance in 0.2 s; Disappear shrinks the object to zero, then runs the
 * callback.
 */
using UnityEngine;

// A strip stretched along a path between two points.
public class PathPanel : MonoBehaviour
{
    public void Appear(Vector3 begin, Vector3 end)
    {
        transform.position = (begin + end) / 2f;
        transform.rotation = Quaternion.FromToRotation(Vector3.up, end - begin);
        transform.localScale = new Vector3(1, 0, 1);
        LeanTween.scale(gameObject, new Vector3(1, Vector3.Distance(begin, end), 1), 0.2f);
    }

    public void Disappear(System.Action callback)
    {
        LeanTween.scale(gameObject, Vector3.zero, 0.2f).setOnComplete(callback);
    }
}
