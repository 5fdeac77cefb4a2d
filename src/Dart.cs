using UnityEngine;

/// <summary>
/// A thrown dart. It can hurt until it touches Ground, hits something, or lifeTime seconds pass.
/// After that it can be picked up by any object with a Shoot in its parents.
/// </summary>
public class Dart : MonoBehaviour
{
    private static GameObject counter;
    public float lifeTime = 2.0f;
    private float timeSec = 0.0f;
    public bool onGround = false;
    public bool canHurt = true;

    // Start is called before the first frame update
    void Start()
    {
      


    }

    void Awake()
    {
        counter = GameObject.Find("WorldController");
    }

    // Update is called once per frame
    void Update()
    {
        timeSec += Time.deltaTime;
        if (timeSec >= lifeTime)
        {
            canHurt = false;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Ground")
            canHurt = false;
        // Only the first contact can deal damage. canHurt is cleared even when the object has no
        // Health.
        if (canHurt)
        {


            if (other.gameObject.GetComponent<Health>())
                other.gameObject.GetComponent<Health>().HitPlayer();
            else if (other.gameObject.GetComponentInParent<Health>())
                other.gameObject.GetComponentInParent<Health>().HitPlayer();
            canHurt = false;
        }
        else
        {
            // Picking up a dart removes it from the shared pool and gives the player one more
            // dart. A dart already picked up by another contact in the same step is no longer in
            // the pool, and is not picked up again.
            if (other.gameObject.GetComponentInParent<Shoot>() && System.Array.IndexOf(DartCounter.allDarts, gameObject) >= 0){
                DartCounter.PickUpDart(gameObject);
                other.gameObject.GetComponentInParent<Shoot>().numberDarts++;
            }
        }
    }
}
