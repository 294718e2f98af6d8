/// <summary>
/// Drifts the object along x each frame by direction times speed, and wraps it 30 units back once
/// it passes x 15 with positive x scale, or x −15 with negative, e.g. 15.1 becomes −14.9.
/// </summary>
public class Cloud : UnityEngine.MonoBehaviour
{
    public float speed = 0;
    public float direction = 0;

    void Start()
    {
    
    }

    void Update()
    {
        transform.Translate(direction*UnityEngine.Time.deltaTime*speed, 0, 0);
        if (this.transform.localScale.x > 0)
        {
            if (this.transform.position.x > 15)
            {
                this.transform.Translate(-30, 0, 0);
            }
        }
        if (this.transform.localScale.x < 0)
        {
            if (this.transform.position.x < -15)
            {
                this.transform.Translate(30, 0, 0);
            }
        }
    }
}
