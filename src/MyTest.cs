/*
 * Logs a message each time this object is enabled or disabled.
 */
using UnityEngine;

public class MyTest : MonoBehaviour
{

    void Start()
    {

    }
    private void OnEnable()
    {
        Debug.Log("Screen Enabled");
    }
    private void OnDisable()
    {
        Debug.Log("Screen Disabled");
    }

}
