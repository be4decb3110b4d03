/*
 * Drives the game from a text console instead of an engine window. Main prints the first screen,
 * then passes each typed line to Do until the line is quit, input ends or Application.Quit sets
 * its flag. Do turns a command into Input or EventSystem state, or into a direct method call, and
 * then runs frames through EngineLoop.RunFrame. Screen walks the live scene and prints canvases,
 * buildings, enemies, resources, the camera and audio, plus only the log lines and sound plays
 * added since the previous call.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Does the engine's part: loads the scene, runs the frames at 1/60 s and turns typed commands into
/// the mouse and keyboard. Map points are world coordinates, turned into screen pixels by the camera.
/// </summary>
public class Host
{
    /// <summary>
    /// Counts of Debug.console and AudioSource.played entries already printed, so each screen shows
    /// only new ones.
    /// </summary>
    private int logShown, playsShown;

    public static void Main()
    {
        var host = new Host();
        Console.WriteLine(host.Screen());
        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit")
            Console.WriteLine(host.Do(line));
    }

    /// <summary>Starts the game: the scene of build index 0, as the engine loads it.</summary>
    public Host()
    {
        // The order is: reset the engine's state, register Build for index 0, load it, put the
        // mouse at the screen centre (800, 450), which maps to the camera's world position (0, 0),
        // and run one frame before the first screen.
        EngineLoop.Reset();
        GameScene.Register();
        SceneManager.LoadScene(0);
        Input.mousePosition = new Vector3(GameScene.ScreenWidth / 2, GameScene.ScreenHeight / 2, 0);
        Frames(1);
    }

    /// <summary>Runs one command and its frames, and returns the screen.</summary>
    public string Do(string line)
    {
        // Arguments are parsed with the invariant culture, so "1.5" reads the same under any
        // locale. A missing or non-numeric argument throws out of Do.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
        // A blank line gives no first word, so it falls through to the help text.
        switch (words.FirstOrDefault())
        {
            case "move": MoveTo(Number(1), Number(2)); Frames(1); break;
            case "click": case "rclick":
                MoveTo(Number(1), Number(2));
                // Button 0 is the left button and 1 the right. The pointer moves in the same frame
                // as the press.
                Input.mouseDown[words[0] == "click" ? 0 : 1] = true;
                Frames(1);
                break;
            // Enum.Parse accepts only the names KeyCode defines; any other name throws.
            case "key": Input.keyDown = Enum.Parse<KeyCode>(words[1]); Frames(1); break;
            case "drag":
                // Drag uses the middle button over three frames: press, move, release. DX and DY
                // are screen pixels, so at orthographicSize 8 a drag of 100 pixels is about 1.78
                // world units.
                Input.mouseDown[2] = true;
                Frames(1);
                Input.mousePosition += new Vector3(Number(1), Number(2), 0);
                Frames(1);
                Input.mouseUp[2] = true;
                Frames(1);
                break;
            case "wheel":
                Input.scrollWheel = Number(1);
                // A trailing "ui" marks the pointer as over the UI for this frame only, which is
                // what IsPointerOverGameObject then reports.
                EventSystem.pointerOverUI = words.Length > 2 && words[2] == "ui";
                Frames(1);
                break;
            case "press": Press(words[1], words[2]); Frames(1); break;
            case "set":
                GameObject target = GameObject.Find(words[1]);
                // A slider is checked before a dropdown. For a dropdown, the value is truncated to
                // an int, so 1.9 sets 1.
                if (target?.GetComponent<Slider>() is Slider slider) slider.value = Number(2);
                else if (target?.GetComponent<TMP_Dropdown>() is TMP_Dropdown dropdown) dropdown.value = (int)Number(2);
                else return $"no slider or dropdown called {words[1]}";
                Frames(1);
                break;
            // Seconds are multiplied by 60 and rounded, so "wait 2" runs 120 frames and "wait
            // 0.005" runs none.
            case "wait": Frames((int)Math.Round(Number(1) * 60)); break;
            case "quit": Application.Quit(); break;
            default: return "commands: move X Y, click X Y, rclick X Y, key Escape, drag DX DY, wheel D [ui], press NAME METHOD, set NAME VALUE, wait SECONDS, quit";
        }
        return Screen();
    }

    /// <summary>
    /// Converts a world point into pixels: with the camera at (0, 0), world (7, 0) becomes about
    /// (1193.75, 450).
    /// </summary>
    private static void MoveTo(float x, float y) => Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(x, y, 0));

    private static void Frames(int count)
    {
        // Stops early if a frame requests quit.
        for (int i = 0; i < count && !Application.quitRequested; i++) EngineLoop.RunFrame();
    }

    /// <summary>A UI button: the pointer is over the UI, and the method runs on the object or its parents.</summary>
    private static void Press(string name, string method)
    {
        // The flag is set before the call, so the invoked script sees the pointer as over the UI.
        EventSystem.pointerOverUI = true;
        // Walks from the named object up through its parents. Only the first public parameterless
        // method with that name is invoked, so a match on a child hides any match on a parent.
        for (Transform t = GameObject.Find(name)?.transform; t != null; t = t.parent)
            foreach (MonoBehaviour script in t.gameObject.GetComponents<MonoBehaviour>())
                if (script.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance, Type.EmptyTypes) is MethodInfo info)
                {
                    // An exception thrown by the method is logged as an error rather than ending
                    // the host.
                    try { info.Invoke(script, null); }
                    catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
                    return;
                }
        Debug.Log($"nothing active called {name} has {method}");
    }

    public string Screen()
    {
        var screen = new StringBuilder();
        CellManager grid = Object.FindAnyObjectByType<CellManager>();
        string Cell(Vector3 position) => grid.WorldToGridPosition(position).ToString();
        foreach (Canvas canvas in Object.FindObjectsByType<Canvas>(FindObjectsSortMode.None))
        {
            var items = new List<string>();
            Describe(canvas.transform, items);
            // Canvases that have a parent, such as a building's upgrade canvas, are prefixed with
            // that parent's name.
            string owner = canvas.transform.parent == null ? "" : canvas.transform.parent.name + " ";
            screen.AppendLine($"[{owner}{canvas.name}] {string.Join(" | ", items)}");
        }
        foreach (Building building in Object.FindObjectsByType<Building>(FindObjectsSortMode.None))
            screen.AppendLine($"building {building.name} cell {Cell(building.transform.position)} level {building.level} hp {building.hpNow}");
        foreach (EnemyController enemy in Object.FindObjectsByType<EnemyController>(FindObjectsSortMode.None))
            screen.AppendLine($"enemy at {(Vector2)enemy.transform.position} hp {enemy.hpNow}{(enemy.enabled ? "" : " dead")}");
        var resources = Object.FindObjectsByType<Tree>(FindObjectsSortMode.None).Cast<Component>()
            .Concat(Object.FindObjectsByType<Stone>(FindObjectsSortMode.None)).Concat(Object.FindObjectsByType<Iron>(FindObjectsSortMode.None));
        screen.AppendLine("resources: " + string.Join(", ", resources.Select(r => $"{r.GetType().Name} {Cell(r.transform.position)}")));
        if (GameObject.Find("Sword") is GameObject sword) screen.AppendLine($"sword at {(Vector2)sword.transform.position}");
        BuildingManager buildingManager = Object.FindAnyObjectByType<BuildingManager>();
        if (buildingManager != null && buildingManager.isBuildingMode)
            screen.AppendLine($"building mode: preview {buildingManager.currentPreview.color} at {Cell(buildingManager.currentPreview.transform.position)}");
        // A cell counts as highlighted when its basicColor flag is false.
        foreach (CellScript cell in Object.FindObjectsByType<CellScript>(FindObjectsSortMode.None).Where(c => !c.basicColor))
            screen.AppendLine($"highlighted cell {Cell(cell.transform.position)}");
        Camera camera = Camera.main;
        screen.AppendLine($"camera {(Vector2)camera.transform.position} size {camera.orthographicSize:0.##} | time scale {Time.timeScale}");
        foreach (AudioSource source in Object.FindObjectsByType<AudioSource>(FindObjectsSortMode.None))
            screen.AppendLine($"audio {source.name}: {source.clip?.name} volume {source.volume:0.##} {(source.isPlaying ? "playing" : "silent")}");
        foreach (string message in Debug.console.Skip(logShown)) screen.AppendLine("log: " + message);
        foreach (string play in AudioSource.played.Skip(playsShown)) screen.AppendLine("played " + play);
        logShown = Debug.console.Count;
        playsShown = AudioSource.played.Count;
        return screen.ToString();
    }

    private static void Describe(Transform parent, List<string> items)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            GameObject child = parent.GetChild(i).gameObject;
            // Checking activeSelf and skipping before the recursion hides an inactive object's
            // whole subtree.
            if (!child.activeSelf) continue;
            if (child.GetComponent<TextMeshProUGUI>() is TextMeshProUGUI text) items.Add($"{child.name}: {text.text}");
            if (child.GetComponent<Slider>() is Slider slider) items.Add($"{child.name} = {slider.value:0.##}");
            if (child.GetComponent<TMP_Dropdown>() is TMP_Dropdown dropdown) items.Add($"{child.name} = {dropdown.value}");
            if (child.GetComponent<ScrollRect>() is ScrollRect scroll) items.Add($"{child.name} scrolled to {scroll.verticalNormalizedPosition:0.##}");
            // The RectTransform cast holds only for UI objects, so any SpriteRenderer under a
            // canvas must be on one.
            if (child.GetComponent<SpriteRenderer>() is SpriteRenderer image && image.enabled) items.Add($"{child.name} at {((RectTransform)child.transform).anchoredPosition}");
            Describe(child.transform, items);
        }
    }
}
