/*
 * Writes the parent player's health and dart count into a UI Text every frame while drawSelf is
 * set; CameraController clears drawSelf once that player is out.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraGUI : MonoBehaviour
{
    private Health health;
    private Shoot shoot;

    private Rect displayHealth;

    public GameObject healthText;
    private Text text;
    bool isCalc = false;
    public bool drawSelf = true;
    // Start is called before the first frame update
    void Start()
    {
        health = GetComponentInParent<Health>();
        shoot = GetComponentInParent<Shoot>();
        Vector2 pointInGui = GUIUtility.ScreenToGUIPoint(new Vector2(GetComponent<Camera>().pixelRect.position.x, (GetComponent<Camera>().pixelRect.position.y)));
     
        displayHealth = new Rect(pointInGui.x + 20, pointInGui.y + 20, 100, 30);
        text = healthText.GetComponent<Text>();
    }

    private void OnGUI()
    {
    }

    void Update(){
        if ( drawSelf == true) {
        // Adds one, so a health of 3 shows as 4, and a shown 1 means the next hit deactivates the
        // player.
        text.text = "Health: " + (health.plyrHealth + 1) + "\nDarts: " + (shoot.numberDarts);
        }
    }
}
