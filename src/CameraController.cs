/*
 * Splits the screen among up to four player cameras by setting each child Camera's viewport rect,
 * and switches those cameras on or off from four per-player flags. Start and ChangePlayers pick a
 * layout from the shared player count, set the flags, then call DisableCameras to apply them.
 * Health clears a player's flag when that player dies and calls DisableCameras. Update then sees
 * the cleared flag once, shrinks that viewport to zero size and stops its CameraGUI from drawing.
 * Shoot reads the static NumPlyrs when it hands out darts.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    public GameObject Plyr1Cam;
    public GameObject Plyr2Cam;
    public GameObject Plyr3Cam;
    public GameObject Plyr4Cam;
    public bool Plyr1Enabled = false;
    public bool Plyr2Enabled = false;
    public bool Plyr3Enabled = false;
    public bool Plyr4Enabled = false;
    /// <summary>
    /// Static, so one count is shared by every instance; Shoot.Awake divides the dart total by it.
    /// </summary>
    public static int NumPlyrs = 4;

    
    // Start is called before the first frame update
    void Start()
    {
        // Counts above 4 are capped. Anything below 2, including zero or a negative number, falls
        // through to the single full-screen layout.
        if (NumPlyrs > 4)
            NumPlyrs = 4;
       
        if (NumPlyrs == 4)
        {
            // Rect is (x, y, width, height) in viewport fractions, with y measured from the
            // bottom. So player 1 is top-left, 2 top-right, 3 bottom-left and 4 bottom-right.
            Plyr1Cam.GetComponentInChildren<Camera>().rect = new Rect(0f, 0.5f, 0.5f, 0.5f);
            Plyr2Cam.GetComponentInChildren<Camera>().rect = new Rect(0.5f, 0.5f, 0.5f, 0.5f);
            Plyr3Cam.GetComponentInChildren<Camera>().rect = new Rect(0f, 0f, 0.5f, 0.5f);
            Plyr4Cam.GetComponentInChildren<Camera>().rect = new Rect(0.5f, 0f, 0.5f, 0.5f);
            Plyr1Enabled = true;
            Plyr2Enabled = true;
            Plyr3Enabled = true;
            Plyr4Enabled = true;
        }
        else if (NumPlyrs == 3)
        {
            Plyr1Cam.GetComponentInChildren<Camera>().rect = new Rect(0, 0.5f, 0.5f, 0.5f);
            Plyr2Cam.GetComponentInChildren<Camera>().rect = new Rect(0.5f, 0.5f, 0.5f, 0.5f);
            Plyr3Cam.GetComponentInChildren<Camera>().rect = new Rect(0, 0, 0.5f, 0.5f);
            // With three players the bottom-right quarter has no camera, and player 4 gets a
            // zero-size rect.
            Plyr4Cam.GetComponentInChildren<Camera>().rect = new Rect(0f, 0f, 0f, 0f);
            Plyr1Enabled = true;
            Plyr2Enabled = true;
            Plyr3Enabled = true;
            Plyr4Enabled = false;
        }
        else if (NumPlyrs == 2)
        {
            // Two players split the screen into left and right halves, each at full height.
            Plyr1Cam.GetComponentInChildren<Camera>().rect = new Rect(0,0,0.5f,1);
            Plyr2Cam.GetComponentInChildren<Camera>().rect = new Rect(0.5f, 0f, 0.5f, 1f);
            Plyr3Cam.GetComponentInChildren<Camera>().rect = new Rect(0f, 0f, 0f, 0f);
            Plyr4Cam.GetComponentInChildren<Camera>().rect = new Rect(0f, 0f, 0f, 0f);
            Plyr1Enabled = true;
            Plyr2Enabled = true;
            Plyr3Enabled = false;
            Plyr4Enabled = false;
        }
        else
        {
            Plyr1Cam.GetComponentInChildren<Camera>().rect = new Rect(0f, 0f, 1f, 1f);
            Plyr2Cam.GetComponentInChildren<Camera>().rect = new Rect(0f, 0f, 0f, 0f);
            Plyr3Cam.GetComponentInChildren<Camera>().rect = new Rect(0f, 0f, 0f, 0f);
            Plyr4Cam.GetComponentInChildren<Camera>().rect = new Rect(0f, 0f, 0f, 0f);
            Plyr1Enabled = true;
            Plyr2Enabled = false;
            Plyr3Enabled = false;
            Plyr4Enabled = false;
        }
        // Applies the flags just set, which switches off the cameras of unused slots.
        DisableCameras();
    }

    /// <summary>
    /// One latch per slot, so Update handles a disabled player only once; nothing in this class
    /// clears them.
    /// </summary>
    bool Cam1Disabled = false;
    bool Cam2Disabled = false;
    bool Cam3Disabled = false;
    bool Cam4Disabled = false;
    // Update is called once per frame
    void Update()
    {
        // Runs on the first frame for slots that Start left off, and later for any player whose
        // flag Health cleared. The includeInactive argument still reaches the camera and CameraGUI
        // after Health has deactivated the player object.
        if (!Plyr1Enabled && !Cam1Disabled)
        {
            Plyr1Cam.GetComponentInChildren<Camera>(true).rect = new Rect(0f, 0f, 0f, 0f);
            Plyr1Cam.GetComponentInChildren<CameraGUI>(true).drawSelf = false;
            Cam1Disabled = true;
        }
        if (!Plyr2Enabled && !Cam2Disabled)
        {
            Plyr2Cam.GetComponentInChildren<Camera>(true).rect = new Rect(0f, 0f, 0f, 0f);
            Plyr2Cam.GetComponentInChildren<CameraGUI>(true).drawSelf = false;
            Cam2Disabled = true;
        }
        if (!Plyr3Enabled && !Cam3Disabled)
        {
            Plyr3Cam.GetComponentInChildren<Camera>(true).rect = new Rect(0f, 0f, 0f, 0f);
            Plyr3Cam.GetComponentInChildren<CameraGUI>(true).drawSelf = false;
            Cam3Disabled = true;
        }
        if (!Plyr4Enabled && !Cam4Disabled)
        {
            Plyr4Cam.GetComponentInChildren<Camera>(true).rect = new Rect(0f, 0f, 0f, 0f);
            Plyr4Cam.GetComponentInChildren<CameraGUI>(true).drawSelf = false;
            Cam4Disabled = true;
        }
    }
    /// <summary>
    /// Uses the same layouts as Start, but stores the capped count back into the static field. It
    /// leaves Player 1's flag untouched, so a player 1 already marked dead stays off.
    /// </summary>
    public void ChangePlayers(int numPlayers) {
            if (numPlayers > 4)
            numPlayers = 4;
        NumPlyrs = numPlayers;
        if (NumPlyrs == 4)
        {
            Plyr1Cam.GetComponentInChildren<Camera>(true).rect = new Rect(0f, 0.5f, 0.5f, 0.5f);
            Plyr2Cam.GetComponentInChildren<Camera>(true).rect = new Rect(0.5f, 0.5f, 0.5f, 0.5f);
            Plyr3Cam.GetComponentInChildren<Camera>(true).rect = new Rect(0f, 0f, 0.5f, 0.5f);
            Plyr4Cam.GetComponentInChildren<Camera>(true).rect = new Rect(0.5f, 0f, 0.5f, 0.5f);
            Plyr2Enabled = true;
            Plyr3Enabled = true;
            Plyr4Enabled = true;

        }
        else if (NumPlyrs == 3)
        {
            Plyr1Cam.GetComponentInChildren<Camera>(true).rect = new Rect(0, 0.5f, 0.5f, 0.5f);
            Plyr2Cam.GetComponentInChildren<Camera>(true).rect = new Rect(0.5f, 0.5f, 0.5f, 0.5f);
            Plyr3Cam.GetComponentInChildren<Camera>(true).rect = new Rect(0, 0, 0.5f, 0.5f);
            Plyr4Cam.GetComponentInChildren<Camera>(true).rect = new Rect(0f, 0f, 0f, 0f);
            Plyr2Enabled = true;
            Plyr3Enabled = true;
            Plyr4Enabled = false;
        }
        else if (NumPlyrs == 2)
        {
            Plyr1Cam.GetComponentInChildren<Camera>(true).rect = new Rect(0f, 0f, 0.5f, 1f);
            Plyr2Cam.GetComponentInChildren<Camera>(true).rect = new Rect(0.5f, 0f, 0.5f, 1f);
            Plyr3Cam.GetComponentInChildren<Camera>(true).rect = new Rect(0f, 0f, 0f, 0f);
            Plyr4Cam.GetComponentInChildren<Camera>(true).rect = new Rect(0f, 0f, 0f, 0f);
            Plyr2Enabled = true;
            Plyr3Enabled = false;
            Plyr4Enabled = false;
        }
        else
        {
            Plyr1Cam.GetComponentInChildren<Camera>(true).rect = new Rect(0, 0, 1f, 1f);
            Plyr2Cam.GetComponentInChildren<Camera>(true).rect = new Rect(0f, 0f, 0f, 0f);
            Plyr3Cam.GetComponentInChildren<Camera>(true).rect = new Rect(0f, 0f, 0f, 0f);
            Plyr4Cam.GetComponentInChildren<Camera>(true).rect = new Rect(0f, 0f, 0f, 0f);
            Plyr2Enabled = false;
            Plyr3Enabled = false;
            Plyr4Enabled = false;
        }
        DisableCameras();
    }

    /// <summary>
    /// Copies each flag onto its camera's enabled state. It changes no viewport; Update does the
    /// resizing later.
    /// </summary>
    public void DisableCameras()
    {
        Plyr1Cam.GetComponentInChildren<Camera>(true).enabled = Plyr1Enabled;
        Plyr2Cam.GetComponentInChildren<Camera>(true).enabled = Plyr2Enabled;
        Plyr3Cam.GetComponentInChildren<Camera>(true).enabled = Plyr3Enabled;
        Plyr4Cam.GetComponentInChildren<Camera>(true).enabled = Plyr4Enabled;

    }
}
