/*
 * Moves an iron deposit onto the world position CellManager gives for its grid cell, and once hp
 * falls to zero pays out iron and removes itself.
 */
using UnityEngine;

public class Iron: MonoBehaviour
{
    public int hp = 7;
    [SerializeField]private int increaseIron = 2;
    public PlayerController playerController;
    [SerializeField] private GameObject biom;
    [SerializeField]private float timeToSpawnIron = 75;
    public CellManager cellManager;
    private Vector2Int gridPosition;

    private void Start()
    {
        // Преобразуем мировые координаты в сеточные
        gridPosition = cellManager.WorldToGridPosition(gameObject.transform.position);

        // Перемещаем объект в соответствующую ячейку (если это нужно)
        transform.position = cellManager.GridToWorldPosition(gridPosition);
    }

    private void Update()
    {
        // Polled every frame; Destroy takes effect at frame end, so the payout happens once.
        // Example: hp 7 must drop by 7 to add 2 iron.
        if (hp <= 0)
        {
            playerController.ironNow += increaseIron;
            Destroy(gameObject);
        }
    }
}
