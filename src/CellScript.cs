/*
 * One grid cell. At Start it snaps itself onto the grid and hides its visual if it is not
 * buildable. In Update it applies the highlight or basic colour when basicColor changes.
 * BuildingManager reads occupied and buildable, and together with Building.Delete it writes
 * occupied and visualRenderer.
 */
using UnityEngine;

public class CellScript : MonoBehaviour
{

    [SerializeField] private GameObject canvasForShop;

    public bool occupied = false;

    public GameObject currentBuilding;

    [SerializeField] CellManager cellManager;

    [SerializeField] private GameObject visualCell;
    [SerializeField] private Color alphaHighlight;
    [SerializeField] private Color basic;

    private Vector2Int gridPosition;

    public  SpriteRenderer visualRenderer;

    public bool buildable = true;
    public bool basicColor = true;
    /// <summary>
    /// Remembers the colour last applied, so the renderer is written only when basicColor changes.
    /// </summary>
    private bool pastBasicColor = true;
    void Start()
    {
        // Snapping makes the position equal GridToWorldPosition, which BuildingManager's exact
        // equality check depends on.
        gridPosition = cellManager.WorldToGridPosition(this.gameObject.transform.position);
        transform.position = cellManager.GridToWorldPosition(gridPosition);

        if (buildable == false)
        {
            visualCell.SetActive(false);
        }
    }

    void Update()
    {
        if (basicColor != pastBasicColor)
        {
            if (basicColor == true)
            {
                visualRenderer.color = basic;
                pastBasicColor = true;
            }
            if (basicColor == false)
            {
                visualRenderer.color = alphaHighlight;
                pastBasicColor = false;
            }
        }
    }

    /// <summary>
    /// Highlight and Unhighlight only flip the flag; the colour changes in the next Update.
    /// </summary>
    public void Highlight()
    {
        basicColor = false;
    }

    public void Unhighlight()
    {
        basicColor = true;
    }
}
