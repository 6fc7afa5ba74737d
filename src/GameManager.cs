/*
 * Holds the round state that the other scripts read and write: bullets, score, duck count and the
 * two active-duck slots. InitializeDuckHunt starts each wave, and Bird or CrossHair calls it again
 * whenever both slots become empty. DuckAnimationControl switches a slot's duck between its four
 * child poses.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first duck to fly off in a wave so that the laugh plays once; cleared at the
    /// start of each wave.
    /// </summary>
    public bool DogLaugh;
    public int grab;
    public int DuckNo;
    public int HitNo;

    public int BulletCount;
    public int Score;
    public int TotalScore;
    public int hit;
    public int Gunshot;
    public int Round;

    public GameObject Start_UI;
    public GameObject Playing_UI;
    public GameObject GameOver_UI;
    public GameObject[] AllBirds;
    public GameObject CurrentBird;
    public GameObject CurrentBird_2;
    public Vector3[] points;
    private UIManager uiManager;
    private SoundManager soundManager;
    // Use this for initialization
    void Start()
    {
        soundManager= FindObjectOfType<SoundManager>();
        uiManager = FindObjectOfType<UIManager>();
        Invoke("playMusic", 0.5f);
    }

    void playMusic()
    {
        if (!soundManager.Music_1.isPlaying)
        {
            soundManager.Music_1.Play();
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void InitializeDuckHunt()
    {
        DogLaugh = false;
        BulletCount = 3;
        uiManager.ResetBullet();

        // Spawn points are the first five children of this object's first child; points must hold
        // at least five entries and AllBirds at least three.
        for (int i=0;i<5;i++)
        {
            points[i] = transform.GetChild(0).GetChild(i).gameObject.transform.position;
        }
        for (int bid = 0; bid < 3; bid++)
        {
            AllBirds[bid] = Resources.Load("Bird_"+bid, typeof(GameObject)) as GameObject;
        }

        print("Round " + Round);
        grab = 0;
        // From round 20 on, nothing is spawned and the game-over branch below is never reached.
        if (Round < 20)
        {

            if (AllBirds.Length > 0 && DuckNo < 10)
            {
                // Up to round 10, each wave spawns a single duck into slot 1.
                if (Round <= 10)
                {
                    CurrentBird = Instantiate(AllBirds[Random.Range(0, 3)], points[Random.Range(0, 5)], Quaternion.identity) as GameObject;
                    CurrentBird.transform.GetChild(0).gameObject.SetActive(true);
                    CurrentBird.GetComponent<Bird>().hit = false;
                    CurrentBird.name = "Duck1";
                    DuckNo++;

                }
                else if (Round > 10 && CurrentBird == null && CurrentBird_2 == null)
                {
                    // Later rounds spawn two ducks at different spawn points, but only when both
                    // slots are free; DuckNo still rises by one per pair.
                    int ps = Random.Range(0, 5);
                    CurrentBird = Instantiate(AllBirds[Random.Range(0, 3)], points[ps], Quaternion.identity) as GameObject;
                    CurrentBird.transform.GetChild(0).gameObject.SetActive(true);
                    CurrentBird.GetComponent<Bird>().hit = false;
                    CurrentBird.name = "Duck1";

                    CurrentBird_2 = Instantiate(AllBirds[Random.Range(0, 3)], points[RandomExcept(0, 5, ps)], Quaternion.identity) as GameObject;
                    CurrentBird_2.transform.GetChild(0).gameObject.SetActive(true);
                    CurrentBird_2.GetComponent<Bird>().hit = false;
                    CurrentBird_2.name = "Duck2";
                    DuckNo++;
                }
            }

            else
            {
                // After ten ducks, the round's score is added to the total and the game-over
                // screen and music start.
                TotalScore += Score;
                uiManager.GameOver();
                soundManager.Music_2.Play();
            }
        }

    }

    public int RandomExcept(int min, int max, int except)
    {
        // Draws from max - min - 1 values and skips except by shifting draws at or above it up
        // one; for (0, 5, 2), draws 0 to 3 map to 0, 1, 3 and 4.
        int number = Random.Range(min, max - 1);
        if (number >= except)
            number = (number + 1) % max;
        return number;
    }

    public void DuckAnimationControl(int id, int no)
    {
        // Child ids follow Bird's layout: 0 fly, 1 up, 2 shot, 3 down. The value of no picks slot
        // 1 or 2, and any other value changes nothing.
        DisableAllDuckChild(no);
        if (no == 1)
        {
            CurrentBird.transform.GetChild(id).gameObject.SetActive(true);
        }
        else if (no == 2)
        {
            CurrentBird_2.transform.GetChild(id).gameObject.SetActive(true);
        }

    }

    public void DisableAllDuckChild(int no)
    {
        if (no == 1)
        {
            CurrentBird.transform.GetChild(0).gameObject.SetActive(false);
            CurrentBird.transform.GetChild(1).gameObject.SetActive(false);
            CurrentBird.transform.GetChild(2).gameObject.SetActive(false);
            CurrentBird.transform.GetChild(3).gameObject.SetActive(false);
        }
        if (no == 2)
        {
            CurrentBird_2.transform.GetChild(0).gameObject.SetActive(false);
            CurrentBird_2.transform.GetChild(1).gameObject.SetActive(false);
            CurrentBird_2.transform.GetChild(2).gameObject.SetActive(false);
            CurrentBird_2.transform.GetChild(3).gameObject.SetActive(false);
        }
    }

    public void DestroyDuck()
    {
        // Only slot 1 is removed.
        if (CurrentBird != null)
        {
            Destroy(CurrentBird);
        }
    }
}
