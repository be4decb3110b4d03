/*
 * Base for the scene tests: one Host replays typed commands, and static helpers find scene objects
 * by type, by name or by grid cell. Place goes through the shop and then clicks, and looks the
 * result up by position.
 */
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>Plays the example's scene through its typed input, as a player would.</summary>
public abstract class GameTest
{
    /// <summary>
    /// Runs once, before GameTest is first used, so all tests share one new temporary directory for
    /// their save data.
    /// </summary>
    static GameTest() => Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;

    protected readonly Host host = new Host();
    protected PlayerController Player => One<PlayerController>();
    protected BuildingManager Buildings => One<BuildingManager>();

    /// <summary>
    /// Runs the commands in order and returns only the last one's result, or an empty string when
    /// none are given.
    /// </summary>
    protected string Do(params string[] commands) => commands.Aggregate("", (_, command) => host.Do(command));

    protected static T One<T>() where T : Object => Object.FindAnyObjectByType<T>();
    protected static T[] All<T>() where T : Object => Object.FindObjectsByType<T>(FindObjectsSortMode.None);
    protected static GameObject Shown(string name) => GameObject.Find(name);

    /// <summary>Buys a building in the shop and places it on a cell.</summary>
    protected Building Place(string building, int x, int y)
    {
        Do("press Shop OpenShop", "press Shop Buy" + building, "press Shop CloseShop", $"click {x * 7} {y * 7}", "wait 0.1");
        return Building(x, y);
    }

    /// <summary>
    /// Cells are 7 units apart, so cell (1, 0) is matched at world (7, 0, 0); yields null when no
    /// building stands exactly there.
    /// </summary>
    protected static Building Building(int x, int y) =>
        All<Building>().FirstOrDefault(b => b.transform.position.Equals(new Vector3(x * 7, y * 7, 0)));

    protected static CellScript Cell(int x, int y) => Shown($"Cell ({x}, {y})").GetComponent<CellScript>();
}
