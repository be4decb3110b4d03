/*
 * Keeps the scene's grid cells, converts between world and grid coordinates with a fixed step,
 * finds the cell under a screen point, and clears highlights. BuildingManager and CellScript use
 * the conversions so that preview, cells and buildings share the same grid points.
 */
using System.Collections.Generic;
using UnityEngine;

public class CellManager : MonoBehaviour
{
    [SerializeField] private float gridSize = 6f; // Размер сетки
    [SerializeField] private float gridSpacing = 1f; // Расстояние между ячейками
    /// <summary>
    /// Both conversions use this step. Example with origin 0: world x 10 gives 10/7 ≈ 1.43, which
    /// rounds to 1 and maps back to world x 7.
    /// </summary>
    private float gridStep = 7f;
    [SerializeField] Vector2 gridOrigin = Vector2.zero; // Начало координат сетки
    [SerializeField] private LayerMask cells;
    public List<CellScript> allCels = new List<CellScript>();

   
    
    void Start()
    {
        // Filled once at Start, so cells created later are not listed; the null check in
        // AllUnhighlight skips destroyed ones.
        allCels.AddRange(FindObjectsByType<CellScript>(FindObjectsSortMode.None));
    }

    
    void Update()
    {
        
    }


    public void AllUnhighlight()
    {
        foreach (CellScript cell in allCels)
        {
            if ( cell != null &&  cell.basicColor == false)
            { 
                cell.Unhighlight(); 
            }
        }
    }

    public Vector2Int WorldToGridPosition(Vector3 worldposition)
    {
        Vector2 gridPosition = new Vector2
        (

            Mathf.Round((worldposition.x - gridOrigin.x) / gridStep),
            Mathf.Round((worldposition.y - gridOrigin.y) / gridStep)

        );

        return new Vector2Int((int)gridPosition.x, (int)gridPosition.y);
    }
    public Vector3 GridToWorldPosition(Vector2Int gridPosition)
    {
        return new Vector3(
            gridPosition.x * gridStep + gridOrigin.x,
            gridPosition.y * gridStep + gridOrigin.y,
            0
        );
    }

    /// <summary>
    /// Expects screen coordinates, converts them to the world plane z = 0, and tests only colliders
    /// on the cells layer mask.
    /// </summary>
    public CellScript RaycastToCell(Vector2 mousePosition)
    {
        Vector3 worldPosition = Camera.main.ScreenToWorldPoint(mousePosition);
        worldPosition.z = 0;

        Collider2D hit = Physics2D.OverlapPoint(worldPosition, cells);
        if (hit != null)
        {
            CellScript cell = hit.GetComponent<CellScript>();
            if (cell != null)
            {
                return cell;
            }
        }
        return null;
    }

}
