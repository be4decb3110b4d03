using UnityEngine;
using System;
using Random = UnityEngine.Random;

/// <summary>
/// Point queries under the cursor, one layer mask per kind of object.
/// </summary>
public class Manager : MonoBehaviour
{
    [SerializeField] private LayerMask stoneLayer;
    [SerializeField] private LayerMask ironLayer;
    [SerializeField] private LayerMask treeLayer;
    [SerializeField] private LayerMask building;
    [SerializeField] private LayerMask cells;

    void Start()
    {
    }

    void Update()
    {
    }

    public Tree RaycastToTree(Vector2 mousePosition)// Проверка по рейкасту на карте под нажатием мыши есть ли дерево
    {
        // Camera.main must find a camera tagged MainCamera, or this throws.
        Vector3 worldPosition = Camera.main.ScreenToWorldPoint(mousePosition);
        worldPosition.z = 0;

        // Only one collider is returned; if it lacks a Tree component, the result is null even
        // when another tree overlaps the point.
        Collider2D hit = Physics2D.OverlapPoint(worldPosition, treeLayer);

        if (hit != null)
        {
            Tree tree = hit.GetComponent<Tree>();
            if (tree != null)
            {
                return tree;
            }
        }

        return null;
    }
    public Stone RaycastToStone(Vector2 mousePosition)//// Проверка по рейкасту на карте под нажатием мыши есть ли камень
    {
        Vector3 worldPosition = Camera.main.ScreenToWorldPoint(mousePosition);
        worldPosition.z = 0;

        Collider2D hit = Physics2D.OverlapPoint(worldPosition, stoneLayer);

        if (hit != null)
        {
            Stone stone = hit.GetComponent<Stone>();
            if (stone != null)
            {
                return stone;
            }
        }

        return null;
    }
    public Iron RaycastToIron(Vector2 mousePosition)//// Проверка по рейкасту на карте под нажатием мыши есть ли руда
    {
        Vector3 worldPosition = Camera.main.ScreenToWorldPoint(mousePosition);
        worldPosition.z = 0;

        Collider2D hit = Physics2D.OverlapPoint(worldPosition, ironLayer);

        if (hit != null)
        {
            Iron iron = hit.GetComponent<Iron>();
            if (iron != null)
            {
                return iron;
            }
        }

        return null;
    }
    public Building RaycastToBuilding(Vector2 mousePosition)//// Проверка по рейкасту на карте под нажатием мыши есть ли дом
    {
        Vector3 worldPosition = Camera.main.ScreenToWorldPoint(mousePosition);
        worldPosition.z = 0;

        Collider2D hit = Physics2D.OverlapPoint(worldPosition, building);

        if (hit != null)
        {
            Building building = hit.GetComponent<Building>();
            if (building != null)
            {
                return building;
            }
        }

        return null;
    }
    /// <summary>
    /// Unlike the other queries, this one takes a world position, not screen coordinates.
    /// </summary>
    public CellScript RaycastToCell(Vector2 Position)//// Проверка по рейкасту на карте под нажатием есть ли клетка
    {
        Collider2D hit = Physics2D.OverlapPoint(Position, cells);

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
