/*
 * Loads a scroll prefab from Resources and places one copy at (-5, 1). Every physics step it moves
 * the copy right at MoveSpeed units per second and adds a sine term to its height.
 */
using UnityEngine;

public class bumpollizer : MonoBehaviour {

    public float MoveSpeed = 2f;
    private Object tmpLoadObject;
    private GameObject letter1;
    public float frequency = 10;
    public float magnitude = 1;

	// Use this for initialization
	void Start () {
        // Resources.Load searches Resources folders, so the prefab must exist at this path for the
        // Instantiate below to get an object.
        tmpLoadObject = loadPrefab("Prefabs/scrollPrefab");
                
        letter1 = createGameObject(tmpLoadObject, new Vector3(-5, 1), Quaternion.identity);
	
	}

    private GameObject createGameObject(Object prefab, Vector3 position, Quaternion rotation)
    {
        return (GameObject)Instantiate(prefab, position, rotation);
    }

    private Object loadPrefab(string path)
    {
        return Resources.Load(path);
    }
	
	
    /// <summary>
    /// In FixedUpdate, Time.deltaTime returns the fixed step, so the horizontal speed does not
    /// depend on frame rate.
    /// </summary>
    void FixedUpdate()
    {
        moveInSinusWave(ref letter1);
    }

    private void moveInSinusWave(ref GameObject gameObject)
    {
        Vector3 pos = gameObject.transform.position;
        pos += new Vector3(1, 0, 0) * Time.deltaTime * MoveSpeed;

        // Adds magnitude × sin(Time.time × frequency) to the y read back this step; with frequency
        // 10 the term repeats every 2π/10 ≈ 0.63 s.
        gameObject.transform.position = pos + new Vector3(0, 1, 0) * Mathf.Sin(Time.time * frequency) * magnitude;
    }
}
