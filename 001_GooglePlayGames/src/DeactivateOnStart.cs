using UnityEngine;

public class DeactivateOnStart : MonoBehaviour {

	// Use this for initialization
    void Awake()
    {
        // Only the mesh is hidden. The object, its colliders and its scripts stay active.
        GetComponent<MeshRenderer>().enabled = false;
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
