/*
 * Handles each left click as a shot: a raycast from the mouse moves the crosshair child to the hit
 * point, spends a bullet and, if a duck was hit, plays out its shot-and-fall sequence. Hits are
 * matched to GameManager's slots by the object names Duck1 and Duck2. DuckHunt then frees the slot
 * and, once both slots are empty, asks GameManager for the next duck.
 */
using UnityEngine;
using System.Collections;

public class CrossHair : MonoBehaviour {
    private Vector3 newPosition;
    private SoundManager soundManager;
    private UIManager uiManager;
    private GameManager gameManager;
    private Bird bird;
	// Use this for initialization
	void Start () {
        
        uiManager = FindObjectOfType<UIManager>();
        gameManager = FindObjectOfType<GameManager>();
        soundManager = FindObjectOfType<SoundManager>();
    }
	
	// Update is called once per frame
	void Update () {
        if (Input.GetMouseButtonDown(0))
        {
            RaycastHit hit;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            // A click that hits no collider does nothing and does not spend a bullet.
            if (Physics.Raycast(ray, out hit))
            {
                newPosition = hit.point;
                transform.GetChild(0).position = newPosition;

                if(gameManager.BulletCount>0 )
                {
                    uiManager.ChangeBulletSpriteColor(gameManager.BulletCount);
                }
                soundManager.Shoot.Play();
                // Only clicks with bullets left can score; the damage sound is delayed so that it
                // follows the shot.
                if (gameManager.BulletCount > 0 && hit.collider.tag =="Duck")
                {
                    Invoke("playDamage",0.75f);
                   
                    print("Name " + hit.collider.gameObject.name+" "+gameManager.Round);
                    if(gameManager.CurrentBird!=null && hit.collider.gameObject.name=="Duck1")
                    {
                        if (gameManager.CurrentBird.GetComponent<Bird>())
                        {
                            gameManager.CurrentBird.GetComponent<Bird>().hit = true;
                            StartCoroutine(DuckHunt(hit.collider.gameObject,1));
                            gameManager.hit++;
                            gameManager.Score += 100;
                            print("1 HIt " + gameManager.hit);

                        }
                    }
                    else if(gameManager.CurrentBird_2!=null && hit.collider.gameObject.name=="Duck2")
                    {
                        if (gameManager.CurrentBird_2.GetComponent<Bird>())
                        {
                            gameManager.CurrentBird_2.GetComponent<Bird>().hit = true;
                            StartCoroutine(DuckHunt(hit.collider.gameObject,2));
                            gameManager.hit++;
                            gameManager.Score += 100;
                            print("2 HIt " + gameManager.hit);

                        }
                    }

                   
                }

                else if(gameManager.BulletCount == 1)
                {
                   
                    // Reached only when the last bullet misses (BulletCount is still 1 before the
                    // decrement below), and it sends the first duck off.
                    if (gameManager.CurrentBird != null && gameManager.CurrentBird.GetComponent<Bird>())
                    {
                        gameManager.HitNo = gameManager.DuckNo;
                        gameManager.CurrentBird.GetComponent<Bird>().flyAway = true;
                        uiManager.ChangeDuckSpritColor(gameManager.DuckNo, false);
                    }
                }


                if(gameManager.BulletCount > 0)
                {
                    gameManager.Gunshot++;
                }
                // This runs on every click that hits a collider, so after three shots further
                // clicks push the count below zero; those clicks add nothing to Gunshot or to
                // hits.
                gameManager.BulletCount--;


            }
        }
	}

    void playDamage()
    {
        soundManager.Damage.Play();
    }
    public IEnumerator DuckHunt(GameObject duck,int no)
    {
       
        gameManager.DuckAnimationControl(2, no);
        // Removing the Bird component stops the duck's movement and its five-second timeout, so a
        // shot duck can no longer fly away.
        Destroy(duck.GetComponent<Bird>());
        yield return new WaitForSeconds(0.8f);
        // Lets physics drop the duck after the 0.8 s shot pose.
        duck.GetComponent<Rigidbody>().isKinematic = false;
        //Falling reconimation
         gameManager.DuckAnimationControl(3, no);
        //wait to re init and destroy duck
        yield return new WaitForSeconds(2);
        if (gameManager.CurrentBird != null && duck.gameObject.name == "Duck1")
        {
            gameManager.CurrentBird = null;
        }
        if (gameManager.CurrentBird_2 != null && duck.gameObject.name == "Duck2")
        {
            gameManager.CurrentBird_2 = null;
        }
        Destroy(duck);
        // With both slots empty, marks this duck number as hit and starts the next one.
        if (gameManager.CurrentBird == null && gameManager.CurrentBird_2 == null)
        {
            print("Duck Nu " + gameManager.DuckNo);
            gameManager.HitNo = gameManager.DuckNo;
            uiManager.ChangeDuckSpritColor(gameManager.DuckNo, true);
            gameManager.InitializeDuckHunt();

        }



    }

}
