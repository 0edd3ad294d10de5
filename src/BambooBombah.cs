/*
 * Drives a compute shader that draws into a full-HD texture shown on this object's mesh. It
 * switches between named kernels and, for the Burning Ship kernel, eases the view toward preset
 * zoom targets. Start looks up every kernel in KernelName, binds the texture and palette to each,
 * sets fixed uniforms, fills the ship table and subscribes to four Qvent events. Each event picks
 * a preset through SetShip, which also selects the Burning Ship kernel. Update advances the
 * animation clock, eases the current view toward the target and dispatches the selected kernel.
 */
using UnityEngine;
using System.Collections.Generic;

public class BambooBombah : MonoBehaviour {

    public ComputeShader shader;
    public Texture2D pal;
    public float alpha = 0.5f;

    /// <summary>
    /// Member names must match the kernel names in the shader, because Start passes ToString() to
    /// FindKernel and also uses the names as dictionary keys.
    /// </summary>
    enum KernelName { Circle, Cross, ComboMul, ComboAdd, BurningShip };
    enum ShipName { Whole, First, Second, Third, Tiny};

    /// <summary>
    /// A view preset: range is sent as the "range" uniform and center as "center". The copy
    /// constructor makes a new object, so easing the current view never alters a stored preset.
    /// </summary>
    class Ship
    {
        public float range;
        public Vector2 center;
        public Ship(float range, float x, float y)
        {
            this.range = range;
            this.center = new Vector2(x, y);
        }
        public Ship(float range, Vector2 center)
        {
            this.range = range;
            this.center = center;
        }
        public Ship(Ship ship)
        {
            this.range = ship.range;
            this.center = new Vector2(ship.center.x, ship.center.y);
        }
    }

    RenderTexture tex;
    int width = 1920;
    int height = 1080;
    int current;
    float off;
    float dir = 1;

    Dictionary<string, int> kernels = new Dictionary<string, int>();
    Dictionary<string, Ship> ships = new Dictionary<string, Ship>();
    Ship currentShip;
    Ship targetShip;
		
	public static BambooBombah currentInstance = null;

	/// <summary>
	/// Hides only the renderer; Update keeps dispatching while it is hidden.
	/// </summary>
	public void ShowMe(bool show)
	{
		this.gameObject.renderer.enabled = show;
	}
    void Start()
    {
		currentInstance = this;
        // Creating RenderTexture
        tex = new RenderTexture(width, height, 0);

        // It is necessary to create RenderTexture, because
        // dispatching writes generated pixels to texture.
        tex.enableRandomWrite = true;
        // Turning texture on
        tex.Create();

        // Obtaining quad object
        MeshRenderer rend = this.gameObject.GetComponent<MeshRenderer>();
        // Assigning generated texture
        rend.material.mainTexture = tex;

        foreach (KernelName kernelName in System.Enum.GetValues(typeof(KernelName)))
        {
            int kernel = shader.FindKernel(kernelName.ToString());
            kernels.Add(kernelName.ToString(), kernel);

            shader.SetTexture(kernel, "tex", tex);
            shader.SetTexture(kernel, "pal", pal);
        }

        shader.SetFloat("w", tex.width);
        shader.SetFloat("h", tex.height);
        shader.SetFloat("alpha", alpha);
        shader.SetFloat("off", off);
        // maxDist and iter are set once here, but iter is overwritten every frame while the
        // Burning Ship kernel is active.
        shader.SetFloat("maxDist", 10);
        shader.SetInt("iter", 255);

        ships.Add(ShipName.Whole.ToString(), new Ship(1.7f, 0.45f, 0.5f));
        ships.Add(ShipName.First.ToString(), new Ship(0.04f, 1.755f, 0.03f));
        ships.Add(ShipName.Second.ToString(), new Ship(0.04f, 1.625f, 0.035f));
        ships.Add(ShipName.Third.ToString(), new Ship(0.008f, 1.861f, 0.005f));
        ships.Add(ShipName.Tiny.ToString(), new Ship(0.005f, 1.941f, 0.001f));

        // ComboMul is the starting kernel, so no ship easing runs until one of the events calls
        // SetShip.
        setCurrent(KernelName.ComboMul);
        Qvent.Instance.OnGoToLandingPoint += GoToLandingPosition;
        Qvent.Instance.OnLowerToWaves += OnLowerToWavesEvent;
        Qvent.Instance.OnEyeIsDead += OnEyeIsDead;
        Qvent.Instance.OnLoseSkull += OnLoseSkull;
    }

    void setCurrent(KernelName kernel)
    {
        current = kernels[kernel.ToString()];
        // Leaving the Burning Ship kernel drops currentShip. The next SetShip then starts directly
        // at its preset instead of easing from an old view.
        if (current != kernels[KernelName.BurningShip.ToString()])
        {
            currentShip = null;
        }
    }

    private void GoToLandingPosition()
    {
        SetShip(ShipName.Tiny);
    }
    private void OnLowerToWavesEvent()
    {
        SetShip(ShipName.Third);
    }
    private void OnEyeIsDead()
    {
        SetShip(ShipName.Second);
    }
    private void OnLoseSkull()
    {
        SetShip(ShipName.Whole);
    }
    private void SetShip(ShipName shipName)
    {
        Ship ship = ships[shipName.ToString()];
        Debug.Log(string.Format("Set ship {0}: {1}, ({2}, {3})", shipName.ToString(), ship.range, ship.center.x, ship.center.y));
        // If a view is already showing, it keeps its present range and center and only the target
        // changes, so the view eases from where it is. Otherwise it jumps straight to the preset.
        if (currentShip != null)
        {
            currentShip = new Ship(currentShip);
        }
        else
        {
            currentShip = new Ship(ship);
        }
        targetShip = new Ship(ship);
        setCurrent(KernelName.BurningShip);
    }

    void Update()
    {
        updateShader();

        shader.Dispatch(
            current,
            tex.width / 8,
            tex.height / 8,
            1
            );
    }

    void updateShader()
    {
        // off accumulates scaled frame time and is sent to the shader as an animation clock.
        off += Time.deltaTime;
        shader.SetFloat("off", off);
        shader.SetFloat("alpha", alpha);

        // if we are showing the burning ship fractal
        if (current == kernels[KernelName.BurningShip.ToString()])
        {
            updateShip();
        }
    }

    private void updateShip()
    {
        // FloatUpdate and Vector2Update move the value part of the way toward the target on each
        // call at speed .5. The zoom therefore approaches the preset over many frames rather than
        // jumping.
        currentShip.range = iTween.FloatUpdate(currentShip.range, targetShip.range, .5f);
        currentShip.center = iTween.Vector2Update(currentShip.center, targetShip.center, .5f);

        shader.SetFloat("range", currentShip.range);
        shader.SetVector("center", currentShip.center);
        // The iteration count wobbles between 20 and 40. The sine times 10 ranges from -10 to 10
        // and the int cast truncates toward zero; for example, a sine of 0.95 gives 30 + 9 = 39.
        shader.SetInt("iter", 30 + (int)(Mathf.Sin(off * 10.5f) * 10f));
    }
}
