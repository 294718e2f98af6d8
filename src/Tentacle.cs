/// <summary>
/// Raises a tentacle while its key is held and lowers it on release, reporting each press and
/// release to the parent Wave, which scores them for the player. Up and Down are coroutines that
/// move the Rigidbody2D a step each frame until it is at least deltaY above the rest height y taken
/// in Start, or back at or below y; every key event first stops the running one, so only one moves
/// it at a time. The collider is enabled only while the key is held, so the tentacle can touch
/// thrown objects only then. Whenever Down finishes, the x scale flips and RandomSprite picks one
/// of four sprites from the player's row of Global.self.Tentacles.
/// </summary>
public class Tentacle : UnityEngine.MonoBehaviour
{
    UnityEngine.Collider2D cldr;
    public UnityEngine.KeyCode key;
    public int Player = 1;

    Wave wave;
    UnityEngine.SpriteRenderer sr;

    UnityEngine.Rigidbody2D body;
    float y;
    float speed = 20;
    float deltaY = 3.5f;

    void Start()
    {
        cldr = GetComponent<UnityEngine.Collider2D>();
        cldr.enabled = false;
        wave = transform.parent.GetComponent<Wave>();
        body = GetComponent<UnityEngine.Rigidbody2D>();
        y = transform.localPosition.y;
        sr = GetComponent<UnityEngine.SpriteRenderer>();
        RandomSprite();
    }

    void RandomSprite()
    {
        transform.localScale = new UnityEngine.Vector3(-transform.localScale.x,1,1);
        sr.sprite = Global.self.Tentacles[Player-1, UnityEngine.Random.Range(0, 4)];
    }

    void Update()
    {
        if (!Global.self.gameover)
        {
            if (UnityEngine.Input.GetKeyDown(key))
            {
                cldr.enabled = true;
                wave.Key(true, Player);
                StopAllCoroutines();
                StartCoroutine(Up());
            }

            if (UnityEngine.Input.GetKeyUp(key))
            {
                cldr.enabled = false;
                wave.Key(false, Player);
                StopAllCoroutines();
                StartCoroutine(Down());
            }
        }
        else if (transform.localPosition.y > y)
        {
            // After game over this runs every frame while the tentacle is above its resting height,
            // restarting Down so it sinks back; at rest it is left alone and keeps its sprite.
            StopAllCoroutines();
            StartCoroutine(Down());
        }
    }

    public System.Collections.IEnumerator Up()
    {
        while (transform.localPosition.y < y+deltaY)
        {
            // The step is built in the tentacle's own space and turned into a world point by
            // TransformPoint, so it follows the tentacle's rotation and scale; Up moves at speed
            // 20 per second, Down at half that.
            UnityEngine.Vector2 pos = UnityEngine.Vector2.zero;
            pos.y += speed * UnityEngine.Time.deltaTime;

            pos = transform.TransformPoint(pos); //First convert to world space
            body.MovePosition(pos);

            yield return new UnityEngine.WaitForEndOfFrame();
        }
    }

    public System.Collections.IEnumerator Down()
    {
        while (transform.localPosition.y > y)
        {
            UnityEngine.Vector2 pos = UnityEngine.Vector2.zero;
            pos.y -= (speed / 2) * UnityEngine.Time.deltaTime;

            pos = transform.TransformPoint(pos); //First convert to world space
            body.MovePosition(pos);

            yield return new UnityEngine.WaitForEndOfFrame();
        }

        RandomSprite();
    }
}
