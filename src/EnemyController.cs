/*
 * An enemy that walks to the nearest building in BuildingManager.allBuildings, damages buildings
 * it touches on a cooldown, and plays hit and death animations. Start picks the nearest target by
 * squared distance to each recorded position. Update picks again when the target is destroyed and
 * calls EndGame when the list is empty. Other code lowers hpNow; at zero it lowers SpawnEnemy's
 * count, disables its colliders and this script, and destroys itself after timeToDestroy.
 */
using System.Collections;
using UnityEngine;

public class EnemyController : MonoBehaviour
{
    public BuildingManager buildingManager;
    public SpawnEnemy spawnEnemy;
    [SerializeField] private float speedEnemy = 3;
    [SerializeField] private float timeToDestroy = 3f;
    [SerializeField] private int damage = 1;
    [SerializeField] private float timeToKick = 3f;

    [SerializeField] private Animator animator;

    private bool canKick = true;

    public float hpNow;
    public float hpMax = 100f;
    private float minDistance;
    private Building nearestBuilding;
    private float nearestDistance;
    private Rigidbody2D _rb;

    [SerializeField] private BoxCollider2D boxCollider1;
    [SerializeField] private BoxCollider2D boxCollider2;

    int searchStart;


    void Start()
    {
        _rb = GetComponent<Rigidbody2D>();
        hpNow = hpMax;

        // Index 0 is read without a check, so Start needs at least one placed building. Squared
        // distances keep the same ordering without a square root.
        nearestBuilding = buildingManager.allBuildings[0].building;
        nearestDistance = (transform.position - buildingManager.allBuildings[0].position).sqrMagnitude;

        for (int i = 1; i < buildingManager.allBuildings.Count; i++)
        {
            float distance = (transform.position - buildingManager.allBuildings[i].position).sqrMagnitude;
            if (distance < nearestDistance)
            {
                nearestDistance = distance;
                nearestBuilding = buildingManager.allBuildings[i].building;
            }
        }
    }

    void Update()
    {
        // A destroyed Building compares equal to null here, which triggers a new search.
        if (nearestBuilding == null)
        {
            if (buildingManager.allBuildings.Count > 0)
            {
                // searchStart is left at its default of 0, so the search starts from the first
                // entry.
                nearestBuilding = buildingManager.allBuildings[searchStart].building;


                // If the first entry's building is already gone, the search waits for a later
                // frame.
                if (nearestBuilding == null)
                    return;

                nearestDistance = (transform.position - buildingManager.allBuildings[searchStart].position).sqrMagnitude;

                for (int i = 1; i < buildingManager.allBuildings.Count; i++)
                {
                    float distance = (transform.position - buildingManager.allBuildings[i].position).sqrMagnitude;
                    if (distance < nearestDistance)
                    {
                        nearestDistance = distance;
                        nearestBuilding = buildingManager.allBuildings[i].building;
                    }
                }

            }
            else   
            {
                // With no buildings left the game ends and this enemy is removed.
                buildingManager.EndGame();  
                Destroy(gameObject);
                return;
            }
        }
        // Moves toward the target's live transform at speedEnemy units per second, not toward the
        // position recorded in the list.
        transform.position = Vector2.MoveTowards(transform.position, nearestBuilding.gameObject.transform.position, speedEnemy * Time.deltaTime);

        Vector3 nearestBuildingPosition = nearestBuilding.gameObject.transform.position;

        // The 0.1 dead zone keeps the sprite from flipping back and forth when the enemy is nearly
        // level with the target on x.
        if (transform.position.x < nearestBuildingPosition.x - 0.1f)
        {
            transform.eulerAngles = new Vector3(0, 0, 0);
            
        }
        if (transform.position.x > nearestBuildingPosition.x + 0.1f)
        {
            transform.eulerAngles = new Vector3(0, 180f, 0);
        }

        if (hpNow <= 0)
        {
            spawnEnemy.countEnemyNow--;
            animator.SetBool("Dead", true);
            _rb.linearVelocity = Vector2.zero;
            boxCollider1.enabled = false;
            boxCollider2.enabled = false;
            StartCoroutine(Died());
            // Disabling the script stops Update, so the count is lowered only once; the Died
            // coroutine keeps running.
            this.enabled = false;
        }
    }

    IEnumerator Died()
    {
        yield return new WaitForSeconds(timeToDestroy);
        Destroy(gameObject);
    }

    /// <summary>
    /// Called every physics step while overlapping; canKick limits damage to one hit per
    /// timeToKick.
    /// </summary>
    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.tag == "Building")
        {
            if (canKick)
            {
                Building building = collision.GetComponentInParent<Building>();
                StartCoroutine(Kick(building));
            }
        }
    }

    IEnumerator Kick(Building building)
    {
        canKick = false;
        building.hpNow -= damage;
        yield return new WaitForSeconds(timeToKick);
        canKick = true;
    }
    
    /// <summary>
    /// Only plays the hit animation for 0.5 s; hpNow is not changed here.
    /// </summary>
    public void Hit()
    {
        StartCoroutine(HitCor());
    }

    IEnumerator HitCor()
    {
        animator.SetBool("Hit", true);
        yield return new WaitForSeconds(0.5f);
        animator.SetBool("Hit", false);
    }

}
