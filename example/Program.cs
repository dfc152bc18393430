// The host: does the engine's part for the game's scripts. It registers one builder per scene,
// starts at the entry scene (or the one named), and reads the player's taps as typed commands.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static class Host
    {
        /// <summary>
        /// Main opens this scene when no scene name is given; Register maps the same name to the
        /// Loader builder.
        /// </summary>
        public const string EntryScene = "Loader";

        /// <summary>Registers the builders and points the saves and logs at the data folder.</summary>
        public static void Setup(string dataDir)
        {
            // The folder is made absolute before the current directory changes below, so a
            // relative --data value resolves against the folder the host started in and saves and
            // the log keep pointing there.
            Application.persistentDataPath = Path.GetFullPath(dataDir);
            // Created first because SetCurrentDirectory fails on a folder that does not exist.
            Directory.CreateDirectory(dataDir);
            // Files the scripts name without a folder (screenshots) land in the data folder.
            Directory.SetCurrentDirectory(Application.persistentDataPath);
            // Main calls Setup before Engine.OpenScene, so the builders are in Engine.Builders
            // when the first scene opens.
            Scenes.Register();
        }

        public static int Main(string[] args)
        {
            // Invariant culture for new threads and this one, so the scripts parse and print
            // numbers with a dot whatever the machine's settings.
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            string data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".romance-novel");
            string scene = EntryScene;
            // "--data DIR" picks the data folder and any other argument names the scene, the last
            // one winning: "--data saves Salon" gives folder saves and scene Salon, and a trailing
            // "--data" with nothing after it is taken as a scene name.
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
                else scene = args[i];
            }
            Setup(data);
            Engine.OpenScene(scene);
            string line;
            // Reads commands until the input ends or a line reads quit, spaces around it allowed;
            // every other line, blank ones included, goes to Execute.
            while ((line = Console.ReadLine()) != null)
            {
                if (line.Trim() == "quit") break;
                Execute(line);
            }
            return 0;
        }

        static void Say(string s) => Engine.Output(s);

        /// <summary>Carries out one command line and prints what it did.</summary>
        public static void Execute(string line)
        {
            // Splits the trimmed line at the first space into the command word and the rest; the
            // rest is trimmed again into arg, which is empty when there is none.
            var parts = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) return;
            string arg = parts.Length > 1 ? parts[1].Trim() : "";
            switch (parts[0])
            {
                case "wait":
                    // A bare wait passes 1 to Engine.Run, and the reply echoes the number used, so
                    // "wait 2.5" prints "waited 2.5".
                    float s = arg == "" ? 1 : float.Parse(arg, CultureInfo.InvariantCulture);
                    Engine.Run(s);
                    Say($"waited {s.ToString(CultureInfo.InvariantCulture)}");
                    break;
                case "tap":
                    // The reply is "no" when Find matches nothing, else "tapped" or "blocked" by
                    // what Engine.Tap returns.
                    var go = Find(arg);
                    if (go == null) Say("no " + arg);
                    else Say((Engine.Tap(go) ? "tapped " : "blocked ") + arg);
                    break;
                // The four touch commands take "x y" coordinates and differ only in the phase
                // sent.
                case "touch": Touch(GodTouch.GodPhase.Began, arg); break;
                case "drag": Touch(GodTouch.GodPhase.Moved, arg); break;
                case "release": Touch(GodTouch.GodPhase.Ended, arg); break;
                case "double": Touch(GodTouch.GodPhase.Double, arg); break;
                case "type":
                {
                    // Only the first space separates the field's name from the text, so the text
                    // may hold spaces; one frame runs before the field's text is echoed.
                    var p = arg.Split(' ', 2);
                    var field = GameObject.Find(p[0])?.GetComponent<InputField>();
                    if (field == null) { Say("no " + p[0]); break; }
                    field.Type(p.Length > 1 ? p[1] : "");
                    Engine.Frame();
                    Say($"typed {p[0]}: {field.text}");
                    break;
                }
                case "slide":
                {
                    var p = arg.Split(' ');
                    var slider = GameObject.Find(p[0])?.GetComponent<Slider>();
                    if (slider == null) { Say("no " + p[0]); break; }
                    slider.value = float.Parse(p[1], CultureInfo.InvariantCulture);
                    Engine.Frame();
                    Say($"slid {p[0]}: {slider.value.ToString(CultureInfo.InvariantCulture)}");
                    break;
                }
                case "key":
                    // The name must match a KeyCode member exactly, such as Space or Mouse0;
                    // TryParse also accepts a number.
                    if (!Enum.TryParse(arg, out KeyCode key)) { Say("no key " + arg); break; }
                    Input.Press(key);
                    // Input.Press makes the key down in the next frame and up in the one after, so
                    // two frames let scripts see both edges.
                    Engine.Frame(); Engine.Frame();
                    Say("key " + arg);
                    break;
                case "click":
                    Input.Press(KeyCode.Mouse0);
                    Engine.Frame(); Engine.Frame();
                    Say("click");
                    break;
                case "pause": Engine.Pause(true); Engine.Frame(); Say("paused"); break;
                case "resume": Engine.Pause(false); Engine.Frame(); Say("resumed"); break;
                case "look": Say(Look()); break;
                case "prefs":
                    foreach (var kv in PlayerPrefs.All()) Say($"{kv.Key} = {kv.Value}");
                    break;
                case "scene": Engine.OpenScene(arg); break;
                default: Say("unknown command: " + parts[0]); break;
            }
        }

        /// <summary>The first active object of that path that takes taps (else the first), or with a #N
        /// suffix the Nth.</summary>
        static GameObject Find(string path)
        {
            // Only the last # splits off the index: "Canvas/Button#2" gives path "Canvas/Button"
            // and n = 2, so Skip(1) returns the second match; a number past the end gives null,
            // and 0 or a negative one gives the first.
            int hash = path.LastIndexOf('#');
            // Without an index the first match that Engine.TakesTaps accepts wins, falling back to
            // GameObject.Find.
            if (hash < 0) return Engine.FindAll(path).FirstOrDefault(Engine.TakesTaps) ?? GameObject.Find(path);
            int n = int.Parse(path.Substring(hash + 1));
            return Engine.FindAll(path.Substring(0, hash)).Skip(n - 1).FirstOrDefault();
        }

        static void Touch(GodTouch.GodPhase phase, string arg)
        {
            var p = arg.Split(' ');
            var pos = new Vector2(float.Parse(p[0], CultureInfo.InvariantCulture), float.Parse(p[1], CultureInfo.InvariantCulture));
            Engine.Touch(phase, pos);
            Say($"{phase.ToString().ToLowerInvariant()} {p[0]} {p[1]}");
        }

        static string Name(Sprite s) => string.IsNullOrEmpty(s?.name) ? "" : " " + s.name;

        static string PathOf(GameObject go) =>
            go.transform.parent == null ? go.name : PathOf(go.transform.parent.gameObject) + "/" + go.name;

        /// <summary>What is on screen: scenes, visible texts and images, playing sounds.</summary>
        public static string Look()
        {
            var sb = new StringBuilder();
            var scenes = Engine.LoadedScenes().ToList();
            foreach (var sc in scenes) sb.AppendLine("scene " + sc.name);
            // Walks every object of each loaded scene and of Engine.Kept, keeping those active in
            // the hierarchy, in scene and then tree order.
            var objects = scenes.Concat(new[] { Engine.Kept }).SelectMany(sc => sc.roots.ToList()).SelectMany(Engine.Tree).Where(g => g.activeInHierarchy).ToList();
            foreach (var go in objects)
            {
                var text = go.GetComponent<Text>();
                // A text is listed only when enabled and not fully transparent; line breaks become
                // a literal \n so each entry stays on one line.
                if (text != null && text.enabled && text.color.a > 0)
                    sb.AppendLine($"text {PathOf(go)}: {text.text.Replace("\r", "").Replace("\n", "\\n")}");
                var img = go.GetComponent<Image>();
                if (img != null && img.enabled && img.color.a > 0)
                    sb.AppendLine($"image {PathOf(go)}{Name(img.sprite)}{(Engine.TakesTaps(go) ? " tap" : "")}");
                var sprite = go.GetComponent<SpriteRenderer>();
                if (sprite != null && sprite.enabled && sprite.color.a > 0)
                    sb.AppendLine($"image {PathOf(go)}{Name(sprite.sprite)}");
            }
            // Sounds come after all pictures; the volume keeps at most two decimals, so 0.5 prints
            // as 0.5 and 1 as 1.
            foreach (var go in objects)
                foreach (var src in go.GetComponents<AudioSource>())
                    if (src.isPlaying)
                        sb.AppendLine($"sound {PathOf(go)} {src.Playing?.name} {src.volume.ToString("0.##", CultureInfo.InvariantCulture)}");
            return sb.ToString().TrimEnd('\n', '\r');
        }
    }
}
