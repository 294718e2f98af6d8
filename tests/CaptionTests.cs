public class CaptionTests
{
    static void Run(float seconds)
    {
        for (int i = 0; i < seconds * 60; i++)
        {
            UnityEngine.PlayerLoop.Frame(new UnityEngine.KeyCode[0]);
        }
    }

    [Xunit.Fact]
    public void ShownTextClearsAfterItsTimeAndOnlyAForcedCallReplacesIt()
    {
        var go = new UnityEngine.GameObject("caption");
        var text = go.AddComponent<UnityEngine.TextMesh>();
        var caption = go.AddComponent<Caption>();
        Run(0.1f);

        caption.ChangeText("FIRST");
        caption.ChangeText("DROPPED");
        Xunit.Assert.Equal("FIRST", text.text);
        Run(1.5f);
        caption.ChangeText("FORCED", force: true);
        Run(1.5f);
        Xunit.Assert.Equal("FORCED", text.text);
        Run(0.6f);
        Xunit.Assert.Equal(string.Empty, text.text);
    }
}
