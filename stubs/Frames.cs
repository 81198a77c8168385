// The host's side of the engine stand-in (Unity is not here): the frame loop that Unity runs, and
// what the host does besides the scripts: prefabs kept outside the scene, and an empty world.
// Each frame: Start for new behaviours, FixedUpdate with the body moves at the fixed step, Update,
// due Invokes, coroutines and tweens, LateUpdate, then due Destroys. Only enabled behaviours on
// active objects get messages.
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.InputSystem;

namespace UnityEngine
{
    public static class Frames
    {
        internal sealed class Call
        {
            internal MonoBehaviour owner;
            internal string method;
            internal float due;
            internal int frame;
        }

        const float Epsilon = 1e-4f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Call> invokes = new List<Call>();
        internal static readonly List<Tween> tweens = new List<Tween>();
        static readonly List<(Object target, float due)> destroys = new List<(Object, float)>();
        internal static int frame;
        static float fixedTime;

        // A snapshot: the scripts may create or destroy objects while the caller walks it.
        internal static List<GameObject> Live() => objects.FindAll(go => go.activeInHierarchy);

        // A prefab: an object outside the scene that the scripts clone with Instantiate.
        public static GameObject Prefab(string name) => new GameObject(name) { asset = true };

        public static void Run(float seconds, float dt = 1f / 60f)
        {
            for (float t = 0; t < seconds - Epsilon; t += dt)
                Step(dt);
        }

        public static void Step(float dt = 1f / 60f)
        {
            frame++;
            Time.time += dt;
            Time.deltaTime = dt;
            foreach (MonoBehaviour m in Behaviours())
                if (!m.started && Running(m))
                {
                    m.started = true;
                    m.Message("Start");
                }
            while (fixedTime + Time.fixedDeltaTime <= Time.time + Epsilon)
            {
                fixedTime += Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Each("FixedUpdate");
                MoveBodies();
                Time.deltaTime = dt;
            }
            Each("Update");
            foreach (Call call in invokes.ToArray())
            {
                if (!Object.Alive(call.owner))
                    invokes.Remove(call);
                else if (call.frame < frame && Time.time >= call.due - Epsilon)
                {
                    invokes.Remove(call);
                    if (MonoBehaviour.Method(call.owner.GetType(), call.method) == null)
                        Debug.LogWarning("Trying to Invoke method: " + call.owner.GetType().Name + "." + call.method + " couldn't be called.");
                    else
                        call.owner.Message(call.method);
                }
            }
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!Object.Alive(c.owner) || !c.owner.gameObject.activeInHierarchy)
                    c.done = true;
                else if (!c.done && c.frame < frame && Time.time >= c.resumeAt - Epsilon)
                    c.Advance();
            }
            coroutines.RemoveAll(c => c.done);
            foreach (Tween tween in tweens.ToArray())
                if (!tween.done)
                    tween.Advance(dt);
            tweens.RemoveAll(t => t.done);
            Each("LateUpdate");
            foreach (var d in destroys.ToArray())
                if (Time.time >= d.due - Epsilon)
                {
                    destroys.Remove(d);
                    DestroyNow(d.target);
                }
            Input.EndFrame();
        }

        // An empty world at time 0, with no input and no pad.
        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components)
                    c.destroyed = true;
            }
            objects.Clear();
            coroutines.Clear();
            invokes.Clear();
            tweens.Clear();
            destroys.Clear();
            frame = 0;
            fixedTime = 0;
            Time.time = 0;
            Time.deltaTime = 0;
            Input.Clear();
            Gamepad.current = null;
        }

        static List<MonoBehaviour> Behaviours()
        {
            var found = new List<MonoBehaviour>();
            foreach (GameObject go in Live())
                foreach (Component c in go.components)
                    if (c is MonoBehaviour m)
                        found.Add(m);
            return found;
        }

        static bool Running(MonoBehaviour m) => Object.Alive(m) && m.enabled && m.gameObject.activeInHierarchy;

        static void Each(string message)
        {
            foreach (MonoBehaviour m in Behaviours())
                if (m.started && Running(m))
                    m.Message(message);
        }

        static void MoveBodies()
        {
            foreach (GameObject go in Live())
                foreach (Component c in go.components.ToArray())
                    if (c is Rigidbody2D body && body.bodyType != RigidbodyType2D.Static)
                    {
                        go.transform.position += (Vector3)(body.velocity * Time.deltaTime);
                        go.transform.Rotate(new Vector3(0, 0, body.angularVelocity * Time.deltaTime));
                    }
        }

        internal static void StopCoroutines(MonoBehaviour owner, System.Collections.IEnumerator routine)
        {
            foreach (Coroutine c in coroutines)
                if (c.owner == owner && (routine == null || c.routine == routine))
                    c.done = true;
        }

        internal static void ScheduleDestroy(Object target, float due) => destroys.Add((target, due));

        static void DestroyNow(Object target)
        {
            if (!Object.Alive(target))
                return;
            if (target is GameObject go)
            {
                go.transform.parent?.children.Remove(go.transform);
                DestroyTree(go);
            }
            else if (target is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else
                target.destroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components)
                c.destroyed = true;
            objects.Remove(go);
            foreach (Transform child in go.transform.children.ToArray())
                DestroyTree(child.gameObject);
        }
    }
}
