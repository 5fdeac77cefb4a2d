/*
 * Fires darts for one player. An input button chosen by tag, a cooldown and a per-player dart
 * count all gate each shot, and DartCounter spawns the dart. Dart pickups raise numberDarts, and
 * CameraGUI shows it.
 */
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine;

public class Shoot : MonoBehaviour
{
    public GameObject dart;
    public GameObject shootEnd;
    private string selfTag;
    private static GameObject counter;
    private static DartCounter counterScript;
    public AudioClip shootSound;
    private AudioSource audioSource;
    
    public float waitForShot = 1.0f;
    private float timerShot = 0.0f;
    public int speed = 40;
    public float offset = 1.0f;
    private string gunButton = "";
    public int numberDarts = 0;

    void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        counter = GameObject.Find("WorldController");
        counterScript = counter.GetComponent<DartCounter>();
        // Splits the dart total evenly and keeps one back. With 4 players, 75 / 4 = 18 in integer
        // division, minus 1 gives 17.
        numberDarts = (DartCounter.TOTAL_DARTS / CameraController.NumPlyrs) - 1;
    }

    // Start is called before the first frame update
    void Start()
    {
        selfTag = gameObject.tag;
        // Any other tag leaves gunButton empty.
        switch (selfTag)
        {
            case "Player":
                gunButton = "Fire1";
                break;
            case "Player2":
                gunButton = "Fire2";
                break;
            case "Player3":
                gunButton = "Fire3";
                break;
            case "Player4":
                gunButton = "Fire4";
                break;
        }

    }

    // Update is called once per frame
    void Update()
    {
        if (CrossPlatformInputManager.GetButton(gunButton))
        {
            // timerShot grows every frame and resets on each shot, so holding the button fires at
            // most once per waitForShot seconds.
            if (timerShot >= waitForShot && numberDarts > 0)
            {
                print("shoot key was pressed");
                ShootDart();
                timerShot = 0.0f;
                audioSource.clip = shootSound;
                audioSource.Play();
            }

        }

        timerShot += Time.deltaTime;

    }

    public void ShootDart()
    {
        if (shootEnd != null)
            {
                // shootEnd, when set, gives the spawn point and aim direction; otherwise the
                // player object itself is used.
                DartCounter.IncreaseDart(dart, 0, 0, 0, speed, shootEnd, gameObject);
            }
        else{
            DartCounter.IncreaseDart(dart, 0, 0, 0, speed, gameObject, gameObject);
        }

        // The count drops no matter what IncreaseDart returns.
        numberDarts--;
    }
}
