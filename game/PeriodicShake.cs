using UnityEngine;
using System.Collections;

/// <summary>
/// Shakes the main camera along a smooth sine and cosine wave, fading out over the last quarter of
/// the duration.
/// </summary>
public class PeriodicShake : MonoBehaviour
{
  public float duration = 0.5f;
  public float speed = 3.0f;
  public float magnitude = 0.1f;

  // For testing
  public bool test = false;

  private bool isShaking = false;
  private Vector3 originalCamPos;

  public void PlayShake()
  {
    // Cuts off any running shake and puts the camera back first, so the new one starts from the
    // same position.
    if (isShaking) Camera.main.transform.position = originalCamPos;
    StopAllCoroutines();
    StartCoroutine("Shake");
  }
  void Update()
  {
    if (test)
    {
      test = false;
      this.PlayShake();
    }
  }

  IEnumerator Shake()
  {
    float elapsed = 0.0f;

    float randomStartX = Random.Range(-1000.0f, 1000.0f);
    float randomStartY = Random.Range(-1000.0f, 1000.0f);

    originalCamPos = Camera.main.transform.position;
    isShaking = true;

    while (elapsed < duration)
    {   
      elapsed += Time.deltaTime;        

      float percentComplete = elapsed / duration;         
      // Full strength until 75% of the duration, then falling in a straight line to zero at 100%.
      float damper = 1.0f - Mathf.Clamp(4.0f * percentComplete - 3.0f, 0.0f, 1.0f);

      // map noise to [-1, 1]
      float x = Mathf.Sin(randomStartX + (percentComplete * speed));           
      float y = Mathf.Cos(randomStartY + (percentComplete * speed));

      x *= magnitude * damper;
      y *= magnitude * damper;
      // Moves around the starting position.
      Camera.main.transform.position = new Vector3(originalCamPos.x + x, originalCamPos.y + y, originalCamPos.z); 

      yield return null;
    }

    Camera.main.transform.position = originalCamPos;
    isShaking = false;
  }
}
