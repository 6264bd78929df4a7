// A plain stand-in for the Unity engine: the frame step that Unity's player loop runs for the game's scripts.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        internal static readonly List<GameObject> live = new List<GameObject>();
        private static readonly List<(MonoBehaviour owner, IEnumerator routine, float resumeAt)> coroutines = new();
        private static HashSet<(Collider2D, Collider2D)> contacts = new();

        public static IReadOnlyList<GameObject> objects => live;

        // One frame: time, Start, movement, contacts, Update, coroutines, then the destroyed objects go.
        public static void Step(float seconds) {
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach(var behaviour in Components<MonoBehaviour>().Where(b => !b.started)) {
                behaviour.started = true;
                Send(behaviour, "Start", null);
            }
            // Bodies move once per Step by its deltaTime, with no fixed timestep and no pushing
            // apart of solid colliders, unlike Unity's physics.
            foreach(var body in Components<Rigidbody2D>()) {
                body.transform.position += body.velocity * Time.deltaTime;
            }
            var colliders = Components<Collider2D>();
            var touching = new HashSet<(Collider2D, Collider2D)>();
            // Every pair is tested, with or without a Rigidbody2D, while Unity needs at least one
            // in a pair for contact messages.
            for(int i = 0; i < colliders.Count; i++) {
                for(int j = i + 1; j < colliders.Count; j++) {
                    if(Overlap(colliders[i], colliders[j])) {
                        touching.Add((colliders[i], colliders[j]));
                    }
                }
            }
            foreach(var pair in touching) {
                Contact(contacts.Contains(pair) ? "Stay" : "Enter", pair);
            }
            foreach(var pair in contacts.Except(touching)) {
                Contact("Exit", pair);
            }
            contacts = touching;
            foreach(var behaviour in Components<MonoBehaviour>().Where(b => b.started)) {
                Send(behaviour, "Update", null);
            }
            var due = coroutines.Where(c => c.resumeAt <= Time.time).ToList();
            coroutines.RemoveAll(due.Contains);
            foreach(var (owner, routine, _) in due) {
                Resume(owner, routine);
            }
            live.RemoveAll(obj => obj.destroying);
            coroutines.RemoveAll(c => c.owner.gone);
            foreach(var pair in contacts.Where(p => p.Item1.gone || p.Item2.gone).ToList()) {
                contacts.Remove(pair);
                Contact("Exit", pair);
            }
        }

        // Empties the scene and sets time back, for tests.
        public static void Clear() {
            live.Clear();
            coroutines.Clear();
            contacts.Clear();
            Time.time = 0f;
            Time.deltaTime = 0f;
            Time.timeScale = 1f;
        }

        internal static List<T> Components<T>() => live.SelectMany(obj => obj.components).OfType<T>().ToList();

        // Runs a coroutine up to its next yield, and keeps it until its wait is over.
        internal static void Resume(MonoBehaviour owner, IEnumerator routine) {
            if(routine.MoveNext()) {
                // Any yield but WaitForSeconds, such as null, waits no time here, while Unity
                // holds a yield of null to the next frame.
                coroutines.Add((owner, routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0f)));
            }
        }

        // Calls the named message, private or not, on a live object's component that has it.
        internal static void Send(Component target, string message, object argument) {
            var method = target.GetType().GetMethod(message, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            if(method != null && !target.gone) {
                method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { argument }, null);
            }
        }

        private static bool Overlap(Collider2D a, Collider2D b) {
            Vector3 p = a.transform.position, q = b.transform.position;
            return System.Math.Abs(p.x - q.x) * 2 < a.size.x + b.size.x && System.Math.Abs(p.y - q.y) * 2 < a.size.y + b.size.y;
        }

        private static void Contact(string phase, (Collider2D a, Collider2D b) pair) {
            Touch(phase, pair.a, pair.b);
            Touch(phase, pair.b, pair.a);
        }

        // Trigger messages when either collider is a trigger, collision messages otherwise.
        private static void Touch(string phase, Collider2D self, Collider2D other) {
            bool trigger = self.isTrigger || other.isTrigger;
            foreach(var behaviour in self.gameObject.components.OfType<MonoBehaviour>().ToList()) {
                Send(behaviour, (trigger ? "OnTrigger" : "OnCollision") + phase + "2D", trigger ? other : new Collision2D { collider = other });
            }
        }
    }
}
