using UnityEngine;

public class ResourceDownFailComponent : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // The object removes itself on its first frame.
        GameObject.Destroy(this.gameObject);
	}
}
