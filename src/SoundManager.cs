/*
 * Names the AudioSource components on this object by their order, so the inspector order must
 * match and at least eight are needed; keys 1 to 5 play the first five directly.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

    public AudioSource Music_1;
    public AudioSource Music_2;
    public AudioSource Shoot;
    public AudioSource Damage;
    public AudioSource FlyAway;
    public AudioSource Grab;
    public AudioSource Bark;
    public AudioSource click;
    public AudioSource[] adios;
    // Use this for initialization
    void Start()
    {
        adios = GetComponents<AudioSource>();

        Shoot = adios[ 0 ];
        Damage = adios[ 1 ];
        Grab = adios[ 2 ];
        FlyAway = adios[ 3 ];
        Music_1 = adios[ 4 ];
        Music_2 = adios[ 5 ];
        Bark = adios[ 6 ];
        click = adios[ 7 ];
              
    }

    // Update is called once per frame
    void Update()
    {
        // Keys 1 to 4 also switch the duck's pose in Bird, so each press does both.
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {

            adios[ 0 ].Play();

        }

        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
           
            adios[ 1 ].Play();
        }

        if (Input.GetKeyDown(KeyCode.Alpha3))
        {

            adios[ 2 ].Play();
        }

        if (Input.GetKeyDown(KeyCode.Alpha4))
        {

            adios[ 3 ].Play();
        }
        if (Input.GetKeyDown(KeyCode.Alpha5))
        {

            adios[ 4 ].Play();
        }
    }
}
