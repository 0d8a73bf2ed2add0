// Stand-in for the Unity player's loop and scene manager (the host side of the engine stand-in):
// it loads a scene through the builder that the host registers and runs frames, sending the
// scripts their messages in Unity's order. An exception in one script's message is printed and
// the frame goes on, as Unity's console does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        /// <summary>
        /// Every frame advances a fixed 0.02 s before timeScale is applied; in Unity, a frame's
        /// length varies.
        /// </summary>
        public const float frameTime = 0.02f;
        /// <summary>The host's: builds the named scene's objects.</summary>
        public static Action<string> sceneBuilder;
        public static string sceneName;
        /// <summary>Set by Application.Quit: the host's loop ends.</summary>
        public static bool quit;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(MonoBehaviour owner, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly List<(Object obj, float due)> destroys = new List<(Object, float)>();
        static readonly List<(MonoBehaviour owner, IEnumerator routine, float due)> coroutines = new List<(MonoBehaviour, IEnumerator, float)>();
        static readonly List<Contact> contacts = new List<Contact>();
        internal static HashSet<string> keysUp = new HashSet<string>();
        static HashSet<string> keysReleased = new HashSet<string>();
        internal static string pendingScene;
        internal static AsyncOperation loading;

        public static IEnumerable<GameObject> Objects => objects.ToList();

        internal static IEnumerable<MonoBehaviour> Active() =>
            Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>().ToList()).ToList();

        /// <summary>The old scene's objects go, the builder makes the new one's, then Awake, OnEnable and Start run.</summary>
        public static void Load(string name)
        {
            // Scripts get OnDisable but no OnDestroy, here and in Remove; Unity sends OnDestroy to
            // destroyed scripts.
            foreach (var b in Active().Where(b => b.awoken && b.enabled)) Send(b, "OnDisable");
            foreach (var o in objects) o.destroyed = true;
            objects.Clear(); invokes.Clear(); destroys.Clear(); coroutines.Clear(); contacts.Clear();
            loading = null;
            Debug.lastFrame.Clear(); Debug.thisFrame.Clear();
            sceneName = name;
            sceneBuilder(name);
            WakeUp();
        }

        /// <summary>Awake and OnEnable on each newly active script, then Start on each before its first Update.</summary>
        static void WakeUp()
        {
            foreach (var b in Active().Where(b => !b.awoken))
            {
                b.awoken = true;
                Send(b, "Awake");
                if (b.enabled) Send(b, "OnEnable");
            }
            foreach (var b in Active().Where(b => b.awoken && b.enabled && !b.started))
            {
                b.started = true;
                Send(b, "Start");
            }
        }

        public static void KeyUp(string name) => keysReleased.Add(name);

        /// <summary>A contact of two objects: Enter next frame, Stay for the seconds given (one frame at least), then Exit.</summary>
        public static void Touch(GameObject a, GameObject b, bool trigger, float seconds) =>
            contacts.Add(new Contact { a = a, b = b, trigger = trigger, stays = Math.Max(1, (int)Math.Round(seconds / frameTime)) });

        public static void Frame()
        {
            Time.deltaTime = frameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            (Debug.lastFrame, Debug.thisFrame) = (Debug.thisFrame, Debug.lastFrame); Debug.thisFrame.Clear();
            keysUp = keysReleased;
            keysReleased = new HashSet<string>();
            WakeUp();
            // Contacts come only from the host's Touch calls; unlike in Unity, no physics engine
            // detects them.
            foreach (var c in contacts.ToList()) c.Step();
            // Update is the only per-frame message here; Unity also sends FixedUpdate and
            // LateUpdate.
            foreach (var b in Active().Where(b => b.enabled && b.gameObject.activeInHierarchy)) Send(b, "Update");
            // Sent with layer 0 to every script on an object with an enabled Animator; Unity sends
            // OnAnimatorIK only when the controller's layer has IK Pass on.
            foreach (var b in Active().Where(b => b.GetComponent<Animator>()?.enabled == true)) Send(b, "OnAnimatorIK", 0);
            foreach (var i in invokes.Where(i => i.due <= Time.time).ToList())
            {
                invokes.Remove(i);
                if (!i.owner.gameObject.destroyed) Send(i.owner, i.method);
            }
            foreach (var r in coroutines.ToList())
            {
                coroutines.Remove(r);
                if (r.owner.gameObject.activeInHierarchy) Resume(r.owner, r.routine, r.due);
            }
            foreach (var d in destroys.Where(d => d.due <= Time.time).ToList())
            {
                destroys.Remove(d);
                Remove(d.obj);
            }
            if (loading != null)
            {
                // Progress grows a fixed 0.1 per frame up to 0.9, unlike Unity, where progress
                // follows the actual load.
                if (loading.allowSceneActivation && loading.progress >= 0.9f)
                {
                    loading.progress = 1;
                    loading.isDone = true;
                    pendingScene = loading.scene;
                }
                else loading.progress = Math.Min(0.9f, loading.progress + 0.1f);
            }
            if (pendingScene != null)
            {
                var name = pendingScene;
                pendingScene = null;
                Load(name);
            }
        }

        internal static void Start(MonoBehaviour owner, IEnumerator routine) => Resume(owner, routine, 0);

        /// <summary>`yield return null` resumes next frame, a WaitForSeconds after that much game time.</summary>
        static void Resume(MonoBehaviour owner, IEnumerator routine, float due)
        {
            if (Time.time < due)
            {
                coroutines.Add((owner, routine, due));
                return;
            }
            try
            {
                if (routine.MoveNext())
                    coroutines.Add((owner, routine, routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0));
            }
            catch (Exception e)
            {
                Report(e, owner, "coroutine");
            }
        }

        static void Remove(Object obj)
        {
            if (obj is Component c)
            {
                c.gameObject.components.Remove(c);
                return;
            }
            var gameObject = (GameObject)obj;
            foreach (var o in gameObject.Tree().ToList())
            {
                foreach (var b in o.components.OfType<MonoBehaviour>().Where(b => b.awoken && b.enabled && o.activeInHierarchy)) Send(b, "OnDisable");
                o.destroyed = true;
                objects.Remove(o);
            }
            gameObject.transform.parent = null;
        }

        /// <summary>Calls the script's method of that name, private ones too, if it has one.</summary>
        public static object Send(MonoBehaviour b, string method, params object[] args)
        {
            var m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                return m?.Invoke(b, m.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException, b, method);
                return null;
            }
        }

        static void Report(Exception e, MonoBehaviour b, string method) =>
            Debug.Log(e.GetType().Name + ": " + e.Message + " (" + b.GetType().Name + "." + method + " on " + b.gameObject.name + ")");

        class Contact
        {
            public GameObject a, b;
            public bool trigger;
            public int stays, frame;

            public void Step()
            {
                if (!a.activeInHierarchy || !b.activeInHierarchy)
                {
                    contacts.Remove(this);
                    return;
                }
                var phase = frame == 0 ? "Enter" : frame <= stays ? "Stay" : "Exit";
                if (phase == "Exit") contacts.Remove(this);
                frame++;
                Tell(a, b, phase);
                Tell(b, a, phase);
            }

            void Tell(GameObject to, GameObject other, string phase)
            {
                // A trigger contact adds a Collider to the other object if it has none; in Unity,
                // both objects need colliders for any contact.
                object arg = trigger ? other.GetComponent<Collider>() ?? other.AddComponent<Collider>() : new Collision { gameObject = other };
                foreach (var s in to.components.OfType<MonoBehaviour>().ToList())
                    Send(s, (trigger ? "OnTrigger" : "OnCollision") + phase, arg);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    /// <summary>Loads take effect at the end of the frame.</summary>
    public static class SceneManager
    {
        public static void LoadScene(string name) => PlayerLoop.pendingScene = name;
        public static Scene GetActiveScene() => new Scene { name = PlayerLoop.sceneName };
        public static AsyncOperation LoadSceneAsync(string name) => PlayerLoop.loading = new AsyncOperation { scene = name };
    }
}
