// The start: plays the Unity player's part and no more. It builds the scene's root objects as the
// game's scene holds them, steps the player loop in real time (about 30 frames a second) and runs
// the commands typed on standard input, one a line: screen, click NAME [N], type NAME TEXT, key NAME, show NAME,
// wait SECONDS, quit. End of input also ends.
using System;
using System.Linq;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;

namespace TELRELIN.Host
{
    public static class Program
    {
        public static void Main()
        {
            HostSession session = new HostSession();
            session.Start();

            // Lines are read on a background thread, so frames keep running while no line comes.
            BlockingCollection<string> lines = new BlockingCollection<string>();
            Thread reader = new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                    lines.Add(line);
                lines.CompleteAdding();
            });
            reader.IsBackground = true;
            reader.Start();

            while (!session.Quit)
            {
                string line;
                if (lines.TryTake(out line))
                    Console.Write(session.Run(line));
                else if (lines.IsCompleted)
                    break;
                else
                    session.Frame();
            }
        }
    }

    /// <summary>
    /// One run of the game in this process: the scene, the frame clock and the player's commands.
    /// Commands run on the thread that steps the frames; Run returns the text the host prints.
    /// </summary>
    public class HostSession
    {
        public const double FrameSeconds = 1.0 / 30.0;

        public GameMainObject Main { get; private set; }
        public bool Quit { get; private set; }

        readonly Stopwatch m_Clock = Stopwatch.StartNew();
        double m_NextFrame;

        /// <summary>
        /// Builds the scene's root objects: the UI root with its panel and camera, the publisher
        /// plug-in, and the game's main object with its inspector values.
        /// </summary>
        public void Start()
        {
            GameObject uiRoot = new GameObject("UI Root");
            UIPanel mainPanel = uiRoot.AddComponent<UIPanel>();
            GameObject cameraObject = new GameObject("Camera");
            cameraObject.transform.parent = uiRoot.transform;
            cameraObject.AddComponent<Camera>();
            UICamera cameraMain = cameraObject.AddComponent<UICamera>();

            new GameObject("GameBossPlugin").AddComponent<GameBossPlugin>();

            // Inactive while it is filled in, so that Awake sees the inspector values.
            GameObject mainObject = new GameObject("GameMainObject");
            mainObject.SetActive(false);
            mainObject.AddComponent<DataLoadManager>();
            Main = mainObject.AddComponent<GameMainObject>();
            Main.g_ServerType = GData.SERVERTYPE.LOCAL;
            Main.g_LoadType = GData.LoadType.TestCut;
            Main.g_PatchType = GData.PatchType.NONE;
            Main.g_LanguageType = GData.LanguageType.Chinese;
            Main.m_MainPanel = mainPanel;
            Main.m_CameraMain = cameraMain;
            Main.m_BGMAudioSource = mainObject.AddComponent<AudioSource>();
            Main.m_LoadingNoticeList = new List<string>();
            // The event features the scene switches on: tower and association buildings, the world
            // boss button, the arena, and the mineral war, guild and exchange parts of the home screen.
            Main.m_bTower = Main.m_bAssciation = Main.m_bWorldBoss = Main.m_bPVP = true;
            Main.m_isMineralWar = Main.m_isGuild = Main.m_isExchange = true;
            // The developer build's map editor button on the title screen: TELRELIN_MAPEDITER=1.
            Main.m_bMapEditer = Environment.GetEnvironmentVariable("TELRELIN_MAPEDITER") == "1";
            Main.m_bEncounterBattle = true;         // encounter bosses appear after won battles
            Main.m_bTutor = true;                   // the tutorial runs for a player whose tutorial flags are not set
            mainObject.SetActive(true);
        }

        /// <summary>Steps one frame, at most 30 a second of real time.</summary>
        public void Frame()
        {
            double wait = m_NextFrame - m_Clock.Elapsed.TotalSeconds;
            if (wait > 0)
                Thread.Sleep(TimeSpan.FromSeconds(wait));
            m_NextFrame = m_Clock.Elapsed.TotalSeconds + FrameSeconds;
            try
            {
                PlayerLoop.Step();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
            }
        }

        /// <summary>Lets frames run for the given seconds of real time.</summary>
        public void Wait(double seconds)
        {
            double end = m_Clock.Elapsed.TotalSeconds + seconds;
            do
                Frame();
            while (m_Clock.Elapsed.TotalSeconds < end);
        }

        /// <summary>Runs one command line and returns what it prints.</summary>
        public string Run(string command)
        {
            string[] parts = command.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0)
                return string.Empty;
            try
            {
                switch (parts[0])
                {
                    case "screen":
                        return Screen();
                    case "click":
                        return Click(parts[1], parts.Length > 2 ? int.Parse(parts[2], CultureInfo.InvariantCulture) : 0);
                    case "show":
                        return Show(parts[1]);
                    case "key":
                        Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), parts[1]));
                        Frame();
                        return string.Empty;
                    case "type":
                        return Type(parts[1], parts.Length > 2 ? parts[2] : string.Empty);
                    case "wait":
                        Wait(double.Parse(parts[1], CultureInfo.InvariantCulture));
                        return string.Empty;
                    case "quit":
                        Quit = true;
                        return string.Empty;
                }
            }
            catch (Exception e)
            {
                return "error: " + command + ": " + e + "\n";
            }
            return "unknown command: " + command + "\n";
        }

        /// <summary>
        /// Each active window under the UI root (and any other active root object that shows
        /// something), the text of its active labels, and the objects a tap would reach.
        /// </summary>
        public string Screen()
        {
            StringBuilder sb = new StringBuilder();
            foreach (GameObject window in Windows())
            {
                StringBuilder content = new StringBuilder();
                Walk(window, go =>
                {
                    UILabel label = go.GetComponents<UILabel>().FirstOrDefault();
                    if (label != null && label.enabled && !string.IsNullOrEmpty(label.text))
                        content.Append("  label ").Append(go.name).Append(": ").Append(label.text.Replace("\n", " ")).Append('\n');
                    if (IsTappable(go))
                        content.Append("  button ").Append(go.name).Append('\n');
                });
                if (content.Length > 0 || window.transform.parent != null)
                    sb.Append("window ").Append(window.name).Append('\n').Append(content);
            }
            return sb.ToString();
        }

        /// <summary>
        /// What screen leaves out of the newest active object of that name: its widget's width,
        /// a sprite's atlas and sprite name, its x position.
        /// </summary>
        public string Show(string name)
        {
            GameObject go = Find(name, 0);
            if (go == null)
                return "no active object " + name + "\n";
            StringBuilder sb = new StringBuilder("object ").Append(name);
            UIWidget widget = go.GetComponent<UIWidget>();
            if (widget != null)
                sb.Append(" width ").Append(widget.width);
            UISprite sprite = go.GetComponent<UISprite>();
            if (sprite != null)
                sb.Append(" atlas ").Append(sprite.atlas != null ? sprite.atlas.name : "-").Append(" sprite ").Append(sprite.spriteName);
            sb.Append(" x ").Append(go.transform.localPosition.x.ToString(CultureInfo.InvariantCulture));
            return sb.Append('\n').ToString();
        }

        /// <summary>
        /// The nth (from 1) active object of that name in the order screen lists them, else the newest
        /// ("PARENT/NAME": the newest of those whose parent has that name).
        /// </summary>
        GameObject Find(string name, int nth)
        {
            if (nth > 0)
                return FindNth(name, nth);
            int slash = name.LastIndexOf('/');
            return slash < 0 ? FindNewest(name) : FindNewest(name.Substring(slash + 1), name.Substring(0, slash));
        }

        /// <summary>Taps the newest active object of that name, or the nth (from 1) in the order screen lists them;
        /// an object whose collider is switched off takes no tap.</summary>
        public string Click(string name, int nth = 0)
        {
            GameObject go = Find(name, nth);
            if (go == null)
                return "no active object " + name + "\n";
            if (ColliderOff(go))
                return "not tappable " + name + "\n";
            // A finger that presses and lifts on the object where it is (UI units of 1280x720 around the centre), then the tap.
            UIEventListener listener = go.GetComponent<UIEventListener>();
            if (listener != null && listener.onPress != null)
            {
                Vector3 at = go.transform.position;
                Input.mousePosition = new Vector3((at.x + 640f) * UnityEngine.Screen.width / 1280f, (at.y + 360f) * UnityEngine.Screen.height / 720f, 0f);
                UICamera.Notify(go, "OnPress", true);
                UICamera.Notify(go, "OnPress", false);
            }
            UICamera.Notify(go, "OnClick", null);
            Frame();
            return string.Empty;
        }

        /// <summary>Fills the input field of the newest active object of that name.</summary>
        public string Type(string name, string text)
        {
            GameObject go = FindNewest(name);
            UIInput input = go != null ? go.GetComponents<UIInput>().FirstOrDefault() : null;
            if (input == null)
                return "no active input " + name + "\n";
            input.value = text;
            Frame();
            return string.Empty;
        }

        /// <summary>The newest active object of that name (the engine numbers objects as made).</summary>
        public GameObject FindNewest(string name, string parent = null)
        {
            GameObject found = null;
            foreach (GameObject root in PlayerLoop.GetRootGameObjects())
                Walk(root, go =>
                {
                    if (go.name == name && (parent == null || go.transform.parent != null && go.transform.parent.name == parent) && (found == null || go.GetInstanceID() > found.GetInstanceID()))
                        found = go;
                });
            return found;
        }

        /// <summary>The nth (from 1) active object of that name, windows in the order screen lists them.</summary>
        public GameObject FindNth(string name, int nth)
        {
            List<GameObject> found = new List<GameObject>();
            foreach (GameObject window in Windows())
                Walk(window, go => { if (go.name == name) found.Add(go); });
            return nth <= found.Count ? found[nth - 1] : null;
        }

        IEnumerable<GameObject> Windows()
        {
            Transform panel = Main.m_MainPanel.transform;
            for (int i = 0; i < panel.childCount; ++i)
            {
                GameObject child = panel.GetChild(i).gameObject;
                if (child.activeSelf && child.GetComponents<Camera>().FirstOrDefault() == null)
                    yield return child;
            }
            foreach (GameObject root in PlayerLoop.GetRootGameObjects())
            {
                if (root.activeSelf && root.transform != panel && root != Main.gameObject)
                    yield return root;
            }
        }

        static void Walk(GameObject go, Action<GameObject> visit)
        {
            if (go == null || !go.activeSelf)
                return;
            visit(go);
            for (int i = 0; i < go.transform.childCount; ++i)
                Walk(go.transform.GetChild(i).gameObject, visit);
        }

        /// <summary>A collider that is switched off lets no tap reach its object.</summary>
        static bool ColliderOff(GameObject go)
        {
            return go.GetComponents<Collider>().Any(c => !c.enabled);
        }

        /// <summary>
        /// A tap reaches an object with a click listener, a button, or a component with OnClick, unless its collider is off.
        /// </summary>
        static bool IsTappable(GameObject go)
        {
            if (ColliderOff(go))
                return false;
            UIEventListener listener = go.GetComponents<UIEventListener>().FirstOrDefault();
            if (listener != null && listener.onClick != null)
                return true;
            foreach (Component c in go.GetComponents<Component>())
            {
                if (c == null || c is UIEventListener)
                    continue;
                for (System.Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    if (t.Name == "UIButton" || t.Name == "UIImageButton")
                        return true;
                    if (t.GetMethod("OnClick", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null) != null)
                        return true;
                }
            }
            return false;
        }
    }
}
