/*
 * Walks through the story after the intro by playing a built scene to set times and sampling
 * objects, logs and the camera. It covers the ship's voyage and the skeleton swap, the tossed
 * skeleton's dance, the camera splits and the head loss, the skull chopping, and the end. Log
 * lines are counted with Scene.Count and their order is checked by strictly rising IndexOf.
 * RemoveHead, HuggSkalle and SprutaBlod are also called directly to test their edge cases.
 */
using UnityEngine;
using Xunit;

public class StoryTests
{
    [Fact]
    public void ShipSailsTheCameraPansToTheIslandAndTheShipSwapsTheSkeleton()
    {
        Scene.Build();
        Transform ocean = Scene.Find("Ocean").transform;
        Transform ship = ocean.FindChild("Boat").FindChild("Ship");
        Transform cam = Camera.main.transform;

        Scene.PlayTo(45.2f);
        // Mid-pan, the camera is between x 1 and 44 and keeps the ship within one unit of it; by
        // 46.7 s it has reached x 30.
        Assert.InRange(cam.position.x, 1f, 44f);
        Assert.InRange(ship.position.x - cam.position.x, -1f, 1f);
        Scene.PlayTo(46.7f);
        Assert.Equal(30f, cam.position.x, 2);

        Scene.PlayTo(48.1f);
        Scene.Near(new Vector3(45, 0, -10), cam.position);
        // By 48.1 s the hierarchy is turned over: the ship has no parent and the ocean hangs under
        // it.
        Assert.Null(ship.parent);
        Assert.Same(ship, ocean.parent);

        Scene.PlayTo(49.2f);
        // At 49.2 s the ship is at (30, 0, 51), scaled past 60, and FakeSkeleton still exists; 0.1
        // s later a real Skeleton(Clone) has replaced it.
        Scene.Near(new Vector3(30, 0, 51), ship.position);
        Assert.True(ship.localScale.x > 60f);
        Assert.NotNull(Scene.Find("FakeSkeleton"));
        Scene.PlayTo(49.3f);
        Assert.Null(Scene.Find("FakeSkeleton"));
        Assert.Equal("Skeleton(Clone)", Skeletor.currentInstance.name);
    }

    [Fact]
    public void RealSkeletonIsTossedDancesSplitsTheCameraAndLosesItsHead()
    {
        Scene.Build();
        Transform landing = Scene.Find("LandingPoint").transform;
        Transform cam = Camera.main.transform;
        Scene.PlayTo(49.3f);
        Transform torso = Skeletor.currentInstance.transform.FindChild("Torso");
        Transform head = torso.FindChild("Head");
        Assert.True(torso.rigidbody.velocity.x > 100f);
        Assert.Equal(-13f, landing.position.y);
        // A nonzero velocity and spin on the head make it possible to see the dance stop the
        // bodies that are not kinematic.
        head.rigidbody.velocity = head.rigidbody.angularVelocity = Vector3.one;

        Scene.PlayTo(51.4f);
        Assert.Equal(-3f, landing.position.y, 3);
        Assert.Equal(1, Scene.Count("Set ship Tiny"));
        Assert.Equal(1, Scene.Count("DANCE MOVE!"));
        // The dance stops every body that is not kinematic; the kinematic torso keeps its toss.
        Scene.Near(Vector3.zero, head.rigidbody.velocity);
        Scene.Near(Vector3.zero, head.rigidbody.angularVelocity);
        Assert.True(torso.rigidbody.velocity.x > 100f);
        float lowest = 1000f;
        while (Time.time < 52.2f)
        {
            Player.Step();
            // Clamping to at most lowest keeps a running minimum of the torso's height, which is
            // expected to be 0.18.
            lowest = Mathf.Clamp(torso.position.y, -1000f, lowest);
        }
        Assert.Equal(0.18f, lowest, 3);

        // Five splits: the copies slide out and back, and swing on the second and fourth.
        Scene.PlayTo(54.3f);
        Assert.Equal(4, cam.childCount);
        Transform copy1 = cam.GetChild(1), copy2 = cam.GetChild(2);
        Scene.PlayTo(55.65f);
        Scene.Near(new Vector3(5, 0, 0), copy1.localPosition);
        Scene.Near(new Vector3(-5, 0, 0), copy2.localPosition);
        float[] swings = new float[6];
        // A split shows as the camera gaining two children in one step; split counts from 1
        // because the first split has already happened.
        int split = 1, children = cam.childCount;
        while (Time.time < 84.5f)
        {
            Player.Step();
            if (cam.childCount == children + 2) split++;
            children = cam.childCount;
            if (children < 4) continue;
            // The first copy's z and the second copy's mirrored 360 − z measure swings on the same
            // side. Angles of 180 or more count as 0, and the clamp keeps the largest value for
            // each split, so only splits 2 and 4 reach 90; index 0 is never written.
            float z1 = cam.GetChild(1).localEulerAngles.z, z2 = 360f - cam.GetChild(2).localEulerAngles.z;
            swings[split] = Mathf.Clamp(z1 < 180f ? z1 : 0f, swings[split], 180f);
            swings[split] = Mathf.Clamp(z2 < 180f ? z2 : 0f, swings[split], 180f);
        }
        Assert.False(copy1 || copy2);
        Assert.Equal(new[] { 0f, 0f, 90f, 0f, 90f, 0f }, swings);

        Scene.PlayTo(85.1f);
        // The head leaves the torso between 85.1 and 85.3 s, and Set ship Whole is logged once.
        Assert.Same(torso, head.parent);
        Assert.Equal(0, Scene.Count("Set ship Whole"));
        Scene.PlayTo(85.3f);
        Assert.Null(head.parent);
        Assert.Equal(1, Scene.Count("Set ship Whole"));

        Scene.PlayTo(86.6f);
        Transform arm = torso.FindChild("RightOverArm");
        // By 86.6 s the right upper arm aims at the head and holds no hinge joint.
        Assert.Same(head, arm.GetComponent<RotateTowards>().followTarget);
        Assert.Null(arm.GetComponentInChildren<HingeJoint>());

        Scene.PlayTo(103.2f);
        Assert.True(head);
        Scene.PlayTo(103.35f);
        Assert.False(head || torso);
    }

    [Fact]
    public void SkullIsChoppedElevenTimesThenTheLastDanceStarts()
    {
        Scene.Build();
        GameObject fractal = Scene.Find("Fractal");
        Scene.PlayTo(103.35f);
        GameObject skull = Scene.Find("Skull");
        Assert.NotNull(skull);
        Assert.NotNull(Scene.Find("SkullCutter"));
        Scene.Near(new Vector3(0, 0, -100), Camera.main.transform.position);
        Assert.False(fractal.renderer.enabled);

        int hits = 0;
        float reddest = 0;
        bool shown = true;
        while (Time.time < 119.95f)
        {
            Player.Step();
            // A hit is the skull's renderer changing from shown to hidden; reddest keeps the
            // highest background red seen, which must reach 1.
            if (shown && !skull.renderer.enabled) hits++;
            shown = skull.renderer.enabled;
            reddest = Mathf.Clamp(Camera.main.backgroundColor.r, reddest, 1f);
        }
        Assert.Equal(11, hits);
        Assert.Equal(1f, reddest);
        Assert.True(skull.GetComponentInChildren<ParticleSystem>().isPlaying);
        Assert.Equal(1, Scene.Count("hugg is done"));
        Assert.True(fractal.renderer.enabled == false && skull);

        // By 120.1 s the fractal shows again, the skull is gone, and the last landing point shows
        // at (0, −2, 0).
        Scene.PlayTo(120.1f);
        Assert.True(fractal.renderer.enabled);
        Assert.False(skull);
        GameObject last = Scene.Find("LastLandingPoint");
        Assert.True(last.renderer.enabled);
        Scene.Near(new Vector3(0, -2, 0), last.transform.position);
        Assert.True(Skeletor.currentInstance.lastTimeForDance);
    }

    [Fact]
    public void WholeDemoEndsInTheBloodSplatterAndQuits()
    {
        Scene.Build();
        Transform cam = Camera.main.transform;
        Scene.PlayTo(120.1f);
        int splits = 0, children = cam.childCount;
        while (Time.time < 154.1f)
        {
            Player.Step();
            if (cam.childCount == children + 2) splits++;
            children = cam.childCount;
        }
        Assert.Equal(5, splits);
        Assert.NotNull(Scene.Find("LastLandingPoint"));

        Scene.PlayTo(154.25f);
        Assert.True(Scene.Find("BlodSplatt(Clone)").GetComponent<ParticleSystem>().isPlaying);
        Assert.Null(Scene.Find("LastLandingPoint"));
        // Run returns false over the stretch up to 157.6 s and true when asked for 300 s more. The
        // clock then stands between 157.6 and 157.8 s, so the run ends far short of 300 s.
        Assert.False(Player.Run(157.6f - Time.time));
        Assert.True(Player.Run(300f));
        Assert.InRange(Time.time, 157.6f, 157.8f);

        string log = Scene.Log.ToString();
        int at = -1;
        foreach (string line in new[] { "Falling down", "Got head", "Set ship Second", "Set ship Third", "Set ship Tiny",
            "DANCE MOVE!", "Set ship Whole", "hugg is done", "DEMO OVER MADAFACKAS" })
        {
            Assert.Equal(1, Scene.Count(line));
            Assert.True(log.IndexOf(line) > at, line);
            at = log.IndexOf(line);
        }
    }

    [Fact]
    public void RemoveHeadAtTheFifthRepChasesTheHeadOnTheFirstDanceAndDiesOnTheLast()
    {
        Scene.Build();
        Scene.PlayTo(51.5f);
        Skeletor first = Skeletor.currentInstance;
        Transform head = first.transform.FindChild("Torso").FindChild("Head");
        // After four calls the head is still attached at 52.5 s; the fifth call detaches it by
        // 53.4 s, and the skeleton survives.
        for (int rep = 0; rep < 4; rep++) first.RemoveHead();
        Scene.PlayTo(52.5f);
        Assert.NotNull(head.parent);
        first.RemoveHead();
        Scene.PlayTo(53.4f);
        Assert.Null(head.parent);
        Assert.True(first);
        Assert.Equal(1, Scene.Count("Set ship Whole"));

        Scene.Build();
        Scene.PlayTo(51.5f);
        Skeletor last = Skeletor.currentInstance;
        // On the last dance, five calls destroy the skeleton within 0.9 s, with a blood splatter
        // and no Set ship Whole.
        last.lastTimeForDance = true;
        for (int rep = 0; rep < 5; rep++) last.RemoveHead();
        Scene.PlayTo(52.4f);
        Assert.False(last);
        Assert.True(Scene.Find("BlodSplatt(Clone)").GetComponent<ParticleSystem>().isPlaying);
        Assert.Equal(0, Scene.Count("Set ship Whole"));
    }

    [Fact]
    public void SplitCopiesLoseAudioEventsManagersAndTheFractal()
    {
        Scene.Build();
        GameObject cam = Camera.main.gameObject;
        Scene.PlayTo(54.3f);
        for (int i = 1; i <= 2; i++)
        {
            GameObject copy = cam.transform.GetChild(i).gameObject;
            Camera c = copy.GetComponent<Camera>();
            // Each copy renders only layer 8 (mask 256) at depth 1 and clears nothing. It has none
            // of the event, manager, sound or listener components and no children, while
            // Qvent.Instance and Camera.main stay on the original.
            Assert.Equal(new[] { 1 << 8, 1 }, new[] { c.cullingMask, (int)c.depth });
            Assert.Equal(CameraClearFlags.Nothing, c.clearFlags);
            Assert.Null(copy.GetComponent<Qvent>());
            Assert.Null(copy.GetComponent<CameraManager>());
            Assert.Null(copy.GetComponent<BeltalixSoundSystem>());
            Assert.Null(copy.GetComponent<AudioSource>());
            Assert.Null(copy.GetComponent<AudioListener>());
            Assert.Equal(0, copy.transform.childCount);
        }
        Assert.Same(cam, Qvent.Instance.gameObject);
        Assert.Same(cam, Camera.main.gameObject);
    }

    [Fact]
    public void HuggSkalleRestartsAChopFromTheOriginalPose()
    {
        Scene.Build();
        Scene.PlayTo(104f);
        SkullCutter cutter = SkullCutter.currentInstance;
        Transform elbow = cutter.transform.FindChild("ElbowJoint");
        Vector3 position = cutter.transform.position;
        Vector3 angles = cutter.transform.eulerAngles, elbowAngles = elbow.localEulerAngles;

        Scene.PlayTo(105.4f);
        Assert.NotEqual(angles.z, cutter.transform.eulerAngles.z, 1);
        Assert.NotEqual(elbowAngles.z, elbow.localEulerAngles.z, 1);
        Assert.NotEqual(position.y, cutter.transform.position.y, 1);
        // Mid-chop, HuggSkalle(100) must put the cutter and its elbow back in the pose read at 104
        // s.
        cutter.HuggSkalle(100f);
        Scene.Near(position, cutter.transform.position, 0.0001f);
        Scene.Near(angles, cutter.transform.eulerAngles, 0.001f);
        Scene.Near(elbowAngles, elbow.localEulerAngles, 0.001f);
    }

    [Fact]
    public void TheLastSprutaBlodDecidesWhenTheSkullShowsAgain()
    {
        Scene.Build();
        Scene.PlayTo(103.6f);
        Skull skull = Skull.currentInstance;
        // The 0.3 s and 1 s calls overlap. The skull is still hidden 0.6 s later, past the shorter
        // call, and shows again by 1.1 s, so the last call's duration decides.
        skull.SprutaBlod(0.3f);
        skull.SprutaBlod(1f);
        Scene.PlayTo(104.2f);
        Assert.False(skull.renderer.enabled);
        Scene.PlayTo(104.7f);
        Assert.True(skull.renderer.enabled);
    }
}
