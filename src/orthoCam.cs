/// <summary>
/// Sets the camera to sort transparent objects orthographically, also in the editor.
/// </summary>
[UnityEngine.ExecuteInEditMode]
public class orthoCam : UnityEngine.MonoBehaviour {
	// Use this for initialization
	void Start ()
    {
        GetComponent<UnityEngine.Camera>().transparencySortMode = UnityEngine.TransparencySortMode.Orthographic;
    }
}
