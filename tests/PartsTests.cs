/*
 * Checks the small parts one at a time in a built scene: the rotator's swing, the push on the
 * skeleton's head, the Birgolizer's states, the Voxelizer's cubes and the Bumpollizer's letter.
 */
using UnityEngine;
using Xunit;

public class PartsTests
{
    [Fact]
    public void RotatorSwingsBetweenItsOffsetsEveryDuration()
    {
        Scene.Build();
        Transform rotator = Scene.Find("Rotator").transform;
        // The rotator swings ±30° every 1.35 s: local z is 330 (that is, −30) at 1.35 s and 30 at
        // 2.7 s.
        Scene.PlayTo(1.35f);
        Assert.Equal(330f, rotator.localEulerAngles.z, 2);
        Scene.PlayTo(2.7f);
        Assert.Equal(30f, rotator.localEulerAngles.z, 2);
    }

    [Fact]
    public void SkeletonPushesTheHeadUpEveryPhysicsStep()
    {
        Scene.Build();
        Rigidbody head = Scene.Find("Ragdoll").transform.FindChild("Torso").FindChild("Head").rigidbody;
        Scene.PlayTo(1f);
        // One second holds fifty 0.02 s physics steps, so the expected vertical speed is 1 ×
        // (−9.81 + 0.2) = −9.61.
        Assert.Equal(50 * 0.02f * (-9.81f + 10f * 0.02f), head.velocity.y, 3);
    }

    [Fact]
    public void BirgolizerLogsEachStateOnceAndChasesTheHead()
    {
        Scene.Build();
        Birgolizer birgolizer = Scene.Find("Birgolizer").GetComponent<Birgolizer>();
        Scene.PlayTo(16f);
        string log = Scene.Log.ToString();
        int at = -1;
        foreach (string state in new[] { "Falling down", "Waiting before deatching head", "Detach head",
            "Moving head", "Start chasing head", "Got head" })
        {
            // Each state must be logged exactly once, and later in the log than the state before
            // it, because at keeps the last index found.
            Assert.Equal(1, Scene.Count(state));
            Assert.True(log.IndexOf(state) > at, state);
            at = log.IndexOf(state);
        }
        Assert.True(birgolizer.body.transform.position.y <= -1f);
        Assert.Null(birgolizer.head.transform.parent);
        Assert.False(birgolizer.head.rigidbody.useGravity);
        Assert.NotNull(birgolizer.leftArm.rigidbody);
        Assert.NotNull(birgolizer.rightArm.rigidbody);
    }

    [Fact]
    public void VoxelizerMakesABlackOrWhiteCubePerVisiblePixel()
    {
        Scene.Build();
        Voxelizer voxelizer = Scene.Find("Voxelizer").GetComponent<Voxelizer>();
        Player.Step();
        Transform cubes = voxelizer.transform;
        // There are four cubes in order, each at its grid position and each with either the black
        // or the white material.
        Assert.Equal(4, cubes.childCount);
        Scene.Near(new Vector3(-0.5f, -1, 0), cubes.GetChild(0).localPosition);
        Assert.Same(voxelizer.black, cubes.GetChild(0).renderer.material);
        Scene.Near(new Vector3(0.5f, -1, 0), cubes.GetChild(1).localPosition);
        Assert.Same(voxelizer.white, cubes.GetChild(1).renderer.material);
        Scene.Near(new Vector3(-1.5f, 0, 0), cubes.GetChild(2).localPosition);
        Assert.Same(voxelizer.white, cubes.GetChild(2).renderer.material);
        Scene.Near(new Vector3(0.5f, 0, 0), cubes.GetChild(3).localPosition);
        Assert.Same(voxelizer.black, cubes.GetChild(3).renderer.material);
    }

    [Fact]
    public void BumpollizerMovesTheScrollLetterRight()
    {
        Scene.Build();
        Scene.PlayTo(1f);
        // Starting from x −5, one second of 0.02 s steps at 2 units a second gives −5 + 2 = −3.
        Assert.Equal(-5f + 50 * 0.02f * 2f, Scene.Find("scrollPrefab(Clone)").transform.position.x, 3);
    }
}
