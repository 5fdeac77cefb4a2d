// Stand-in for the engine's part: the scene that the engine would load, built in code, its frames,
// the player's buttons and the physics contacts.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// Assembles the game scene in code and drives it in fixed frames: Run turns a text command into a
/// held button, a forced trigger contact or a player-count change, each followed by frames, and
/// State reports views, HUD text and darts in play. A new instance resets the static player and
/// dart counts and reloads PlayerLoop.
/// </summary>
public class DartScene
{
    /// <summary>
    /// 50 frames a second; Frames rounds a duration to whole frames, so 0.1 s is 5 frames.
    /// </summary>
    public const float FrameLength = 0.02f;
    public readonly GameObject World = new GameObject("WorldController");
    public readonly GameObject Ground = new GameObject("Ground") { tag = "Ground" };
    /// <summary>
    /// Never passed to Load, so its own behaviours never run; each Shoot is given it as its dart.
    /// </summary>
    public readonly GameObject DartPrefab = new GameObject("Dart");
    public readonly GameObject[] Players = new GameObject[4];

    // Builds the scene, sets CameraController.NumPlyrs to players, loads it and runs its first frame.
    public DartScene(int players)
    {
        string[] tags = { "Player", "Player2", "Player3", "Player4" };
        DartPrefab.AddComponent<Dart>();
        DartPrefab.AddComponent<Rigidbody>();
        DartPrefab.AddComponent<Collider>();
        Ground.AddComponent<Collider>();
        CameraController views = World.AddComponent<CameraController>();
        World.AddComponent<DartCounter>();
        for (int i = 0; i < 4; i++)
        {
            GameObject player = Players[i] = new GameObject("Player" + (i + 1)) { tag = tags[i] };
            // The players stand on the four sides of a square, each facing its middle.
            player.transform.rotation = Quaternion.AngleAxis(90f * i, Vector3.up);
            // Forward is turned 90 degrees per player: Player2 faces (1, 0, 0) and so stands at
            // (-10, 0, 0).
            player.transform.position = player.transform.forward * -10f;
            player.AddComponent<Health>();
            player.AddComponent<AudioSource>();
            player.AddComponent<Collider>();
            Shoot shoot = player.AddComponent<Shoot>();
            shoot.dart = DartPrefab;
            shoot.shootSound = new AudioClip();
            shoot.shootEnd = Child(player, "ShootEnd");
            // ShootEnd sits one unit in front of its player, so Player2's is at (-9, 0, 0) facing
            // +x.
            shoot.shootEnd.transform.position = player.transform.position + player.transform.forward;
            shoot.shootEnd.transform.rotation = player.transform.rotation;
            GameObject eyes = Child(player, "FirstPersonCharacter");
            eyes.AddComponent<Camera>();
            GameObject hud = Child(eyes, "HealthText");
            hud.AddComponent<Text>();
            eyes.AddComponent<CameraGUI>().healthText = hud;
        }
        views.Plyr1Cam = Players[0];
        views.Plyr2Cam = Players[1];
        views.Plyr3Cam = Players[2];
        views.Plyr4Cam = Players[3];
        // Set before Load, since Load calls every Awake straight away.
        CameraController.NumPlyrs = players;
        // A new run of the game starts with an empty dart pool.
        DartCounter.numDartsNow = 0;
        // Load clears any earlier scene and takes in each root's children through the transform
        // tree; DartPrefab stays out.
        PlayerLoop.Load(new[] { World, Ground }.Concat(Players).ToArray());
        Frames(FrameLength);
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        // Setting parent also adds the child to the parent's children list, which Tree, and so
        // Load and GetComponentInChildren, walk.
        child.transform.parent = parent.transform;
        return child;
    }

    // Runs frames for that many seconds.
    void Frames(float seconds)
    {
        // A zero or negative duration runs no frame.
        for (int i = (int)Math.Round(seconds / FrameLength); i > 0; i--)
            PlayerLoop.Frame(FrameLength);
    }

    // Carries out one command line; false for a line it does not know.
    public bool Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float seconds;
        int number;
        if (words.Length == 2 && words[0] == "wait" && Seconds(words[1], out seconds))
            Frames(seconds);
        else if (words.Length == 3 && words[0] == "fire" && Seconds(words[2], out seconds))
        {
            // Held through every frame of the duration, then let go, so the next command starts
            // with it released.
            CrossPlatformInputManager.SetButtonDown(words[1]);
            Frames(seconds);
            CrossPlatformInputManager.SetButtonUp(words[1]);
        }
        else if (words.Length == 3 && words[0] == "hit" && int.TryParse(words[1], out number)
            && number >= 0 && number < DartCounter.numDartsNow && Target(words[2]) != null)
        {
            // There is no physics: the contact is a call to OnTriggerEnter on each behaviour of
            // that dart, with the target's Collider; the guard above keeps the index below
            // numDartsNow.
            DartCounter.allDarts[number].SendMessage("OnTriggerEnter", Target(words[2]).GetComponent<Collider>());
            Frames(FrameLength);
        }
        else if (words.Length == 2 && words[0] == "players" && int.TryParse(words[1], out number))
        {
            World.GetComponent<CameraController>().ChangePlayers(number);
            Frames(FrameLength);
        }
        else
            return false;
        return true;
    }

    static bool Seconds(string text, out float seconds) =>
        float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds);

    /// <summary>
    /// Only Ground and the players can be targets; any other name gives null, which makes the hit
    /// command unknown.
    /// </summary>
    GameObject Target(string name) => new[] { Ground }.Concat(Players).FirstOrDefault(obj => obj.name == name);

    // One line a player, then the darts in play.
    public string State()
    {
        StringBuilder state = new StringBuilder();
        foreach (GameObject player in Players)
        {
            // includeInactive still finds the camera and HUD text of a player whose object is
            // inactive, so each player keeps its line.
            Camera camera = player.GetComponentInChildren<Camera>(true);
            Rect rect = camera.rect;
            state.AppendLine($"{player.name} rect ({F(rect.x)}, {F(rect.y)}, {F(rect.width)}, {F(rect.height)}) camera "
                + (camera.enabled ? "on" : "off") + (player.activeSelf ? "" : " inactive")
                + " | " + player.GetComponentInChildren<Text>(true).text.Replace('\n', ' '));
        }
        state.AppendLine("darts in play: " + DartCounter.numDartsNow);
        for (int i = 0; i < DartCounter.numDartsNow; i++)
        {
            Vector3 velocity = DartCounter.allDarts[i].GetComponent<Rigidbody>().velocity;
            state.AppendLine($"  dart {i} velocity ({F(velocity.x)}, {F(velocity.y)}, {F(velocity.z)})");
        }
        return state.ToString();
    }

    // Rounded, and without a minus sign on zero.
    static string F(float value) => (Math.Round(value, 2) + 0.0).ToString(CultureInfo.InvariantCulture);
}
