using UnityEngine;

/// <summary>
/// The level timer. timeLeft counts down in game time while it is above zero.
/// </summary>
public class Timer : MonoBehaviour
{
    public float timeLeft;

    void Update()
    {
        if (timeLeft > 0)
        {
            timeLeft -= Time.deltaTime;
        }
    }
}
