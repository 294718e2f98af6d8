public class Wave : UnityEngine.MonoBehaviour
{
    public bool ShouldPress = false;
    public bool GoingUp = false;

    /// <summary>
    /// Scores 5 only while the wave should be pressed: a key-down while it rises or a key-up while
    /// it falls.
    /// </summary>
    public void Key(bool keyDown,int player)
    {
        if (ShouldPress)
        {
            if (GoingUp && keyDown)
            {
                Global.score += 5;
                Global.scores[player - 1] += 5;
            }

            if (!GoingUp && !keyDown)
            {
                Global.score += 5;
                Global.scores[player - 1] += 5;
            }
        }
    }
    
    float _x;
    float wiggleDir;
    float wiggleMax = 0.1f;
    float wiggleSpeed = 0.1f;

	void Start ()
    {
        _x = transform.position.x;
        wiggleDir = UnityEngine.Random.Range(0, 2) == 0 ? -1 : 1;
	}
	
	void Update ()
    {
        // Reverses after drifting more than wiggleMax from the start x, so the wave jiggles around
        // its spot.
        if (UnityEngine.Mathf.Abs(transform.position.x - _x) > wiggleMax)
        {
            wiggleDir = -wiggleDir;
        }

        transform.Translate(wiggleDir * wiggleSpeed * UnityEngine.Time.deltaTime, 0, 0);
	}
}
