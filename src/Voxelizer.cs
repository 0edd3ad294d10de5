/*
 * Builds a flat voxel picture from a texture at start. Each pixel with nonzero alpha becomes a
 * unit cube child: black where the red channel is exactly 0, white otherwise.
 */
using UnityEngine;

public class Voxelizer : MonoBehaviour {

	public float offsetX = 0.0f;
	public float offsetY = 0.0f;

	public Texture2D textureToVoxelize;

	public Material black, white;

	void Start () {
		for(int y = 0; y < this.textureToVoxelize.height; y++) {
			for(int x = 0; x < this.textureToVoxelize.width; x++) {
				Color c = textureToVoxelize.GetPixel(x,y);
				if(c.a != 0) {
					GameObject go = GameObject.CreatePrimitive(PrimitiveType.Cube);
					go.transform.parent = this.transform;
					// Centres the grid on this object: for a width of 8, x values 0..7 map to
					// local -4..3 before offsetX is added, and y works the same way. GetPixel
					// needs the texture to be readable.
					go.transform.localPosition = new Vector3((-this.textureToVoxelize.width*0.5f + x)+offsetX, (-this.textureToVoxelize.height*0.5f + y)+offsetY, 0);
					go.transform.localScale = Vector3.one;
					go.name = "voxel";
					if(c.r == 0) {
						go.renderer.material = this.black;
					} else {
						go.renderer.material = this.white;
					}
				}
			}
		}
	}

	
	void Update () {
	
	}
}
