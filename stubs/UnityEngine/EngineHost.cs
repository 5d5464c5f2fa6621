// Stand-in for the Unity engine (not Unity's code): the host's controls (not Unity API) that drive the frames.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class EngineHost
    {
        static readonly List<GameObject> world = new List<GameObject>();
        static readonly List<Object> endOfFrame = new List<Object>();
        static readonly List<(Object obj, double due)> timed = new List<(Object, double)>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static long frame;
        internal static double now;

        public static string ResourcesPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");
        public static List<string> OpenedURLs { get; } = new List<string>();

        // Live root objects in creation order.
        public static IEnumerable<GameObject> Roots =>
            world.Where(go => !go.destroyed && go.transform.parentTransform == null).ToList();

        internal static void Register(GameObject go)
        {
            go.inWorld = true;
            world.Add(go);
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (Object.IsNull(obj))
                return;
            if (delay < 0)
                endOfFrame.Add(obj);
            else
                timed.Add((obj, now + delay));
        }

        // One frame: Start (once) and Update of every MonoBehaviour on an active object, then the
        // coroutines, then the destroys that are due. Objects made during the frame first update next frame.
        public static void Step(float deltaTime)
        {
            frame++;
            Time.unscaledDeltaTime = deltaTime;
            // In this stub deltaTime is the raw step with no time scale applied, unlike Unity,
            // which multiplies it by Time.timeScale.
            Time.deltaTime = deltaTime;
            now += Time.deltaTime;

            world.RemoveAll(go => go.destroyed);
            var behaviours = new List<MonoBehaviour>();
            foreach (GameObject root in Roots)
                if (root.activeInHierarchy)
                    Collect(root, behaviours);
            foreach (MonoBehaviour mb in behaviours)
            {
                if (!Runs(mb))
                    continue;
                if (!mb.started)
                {
                    mb.started = true;
                    mb.SendMessage("Start");
                    if (!Runs(mb))
                        continue;
                }
                mb.SendMessage("Update");
            }

            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done)
                    continue;
                if (co.owner == null || !co.owner.gameObject.activeInHierarchy)
                    co.done = true;   // Unity stops the coroutines of destroyed or deactivated objects
                else if (co.Ready)
                    co.Advance();
            }
            coroutines.RemoveAll(co => co.done);

            var due = new List<Object>(endOfFrame);
            endOfFrame.Clear();
            foreach (var entry in timed.ToArray())
            {
                if (entry.due <= now + 1e-6)
                {
                    due.Add(entry.obj);
                    timed.Remove(entry);
                }
            }
            foreach (Object obj in due)
                Object.DestroyImmediate(obj);
        }

        /// <summary>
        /// Only activeInHierarchy is checked here, so a MonoBehaviour whose enabled is false still
        /// gets Start and Update in this stub, unlike Unity, which skips disabled behaviours.
        /// </summary>
        static bool Runs(MonoBehaviour mb) => mb != null && mb.gameObject.activeInHierarchy;

        static void Collect(GameObject go, List<MonoBehaviour> into)
        {
            foreach (Component c in go.components)
                if (c is MonoBehaviour mb)
                    into.Add(mb);
            foreach (Transform child in go.transform.children)
                if (child.gameObject.active)
                    Collect(child.gameObject, into);
        }

        // Steps frames of deltaTime until that many seconds have passed.
        public static void Run(float seconds, float deltaTime = 1f / 30f)
        {
            for (double passed = 0; passed + 1e-6 < seconds; passed += deltaTime)
                Step(deltaTime);
        }

        // Empties the world (objects, destroys, coroutines, main camera, resource cache, URLs); time back to 0.
        public static void Reset()
        {
            foreach (GameObject go in world.ToArray())
                Object.DestroyImmediate(go);
            world.Clear();
            endOfFrame.Clear();
            timed.Clear();
            coroutines.Clear();
            Camera.mainCamera = null;
            Resources.cache.Clear();
            OpenedURLs.Clear();
            frame = 0;
            now = 0;
            Time.deltaTime = 0;
            Time.unscaledDeltaTime = 0;
        }

        // The screen as text: one line per active object, two spaces per level, with what it shows.
        public static string DescribeScreen()
        {
            var sb = new StringBuilder();
            foreach (GameObject root in Roots)
                if (root.active)
                    Describe(root, 0, sb);
            return sb.ToString();
        }

        static void Describe(GameObject go, int depth, StringBuilder sb)
        {
            var parts = new List<string>();
            foreach (Component c in go.components)
            {
                if (c is Text text)
                    parts.Add("Text \"" + (text.text ?? "").Replace("\n", "\\n") + "\"");
                else if (c is Image image)
                    parts.Add("Image " + (image.sprite != null ? image.sprite.name : "none"));
                else if (c is SpriteRenderer sr)
                    parts.Add("SpriteRenderer " + (sr.sprite != null ? sr.sprite.name : "none"));
                else if (c is Button button)
                    parts.Add(button.interactable ? "Button" : "Button (disabled)");
            }
            sb.Append(' ', depth * 2).Append(go.name);
            if (parts.Count > 0)
                sb.Append(": ").Append(string.Join(", ", parts));
            sb.Append('\n');
            foreach (Transform child in go.transform.children)
                if (child.gameObject.active)
                    Describe(child.gameObject, depth + 1, sb);
        }
    }
}
