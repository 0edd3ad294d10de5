/*
 * Plays the intro from a fresh scene and samples it at set times: the triangle rises, pops red,
 * sways, fades and is destroyed; the eye waits, rises, pulses and bursts; Space restarts the
 * intro; and FadeAll fades the triangle but not the eye. A destroyed object tests false, so the
 * paired Assert.True and Assert.False calls put each destruction between two PlayTo times.
 */
using UnityEngine;
using Xunit;

public class IntroTests
{
    [Fact]
    public void TriangleRisesPopsSwaysStartsTheOutroFadesAndGoes()
    {
        Scene.Build();
        Transform triangle = Scene.Find("Triangle").transform;
        SpriteRenderer sprite = Scene.Find("Sprite1").GetComponent<SpriteRenderer>();
        Transform ocean = Scene.Find("Ocean").transform;
        Transform eye = Scene.Find("Eye").transform;

        Scene.PlayTo(3f);
        // By 3 s the triangle has risen to y −1.25, has grown past 1.1 times its size, and its
        // sprite is tinted red.
        Scene.Near(new Vector3(0, -1.25f, 0), triangle.position);
        Assert.True(triangle.localScale.x > 1.1f);
        Assert.InRange(sprite.transform.localPosition.z, -4f, -2f);
        Assert.True(sprite.color.r > 0.1f && sprite.color.g < 0.01f);

        Scene.PlayTo(4f);
        Assert.NotEqual(-2f, ocean.position.y);

        // The eye's first pulse pops the triangle red again.
        Scene.PlayTo(6.1f);
        Assert.True(sprite.color.r < 0.01f);
        Scene.PlayTo(6.2f);
        Assert.True(sprite.color.r > 0.3f);

        Scene.PlayTo(11f);
        // At 11 s the sway has not begun, so z is still 0 to two places, and by 12 s it has begun.
        Assert.Equal(0f, triangle.eulerAngles.z, 2);
        Scene.PlayTo(12f);
        Assert.NotEqual(0f, triangle.eulerAngles.z, 2);

        Scene.PlayTo(21f);
        Assert.InRange(eye.localScale.x, 0.4f, 0.45f);

        Scene.PlayTo(27f);
        Assert.True(sprite.color.a < 0.01f);
        Scene.PlayTo(34.6f);
        Assert.True(triangle);
        Scene.PlayTo(34.8f);
        Assert.False(triangle);
    }

    [Fact]
    public void EyeWaitsRisesPopsPulsesThenBurstsAndDies()
    {
        Scene.Build();
        Transform eye = Scene.Find("Eye").transform;
        ParticleSystem burst = Scene.Find("Burst").GetComponent<ParticleSystem>();

        // The eye waits at local y −10 until at least 3.3 s, and by 5.45 s it has risen to (0,
        // 0.3, −0.1).
        Scene.PlayTo(3.3f);
        Assert.Equal(-10f, eye.localPosition.y);
        Scene.PlayTo(5.45f);
        Scene.Near(new Vector3(0, 0.3f, -0.1f), eye.localPosition);
        Scene.PlayTo(5.8f);
        Assert.InRange(eye.localScale.x, 0.69f, 0.71f);
        Scene.PlayTo(6.1f);
        Assert.InRange(eye.localScale.x, 1.2f, 1.3f);

        // Pulses: toward the target and the back scale, then back again.
        Scene.PlayTo(7.1f);
        Scene.Near(new Vector3(0, 0.3f, -0.1f), eye.localPosition);
        Scene.PlayTo(8.12f);
        // At 8.12 s the eye is back near (0, −1, 0) within 0.02 and scaled about 0.5.
        Scene.Near(new Vector3(0, -1, 0), eye.localPosition, 0.02f);
        Assert.InRange(eye.localScale.x, 0.5f, 0.52f);

        // The eye's death, the burst and the single Set ship Second log all fall between 25.6 and
        // 25.8 s.
        Scene.PlayTo(25.6f);
        Assert.True(eye);
        Assert.False(burst.isPlaying);
        Assert.Equal(0, Scene.Count("Set ship Second"));
        Scene.PlayTo(25.8f);
        Assert.False(eye);
        Assert.True(burst.isPlaying);
        Assert.Equal(1, Scene.Count("Set ship Second"));
    }

    [Fact]
    public void SpaceRestartsTheIntro()
    {
        Scene.Build();
        Transform triangle = Scene.Find("Triangle").transform;
        Scene.PlayTo(5f);
        Scene.Near(new Vector3(0, -1.25f, 0), triangle.position);

        // One step after Space, the triangle is back at y −6, and by 6.5 s it has risen to −1.25
        // again.
        Player.PressKey(KeyCode.Space);
        Player.Step();
        Scene.Near(new Vector3(0, -6, 0), triangle.position);
        Scene.PlayTo(6.5f);
        Scene.Near(new Vector3(0, -1.25f, 0), triangle.position);

        // The replay's big pop keeps the one bobbing loop: the ocean turns as often as without it.
        int turnsAfterReplay = OceanTurns(7f, 10f);
        // Rebuilding gives a run without the replay, which is measured over the same 7 to 10 s
        // window.
        Scene.Build();
        Assert.Equal(OceanTurns(7f, 10f), turnsAfterReplay);
    }

    /// <summary>
    /// Counts reversals in the ocean's vertical motion. A turn is a step whose product with the
    /// previous step is negative, so zero steps and the first step do not count, because lastStep
    /// starts at 0.
    /// </summary>
    static int OceanTurns(float from, float to)
    {
        Transform ocean = Scene.Find("Ocean").transform;
        Scene.PlayTo(from);
        int turns = 0;
        float last = ocean.position.y, lastStep = 0;
        while (Time.realtimeSinceStartup < to)
        {
            Player.Step();
            float step = ocean.position.y - last;
            if (step * lastStep < 0) turns++;
            last = ocean.position.y;
            lastStep = step;
        }
        return turns;
    }

    [Fact]
    public void TheFadeLeavesTheEyeAlone()
    {
        Scene.Build();
        Scene.PlayTo(10f);
        TriangleIntro.lastInstance.FadeAll();
        Scene.PlayTo(11.5f);
        Assert.True(Scene.Find("Sprite1").GetComponent<SpriteRenderer>().color.a < 0.01f);
        Assert.Equal(1f, Scene.Find("Eye").GetComponent<SpriteRenderer>().color.a);
    }
}
