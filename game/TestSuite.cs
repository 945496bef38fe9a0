/*
 * Sets the global time scale from an inspector slider once, when the object starts.
 */
using UnityEngine.UI;
using UnityEngine;

public class TestSuite : MonoBehaviour 
{
    public Text deviceGeneration;

    [Range(0.01f, 1f)]
    public float timeScale = 1f;

    private void Start()
    {
        Time.timeScale = timeScale;
    }

    private void Update()
    {

    }
}
