/*
 * Checks that the 7-unit grid converts world points to cells and back.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GridTests
{
    [Fact]
    public void WorldPointsSnapToTheSevenUnitGridAndBack()
    {
        CellManager grid = new GameObject("CellManager").AddComponent<CellManager>();

        Vector2Int cell = grid.WorldToGridPosition(new Vector3(10.4f, -3.6f, 0));

        // 10.4 / 7 ≈ 1.49 and -3.6 / 7 ≈ -0.51 both go to the nearest cell, giving (1, -1).
        Assert.Equal((1, -1), (cell.x, cell.y));
        Assert.Equal(new Vector3(7, -7, 0), grid.GridToWorldPosition(cell));
        // 17.5 is exactly 2.5 cells, and the expected 2 means this halfway point lands on 2, not
        // 3.
        Assert.Equal(2, grid.WorldToGridPosition(new Vector3(17.5f, 0, 0)).x);
    }
}
