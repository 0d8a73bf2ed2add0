using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds each scene when the scripts load it, since the Unity scenes are not here. Each script sits
/// on an object named after its class, and its inspector fields are filled as the scene filled them:
/// a field of a script class points at that scene's object of that class, and every other field
/// gets a placeholder object named owner.field that carries what the code looks up on it.
/// </summary>
public static class Scenes
{
    static readonly Dictionary<string, Type[]> scripts = new Dictionary<string, Type[]>
    {
        ["MainMenu"] = new[] { typeof(MainMenu), typeof(Marketing) },
        ["LevelSelection"] = new[] { typeof(LevelSelection) },
        ["GamePlay"] = new[] { typeof(GamePlayManager), typeof(LevelManager), typeof(CraneAnimations), typeof(DialogScript), typeof(Timer), typeof(RewardedVideo), typeof(ExcavatorScript) },
    };

    /// <summary>The values that the scenes set in the inspector, where the code's own default is not the scene's.</summary>
    static readonly Dictionary<string, object> inspector = new Dictionary<string, object>
    {
        ["Marketing.links"] = new[] { "com.example.bus.driver", "com.example.truck.cargo", "com.example.city.taxi" },
        ["ExcavatorScript.test1"] = -60f,
        ["ExcavatorScript.test2"] = 60f,
        ["MyWayPoint.speed"] = 2f,
        ["MyWayPoint.minDistance"] = 0.1f,
        ["Timer.timeLeft"] = 120f,
        ["Obstacles.isAnimator"] = true,
    };

    static readonly Dictionary<string, int> lengths = new Dictionary<string, int>
    {
        ["levels"] = 30, ["startingPoints"] = 30, ["locks"] = 30, ["Arrows"] = 3, ["buttons"] = 3, ["icons"] = 3,
        ["objectsToRender"] = 12, ["materialToRender"] = 12,
    };

    const string vehicles = "^(player|heli|excavator|bullDozer|craneDriller|dumpTruck|loaderTruck|roadCreator|roadDestroyer|roller)$";

    /// <summary>What a player first sees hidden: panels, loading screens, levels, vehicles, particles, objectives.</summary>
    const string hidden = "Panel|[Pp]articles|^loading$|radialProgressBar|^levels$|^(second|third)Levels$|countBar|objBox|okBtn|nextDestination|objHide|Sand$|Gold$|SecondObj|loaderVehicles|Stones2|^(heli|excavator|bullDozer|craneDriller|dumpTruck|loaderTruck|roadCreator|roadDestroyer|roller)$";

    /// <summary>The components that the code looks up on a placeholder, by its field's name.</summary>
    static readonly (string field, Type[] parts)[] parts =
    {
        (vehicles, new[] { typeof(Rigidbody), typeof(Collider) }),
        ("^mainCam$", new[] { typeof(RCC_Camera) }),
        ("^arrow$", new[] { typeof(MyLookAt) }),
        ("loadingBar|Btn$", new[] { typeof(Image) }),
        ("^buttons$", new[] { typeof(Button), typeof(Image) }),
        ("tyres|Tyres", new[] { typeof(AutoMoveAndRotate) }),
        ("Tracks|objHide", new[] { typeof(MeshRenderer) }),
        ("^civilian$", new[] { typeof(Animator), typeof(MyWayPoint) }),
    };

    public static void Build(string name)
    {
        Console.WriteLine("scene: " + name);
        if (!scripts.TryGetValue(name, out var types)) return;
        foreach (var owner in types.Select(t => new GameObject(t.Name).AddComponent(t)).ToList()) Fill(owner);
        if (name != "GamePlay") return;
        new GameObject("Music") { tag = "Music" }.AddComponent<AudioSource>();
        var gpm = UnityEngine.Object.FindObjectOfType<GamePlayManager>();
        var excavator = UnityEngine.Object.FindObjectOfType<ExcavatorScript>();
        gpm.bodySlider.onValueChanged = v => excavator.moveBody();
        gpm.handSlider.onValueChanged = v => excavator.moveArm();
        gpm.toolSlider.onValueChanged = v => excavator.moveTool();
        gpm.scoopSlider.onValueChanged = v => excavator.moveScoop();
    }

    /// <summary>Fills the script's empty public fields by the scene's rule.</summary>
    public static void Fill(Component owner)
    {
        var name = owner.gameObject.name;
        foreach (var f in owner.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
        {
            if (inspector.TryGetValue(owner.GetType().Name + "." + f.Name, out var value))
                f.SetValue(owner, value);
            else if (f.GetValue(owner) == null && f.FieldType.IsArray)
            {
                var array = Array.CreateInstance(f.FieldType.GetElementType(), lengths.GetValueOrDefault(f.Name, 2));
                for (int i = 0; i < array.Length; i++) array.SetValue(Make(f.FieldType.GetElementType(), name + "." + f.Name + "[" + i + "]", f.Name), i);
                f.SetValue(owner, array);
            }
            else if (f.GetValue(owner) == null)
                f.SetValue(owner, Make(f.FieldType, name + "." + f.Name, f.Name));
        }
        if (owner is MyWayPoint walker)
            foreach (var point in walker.waypoints) point.transform.parent = walker.path.transform;
    }

    static object Make(Type type, string name, string field)
    {
        if (typeof(MonoBehaviour).IsAssignableFrom(type))
            return PlayerLoop.Objects.Select(o => o.GetComponent(type)).FirstOrDefault(c => c != null);
        if (type == typeof(string)) return name;
        if (type == typeof(Sprite)) return new Sprite { name = name };
        if (type == typeof(Material)) return new Material { name = name };
        if (type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type)) return null;
        var placeholder = new GameObject(name);
        foreach (var part in parts.Where(p => Regex.IsMatch(field, p.field)).SelectMany(p => p.parts))
            if (placeholder.AddComponent(part) is MyWayPoint walker) Fill(walker);
        if (Regex.IsMatch(field, vehicles)) placeholder.tag = "Player";
        if (Regex.IsMatch(field, "tyres|Tyres")) placeholder.GetComponent<AutoMoveAndRotate>().enabled = false;
        if (field == "loadingBar") placeholder.GetComponent<Image>().fillAmount = 0;
        if (Regex.IsMatch(field, hidden)) placeholder.SetActive(false);
        return type == typeof(GameObject) ? placeholder : placeholder.GetComponent(type) ?? placeholder.AddComponent(type);
    }
}
