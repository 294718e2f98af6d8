/// <summary>
/// Decides what happens to a thrown object by its type when it touches something. Touching an
/// object whose name contains "tentacle" marks it as hit, and that mark, together with whether it
/// then hits a wave or enters the box-top trigger, chooses whether it simply vanishes, costs points
/// through Global.self, or ends the game.
/// </summary>
public class Throwable : UnityEngine.MonoBehaviour
{
    public enum tType
    {
        Bird,
        Fish,
        Stuff,
        Bomb
    }

    public tType type;
    public bool hitByTentacle = false;

    void Start()
    {
    
    }

    void Update()
    {
    
    }

    // Нахождение в зоне отплытия
    void OnTriggerEnter2D(UnityEngine.Collider2D c)
    {
        if (c.gameObject.name == "box-top")
        {
            if (type == tType.Bird && hitByTentacle)
            {
                gameObject.SetActive(false);
            }

            if (type == tType.Fish && hitByTentacle)
            {
                Global.self.Ryba();
                gameObject.SetActive(false);
            }

            if (type == tType.Stuff)
            {
                gameObject.SetActive(false);
            }
        }
    }

    // Столкновение
    void OnCollisionEnter2D(UnityEngine.Collision2D c)
    {
        if (c.gameObject.name.Contains("wave"))
        {
            if (type == tType.Bird)
            {
                Global.self.Chaika();
                gameObject.SetActive(false);
            }

            if (type == tType.Stuff && hitByTentacle)
            {
                gameObject.SetActive(false);
            }

            if (type == tType.Fish)
            {
                gameObject.SetActive(false);
            }

            // A bomb stays active here; GameOver sets gameover, which stops later penalties and
            // makes the tentacles sink.
            if (type == tType.Bomb)
            {
                Global.self.GameOver();
            }
        }

        if (c.gameObject.name.Contains("tentacle"))
        {
            hitByTentacle = true;
        }
    }
}
