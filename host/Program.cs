// The engine's player: builds the scene, starts ApplicationMgr, runs frames, turns typed commands into input and
// prints the screen. Tests drive it in-process through Boot and Execute.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Qarth;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.UI;

namespace StoneHost
{
    /// <summary>
    /// A static host: Boot builds and starts the game once per process or test, then each Execute
    /// call runs one text command and returns what it printed. Commands that read the camera,
    /// singletons or panels rely on Boot having run first.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Screen-space mouse position from the last press or move; release lifts the button at
        /// this same point, and Boot resets it to the origin.
        /// </summary>
        static Vector3 s_Mouse;
        /// <summary>
        /// Set only by the quit command; Main stops reading input once it is true, and Boot clears
        /// it for the next run.
        /// </summary>
        public static bool quit;

        /// <summary>
        /// Engine.Reset comes first so a repeated Boot in the same process starts from a fresh
        /// engine. The save folder is made absolute and created before anything loads or saves
        /// there, and Scene.Build registers the assets before ApplicationMgr's singleton is read.
        /// Five frames are then stepped, so the first command sees the game after those frames.
        /// </summary>
        public static void Boot(string saveDir)
        {
            Engine.Reset();
            quit = false;
            s_Mouse = Vector3.zero;
            Application.persistentDataPath = Path.GetFullPath(saveDir);
            Directory.CreateDirectory(Application.persistentDataPath);
            Scene.Build();
            ApplicationMgr app = TMonoSingleton<ApplicationMgr>.S;
            for (int i = 0; i < 5; i++) Engine.Step();
        }

        static void Main(string[] args)
        {
            // The save folder comes from "--save <dir>", else the STONE_SAVE_DIR variable, else
            // ./save; a trailing "--save" with no value falls through to the variable.
            int at = Array.IndexOf(args, "--save");
            string save = at >= 0 && at + 1 < args.Length ? args[at + 1]
                : Environment.GetEnvironmentVariable("STONE_SAVE_DIR") ?? "./save";
            // The real stdout is kept before Console.Out is redirected, so results still reach it
            // while the game's own Console writes go elsewhere.
            TextWriter output = Console.Out;
            // The game's own logging goes to stderr with --log, else nowhere; stdout carries results only.
            Console.SetOut(args.Contains("--log") ? Console.Error : TextWriter.Null);
            Boot(save);
            string line;
            while (!quit && (line = Console.In.ReadLine()) != null)
            {
                output.Write(Execute(line));
                output.Flush();
            }
            // At end of input without a quit command, one is run anyway, so Engine.Quit and the
            // "saved" line still happen.
            if (!quit) output.Write(Execute("quit"));
        }

        /// <summary>
        /// Splits on any whitespace and passes the first word plus the rest of the trimmed line, so
        /// a click path keeps its inner spaces: "  click Top/Buy Now " gives a[0] = "click" and
        /// rest = "Top/Buy Now". A blank line returns an empty string. Any exception becomes one
        /// "error:" line naming the inner exception when there is one, and text printed before the
        /// throw is kept.
        /// </summary>
        public static string Execute(string line)
        {
            StringBuilder sb = new StringBuilder();
            string[] a = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (a.Length == 0) return "";
            try
            {
                Run(a, line.Trim().Substring(a[0].Length).Trim(), sb);
            }
            catch (Exception e)
            {
                sb.AppendLine("error: " + (e.InnerException ?? e).GetType().Name + ": " + (e.InnerException ?? e).Message);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Dispatches on the first word. tap, press, move, release and click each queue their input
        /// and then step one frame, so a following show sees the result. tap without coordinates
        /// aims at the first active stone, and prints a line instead of tapping when there is none.
        /// </summary>
        static void Run(string[] a, string rest, StringBuilder sb)
        {
            switch (a[0])
            {
                case "show": Show(sb); break;
                case "wait": Engine.Run(Num(a, 1)); break;
                case "tap":
                    Vector3 p;
                    if (a.Length >= 3) p = new Vector3(Num(a, 1), Num(a, 2));
                    else if (BallControl.S != null && BallControl.S.ActiveBallList.Count > 0) p = BallControl.S.ActiveBallList[0].transform.position;
                    else { sb.AppendLine("no stone to tap"); break; }
                    Input.AddTouch(ToScreen(p));
                    Engine.Step();
                    sb.AppendLine("tap " + Pos(p));
                    break;
                case "press":
                case "move":
                    s_Mouse = ToScreen(new Vector3(Num(a, 1), Num(a, 2)));
                    Input.SetMouse(s_Mouse, true);
                    Engine.Step();
                    break;
                case "release": Input.SetMouse(s_Mouse, false); Engine.Step(); break;
                case "click": Click(rest, sb); break;
                case "quit": Engine.Quit(); quit = true; sb.AppendLine("saved"); break;
                default: sb.AppendLine("unknown command: " + a[0]); break;
            }
        }

        /// <summary>
        /// Reads word i in the invariant culture, so "1.5" parses the same under any locale; a
        /// missing word throws ArgumentException and a malformed one FormatException, both turned
        /// into an error line by Execute.
        /// </summary>
        static float Num(string[] a, int i)
        {
            if (a.Length <= i) throw new ArgumentException("missing number");
            return float.Parse(a[i], CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// An orthographic camera shows 2 × orthographicSize world units over Screen.height pixels,
        /// which gives pixels per unit. With size 8.9 and a 1000 × 1780 screen the scale is 100, so
        /// world (1, 2) under a camera at the origin maps to (600, 1090). z is dropped.
        /// </summary>
        public static Vector3 ToScreen(Vector3 w)
        {
            Camera cam = Camera.main;
            float scale = Screen.height / (2f * cam.orthographicSize);
            Vector3 c = cam.transform.position;
            return new Vector3((w.x - c.x) * scale + Screen.width / 2f, (w.y - c.y) * scale + Screen.height / 2f, 0);
        }

        /// <summary>
        /// Searches the open panels in order and every node below each; a node matches when its
        /// path from the panel equals the wanted path or ends with "/" plus it, so "Buy" matches
        /// "ShopPanel/Row/Buy" but not "ShopPanel/ReBuy". The first match with a Button on itself
        /// or below is used: a disabled or inactive one is reported and not pressed, otherwise
        /// onClick is invoked directly and one frame is stepped.
        /// </summary>
        static void Click(string path, StringBuilder sb)
        {
            string want = path.Trim('/');
            foreach (AbstractPanel panel in Panels())
                foreach (Transform t in panel.GetComponentsInChildren<Transform>())
                {
                    string full = PathOf(t, panel.transform);
                    if (full != want && !full.EndsWith("/" + want)) continue;
                    Button b = t.GetComponent<Button>() ?? t.GetComponentInChildren<Button>();
                    if (b == null) continue;
                    if (!b.enabled || !b.gameObject.activeInHierarchy) { sb.AppendLine("disabled " + want); return; }
                    b.onClick.Invoke();
                    Engine.Step();
                    sb.AppendLine("clicked " + want);
                    return;
                }
            sb.AppendLine("not found: " + want);
        }

        static List<AbstractPanel> Panels()
        {
            return TMonoSingleton<UIMgr>.S.openPanels.Where(p => p != null && p.gameObject.activeInHierarchy).ToList();
        }

        static string Clean(string name) { return name.Replace("(Clone)", "").Trim(); }

        /// <summary>
        /// Joins cleaned names from t up to and including top: for Row under Panel, s grows from
        /// "Row" to "Panel/Row" and stops once t is top. If top is never reached, the path runs to
        /// the scene root.
        /// </summary>
        static string PathOf(Transform t, Transform top)
        {
            string s = Clean(t.name);
            while (t != top && t.parent != null) { t = t.parent; s = Clean(t.name) + "/" + s; }
            return s;
        }

        static string Pos(Vector3 p)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0:0.00} {1:0.00}", p.x, p.y);
        }

        /// <summary>
        /// Prints one line per element: player totals, active stones, active notes, blocks,
        /// rewards, background layers, playing effects, sounds, then each open panel and its rows.
        /// Private fields are read through Scene.Get, which gives null for a missing member or null
        /// target, so a broken chain prints "-" or an empty value instead of throwing.
        /// </summary>
        public static void Show(StringBuilder sb)
        {
            PlayerInfo d = DataClassHandler<PlayerInfo>.data;
            sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "player level={0} exp={1:0.000} gold={2} tempgold={3} diamonds={4} dps={5}",
                d.GetLevel(), d.GetCurrrentExp(), d.GetGoldCount(), d.GetTempGoldCount(), d.GetDiamondCount(), d.GetTotalDPS()));
            if (BallControl.S != null)
                foreach (Ball b in BallControl.S.ActiveBallList.Where(x => x != null && x.gameObject.activeInHierarchy))
                {
                    object label = Scene.Get(Scene.Get(Scene.Get(b, "m_WorldUI"), "hpLabel"), "text");
                    object count = Scene.Get(b, "m_Count"), left = Scene.Get(b, "m_LeftHp");
                    sb.AppendLine("stone state=" + b.state + " live=" + count + " held=" + left + " label=" + (label ?? "-") + " at " + Pos(b.transform.position));
                }
            if (NoteControl.S != null)
                foreach (Note n in NoteControl.S.noteList.Where(x => x != null && x.gameObject.activeInHierarchy))
                    sb.AppendLine("note " + (n.handler != null ? n.handler.data.key : "?") + " " + Clean(n.name) + " x" + Scene.Get(n, "m_MultierValue") + " at " + Pos(n.transform.position));
            foreach (BaseSkill s in UnityEngine.Object.FindObjectsOfType<BaseSkill>())
                sb.AppendLine("block " + Clean(s.name) + " at " + Pos(s.transform.position));
            foreach (BaseReward r in UnityEngine.Object.FindObjectsOfType<BaseReward>())
            {
                RewardInfo info = Scene.Get(r, "m_Info") as RewardInfo;
                LineRenderer beam = r.GetComponentInChildren<LineRenderer>();
                // The beam is shown only while its renderer's object is active and it has exactly
                // two points, start then end.
                string shot = beam != null && beam.gameObject.activeInHierarchy && beam.positionCount == 2 ? " beam " + Pos(beam.GetPosition(0)) + " > " + Pos(beam.GetPosition(1)) : "";
                sb.AppendLine("reward " + Clean(r.name) + " left=" + (info != null ? info.GetLeftTime().ToString() : "-") + " at " + Pos(r.transform.position) + shot);
            }
            BackgroundMgr bgs = UnityEngine.Object.FindObjectOfType<BackgroundMgr>();
            if (bgs != null)
                foreach (SpriteRenderer bg in (SpriteRenderer[])Scene.Get(bgs, "m_SpriteRendererArray"))
                    sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "bg {0} sprite={1} alpha={2:0.00} at {3}", bg.name, bg.sprite != null ? bg.sprite.name : "-", bg.color.a, Pos(bg.transform.position)));
            // Effects playing now (by prefab) and every sound played so far.
            sb.AppendLine("effects:" + string.Concat(UnityEngine.Object.FindObjectsOfType<ParticleSystem>().Where(p => p.isPlaying && p.transform.parent?.GetComponent<ParticleSystem>() == null)
                .GroupBy(p => Clean(p.name)).OrderBy(g => g.Key).Select(g => " " + g.Key + "=" + g.Count())));
            // Sounds are cumulative since start-up and listed in the order each name was first
            // played.
            sb.AppendLine("sounds:" + string.Concat(TMonoSingleton<AudioMgr>.S.playedSounds.GroupBy(n => n).Select(g => " " + g.Key + "=" + g.Count())));
            foreach (AbstractPanel panel in Panels())
            {
                // Rows are descendants carrying an IUListItemView; the panel line skips their
                // subtrees and each row gets its own line, so row widgets are not repeated on the
                // panel line.
                List<Transform> rows = new List<Transform>();
                foreach (Transform t in panel.GetComponentsInChildren<Transform>())
                    if (t != panel.transform && t.GetComponent<IUListItemView>() != null) rows.Add(t);
                sb.AppendLine("panel " + Clean(panel.name) + ":" + Widgets(panel.transform, rows));
                foreach (Transform row in rows) sb.AppendLine("row " + Clean(row.name) + ":" + Widgets(row, null));
            }
        }

        // The visible texts and buttons under t, skipping the subtrees in skip.
        static string Widgets(Transform t, List<Transform> skip)
        {
            StringBuilder sb = new StringBuilder();
            Walk(t, skip, sb);
            return sb.ToString();
        }

        /// <summary>
        /// Depth first in child order; an inactive node or a listed row stops the descent there. A
        /// node may add both its text, with newlines escaped to keep the output line whole, and a
        /// button entry with its enabled flag.
        /// </summary>
        static void Walk(Transform t, List<Transform> skip, StringBuilder sb)
        {
            if (!t.gameObject.activeInHierarchy || (skip != null && skip.Contains(t))) return;
            Text text = t.GetComponent<Text>();
            if (text != null && text.enabled && !string.IsNullOrEmpty(text.text))
                sb.Append(" " + Clean(t.name) + "=" + text.text.Replace("\n", "\\n"));
            Button b = t.GetComponent<Button>();
            if (b != null) sb.Append(" [button " + Clean(t.name) + (b.enabled ? " enabled]" : " disabled]"));
            for (int i = 0; i < t.childCount; i++) Walk(t.GetChild(i), skip, sb);
        }
    }
}
