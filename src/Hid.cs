using UnityEngine;

public class Hid : MonoBehaviour {

	// Use this for initialization
    void OnEnable()
    {
        // Every time this is enabled, it hides itself again 2 seconds later.
        Invoke("setDesable", 2);
    }
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void setDesable()
    {
        gameObject.SetActive(false);
    }
}
