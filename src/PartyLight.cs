/// <summary>
/// Turns the attached Light off at start, then toggles it on a 1-in-100 chance each frame.
/// </summary>
public class PartyLight : UnityEngine.MonoBehaviour {

    UnityEngine.Light pLight;

	void Start ()
    {
        pLight = GetComponent<UnityEngine.Light>();
        pLight.enabled = false;
	}

    void Update ()
    {
        if (UnityEngine.Random.Range(0, 100) == 0)
            pLight.enabled = !pLight.enabled;
    }
}
