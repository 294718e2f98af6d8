/*
 * Moves each child Wave whose name contains "wave" along a travelling sine curve every frame, and
 * marks each as pressable or not and as rising or falling, for Wave.Key to score against.
 */
using System.Linq;

public class Water : UnityEngine.MonoBehaviour
{
    public float xSpeed = 2.5f;
    public float ease = 2f;
    public float heightLoss = 2f;
    public float downLoss = 10;
    public float skip = 1;

    Wave[] waves;
    float wave;
    float x = 0;

    void Start ()
    {
        waves = GetComponentsInChildren<Wave>().Where(x => x.name.Contains("wave")).ToArray();
	}

	void Update ()
    {
        x -= xSpeed * UnityEngine.Time.deltaTime;
        float y;
        foreach(var w in waves)
        {
            var W = w.transform.localPosition.x; 

            y = -(UnityEngine.Mathf.Sin(((W + x) / ease)))/heightLoss;
            // The lower half of the curve is divided by downLoss, so troughs stay shallow and
            // those waves give no points.
            if (y < 0)
            {
                w.ShouldPress = false;
                y /= downLoss;
            }
            else
            {
                w.ShouldPress = true;
            }
            // Counts half-periods of the sine and keeps one in every 4*skip low and unpressable,
            // e.g. with skip 1 the half-periods 0, 4, 8 and so on, with skip 8 only 0, 32, 64.
            if ((int)(UnityEngine.Mathf.Abs((W + x) / ease/UnityEngine.Mathf.PI))%(4*skip) == 0)
            {
                w.ShouldPress = false;
                y /= downLoss;
            }
            w.GoingUp = (y > w.transform.localPosition.y);
            w.transform.localPosition = new UnityEngine.Vector3(W, y, 0);
        }
    }
}
