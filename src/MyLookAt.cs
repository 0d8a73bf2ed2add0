/*
 * Turns this object every frame so that its forward axis faces target.
 */
using UnityEngine;

public class MyLookAt : MonoBehaviour
{
    public Transform target;

    void Update()
    {
        transform.LookAt(target);
    }
}
