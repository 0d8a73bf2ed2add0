// Stand-ins for the Unity plug-ins that the scripts import, which are not available here: the car
// controller's camera and settings (RCC_Camera, RCC_Settings), the standard assets' rotator
// (AutoMoveAndRotate), the iTween camera fade, and TextMesh Pro and DOTween, which the scripts
// import but don't use. Only the members that the scripts call.
using System;
using System.Collections;
using UnityEngine;

namespace TMPro { }

namespace DG.Tweening { }

/// <summary>Each frame it sits TPSDistance behind and TPSHeight above its car, looking at it.</summary>
public class RCC_Camera : MonoBehaviour
{
    public float TPSDistance = 6;
    public float TPSHeight = 2;
    public GameObject playerCar { get; private set; }

    public void SetPlayerCar(GameObject car) => playerCar = car;

    void Update()
    {
        if (playerCar == null) return;
        transform.position = playerCar.transform.position - playerCar.transform.forward * TPSDistance + Vector3.up * TPSHeight;
        transform.LookAt(playerCar.transform);
    }
}

public class RCC_Settings
{
    public static readonly RCC_Settings Instance = new RCC_Settings();
    public bool useSteeringWheelForSteering;
}

/// <summary>While enabled, turns its object a set rate each frame.</summary>
public class AutoMoveAndRotate : MonoBehaviour
{
    public Vector3 degreesPerSecond = new Vector3(360, 0, 0);

    void Update() => transform.Rotate(degreesPerSecond.x * Time.deltaTime, degreesPerSecond.y * Time.deltaTime, degreesPerSecond.z * Time.deltaTime);
}

/// <summary>The camera fade: level 0 is clear, 1 is black.</summary>
public class iTween : MonoBehaviour
{
    static iTween cameraFade;
    public float level;
    float target, speed;

    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    /// <summary>Adds the camera fade to the scene, once.</summary>
    public static void CameraFadeAdd()
    {
        if (cameraFade == null || !cameraFade.gameObject.activeInHierarchy)
            cameraFade = new GameObject("CameraFade").AddComponent<iTween>();
    }

    /// <summary>Moves the fade from its level to "amount" over "time" game seconds.</summary>
    public static void CameraFadeTo(Hashtable args)
    {
        cameraFade.target = Convert.ToSingle(args["amount"]);
        cameraFade.speed = Math.Abs(cameraFade.target - cameraFade.level) / Math.Max(Convert.ToSingle(args["time"]), 1e-6f);
    }

    void Update()
    {
        float step = speed * Time.deltaTime;
        level = Math.Abs(target - level) <= step ? target : level + Math.Sign(target - level) * step;
    }
}
