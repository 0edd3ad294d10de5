/*
 * Checks the name texts, the ocean and the credits against the built scene's timeline. Each text
 * pops once and the group goes when the ocean lowers. The ocean bobs, tilts, tints and sinks, then
 * hands over to the wave and the boat. The credits scroll and stay on the main camera through its
 * splits.
 */
using UnityEngine;
using Xunit;

public class TextAndWaveTests
{
    [Fact]
    public void NameTextsPopOnceEachOnTimeAndGoWhenTheOceanLowers()
    {
        Scene.Build();
        int first = 0, second = 0, third = 0;
        Qvent.Instance.OnFirstText += () => first++;
        Qvent.Instance.OnSecondText += () => second++;
        Qvent.Instance.OnThirdText += () => third++;
        GameObject text1 = Scene.Find("Text1");

        Scene.PlayTo(31.3f);
        Assert.False(text1.renderer.enabled);
        Assert.Equal(0, first);
        float biggest = 0;
        int tweens = 0;
        while (Time.time < 31.6f)
        {
            Player.Step();
            // The tween count is taken once, at the first step where text1 or its children hold
            // any iTween component, since each running tween is one component. biggest keeps the
            // peak x scale, capped at 2.
            if (tweens == 0) tweens = text1.GetComponentsInChildren<iTween>().Length;
            biggest = Mathf.Clamp(text1.transform.localScale.x, biggest, 2f);
        }
        Assert.True(text1.renderer.enabled);
        // One pop, one scale tween, as on the second and third texts.
        Assert.Equal(1, tweens);
        // The pop peaks at 1.1337 and then settles at exactly 1.
        Assert.Equal(1.1337f, biggest, 3);
        Assert.Equal(1f, text1.transform.localScale.x);
        Assert.False(Scene.Find("Text2").renderer.enabled);

        Scene.PlayTo(35.4f);
        Assert.True(Scene.Find("Text2").renderer.enabled && Scene.Find("Text3").renderer.enabled);
        Assert.Equal(new[] { 1, 1, 1 }, new[] { first, second, third });
        Scene.PlayTo(37.6f);
        Assert.NotNull(Scene.Find("NameTexts"));
        Scene.PlayTo(37.7f);
        Assert.Null(Scene.Find("NameTexts"));
    }

    [Fact]
    public void NoTextPopsBeforeTheDemoStarts()
    {
        Scene.Build();
        // With the loader removed at once, all three texts must stay hidden through 40 s.
        Object.DestroyImmediate(Scene.Find("Loader"));
        Scene.PlayTo(40f);
        foreach (string text in new[] { "Text1", "Text2", "Text3" }) Assert.False(Scene.Find(text).renderer.enabled);
    }

    [Fact]
    public void OceanBobsTurnsTintsLowersToWavesAndStartsTheShip()
    {
        Scene.Build();
        GameObject ocean = Scene.Find("Ocean");
        Transform ship = ocean.transform.FindChild("Boat").FindChild("Ship");

        Scene.PlayTo(4f);
        Assert.NotEqual(-2f, ocean.transform.position.y);
        Assert.Equal(0f, ocean.transform.eulerAngles.z);

        Scene.PlayTo(32f);
        Assert.NotEqual(0f, ocean.transform.eulerAngles.z);
        Color tint = ocean.renderer.material.color;
        Assert.Equal(new[] { 1f, 0f, 0f, 0.5f }, new[] { tint.r, tint.g, tint.b, tint.a });

        Scene.PlayTo(40.9f);
        // Between 40.9 and 41.1 s the ocean's second child is deactivated, and the ocean drops to
        // about y −53 with its renderer off. SingleWave drives the Wave and the Boat but not the
        // Crest.
        Assert.False(ocean.transform.GetChild(1).gameObject.activeSelf);
        Scene.PlayTo(41.1f);
        Assert.InRange(ocean.transform.position.y, -53.05f, -53f);
        Assert.False(ocean.renderer.enabled);
        Assert.True(Scene.Find("Wave") && Scene.Find("Boat") && Scene.Find("FakeSkeleton"));
        Assert.NotNull(Scene.Find("Wave").GetComponent<SingleWave>());
        Assert.NotNull(Scene.Find("Boat").GetComponent<SingleWave>());
        Assert.Null(Scene.Find("Crest").GetComponent<SingleWave>());

        Scene.PlayTo(43f);
        Assert.InRange(ocean.transform.position.y, -54f, -53f);
        Assert.NotEqual(0f, Scene.Find("Wave").transform.localPosition.x);
        // The ship rises inside the boat: its local y is between 0.3 and 0.77 at 43 s and reaches
        // 0.77 by 44.3 s.
        Assert.InRange(ship.localPosition.y, 0.3f, 0.77f);
        Scene.PlayTo(44.3f);
        Scene.Near(new Vector3(0, 0.77f, 0), ship.localPosition);
    }

    [Fact]
    public void CreditsScrollFrom40SecondsStayOnTheCameraAndGo()
    {
        Scene.Build();
        Transform creds = Scene.Find("CredsText").transform;
        Transform cam = Camera.main.transform;

        Scene.PlayTo(39.9f);
        Assert.Equal(12f, creds.localPosition.x);
        Scene.PlayTo(41f);
        // 1.1 s after 39.9 s, the credits have moved left by 0.9 to 1.2 times 3.337, which puts x
        // between about 8.0 and 9.0.
        Assert.InRange(creds.localPosition.x, 12f - 3.337f * 1.2f, 12f - 3.337f * 0.9f);

        // The first split of the camera, at 54.27 s.
        Scene.PlayTo(54.3f);
        Assert.Equal(4, cam.childCount);
        // After the split, the credits still hang on the main camera, and none of its first three
        // children carries a copy.
        Assert.Same(cam, creds.parent);
        for (int i = 0; i < 3; i++) Assert.Null(cam.GetChild(i).FindChild("CredsText"));

        Scene.PlayTo(136.4f);
        Assert.True(creds);
        Scene.PlayTo(136.6f);
        Assert.False(creds);
    }
}
