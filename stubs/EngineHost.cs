// Stand-in for the Unity engine's player loop: the host (the example or a test) builds a scene's
// objects, runs frames of a fixed step and builds the scene that SceneManager asks for. Messages
// (Awake, Start, Update...) are found by name on the class and its base classes, private ones too.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        public static float step = 0.02f;
        public static Action<string> buildScene;
        public static Dictionary<string, Object> resources = new Dictionary<string, Object>();

        internal static List<GameObject> objects = new List<GameObject>();
        private static List<Invocation> invocations = new List<Invocation>();
        private static List<GameObject> dying = new List<GameObject>();
        private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        private static Dictionary<(Type, string, Type), MethodInfo> methods = new Dictionary<(Type, string, Type), MethodInfo>();
        private static string nextScene;
        private static int sceneDelay;

        private class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public float due;
            public float rate;
        }

        public static GameObject prefab(string name)
        {
            return new GameObject(name) { isPrefab = true };
        }

        public static void run(float seconds)
        {
            for (int frames = (int)Math.Ceiling(seconds / step); frames > 0; frames--)
            {
                frame();
            }
        }

        public static void frame()
        {
            Time.deltaTime = step * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (Behaviour behaviour in behaviours().Where(b => !b.started))
            {
                behaviour.started = true;
                message(behaviour, "Start", null, false);
            }
            if (Time.timeScale > 0)
            {
                // Runs exactly once per frame whatever the step, unlike Unity, which runs
                // FixedUpdate once for each whole Time.fixedDeltaTime interval that has passed.
                each("FixedUpdate");
            }
            triggers();
            each("Update");
            invocations.RemoveAll(i => i.target == null);
            foreach (Invocation invocation in invocations.Where(i => i.due <= Time.time).ToArray())
            {
                invocation.due += invocation.rate;
                if (invocation.rate <= 0)
                {
                    invocations.Remove(invocation);
                }
                if (!message(invocation.target, invocation.method, null, false))
                {
                    Debug.LogError("Trying to Invoke method: " + invocation.method + " couldn't be called.");
                }
            }
            GUI.labels.Clear();
            each("OnGUI");
            foreach (GameObject gameObject in dying.ToArray())
            {
                remove(gameObject);
            }
            dying.Clear();
            if (nextScene != null && sceneDelay-- == 0)
            {
                loadScene(nextScene);
            }
        }

        // Drops the current scene's objects and has the host build the named one.
        public static void loadScene(string name)
        {
            nextScene = null;
            foreach (GameObject gameObject in objects.Where(o => o.transform.parent == null && !o.isPrefab).ToArray())
            {
                remove(gameObject);
            }
            touching.Clear();
            buildScene(name);
        }

        // An async load completes at the end of the next frame, so that frame still runs.
        internal static void requestScene(string name)
        {
            nextScene = name;
            sceneDelay = 1;
        }

        internal static List<GameObject> scene()
        {
            return objects.Where(o => o.running).ToList();
        }

        private static List<Behaviour> behaviours()
        {
            return scene().SelectMany(o => o.components.OfType<Behaviour>()).Where(b => b.enabled).ToList();
        }

        private static void each(string name)
        {
            foreach (Behaviour behaviour in behaviours().Where(b => b.started))
            {
                if (behaviour.enabled && behaviour.gameObject.running)
                {
                    message(behaviour, name, null, false);
                }
            }
        }

        internal static bool message(Component target, string name, object arg, bool hasArg)
        {
            Type argType = hasArg ? arg?.GetType() ?? typeof(object) : null;
            (Type, string, Type) key = (target.GetType(), name, argType);
            if (!methods.TryGetValue(key, out MethodInfo method))
            {
                for (Type type = target.GetType(); method == null && type != typeof(Component); type = type.BaseType)
                {
                    method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == name && (m.GetParameters().Length == 0
                            || argType != null && m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsAssignableFrom(argType)))
                        .OrderBy(m => m.GetParameters().Length == 0 && hasArg)
                        .FirstOrDefault();
                }
                methods[key] = method;
            }
            if (method == null)
            {
                return false;
            }
            method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 1 ? new[] { arg } : null, null);
            return true;
        }

        internal static void sendMessage(GameObject gameObject, string name, object arg, bool hasArg)
        {
            bool received = false;
            foreach (Component component in gameObject.components.ToArray())
            {
                received |= message(component, name, arg, hasArg);
            }
            if (!received)
            {
                Debug.LogError("SendMessage " + name + " has no receiver!");
            }
        }

        internal static void invoke(MonoBehaviour target, string method, float time, float rate)
        {
            invocations.Add(new Invocation { target = target, method = method, due = Time.time + time, rate = rate });
        }

        internal static void setActive(GameObject gameObject, bool value)
        {
            if (gameObject.selfActive == value)
            {
                return;
            }
            List<GameObject> subtree = gameObject.subtree();
            bool[] wasRunning = subtree.Select(o => o.running).ToArray();
            gameObject.selfActive = value;
            for (int i = 0; i < subtree.Count; i++)
            {
                if (!wasRunning[i] && subtree[i].running)
                {
                    subtree[i].components.ToList().ForEach(wake);
                }
                else if (wasRunning[i] && !subtree[i].running)
                {
                    sleep(subtree[i]);
                }
            }
        }

        // Awake once and OnEnable, when the component's object runs in the scene.
        internal static void wake(Component component)
        {
            if (!component.gameObject.running)
            {
                return;
            }
            if (!component.awoken)
            {
                component.awoken = true;
                message(component, "Awake", null, false);
            }
            if (component is Behaviour behaviour && behaviour.enabled)
            {
                message(component, "OnEnable", null, false);
            }
        }

        private static void sleep(GameObject gameObject)
        {
            foreach (Behaviour behaviour in gameObject.components.OfType<Behaviour>().Where(b => b.enabled).ToArray())
            {
                message(behaviour, "OnDisable", null, false);
            }
        }

        internal static void destroy(Object obj)
        {
            // Only GameObjects are queued; destroying a component does nothing in this stub,
            // unlike Unity, which removes the component.
            if (obj is GameObject gameObject)
            {
                dying.Add(gameObject);
            }
        }

        private static void remove(GameObject gameObject)
        {
            if (gameObject.isDestroyed)
            {
                return;
            }
            foreach (GameObject part in gameObject.subtree())
            {
                if (part.running)
                {
                    // Running parts get OnDisable but no OnDestroy, unlike Unity, which also calls
                    // OnDestroy on the components of a destroyed object.
                    sleep(part);
                }
                part.isDestroyed = true;
                objects.Remove(part);
            }
            gameObject.transform.parent = null;
        }

        internal static GameObject instantiate(GameObject original)
        {
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            GameObject clone = copy(original, null, copies);
            clone.name = original.name + "(Clone)";
            // References inside the copied hierarchy point at the copies, as in the engine.
            foreach (Component component in copies.Values.OfType<Component>())
            {
                for (Type type = component.GetType(); type != typeof(Object); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (field.GetValue(component) is Object value && copies.TryGetValue(value, out Object replacement))
                        {
                            field.SetValue(component, replacement);
                        }
                    }
                }
            }
            clone.subtree().ForEach(o => o.components.ToList().ForEach(wake));
            return clone;
        }

        private static GameObject copy(GameObject original, Transform parent, Dictionary<Object, Object> copies)
        {
            GameObject clone = new GameObject(original.name) { tag = original.tag, layer = original.layer, selfActive = original.selfActive };
            clone.transform.parent = parent;
            clone.transform.position = original.transform.position;
            clone.transform.rotation = original.transform.rotation;
            clone.transform.localScale = original.transform.localScale;
            copies[original] = clone;
            copies[original.transform] = clone.transform;
            foreach (Component component in original.components.Where(c => !(c is Transform)))
            {
                Component cloned = component.copy();
                cloned.owner = clone;
                cloned.awoken = false;
                cloned.started = false;
                clone.components.Add(cloned);
                copies[component] = cloned;
            }
            foreach (Transform child in original.transform.children)
            {
                copy(child.gameObject, clone.transform, copies);
            }
            return clone;
        }

        internal static List<Collider> colliders()
        {
            return scene().SelectMany(o => o.components.OfType<Collider>()).Where(c => c.enabled).ToList();
        }

        // OnTriggerEnter reaches both objects when a collider starts overlapping a trigger.
        private static void triggers()
        {
            List<Collider> all = colliders();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    // Any pair with a trigger counts, with no Rigidbody needed, unlike Unity,
                    // where trigger messages need a Rigidbody or CharacterController on one side.
                    if (!all[i].isTrigger && !all[j].isTrigger)
                    {
                        continue;
                    }
                    if (!all[i].bounds.intersects(all[j].bounds))
                    {
                        // Ending an overlap only forgets the pair: no OnTriggerExit is sent, nor
                        // OnTriggerStay while overlapping, unlike Unity, which sends both.
                        touching.Remove((all[i], all[j]));
                    }
                    else if (touching.Add((all[i], all[j])))
                    {
                        all[i].gameObject.components.ToList().ForEach(c => message(c, "OnTriggerEnter", all[j], true));
                        all[j].gameObject.components.ToList().ForEach(c => message(c, "OnTriggerEnter", all[i], true));
                    }
                }
            }
        }
    }
}
