using UnityEngine;

public class UIManager : MonoBehaviour
{
    public SpriteRenderer[] Bullets;
    public SpriteRenderer[] Ducks;
    public GameObject Dog;
    public GameObject DogLaugh;
    private GameManager gameManager;
    private SoundManager soundManager;
    // Use this for initialization
    void Start()
    {
        gameManager = FindObjectOfType<GameManager>();
        soundManager = FindObjectOfType<SoundManager>();
    }

    /// <summary>
    /// The start screen's play button: it shows the playing screen and starts the first wave.
    /// </summary>
    public void PlayButton()
    {
        gameManager.Start_UI.SetActive(false);
        gameManager.Playing_UI.SetActive(true);
        gameManager.InitializeDuckHunt();
    }

    public void ResetBullet()
    {
        for (int i = 0; i < Bullets.Length; i++)
        {
            Bullets[i].color = Color.white;
        }
    }

    /// <summary>
    /// count is the bullet count before the shot: 3, 2 or 1.
    /// </summary>
    public void ChangeBulletSpriteColor(int count)
    {
        Bullets[count - 1].color = Color.black;
    }

    /// <summary>
    /// no is the wave, GameManager.DuckNo from 1 to 10. White is a wave not yet played.
    /// </summary>
    public void ChangeDuckSpritColor(int no, bool hit)
    {
        Ducks[no - 1].color = hit ? Color.red : Color.black;
    }

    public void GameOver()
    {
        gameManager.Playing_UI.SetActive(false);
        gameManager.GameOver_UI.SetActive(true);
    }

    public void MoveDogToPos(Transform t)
    {
        Dog.transform.position = new Vector3(t.position.x, Dog.transform.position.y, Dog.transform.position.z);
        Dog.SetActive(true);
        soundManager.Grab.Play();
    }

    public void DisableDog()
    {
        Dog.SetActive(false);
    }

    public void MoveDogLaughToPos()
    {
        // Hid hides the laughing dog again 2 seconds later.
        DogLaugh.SetActive(true);
    }
}
