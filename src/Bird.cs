/*
 * Moves one duck between random targets around its spawn area, then sends it up and off the screen
 * after five seconds or when the A key is pressed, and destroys it when it gets there. Each frame
 * Update either wanders or runs FlyAway, and ChangeDirection turns the duck 180° whenever it moves
 * left. The four child objects are animation poses that GameManager and CrossHair also switch by
 * index. This script clears GameManager's CurrentBird or CurrentBird_2 by matching its own name.
 */
using UnityEngine;

public class Bird : MonoBehaviour
{
    private GameManager gameManager;
    private UIManager uiManager;
    private SoundManager soundManager;
    private bool DonePlay;

    public int FlyRadius = 3;
    public float speed=2.0f;
    public float path_change_speed = 3.5f;

    public bool hit;
    public bool flyAway;

    /// <summary>
    /// Seconds alive, added up in Update; once it passes 5, FixedUpdate starts the fly-off.
    /// </summary>
    public float TimeToLeave;
    private float _x;
    private float _y;
    private float flyAway_x;
    public float Dx;
    public float Dy;
    private Vector3 nextPoint;
    private Vector3 oldPos;
    private Vector3 delta;
    public int bird;
    public GameObject fly;
    public GameObject up;
    public GameObject down;
    public GameObject shot;

    // Use this for initialization
    private void Start()
    {
        gameManager = FindObjectOfType <GameManager>();
        uiManager = FindObjectOfType <UIManager>();
        soundManager = FindObjectOfType<SoundManager>();
        flyAway = false;
        
        // Child order is relied on elsewhere: GameManager.DuckAnimationControl shows index 2 when
        // the duck is shot and index 3 while it falls.
        fly = transform.GetChild(0).gameObject;
        up = transform.GetChild(1).gameObject;
        shot = transform.GetChild(2).gameObject;
        down = transform.GetChild(3).gameObject;
        Next_Target();

        if(gameManager.Round<10)
        {
            // Speed grows by half a unit per round below round 10; for example, round 4 gives 2 +
            // 4 × 0.5 = 4.
            speed += gameManager.Round*0.5f;
        }

    }

    // Update is called once per frame
    private void Update()
    {
        KeyBoard();
        if(!flyAway)
        {
           
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(_x, _y,7), speed * Time.deltaTime);
            transform.rotation = Quaternion.LookRotation(Vector3.forward,Vector3.up);
            // MoveTowards stops exactly on the target, so this comparison becomes true on arrival
            // and a new target is drawn.
            if (transform.position == nextPoint)
            {
                Next_Target();
            }
            delta = transform.position - oldPos;
            ChangeDirection(delta.x, oldPos.x);
            

            oldPos = transform.position;

            if (Input.GetKeyDown(KeyCode.Space))
            {
                
            }
        }

       
        FlyAway();
        TimeToLeave += Time.deltaTime;
    }

    private void FixedUpdate()
    {
        if(TimeToLeave>5.0f)
        {
            gameManager.HitNo = gameManager.DuckNo;
            flyAway = true;
        }
    }

    private void FlyAway()
    {
        if (flyAway)
        {
            // DogLaugh is shared, so only the first duck to fly off in a wave plays the sound and
            // moves the laughing dog; InitializeDuckHunt clears it for the next wave.
            if (!soundManager.FlyAway.isPlaying && !DonePlay && !gameManager.DogLaugh)
            {
                DonePlay = true;
                gameManager.DogLaugh = true;
                soundManager.FlyAway.Play();
                uiManager.MoveDogLaughToPos();
            }
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(flyAway_x, 10, 7), speed * Time.deltaTime);
            transform.rotation = Quaternion.LookRotation(Vector3.forward, Vector3.up);
            delta = transform.position - oldPos;
            ChangeDirection(delta.x, oldPos.x);
            oldPos = transform.position;

            // At the exit point the duck is marked as missed in the UI and its slot is freed by
            // name. The next duck starts once both slots are empty; Destroy takes effect at the
            // end of the frame, so the check below still runs.
            if (transform.position == new Vector3(flyAway_x, 10, 7))
            {

                gameManager.HitNo = gameManager.DuckNo;
                uiManager.ChangeDuckSpritColor(gameManager.DuckNo, false);
                if(this.gameObject.name=="Duck1")
                {
                    gameManager.CurrentBird = null;
                }
                if (this.gameObject.name == "Duck2")
                {
                    gameManager.CurrentBird_2 = null;
                }

                Destroy(this.gameObject);
                if (gameManager.CurrentBird == null && gameManager.CurrentBird_2==null)
                {
                    gameManager.InitializeDuckHunt();

                }
            }
        }
    }
    private void OnMouseDown()
    {
         
    }
    private void Next_Target()
    {
        // This is the int overload, whose upper bound is exclusive: with FlyRadius 3, _x is a
        // whole number from -3 to 2, while _y is a float within FlyRadius/2 of Dy.
        _x = Random.Range(-FlyRadius, FlyRadius);
        _y = Random.Range(-(FlyRadius * 0.5f) + Dy, (FlyRadius * 0.5f) + Dy);

        nextPoint = new Vector3(_x, _y, 7);

        flyAway_x = Random.Range(-20,20);
        
    }

    private void ChangeDirection(float value, float prevalue)
    {
        if (value > 0 && prevalue > 0)
        {
        }
        else if (value > 0 && prevalue < 0)
        {
        }
        else if (value < 0 && prevalue > 0)
        {
            transform.Rotate(new Vector3(0, 180, 0));
        }
        else if (value < 0 && prevalue < 0)
        {
            transform.Rotate(new Vector3(0, 180, 0));
        }
    }
    void KeyBoard()
    {
        // Number keys 1 to 4 each show one animation child; SoundManager also plays a sound on the
        // same keys.
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            
            DesableAll();
            fly.SetActive(true);

        }

        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
           
            DesableAll();
            up.SetActive(true);
        }

        if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            
            DesableAll();
            shot.SetActive(true);
        }

        if (Input.GetKeyDown(KeyCode.Alpha4))
        {
           
            DesableAll();
            down.SetActive(true);
        }

        if (Input.GetKeyDown(KeyCode.A))
        {
            flyAway = true;
        }
    }
    public void DesableAll()
    {
        fly.SetActive(false);
        up.SetActive(false);
        shot.SetActive(false);
        down.SetActive(false);
    }
}
