/*
 * When something collides with this object, UIManager shows the dog at that object's position and
 * hides it again two seconds later.
 */
using UnityEngine;
using System.Collections;

public class DogPos : MonoBehaviour {
    private UIManager uiManager;
    private GameManager gameManager;
	// Use this for initialization
	void Start () {
        gameManager = FindObjectOfType<GameManager>();
        uiManager = FindObjectOfType<UIManager>();
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnCollisionEnter(Collision collision)
    {
        // Any colliding object triggers the dog, not only ducks.
        StartCoroutine(Dog_grab(collision.gameObject));
       

    }
    void OnTriggerEnter(Collider other)
    {
        print("triger  " + other.gameObject.name);
    }
    IEnumerator Dog_grab(GameObject obj)
    {
        uiManager.MoveDogToPos(obj.transform);
        
        yield return new WaitForSeconds(2);

        uiManager.DisableDog();
    }
}
