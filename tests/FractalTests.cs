/*
 * Checks the two compute-shader fractal views in a built scene, reading back what each
 * ComputeShader recorded: the Backdrop quad's texture, dispatch and centre, and the BambooBombah
 * kernel and the view values that story events change.
 */
using UnityEngine;
using Xunit;

public class FractalTests
{
    [Fact]
    public void BackdropDrawsTheShipEveryFrameAroundItsCentreAndReleasesItsTexture()
    {
        Scene.Build();
        GameObject quad = Scene.Find("Backdrop");
        ComputeShader shader = quad.GetComponent<Backdrop>().shader;

        Scene.PlayTo(1f);
        RenderTexture tex = (RenderTexture)quad.renderer.material.mainTexture;
        Assert.Equal(1920, tex.width);
        Assert.Equal(1080, tex.height);
        Assert.True(tex.enableRandomWrite && tex.IsCreated());
        Assert.Same(tex, shader.textures["BurningShip.tex"]);
        // The last dispatch is kernel 0 with 240 by 135 groups, which are 1920 and 1080 divided by
        // 8.
        Assert.Equal(new[] { 0, 240, 135, 1 }, shader.lastDispatch);
        Assert.Equal(61, shader.dispatchCount);
        // The centre moves on an ellipse around (100, 100), 0.05 wide in x and 0.025 in y, so at 1
        // s x is about 100.027 and y about 100.021.
        Assert.Equal(100 + Mathf.Cos(1f) * 0.05f, shader.vectors["center"].x, 4);
        Assert.Equal(100 + Mathf.Sin(1f) * 0.025f, shader.vectors["center"].y, 4);

        Object.Destroy(quad);
        // One step lets the destruction take effect, and the texture must be released after it.
        Player.Step();
        Assert.False(tex.IsCreated());
    }

    [Fact]
    public void StoryEventsSwitchTheFractalToTheShipAndEaseBetweenViews()
    {
        Scene.Build();
        BambooBombah bombah = Scene.Find("Fractal").GetComponent<BambooBombah>();
        ComputeShader shader = bombah.shader;

        Scene.PlayTo(25f);
        Assert.Equal(shader.FindKernel("ComboMul"), shader.lastDispatch[0]);

        // The eye dies at 25.7 s: the first view jumps straight to Second.
        Scene.PlayTo(25.8f);
        Assert.Equal(shader.FindKernel("BurningShip"), shader.lastDispatch[0]);
        // At 25.8 s the view is exactly the Second one, with range 0.04 and centre x 1.625 and no
        // easing.
        Assert.Equal(0.04f, shader.floats["range"], 4);
        Assert.Equal(1.625f, shader.vectors["center"].x, 4);

        // The ocean lowers at 37.65 s: Third is eased toward from where the view is.
        Scene.PlayTo(37.75f);
        // Just after 37.65 s the range has barely left 0.04, and by 46 s it has eased down into
        // 0.008 to 0.01.
        Assert.InRange(shader.floats["range"], 0.035f, 0.0399f);
        Scene.PlayTo(46f);
        Assert.InRange(shader.floats["range"], 0.008f, 0.01f);
        Assert.Equal(1, Scene.Count("Set ship Second"));
        Assert.Equal(1, Scene.Count("Set ship Third"));

        bombah.ShowMe(false);
        Assert.False(bombah.renderer.enabled);
        bombah.ShowMe(true);
        Assert.True(bombah.renderer.enabled);
    }
}
