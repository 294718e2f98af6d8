/// <summary>
/// Runs the game loop: it waits for any key to start, then raises the level on a timer, spawns
/// debris, seagulls, fish and bombs by level, and pushes each level's wave settings to every Water.
/// Other scripts reach it through the static self, set in Awake, to charge penalties (Chaika, Ryba)
/// or end the game (GameOver), while Wave adds to the static score and scores directly. xSpeed and
/// skip reach the waters at once, but ease, heightLoss and downLoss only drift down toward their
/// targets a little each frame. After game over, Escape reloads scene 0.
/// </summary>
public class Global : UnityEngine.MonoBehaviour
{
    UnityEngine.TextMesh scoreText;
    /// <summary>
    /// Static, so Wave can add to it without a reference; Awake sets it back to 0 because a scene
    /// reload leaves static fields as they were.
    /// </summary>
    public static float score=0;
    public static Global self;
    public UnityEngine.Sprite[,] Tentacles; // 8 колец * 4 типа щупальцев
    public Caption caption;
    public Caption scorecaption;
    public Caption factcaption;
    
    
    public int level = 0;

    public Throwable Seagull;
    public Throwable Fish;
    public Throwable[] Stuff;
    public Throwable Bomb;
    
    // --- По уровням
    float[] leveltimes = new float[] { 4, 23, 23, 23, 23, 23, 23, 23 };
    /// <summary>
    /// Seconds spent in the current level, compared against leveltimes[level] and reset on each
    /// level-up, so level 0 lasts 4 s and each later level 23 s.
    /// </summary>
    float time = 0;

    /// <summary>
    /// Targets for the waters at the current level; Update copies xSpeed and skip across and lets
    /// the other three be approached from above.
    /// </summary>
    float xSpeed = 2;
    float ease = 2;
    float heightLoss = 1;
    float downLoss = 10;
    int skip = 1;
    
    /// <summary>
    /// Rate of the drift toward the targets: each second ease drops by k*0.01, heightLoss by k and
    /// downLoss by k*10, so downLoss 10 to 8.5 takes 1.5 s but ease 2 to 1.9 takes 100 s.
    /// </summary>
    float k = 0.1f;

    public Water[] Waters;

    /// <summary>
    /// Per-player scores indexed by player − 1 as passed to Wave.Key; GameOver adds them in pairs,
    /// one pair per keyboard.
    /// </summary>
    public static float[] scores = new float[8];

    /// <summary>
    /// Penalty when a seagull lands on a wave: 80 off the shared score and 10 off each of the eight
    /// player scores, also 80 in total; ignored once the game is over.
    /// </summary>
    public void Chaika()
    {
        if (!gameover)
        {
            score -= 80;
            for (int i = 0; i < 8; i++)
            {
                scores[i] -= 10;
            }
            scorecaption.ChangeText("-8Ø");
            factcaption.ChangeText("SEAGULL DROWNED");
        }
    }
    /// <summary>
    /// Same penalty as Chaika, charged when a fish that a tentacle hit then enters the box-top
    /// trigger.
    /// </summary>
    public void Ryba()
    {
        if (!gameover)
        {
            score -= 80;
            for (int i = 0; i < 8; i++)
            {
                scores[i] -= 10;
            }
            scorecaption.ChangeText("-8Ø");
            factcaption.ChangeText("FISH FLEW AWAY");
        }
    }

    public bool gameover = false;

    public UnityEngine.GameObject mainmenu;

    /// <summary>
    /// Stops the loop and shows the menu with one total per keyboard, each the sum of two adjacent
    /// player scores, e.g. KEYBOARD 2 is scores[2] + scores[3]. Because the waters only drift down
    /// toward ease, heightLoss and downLoss, raising those targets here leaves the waters' current
    /// values unchanged; only xSpeed takes effect at once.
    /// </summary>
    public void GameOver()
    {
        gameover = true;
        started = false;
        // The music plays out its current pass and then stops, rather than being cut off.
        GetComponent<UnityEngine.AudioSource>().loop = false;
        mainmenu.SetActive(true);
        // Hides this object's score text; Update turns the renderer back on when a game starts.
        GetComponent<UnityEngine.MeshRenderer>().enabled = false;
        mainmenu.GetComponent<UnityEngine.TextMesh>().text = "TENTACLES\nEXPLODED";

        mainmenu.transform.GetChild(0).GetComponent < UnityEngine.TextMesh >().text = "PRESS ESCAPE TO RESTART";
        mainmenu.transform.GetChild(1).GetComponent<UnityEngine.TextMesh>().text = "KEYBOARD 1: " + (scores[0] + scores[1]);
        mainmenu.transform.GetChild(2).GetComponent<UnityEngine.TextMesh>().text = "KEYBOARD 2: " + (scores[2] + scores[3]);
        mainmenu.transform.GetChild(3).GetComponent<UnityEngine.TextMesh>().text = "KEYBOARD 3: " + (scores[4] + scores[5]);
        mainmenu.transform.GetChild(4).GetComponent<UnityEngine.TextMesh>().text = "KEYBOARD 4: " + (scores[6] + scores[7]);
        factcaption.gameObject.SetActive(false);
        scorecaption.gameObject.SetActive(false);
        xSpeed = 5;
        ease = 2;
        heightLoss = 1;
        downLoss = 10;
    }

    /// <summary>
    /// Awake runs before any Start in the scene, so Tentacle.Start can already read self and the
    /// Tentacles sprites.
    /// </summary>
    void Awake ()
    {
        self = this;
        score = 0;
        scores = new float[8];
        scoreText = GetComponent<UnityEngine.TextMesh>();
        // Only columns 0 to 3 of each row are filled below; RandomSprite in Tentacle picks from
        // exactly those four.
        Tentacles = new UnityEngine.Sprite[8, 8];
        for (int ring = 1;ring<9;ring++)
        {
            for (int num = 1;num<5;num++)
            {
                // Indices are shifted to zero-based, e.g. ring 3, num 2 loads "o3/t2" into [2, 1].
                Tentacles[ring - 1, num - 1] = UnityEngine.Resources.Load<UnityEngine.Sprite>("o"+ring+"/t"+num);
            }
        }

        level = 0;
    }

    /// <summary>
    /// Launches an object from off screen at x = side*11 and height 9 to 12, mirrored by the x
    /// scale side*1.5, pushed toward the other side and upward and spun by side; side −1 starts at
    /// x −11 with a rightward push.
    /// </summary>
    void ThrowSide(Throwable o, float side)
    {
        var thrown = UnityEngine.Object.Instantiate(o, new UnityEngine.Vector3(side * 11, UnityEngine.Random.Range(9f, 12f), 2), UnityEngine.Quaternion.identity) as Throwable;
        thrown.transform.localScale = new UnityEngine.Vector3(side*1.5f,1.5f,1);
        thrown.GetComponent<UnityEngine.Rigidbody2D>().AddForce(new UnityEngine.Vector2(-UnityEngine.Random.Range(2500f, 4000f) * side, UnityEngine.Random.Range(1000f, 3000f)));
        thrown.GetComponent<UnityEngine.Rigidbody2D>().AddTorque(side * 200);
    }

    /// <summary>
    /// Spawns an object low at y 1.8 within x ±5.5 and z 0.5 to 3.55, kicked mostly upward with a
    /// small push to a random side and a random spin.
    /// </summary>
    void SpawnDown(Throwable o)
    {
        var side = UnityEngine.Random.Range(0, 2) == 0 ? -1 : 1;
        var thrown = UnityEngine.Object.Instantiate(o, new UnityEngine.Vector3(UnityEngine.Random.Range(-5.5f, 5.5f), 1.8f, UnityEngine.Random.Range(0.5f, 3.55f)), UnityEngine.Quaternion.identity) as Throwable;
        thrown.GetComponent<UnityEngine.Rigidbody2D>().AddForce(new UnityEngine.Vector2(UnityEngine.Random.Range(100f, 300f) * side, UnityEngine.Random.Range(1000f, 2000f)));
        thrown.GetComponent<UnityEngine.Rigidbody2D>().AddTorque(UnityEngine.Random.Range(-1f, 1f) * 200);
    }

    public bool started = false;

    /// <summary>
    /// Spawn timers count from the start of the game, not from the level that enables them.
    /// </summary>
    float fishtime = 0;
    float birdtime = 0;
    float bombtime = 0;

    void Update () {
        // Reloading scene 0 restarts everything; Awake sets the static score and scores back to 0.
        if (UnityEngine.Input.GetKey(UnityEngine.KeyCode.Escape) && gameover)
        {
            UnityEngine.Application.LoadLevel(0);
        }

        // gameover blocks a restart here, so after the end only Escape, which reloads the scene,
        // has any effect.
        if (UnityEngine.Input.anyKey && !started && !gameover)
        {
            GetComponent<UnityEngine.MeshRenderer>().enabled = true;
            mainmenu.SetActive(false);
            started = true;
            GetComponent<UnityEngine.AudioSource>().Play();
        }

        if (started)
        {
            fishtime += UnityEngine.Time.deltaTime;
            birdtime += UnityEngine.Time.deltaTime;
            bombtime += UnityEngine.Time.deltaTime;
            time += UnityEngine.Time.deltaTime;

            scoreText.text = "SCORE: " + score;

            // Integer Random.Range excludes its top, so each frame has a 1-in-200 chance of a
            // spawn, at 60 frames a second about one every 3.3 s; the check below is 1 in 300.
            if (level >= 1)
            {
                if (UnityEngine.Random.Range(0, 200) == 0)
                {
                    SpawnDown(Stuff[0]);
                }
            }
            if (level >= 4)
            {
                if (UnityEngine.Random.Range(0, 300) == 0)
                {
                    SpawnDown(Stuff[1]);
                }
            }

            if (level >= 3)
            {
                // birdtime has been counting since the start, so the first seagull comes on the
                // first frame of level 3.
                if (birdtime > 4)
                {
                    birdtime = 0;
                    var side = UnityEngine.Random.Range(0, 2) == 0 ? -1 : 1;
    
                    ThrowSide(Seagull, side);
                }
            }

            if (level >= 5)
            {
                if (fishtime > 4)
                {
                    fishtime = 0;
                    var side = UnityEngine.Random.Range(0, 2) == 0 ? -1 : 1;

                    ThrowSide(Fish, side);
                }
            }

            if (level >= 8)
            {
                if (bombtime > 2)
                {
                    bombtime = 0;
                    var side = UnityEngine.Random.Range(0, 2) == 0 ? -1 : 1;

                    ThrowSide(Bomb, side);
                }
            }

            // A press of any of these keys launches an extra bomb, which ends the game if it
            // reaches a wave.
            if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Space)
                || UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Escape)
                || UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.CapsLock)
                || UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Tab)
                || UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.LeftShift)
                || UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.LeftAlt)
                || UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.LeftControl)
                || UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Alpha9)
                || UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.P)
                || UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Semicolon)
                || UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Slash)
                || UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.F1)
                || UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.F3)
                || UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.F5)
                || UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.F7)
                )
            {
                var side = UnityEngine.Random.Range(0, 2) == 0 ? -1 : 1;

                ThrowSide(Bomb, side);
            }

            // level stops at 8, which keeps leveltimes[level] in range, since leveltimes holds
            // entries only for levels 0 to 7.
            if (level < 8)
            {
                if (time > leveltimes[level])
                {
                    time = 0;
                    level++;
                    var txt = string.Empty;
                    // Each case sets only what changes and the rest carries over, e.g. level 7
                    // keeps ease 1.6 and downLoss 5 from level 6 and only flips xSpeed to 9.
                    switch (level)
                    {
                        case 1:
                            xSpeed = 5f;
                            txt = "FASTER!";
                            break;
                        case 2:
                            txt = "FASTERER!";
                            xSpeed = 6f;
                            ease = 1.9f;
                            xSpeed = 7f;
                            break;
                        case 3:
                            txt = "BIRDS!";
                            xSpeed = 7f;
                            ease = 1.95f;
                            break;
                        case 4:
                            // skip
                            txt = "REVERSE!";
                            xSpeed = -7.5f;
                            ease = 1.9f;
                            heightLoss = 0.9f;
                            downLoss = 8.5f;
                            skip = 3;
                            break;
                        case 5:
                            txt = "FISH!";
                            xSpeed = -7.5f;
                            ease = 1.8f;
                            skip = 8;
                            break;
                        case 6:
                            txt = "STORM IS COMING!";
                            xSpeed = -9f;
                            ease = 1.6f;
                            heightLoss = 0.85f;
                            downLoss = 5f;
                            skip = 8;
                            break;
                        case 7:
                            txt = "REVERSE!";
                            xSpeed = 9f;
                            break;
                        case 8:
                            txt = "BOMBS!";
                            xSpeed = 11f;
                            ease = 1.5f;
                            heightLoss = 0.6f;
                            downLoss = 3f;
                            break;
                    }
                    // force replaces any announcement still showing; the caption clears after the
                    // default 2 s.
                    caption.ChangeText(txt, force: true);
                }
            }
        }

        // Runs outside the started check, so the waters keep moving on the menu and after game
        // over.
        foreach(var water in Waters)
        {
            if (water.xSpeed != xSpeed)
                water.xSpeed = xSpeed;

            if (water.ease > ease)
                water.ease -= UnityEngine.Time.deltaTime * k*0.01f;

            if (water.heightLoss > heightLoss)
                water.heightLoss -= UnityEngine.Time.deltaTime * k;

            if (water.downLoss > downLoss)
                water.downLoss -= UnityEngine.Time.deltaTime * k*10;

            // skip only ever rises, so each water keeps the largest skip reached so far.
            if (water.skip < skip)
                water.skip = skip;
        }
	}
}
