/// <summary>
/// Shows text on the attached TextMesh for time seconds, then clears it; while text is showing,
/// further calls are ignored unless force is set, which restarts the clear timer.
/// </summary>
public class Caption : UnityEngine.MonoBehaviour
{
    bool isOn = false;
    UnityEngine.TextMesh txt;

    public void ChangeText(string text,float time=2,bool force=false)
    {
        if (!isOn || force)
        {
            StopAllCoroutines();
            isOn = true;
            txt.text = text;
            StartCoroutine(Reset(time));
        }
    }

    System.Collections.IEnumerator Reset(float time)
    {
        yield return new UnityEngine.WaitForSeconds(time);
        txt.text = string.Empty;
        isOn = false;
    }

    void Start()
    {
        txt = GetComponent<UnityEngine.TextMesh>();
    }

    void Update()
    {
    
    }
}
