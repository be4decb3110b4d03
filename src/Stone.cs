/*
 * Snaps a stone to its grid cell when it starts. Once its hp reaches zero, it adds increaseStone
 * to the player's stone count and removes itself.
 */
using UnityEngine;

public class Stone : MonoBehaviour
{
    public PlayerController playerController;
    public int hp = 5;

    [SerializeField] private int increaseStone = 3;
    [SerializeField] private float timeToSpawnStone = 60f;
    [SerializeField] private GameObject biom;
    public CellManager cellManager;
    private Vector2Int gridPosition;

    void Start()
    {
        // The world-to-grid-to-world round trip moves the object onto its cell's world position.
        // cellManager must be set before Start, as SpawnBioms does.
        gridPosition = cellManager.WorldToGridPosition(gameObject.transform.position);
        transform.position = cellManager.GridToWorldPosition(gridPosition);
    }

    // Update is called once per frame
    void Update()
    {
        // hp is public and lowered by other code. Destroy stops further Update calls, so the
        // default 3 stone are added only once.
        if (hp <= 0)
        {
            playerController.stoneNow += increaseStone;
            Destroy(gameObject);
        }
    }

}
