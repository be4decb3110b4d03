/*
 * Snaps a tree to its grid cell when it starts. Once its hp reaches zero, it adds increaseTree to
 * the player's treeNow counter and removes itself.
 */
using UnityEngine;

public class Tree : MonoBehaviour
{
    public PlayerController playerController;
    public int hp = 3;

    [SerializeField] private int increaseTree = 2;
    [SerializeField] private float timeToSpawnTree = 45f;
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
        // default 2 are added to treeNow only once.
        if (hp <= 0)
        {
            playerController.treeNow += increaseTree;
            Destroy(gameObject);
        }
    }

}
