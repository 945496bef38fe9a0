/*
 * Jitters the main camera in x and y with a fresh random offset every frame for duration seconds.
 * It keeps full strength for the first 75%, then fades to zero over the last quarter. PlayShake
 * restores the saved position before restarting.
 */
using UnityEngine;
using System.Collections;

public class RandomShake : MonoBehaviour
{
  public float duration = 0.5f;
  public float magnitude = 0.1f;

  // For testing
  public bool test = false;

  private bool isShaking = false;
  private Vector3 originalCamPos;
  
  public void PlayShake()
  { 
    // The interrupted coroutine would never restore the camera, so it is restored here.
    if (isShaking) Camera.main.transform.position = originalCamPos;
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

    // The rest position is captured anew at each start.
    originalCamPos = Camera.main.transform.position;
    isShaking = true;

    while (elapsed < duration)
    {   
      elapsed += Time.deltaTime;        

      float percentComplete = elapsed / duration;         
      // Example: at 90% done, clamp(0.6) = 0.6 gives damper 0.4.
      float damper = 1.0f - Mathf.Clamp(4.0f * percentComplete - 3.0f, 0.0f, 1.0f);

      // map value to [-1, 1]
      float x = Random.value * 2.0f - 1.0f;
      float y = Random.value * 2.0f - 1.0f;

      x *= magnitude * damper;
      y *= magnitude * damper;

      // Offsets are around the saved position in x and y; the end of the coroutine restores it.
      Camera.main.transform.position = new Vector3(originalCamPos.x + x, originalCamPos.y + y, originalCamPos.z); 

      yield return null;
    }

    Camera.main.transform.position = originalCamPos;
    isShaking = false;
  }

}
