// Stand-in members for the host alone (Unity has none of these): load a scene, run frames, hold or lift
// the pointer, tap a button or toggle, sweep the pointer over an object, and reset all state between runs.
using System.IO;
using System.Linq;
using UnityEngine.Purchasing;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Host
    {
        const float FrameTime = 1f / 60;

        public static void LoadScene(string file) => Prefabs.LoadScene(File.ReadAllText(file));
        public static GameObject[] Roots() => GameObject.roots.Select(r => r.gameObject).ToArray();

        // One frame: Start for what has not started, Update, coroutines, then what was destroyed goes.
        public static void Frame()
        {
            Time.deltaTime = FrameTime;
            Time.time += FrameTime;
            Time.frameCount++;
            for (var pending = Unstarted(); pending.Any(); pending = Unstarted())
                foreach (var b in pending.Where(b => !b.started && b.gameObject.live))
                {
                    b.started = true;
                    b.Call("Start");
                }
            foreach (var b in GameObject.LiveBehaviours())
                if (b.gameObject.live) b.Call("Update");
            MonoBehaviour.ResumeRoutines();
            GameObject.DestroyPending();
        }

        static MonoBehaviour[] Unstarted() => GameObject.LiveBehaviours().Where(b => !b.started).ToArray();

        public static void Run(float seconds)
        {
            for (int i = 0; i < Mathf.Round(seconds / FrameTime); i++) Frame();
        }

        public static void Pointer(bool down, Vector2 position)
        {
            Input.pointerDown = down;
            Input.mousePosition = position;
        }

        // A tap on the Button or Toggle at the path, if it is active and interactable.
        public static bool Tap(string path)
        {
            var target = GameObject.Find(path)?.GetComponent<Selectable>();
            if (target == null || !target.interactable) return false;
            if (target is Toggle toggle) toggle.isOn = !toggle.isOn;
            else ((Button)target).onClick.Invoke();
            return true;
        }

        // The pointer held down and swept over the object's rect, a row at a time, one point a frame, then lifted.
        public static bool Scratch(string path)
        {
            var rect = GameObject.Find(path)?.GetComponent<RectTransform>();
            if (rect == null) return false;
            var min = (Vector2)rect.position + rect.rect.min;
            for (float y = 20; y < rect.sizeDelta.y; y += 40)
                for (float x = 20; x < rect.sizeDelta.x; x += 40)
                {
                    Pointer(true, min + new Vector2(x, y));
                    Frame();
                }
            Pointer(false, Input.mousePosition);
            Frame();
            return true;
        }

        public static void Reset()
        {
            GameObject.roots.ForEach(r => r.gameObject.MarkDestroyed());
            GameObject.roots.Clear();
            GameObject.pendingDestroy.Clear();
            MonoBehaviour.routines.Clear();
            Resources.loaded.Clear();
            PlayerPrefs.Open(null);
            Time.time = 0;
            Time.frameCount = 0;
            Pointer(false, Vector2.zero);
            FakeStore.Pays = false;
            AdManager.AdsShown = 0;
        }
    }
}
