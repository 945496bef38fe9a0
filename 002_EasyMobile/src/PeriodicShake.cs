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

  public void PlayShake()
  {
    // Cuts off any running shake; the new one then takes the current, possibly shifted, position
    // as its base.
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

    Vector3 originalCamPos = Camera.main.transform.position;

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
      // Moves around the world origin rather than the starting x,y, and only z is kept.
      Camera.main.transform.position = new Vector3(x, y, originalCamPos.z); 

      yield return null;
    }

    Camera.main.transform.position = originalCamPos;
  }
}
