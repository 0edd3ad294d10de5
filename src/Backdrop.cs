/*
 * Renders a fractal into a 1920x1080 random-write texture with a compute shader and shows it on
 * this object's mesh. Start creates the texture, binds it and the palette to the "BurningShip"
 * kernel, uploads the size and the inspector values and dispatches once. Update then re-sends the
 * parameters with a slowly drifting center and dispatches every frame. OnDestroy releases the
 * texture.
 */
using UnityEngine;

public class Backdrop : MonoBehaviour {

    public ComputeShader shader;
    public Texture2D pal;
	public float scale = 100;
	public Vector2 center = new Vector2(100,100);
	public int iterations = 200;
	public float maxDist = 10;
	
    RenderTexture tex;
    int kernel;
    int width = 1920;
    int height = 1080;
    
    void Start()
    {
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

        kernel = shader.FindKernel("BurningShip");

        shader.SetFloat("w", tex.width);
        shader.SetFloat("h", tex.height);

        shader.SetTexture(kernel, "tex", tex);
        shader.SetTexture(kernel, "pal", pal);
	
		shader.SetFloat("scale", scale);
		shader.SetVector("center", center);
		shader.SetInt("iter", iterations);
		shader.SetFloat("maxDist", maxDist);
        // Integer division gives the group counts: 1920/8 = 240 along x and 1080/8 = 135 along y.
        shader.Dispatch(
            kernel, 
            tex.width / 8,
            tex.height / 8,
            1
            );
    }

    void Update()
    {
		// Real time is used, so Time.timeScale does not affect the drift. The center traces an
		// ellipse with half-widths 0.05 and 0.025 around the inspector center; at t = 0 it is
		// center + (0.05, 0).
		float x = Mathf.Cos(Time.realtimeSinceStartup) * 0.05f + center.x;
		float y = Mathf.Sin(Time.realtimeSinceStartup) * 0.025f + center.y;
		Vector2 newCenter = new Vector2(x, y);
		
		// These values are sent again every frame, so inspector edits made during play take
		// effect. The center field itself never changes; only the offset copy is sent.
		shader.SetFloat("scale", scale);
		shader.SetVector("center", newCenter);
		shader.SetInt("iter", iterations);
		shader.SetFloat("maxDist", maxDist);
        shader.Dispatch(
            kernel, 
            tex.width / 8,
            tex.height / 8,
            1
            );
    }
	
	void OnDestroy() {
		// Frees the GPU memory of the texture created in Start.
		tex.Release();
	}
}
