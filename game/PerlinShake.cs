/*
 * Shakes the target transform for duration seconds. Noise sampled along three axes moves it in x
 * and y and spins it about the forward axis. PlayShake puts back any pose saved by a running
 * shake, stops it and starts a new one. The damper keeps full strength for the first half, then
 * fades to zero. Setting test in the Inspector runs a single shake.
 */
using UnityEngine;
using Util;
using System.Collections;

public class PerlinShake : MonoBehaviour 
{
  public float duration = 0.5f;
  public float speed = 1.0f;
  public float magnitude = 0.1f;

  // For testing
  public Transform target;
  public bool test = false;

  private bool isShaking = false;
  private Vector3 originalCamPos;
  private Quaternion originalRotation;

  public void PlayShake()
  {
    // The stopped coroutine never reaches its restore lines, so the saved position and rotation
    // are put back here.
    if (isShaking)
    {
      target.position = originalCamPos;
      target.rotation = originalRotation;
    }
    StopAllCoroutines();
    StartCoroutine("Shake");
  }
  void Update()
  {
    if (test)
    {
      test = false;
      PlayShake();
    }
  }

  IEnumerator Shake()
  {
    float elapsed = 0.0f;

    originalCamPos = target.position;
    originalRotation = target.rotation;
    isShaking = true;

    float randomStart = Random.Range(-1000.0f, 1000.0f);

    while (elapsed < duration)
    {
      elapsed += Time.deltaTime;         

      float percentComplete = elapsed / duration;         
      // Example: at 75% done, clamp(0.5) = 0.5 gives damper 0.5; up to 50% done, the damper stays
      // 1.
      float damper = 1.0f - Mathf.Clamp(2.0f * percentComplete - 1.0f, 0.0f, 1.0f);

      // The random start samples a different stretch of noise each shake, and speed sets how far
      // along it the shake travels.
      float alpha = randomStart + (speed * percentComplete);
     
      // map noise to [-1, 1]
      float x = Noise.GetNoise( alpha ,0 ,0) * 2.0f - 1.0f;
      float y = Noise.GetNoise( 0 ,alpha ,0) * 2.0f - 1.0f;
      float z = Noise.GetNoise( 0 ,0 ,alpha) * 2.0f - 1.0f;

      x *= magnitude * damper;
      y *= magnitude * damper;
      z *= magnitude * damper;

      // Position z is kept, so only x and y move.
      target.position = new Vector3(originalCamPos.x + x, originalCamPos.y + y, originalCamPos.z);
      // Each frame adds to the spin about the target itself, so the angle builds up until it is
      // set back to the saved rotation at the end.
      target.RotateAround(target.position, Vector3.forward, z*10);

      yield return null;
    }

    target.position = originalCamPos;
    target.rotation = originalRotation;
    isShaking = false;
  }
}
