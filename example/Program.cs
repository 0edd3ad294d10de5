// The start: it does the host's part, the part Unity plays for the demo. It builds the demo's scene
// in code (only the objects, children, components and inspector fields the scripts look up, with
// blank art) and plays it on the stand-in until the demo quits. What it prints is the scripts' own.
using System;
using UnityEngine;

public static class Program
{
    public static int Main()
    {
        // The scene has to exist before Run starts. On an active object, AddComponent calls
        // Player.Awake at once. Fields set after that call, such as blodSplattPRefab, shader, pal
        // and text1, are still unset when Player.Awake runs.
        BuildScene();
        // Returns exit code 0 when Player.Run reports true. Otherwise it prints the message about
        // the 300-second limit and returns 1.
        if (Player.Run(300f)) return 0;
        Console.WriteLine("The demo had not quit after 300 simulated seconds.");
        return 1;
    }

    /// <summary>
    /// Builds the demo's scene, ready to play from the start.
    /// </summary>
    public static void BuildScene()
    {
        // One 4 by 1 palette, with every pixel left at the default Color, shared by the fractal's
        // BambooBombah and the backdrop.
        Texture2D pal = new Texture2D(4, 1);

        // Prefabs sit under an inactive holder, so they don't play; their copies do.
        GameObject prefabs = new GameObject("Prefabs");
        // The holder is deactivated before any child gets a component. AddComponent calls
        // Player.Awake only when activeInHierarchy is true, so the prefab parts below are never
        // awoken while the scene is built.
        prefabs.SetActive(false);
        // The Skeleton prefab holds Torso, with Head one unit above it, and RightOverArm at (0.5,
        // 0.5), with RightUnderArm turned 30 degrees about z. Skeletor and SkullsAndStuff both
        // take it as their prefab.
        GameObject skeleton = Make("Skeleton", prefabs);
        GameObject torso = Make("Torso", skeleton);
        torso.AddComponent<Rigidbody>();
        GameObject head = Make("Head", torso);
        head.transform.localPosition = new Vector3(0, 1, 0);
        head.AddComponent<Rigidbody>();
        head.AddComponent<HingeJoint>();
        head.AddComponent<Collider>();
        GameObject overArm = Make("RightOverArm", skeleton);
        overArm.transform.localPosition = new Vector3(0.5f, 0.5f, 0);
        overArm.AddComponent<RotateTowards>();
        GameObject underArm = Make("RightUnderArm", overArm);
        underArm.transform.localRotation = Quaternion.Euler(0, 0, 30);
        underArm.AddComponent<Rigidbody>();
        underArm.AddComponent<HingeJoint>();
        GameObject blood = Make("BlodSplatt", prefabs);
        blood.AddComponent<ParticleSystem>();
        GameObject letter = Make("scrollPrefab", prefabs);
        letter.AddComponent<MeshRenderer>();
        // Registers the inactive letter with Player under the path "Prefabs/scrollPrefab". No
        // field in this scene points to it.
        Player.AddResource("Prefabs/scrollPrefab", letter);

        // This is the first Camera added anywhere. The stub's Camera.main returns the first Camera
        // in Player.components, so it resolves to this one. Adding a Camera earlier in BuildScene
        // would change that.
        GameObject cam = new GameObject("Main Camera");
        cam.transform.position = new Vector3(0, 0, -10);
        cam.AddComponent<Camera>();
        cam.AddComponent<AudioListener>();
        cam.AddComponent<AudioSource>();
        cam.AddComponent<Qvent>();
        cam.AddComponent<CameraManager>().blodSplattPRefab = blood;
        cam.AddComponent<BeltalixSoundSystem>();
        GameObject fractal = Make("Fractal", cam);
        // The camera sits at z -10 with no rotation, so local z 20 puts the fractal at world z 10.
        // That is between the camera and the backdrop at z 30.
        fractal.transform.localPosition = new Vector3(0, 0, 20);
        fractal.AddComponent<MeshRenderer>();
        BambooBombah bombah = fractal.AddComponent<BambooBombah>();
        // FindKernel returns a kernel's position in this list, so Circle is 0 and BurningShip is
        // 4. A name that is not listed makes it throw. The backdrop's shader below holds only
        // BurningShip, at index 0.
        bombah.shader = new ComputeShader("Circle", "Cross", "ComboMul", "ComboAdd", "BurningShip");
        bombah.pal = pal;
        GameObject creds = Make("CredsText", cam);
        creds.transform.localPosition = new Vector3(12, -4, 5);
        creds.AddComponent<TextCreds>();

        GameObject backdropQuad = new GameObject("Backdrop");
        backdropQuad.transform.position = new Vector3(0, 0, 30);
        backdropQuad.AddComponent<MeshRenderer>();
        Backdrop backdrop = backdropQuad.AddComponent<Backdrop>();
        backdrop.shader = new ComputeShader("BurningShip");
        backdrop.pal = pal;

        GameObject loader = new GameObject("Loader");
        GameObject bar = Make("Bar", loader);
        bar.transform.localScale = new Vector3(0.01f, 1, 1);
        bar.AddComponent<Loader>();

        GameObject triangle = new GameObject("Triangle");
        triangle.transform.position = new Vector3(0, -6, 0);
        TriangleIntro intro = triangle.AddComponent<TriangleIntro>();
        intro.colorPulseSpriteRenderers = new SpriteRenderer[] {
            Make("Sprite1", triangle).AddComponent<SpriteRenderer>(), Make("Sprite2", triangle).AddComponent<SpriteRenderer>() };
        Make("Burst", triangle).AddComponent<ParticleSystem>();
        GameObject eye = Make("Eye", Make("EyeHolder", triangle));
        eye.transform.localPosition = new Vector3(0, 0.3f, -0.1f);
        eye.AddComponent<SpriteRenderer>();
        eye.AddComponent<Eye>();

        GameObject texts = new GameObject("NameTexts");
        NameDrop names = texts.AddComponent<NameDrop>();
        names.text1 = Text("Text1", texts);
        names.text2 = Text("Text2", texts);
        names.text3 = Text("Text3", texts);

        // The ocean's children start inactive; those with children of their own get a SingleWave.
        GameObject ocean = new GameObject("Ocean");
        ocean.transform.position = new Vector3(0, -2, 0);
        // The stub's material getter creates the Material on first access, so this colour lands on
        // a fresh Material.
        ocean.AddComponent<MeshRenderer>().material.color = new Color(0, 0.3f, 0.6f, 1);
        ocean.AddComponent<WaveTrance>();
        GameObject wave = Make("Wave", ocean);
        Make("Crest", wave);
        wave.SetActive(false);
        GameObject boat = Make("Boat", ocean);
        // Boat goes inactive before Ship and FakeSkeleton get their components, so PirateShip and
        // Skeletor are not awoken while the scene is built.
        boat.SetActive(false);
        GameObject ship = Make("Ship", boat);
        ship.AddComponent<PirateShip>();
        GameObject fake = Make("FakeSkeleton", ship);
        Skeletor skeletor = fake.AddComponent<Skeletor>();
        // The fake skeleton points at its own object, and prefabOfReal points at the inactive
        // Skeleton prefab built at the top.
        skeletor.fakeOldFakeSkeletor = fake;
        skeletor.prefabOfReal = skeleton;

        GameObject landing = new GameObject("LandingPoint");
        landing.transform.position = new Vector3(45, -3, 0);
        landing.AddComponent<LandingPoint>();
        GameObject lastLanding = new GameObject("LastLandingPoint");
        lastLanding.AddComponent<MeshRenderer>();
        lastLanding.AddComponent<LastLandingPoint>().targetVector = new Vector3(0, -2, 0);

        GameObject stuff = new GameObject("SkullsAndStuff");
        SkullsAndStuff skullsAndStuff = stuff.AddComponent<SkullsAndStuff>();
        GameObject scull = Make("Skull", stuff);
        // Skull and SkullCutter are deactivated before their components are added, so none of
        // those is awoken here. SkullsAndStuff sits on an active holder, so it was awoken before
        // its fields below were set.
        scull.SetActive(false);
        scull.AddComponent<MeshRenderer>();
        scull.AddComponent<Skull>();
        Make("SkullBlood", scull).AddComponent<ParticleSystem>();
        GameObject cutter = Make("SkullCutter", stuff);
        cutter.SetActive(false);
        cutter.transform.localPosition = new Vector3(2, 2, 0);
        cutter.transform.localRotation = Quaternion.Euler(0, 0, 45);
        cutter.AddComponent<SkullCutter>();
        Make("ElbowJoint", cutter).transform.localRotation = Quaternion.Euler(0, 0, -30);
        skullsAndStuff.scull = scull;
        skullsAndStuff.andStuff = cutter;
        skullsAndStuff.skeletorPrefab = skeleton;

        // Parts that stand on their own in the same scene.
        new GameObject("Rotator").AddComponent<Rotator>();

        // Pixels are stored row by row at index y * 3 + x, so (2, 1) is index 5. Pixels (0, 0) and
        // (1, 1) are never set and keep the default Color, with every channel zero.
        Texture2D picture = new Texture2D(3, 2);
        picture.SetPixel(1, 0, Color.black);
        picture.SetPixel(2, 0, Color.white);
        picture.SetPixel(0, 1, Color.red);
        picture.SetPixel(2, 1, new Color(0, 1, 0, 0.5f));
        Voxelizer voxelizer = new GameObject("Voxelizer").AddComponent<Voxelizer>();
        voxelizer.textureToVoxelize = picture;
        voxelizer.black = new Material();
        voxelizer.black.color = Color.black;
        // Only black gets a colour; white keeps the stub Material's default, which is white.
        voxelizer.white = new Material();

        new GameObject("Bumpollizer").AddComponent<bumpollizer>();

        GameObject ragdoll = new GameObject("Ragdoll");
        Make("Head", Make("Torso", ragdoll)).AddComponent<Rigidbody>();
        ragdoll.AddComponent<Skeleton>();

        GameObject birgo = new GameObject("Birgolizer");
        GameObject bones = Make("BirgoSkeleton", birgo);
        // Without gravity and without a HingeJoint, the stub Rigidbody moves this body only
        // through forces or velocity given to it.
        bones.AddComponent<Rigidbody>().useGravity = false;
        GameObject body = Make("BirgoBody", bones);
        Birgolizer birgolizer = birgo.AddComponent<Birgolizer>();
        birgolizer.skeleton = bones;
        birgolizer.body = body;
        birgolizer.head = Make("BirgoHead", body);
        birgolizer.head.transform.localPosition = new Vector3(0, 1, 0);
        birgolizer.leftArm = Make("BirgoLeftArm", body);
        birgolizer.rightArm = Make("BirgoRightArm", body);
        birgolizer.test = Make("BirgoTest", birgo);
    }

    /// <summary>
    /// The local position, rotation and scale are set outright after parenting. Each child
    /// therefore starts at its parent's origin with no rotation or scale of its own, and callers
    /// then move it and add components.
    /// </summary>
    static GameObject Make(string name, GameObject parent)
    {
        GameObject g = new GameObject(name);
        g.transform.parent = parent.transform;
        g.transform.localPosition = Vector3.zero;
        g.transform.localRotation = Quaternion.identity;
        g.transform.localScale = Vector3.one;
        return g;
    }

    static GameObject Text(string name, GameObject holder)
    {
        GameObject text = Make(name, holder);
        // Each text gets a MeshRenderer that starts disabled, then a TextPopp. NameDrop was added
        // to the holder before these texts existed, and its text1 to text3 fields are set only
        // after this returns.
        text.AddComponent<MeshRenderer>().enabled = false;
        text.AddComponent<TextPopp>();
        return text;
    }
}
