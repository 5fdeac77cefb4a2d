using UnityEngine;

/// <summary>
/// Shared dart pool. At most TOTAL_DARTS darts exist in flight or on the ground at once, with live
/// darts kept packed in allDarts[0..numDartsNow).
/// </summary>
[System.Serializable]
public class DartCounter : MonoBehaviour
{
    public const int TOTAL_DARTS = 75;
   public static int numDartsNow = 0;
     public static GameObject[] allDarts;



    // Start is called before the first frame update
    void Start()
    {
        allDarts = new GameObject[TOTAL_DARTS];
    }

    public static bool IncreaseDart(GameObject dartPrefab, float offsetX, float offsetY, float offsetZ, float speed, GameObject shootEnd, GameObject self  ){
        // When the pool is full no dart spawns and false is returned. Shoot ignores this result
        // and decrements its own count anyway.
        if (numDartsNow < TOTAL_DARTS){
            
            GameObject thisDart;
            Camera cam = GameObject.Find(self.name + "/FirstPersonCharacter").GetComponent<Camera>();
            GameObject mCam = GameObject.Find(self.name + "/FirstPersonCharacter");
             thisDart = Instantiate(dartPrefab, 
                          new Vector3(shootEnd.transform.position.x + offsetX, shootEnd.transform.position.y + offsetY, shootEnd.transform.position.z + offsetZ),
                          dartPrefab.transform.rotation);
           thisDart.GetComponent<Rigidbody>().velocity = shootEnd.transform.forward.normalized * speed;
            allDarts[numDartsNow] = thisDart;
            numDartsNow++;
            return true;
        }
        else
            return false;
        
    }

    /// <summary>
    /// Rebuilds the array without thisDart, keeping the remaining order, and then clears the freed
    /// last slot. If thisDart is not found, every entry is kept and the count still drops by one.
    /// With the pool already empty it only prints an error.
    /// </summary>
    public static void PickUpDart(GameObject thisDart ){
        GameObject[] newDarts = new GameObject[DartCounter.numDartsNow ];
       
        int indexToDelete = System.Array.IndexOf (allDarts, thisDart);

        int nextIndex = 0;
        for (int i = 0; i < numDartsNow; i++)
        {
            if (indexToDelete != i){
                newDarts[nextIndex] = allDarts[i];
                nextIndex++;
            }
        }

        if (numDartsNow <=0)
            {
                print("Errol");
                return;
            }
        numDartsNow--;  

        for (int i = 0; i < numDartsNow; i++)
        {
           allDarts[i] = newDarts[i];
        }

        allDarts[numDartsNow] = null;
        Destroy(thisDart);  
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
