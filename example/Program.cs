/*
 * Runs the example scene from a text console: Main builds level 0 through Start, then hands each
 * typed line to Step and writes back what Step returns until input ends. Step either delivers a
 * collision or trigger message from one named active object to another, or parses a frame count
 * and key names and advances the player loop that many frames with those keys held. Either way it
 * answers with Screen, one line per active object giving its position and any text, sprite,
 * playing sound and switched-off parts. Build is registered as level 0, so any later load of level
 * 0 rebuilds the same scene from scratch.
 */
using System.Linq;

/// <summary>
/// Does the engine's part: builds the scene, runs frames from typed lines and prints the screen.
/// </summary>
public static class Program
{
    public static void Main()
    {
        // Start has to run before the first Step, because Step, Find and Screen all read the scene
        // that Build fills.
        Start();
        string line;
        // ReadLine gives null only at end of input; an empty line still reaches Step, which
        // answers "cannot read".
        while ((line = System.Console.ReadLine()) != null)
        {
            System.Console.Write(Step(line));
        }
    }

    /// <summary>
    /// Registers the scene as level 0 and builds it.
    /// </summary>
    public static void Start()
    {
        // Load looks its builder up in levels, so the entry must exist before the call.
        UnityEngine.PlayerLoop.levels[0] = Build;
        UnityEngine.PlayerLoop.Load(0);
    }

    /// <summary>
    /// "N [KeyCode ...]" runs N frames holding those keys; "hit A B" and "enter A B" stand for the
    /// physics: A hits B, or enters B's collider. Returns the screen, or one line saying what failed.
    /// </summary>
    public static string Step(string line)
    {
        // RemoveEmptyEntries makes extra spaces harmless: "  12   Alpha2 " splits into "12" and
        // "Alpha2".
        var words = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
        // Only a line of exactly three words counts as physics; "hit A" falls through to the frame
        // branch and is reported as unreadable.
        if (words.Length == 3 && (words[0] == "hit" || words[0] == "enter"))
        {
            // Find sees only active objects and returns the earliest created match, so an inactive
            // template such as "Seagull" is reported not found, and of two clones with one name
            // only the older one gets the message.
            var a = UnityEngine.GameObject.Find(words[1]);
            var b = UnityEngine.GameObject.Find(words[2]);
            if (a == null || b == null)
            {
                return "not found: " + (a == null ? words[1] : words[2]) + "\n";
            }
            if (words[0] == "hit")
            {
                // Only A receives the message; B is not told of the contact, and the Collision2D
                // carries nothing but B's GameObject.
                a.SendMessage("OnCollisionEnter2D", new UnityEngine.Collision2D { gameObject = b });
            }
            else
            {
                a.SendMessage("OnTriggerEnter2D", b.GetComponent<UnityEngine.Collider2D>());
            }
        }
        else
        {
            // An unknown or wrongly cased name maps to None, as does the word "None" itself, so
            // either makes the line unreadable; a bare number such as 99 still parses, as an
            // unnamed KeyCode.
            var keys = words.Skip(1).Select(w => System.Enum.TryParse(w, out UnityEngine.KeyCode k) ? k : UnityEngine.KeyCode.None).ToArray();
            // A count of 0 or a negative count passes this check, runs no frame and just returns
            // the current screen.
            if (words.Length == 0 || !int.TryParse(words[0], out var frames) || keys.Contains(UnityEngine.KeyCode.None))
            {
                return "cannot read: " + line + "\n";
            }
            // The same keys are held in each of the N frames, so a key counts as newly pressed
            // only in the first one, and only if the previous line did not hold it too.
            for (int i = 0; i < frames; i++)
            {
                UnityEngine.PlayerLoop.Frame(keys);
            }
        }
        // After a hit or enter line no frame runs, so the frame number in the answer is unchanged.
        return Screen();
    }

    static string Screen()
    {
        var screen = new System.Text.StringBuilder("frame " + UnityEngine.Time.frameCount + "\n");
        // This hides the inactive templates and anything under an inactive parent, such as the
        // hint and keyboard lines whenever mainmenu is off.
        foreach (var g in UnityEngine.PlayerLoop.scene.Where(g => g.activeInHierarchy))
        {
            var p = g.transform.position;
            // InvariantCulture keeps a dot as the decimal mark on any machine; wave1, for example,
            // prints as "wave1 -7.00 0.00".
            screen.Append(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} {1:0.00} {2:0.00}", g.name, p.x, p.y));
            var text = g.GetComponent<UnityEngine.TextMesh>();
            if (text != null)
            {
                // Escaping newlines keeps each object on one line, so the menu prints as "RAISE
                // THE\nTENTACLES"; a null text prints as "".
                screen.Append(" \"" + text.text?.Replace("\n", "\\n") + "\"");
            }
            var sprite = g.GetComponent<UnityEngine.SpriteRenderer>()?.sprite;
            if (sprite != null)
            {
                screen.Append(" sprite=" + sprite.name);
            }
            if (g.GetComponent<UnityEngine.AudioSource>()?.isPlaying == true)
            {
                screen.Append(" playing");
            }
            foreach (var c in g.GetComponents<UnityEngine.Component>())
            {
                // Only Behaviours and Renderers have an enabled flag to show; score's
                // MeshRenderer, turned off in Build, prints "off:MeshRenderer" until something
                // enables it.
                if (c is UnityEngine.Behaviour b && !b.enabled || c is UnityEngine.Renderer r && !r.enabled)
                {
                    screen.Append(" off:" + c.GetType().Name);
                }
            }
            screen.Append('\n');
        }
        return screen.ToString();
    }

    public static void Build()
    {
        var camera = Make("camera", 0, 0, null);
        camera.AddComponent<UnityEngine.Camera>();
        camera.AddComponent<orthoCam>();
        var light = Make("light", 0, 10, null);
        light.AddComponent<UnityEngine.Light>();
        light.AddComponent<PartyLight>();
        // Direction 1 gives cloud1 at x = -5, and direction -1 gives cloud2 at x = 5, mirrored by
        // its -1 x scale.
        foreach (var direction in new[] { 1, -1 })
        {
            var cloud = Make(direction > 0 ? "cloud1" : "cloud2", -5 * direction, 7, null);
            cloud.transform.localScale = new UnityEngine.Vector3(direction, 1, 1);
            var c = cloud.AddComponent<Cloud>();
            c.direction = direction;
            c.speed = 1;
        }
        Make("box-top", 0, 14, null).AddComponent<UnityEngine.Collider2D>();

        var score = Make("score", 0, 8, null);
        score.AddComponent<UnityEngine.TextMesh>();
        score.AddComponent<UnityEngine.MeshRenderer>().enabled = false;
        score.AddComponent<UnityEngine.AudioSource>();
        var global = score.AddComponent<Global>();
        global.caption = Text("caption", 4, null, "").AddComponent<Caption>();
        global.scorecaption = Text("scorecaption", 6, null, "").AddComponent<Caption>();
        global.factcaption = Text("factcaption", 5, null, "").AddComponent<Caption>();
        global.mainmenu = Text("mainmenu", 4, null, "RAISE THE\nTENTACLES");
        // The hint and keyboard texts are children of mainmenu, so their y values are relative to
        // it and they show only while it is active.
        Text("hint", -1, global.mainmenu, "PRESS ANY KEY");
        for (int k = 1; k <= 4; k++)
        {
            // For k = 1 to 4 this gives "KEYBOARD 1: KEYS 1 AND 2" up to "KEYBOARD 4: KEYS 7 AND
            // 8".
            Text("keyboard" + k, -1 - k, global.mainmenu, "KEYBOARD " + k + ": KEYS " + (2 * k - 1) + " AND " + 2 * k);
        }
        global.Seagull = Template("Seagull", Throwable.tType.Bird);
        global.Fish = Template("Fish", Throwable.tType.Fish);
        global.Stuff = new[] { Template("Stuff1", Throwable.tType.Stuff), Template("Stuff2", Throwable.tType.Stuff) };
        global.Bomb = Template("Bomb", Throwable.tType.Bomb);

        global.Waters = new Water[2];
        for (int w = 0; w < 2; w++)
        {
            var water = Make("water" + (w + 1), 0, 0, null);
            global.Waters[w] = water.AddComponent<Water>();
            // water1 gets waves 1 to 4 and water2 gets waves 5 to 8; x = 2i - 9 gives -7, -5, -3,
            // -1 and then 1, 3, 5, 7.
            for (int i = 4 * w + 1; i <= 4 * w + 4; i++)
            {
                var wave = Make("wave" + i, 2 * i - 9, 0, water);
                wave.AddComponent<Wave>();
                wave.AddComponent<UnityEngine.Collider2D>();
                // The tentacle sits 3 below its wave and is parented to it, so it moves with the
                // wave.
                var tentacle = Make("tentacle" + i, 0, -3, wave);
                var t = tentacle.AddComponent<Tentacle>();
                t.Player = i;
                // Enum arithmetic pairs each tentacle with a digit key: tentacle1 gets Alpha1 and
                // tentacle8 gets Alpha8.
                t.key = UnityEngine.KeyCode.Alpha1 + i - 1;
                tentacle.AddComponent<UnityEngine.Collider2D>();
                tentacle.AddComponent<UnityEngine.Rigidbody2D>();
                tentacle.AddComponent<UnityEngine.SpriteRenderer>();
            }
        }
    }

    static UnityEngine.GameObject Make(string name, float x, float y, UnityEngine.GameObject parent)
    {
        var g = new UnityEngine.GameObject(name);
        g.transform.parent = parent?.transform;
        g.transform.localPosition = new UnityEngine.Vector3(x, y, 0);
        return g;
    }

    static UnityEngine.GameObject Text(string name, float y, UnityEngine.GameObject parent, string text)
    {
        var g = Make(name, 0, y, parent);
        g.AddComponent<UnityEngine.TextMesh>().text = text;
        return g;
    }

    /// <summary>
    /// An inactive object that Global clones, standing for a prefab.
    /// </summary>
    static Throwable Template(string name, Throwable.tType type)
    {
        var g = Make(name, 0, 20, null);
        g.AddComponent<UnityEngine.Rigidbody2D>();
        g.AddComponent<UnityEngine.Collider2D>();
        g.AddComponent<UnityEngine.SpriteRenderer>();
        var t = g.AddComponent<Throwable>();
        t.type = type;
        // Deactivating keeps the template out of Find, Screen and the frame loop; Instantiate
        // activates each clone.
        g.SetActive(false);
        return t;
    }
}
