/*
 * Counts hits on a player. Once health drops below zero, it deactivates the player and tells the
 * CameraController on WorldController to turn that player's view off.
 */
using UnityEngine;

public class Health : MonoBehaviour
{
    public int plyrHealth = 3;
    private GameObject controller;

    // Start is called before the first frame update
    void Start()
    {
        controller = GameObject.Find("WorldController");
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void HitPlayer(){
        plyrHealth--;
        // Starting from 3, the fourth hit brings health to -1 and triggers this.
        if (plyrHealth < 0){
            print("less than 0");
            gameObject.SetActive(false);
          
            // The tag decides which flag is cleared. Any other tag clears none, but DisableCameras
            // still runs.
            if (gameObject.tag == "Player"){
                controller.GetComponent<CameraController>().Plyr1Enabled = false; 
            }
            else if (gameObject.tag == "Player2"){
                controller.GetComponent<CameraController>().Plyr2Enabled = false; 
            }
            else if (gameObject.tag == "Player3"){
                controller.GetComponent<CameraController>().Plyr3Enabled = false; 
            }
            else if (gameObject.tag == "Player4"){
                controller.GetComponent<CameraController>().Plyr4Enabled = false; 
            }

            controller.GetComponent<CameraController>().DisableCameras();
        }
     }

        
     
}
