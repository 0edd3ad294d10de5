/*
 * Checks that the loader grows its bar and starts the demo only once. The second test builds just
 * a camera and a loader by hand and checks that the music starts with the demo and not before.
 */
using UnityEngine;
using Xunit;

public class LoadingTests
{
    [Fact]
    public void LoaderGrowsTheBarThenStartsTheDemoOnceAndGoes()
    {
        Scene.Build();
        int started = 0;
        Qvent.Instance.OnStartDemo += () => started++;
        Transform bar = Scene.Find("Bar").transform;

        Scene.PlayTo(0.7f);
        // The expected width is 0.01 plus 0.99 times the progress 41/60 ÷ 1.337, about 0.511,
        // which gives about 0.516.
        Assert.Equal(0.01f + 0.99f * (41f / 60f / 1.337f), bar.localScale.x, 3);
        Assert.False(DemoMain.startDemo);

        Scene.PlayTo(1.4f);
        Assert.True(DemoMain.startDemo);
        Assert.Equal(1, started);
        Assert.Null(Scene.Find("Loader"));
        Assert.False(bar);
        Scene.PlayTo(3f);
        Assert.Equal(1, started);
    }

    [Fact]
    public void MusicPlaysWhenTheDemoStartsNotBefore()
    {
        Player.Clear();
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

        Player.Run(loader.loadDuration);
        Assert.True(music.isPlaying);
        Assert.False(root);
    }
}
