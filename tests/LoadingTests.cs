using UnityEngine;
using Xunit;

public class LoadingTests
{
    [Fact]
    public void LoaderStartsTheDemoAndTheMusicThenGoes()
    {
        Player.Clear();
        DemoMain.startDemo = false;
        GameObject cam = new GameObject("Main Camera");
        cam.AddComponent<Qvent>();
        AudioSource music = cam.AddComponent<AudioSource>();
        cam.AddComponent<BeltalixSoundSystem>();
        GameObject root = new GameObject("Loader");
        GameObject bar = new GameObject("Bar");
        bar.transform.parent = root.transform;
        bar.transform.localScale = new Vector3(0.1f, 1, 1);
        Loader loader = bar.AddComponent<Loader>();

        Player.Run(1f);
        Assert.False(music.isPlaying);
        Assert.True(root);

        Player.Run(loader.loadDuration);
        Assert.True(DemoMain.startDemo);
        Assert.True(music.isPlaying);
        Assert.False(root);
        Assert.False(bar);
    }
}
