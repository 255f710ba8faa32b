// Stand-in for Unity's player, the host program: it loads a scene that the caller builds, runs
// frames, passes on input and collisions, and sets serialized fields as a scene file would.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        // Per-frame work after Update (coroutines, tweens, ad loads): each returns false when done.
        internal static List<Func<bool>> tasks = new List<Func<bool>>();

        // Destroys the objects not kept by DontDestroyOnLoad, builds the new scene, then wakes it.
        public static void LoadScene(Action build)
        {
            GameObject.all.Where(g => g.transform.parent == null && !g.kept).ToList().ForEach(g => g.Kill());
            int first = GameObject.all.Count;
            build();
            List<GameObject> created = GameObject.all.Skip(first).ToList();
            created.ForEach(g => g.live = true);
            created.ForEach(g => g.Activate(true));
            SceneManager.sceneLoaded?.Invoke(new SceneManagement.Scene(), LoadSceneMode.Single);
        }

        // One frame of the given length: Start, Update, coroutines and tweens, LateUpdate.
        public static void Frame(float seconds)
        {
            Time.unscaledDeltaTime = seconds;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            List<MonoBehaviour> behaviours = GameObject.all.Where(g => g.live).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            List<Func<bool>> due = tasks.ToList();
            foreach (MonoBehaviour b in behaviours.Where(b => !b.started && b.gameObject.activeInHierarchy))
            {
                b.started = true;
                Send(b, "Start");
            }
            void Each(string message)
            {
                foreach (MonoBehaviour b in behaviours.Where(b => b.started && b.gameObject.activeInHierarchy)) Send(b, message);
            }
            Each("Update");
            foreach (Func<bool> task in due)
            {
                bool more = false;
                try { more = task(); } catch (Exception e) { Debug.Log(e); }
                if (!more) tasks.Remove(task);
            }
            Each("LateUpdate");
            Input.touches = new Touch[0];
            Input.mouseButtonDown = false;
        }

        public static void Trigger(GameObject target, Collider other) =>
            target.components.OfType<MonoBehaviour>().Where(b => b.gameObject.activeInHierarchy).ToList().ForEach(b => Send(b, "OnTriggerEnter", other));

        // Calls a script's message by name, public or not; like Unity, logs what it throws.
        internal static void Send(MonoBehaviour b, string message, params object[] args)
        {
            try
            {
                b.GetType().GetMethod(message, Members)?.Invoke(b, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException);
            }
        }

        public static T Set<T>(this T target, string field, object value)
        {
            for (Type t = target.GetType(); ; t = t.BaseType)
            {
                FieldInfo f = t.GetField(field, Members | BindingFlags.DeclaredOnly);
                if (f != null)
                {
                    f.SetValue(target, value);
                    return target;
                }
            }
        }

        // Ends the game as quitting would; PlayerPrefs stay.
        internal static void Quit()
        {
            GameObject.all.Where(g => g.transform.parent == null).ToList().ForEach(g => g.Kill());
            tasks.Clear();
            Time.timeScale = 1;
            GoogleMobileAds.Api.RewardBasedVideoAd.Reset();
            GoogleMobileAds.Api.MobileAds.noFill = false;
            AppStore.approved = false;
        }
    }
}
