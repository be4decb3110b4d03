/*
 * Builds the game's scene entirely in code. Register pairs build index 0 with Build, and Host then
 * loads that index through SceneManager.LoadScene(0). Build creates the camera, managers, player,
 * audio, overlay canvases, a 7 by 5 grid of cells with resources on some of them, the shop's
 * buildings and a ring of enemy spawn points. Components are wired to each other with chained Set
 * calls that name each target field as a string. The private prefab methods at the end build
 * templates that Build hands to the mini-games, the shop and the enemy spawner.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The game's scene (build index 0), built in code with every field set as the Inspector would.
/// Art is blank placeholders: named sprites and clips.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// Layer numbers for the colliders. Build turns each one into a single-bit mask with 1 &lt;&lt;
    /// layer: CellsLayer 6 becomes 64 and BuildingLayer 7 becomes 128. Physics2D.OverlapPoint then
    /// matches a collider when layerMask &amp; (1 &lt;&lt; gameObject.layer) is not zero.
    /// </summary>
    public const int CellsLayer = 6, BuildingLayer = 7, TreeLayer = 8, StoneLayer = 9, IronLayer = 10;
    /// <summary>
    /// Screen size in pixels, shared by the camera and every canvas. With the camera's
    /// orthographicSize of 8, the aspect is 1600/900 ≈ 1.78 and the visible world is about 28.44 by
    /// 16 units.
    /// </summary>
    public const int ScreenWidth = 1600, ScreenHeight = 900;

    /// <summary>
    /// Host calls this before SceneManager.LoadScene(0).
    /// </summary>
    public static void Register() => SceneManager.Register(0, Build);

    /// <summary>
    /// A null parent leaves the object at the root of the scene.
    /// </summary>
    private static GameObject Make(string name, Transform parent = null, params Type[] components)
    {
        var gameObject = new GameObject(name, components);
        gameObject.transform.SetParent(parent);
        return gameObject;
    }

    private static GameObject Ui(string name, Transform parent, float x = 0, float y = 0, bool active = true, params Type[] components)
    {
        // RectTransform is appended after the requested components, which makes the object a UI
        // element. Host's Describe casts the transform of any object under a canvas that has an
        // enabled SpriteRenderer to RectTransform, so such objects have to be made through this
        // method.
        GameObject gameObject = Make(name, parent, components.Append(typeof(RectTransform)).ToArray());
        // This is a local position, so x and y are relative to the parent; for a root canvas they
        // are screen pixels.
        gameObject.transform.localPosition = new Vector3(x, y, 0);
        // Host's screen listing skips any child that is not activeSelf, together with its whole
        // subtree, so an object created inactive here stays out of the listing until it is
        // switched on.
        gameObject.SetActive(active);
        return gameObject;
    }

    private static TextMeshProUGUI Text(string name, Transform parent, string text = "", bool active = true)
    {
        TextMeshProUGUI label = Ui(name, parent, 0, 0, active).AddComponent<TextMeshProUGUI>();
        label.text = text;
        return label;
    }

    private static GameObject Image(string name, Transform parent, bool active = true)
    {
        GameObject image = Ui(name, parent, 0, 0, active);
        // The sprite carries only the object's name, which is what identifies the image.
        image.AddComponent<SpriteRenderer>().sprite = new Sprite(name);
        return image;
    }

    /// <summary>An overlay canvas: its rectangle covers the screen, centred on it.</summary>
    private static Canvas MakeCanvas(string name, bool active)
    {
        // The canvas is centred at (800, 450) with a size of 1600 by 900. Because
        // RectTransformUtility subtracts the rectangle's position, screen point (800, 450) maps to
        // local (0, 0).
        GameObject canvas = Ui(name, null, ScreenWidth / 2, ScreenHeight / 2, active, typeof(Canvas));
        ((RectTransform)canvas.transform).sizeDelta = new Vector2(ScreenWidth, ScreenHeight);
        return canvas.GetComponent<Canvas>();
    }

    private static BoxCollider2D Box(GameObject gameObject, float size, int layer, bool trigger = false)
    {
        // The box is square. The layer is set on the whole GameObject, so a later Box call with
        // another layer moves every collider already on that object.
        BoxCollider2D box = gameObject.AddComponent<BoxCollider2D>();
        box.size = new Vector2(size, size);
        box.isTrigger = trigger;
        gameObject.layer = layer;
        return box;
    }

    private static void Build()
    {
        Camera camera = Make("Main Camera").AddComponent<Camera>();
        camera.tag = "MainCamera";
        // The visible height is twice this, 16 world units, and the width is about 28.44, so the
        // view covers roughly four by two and a third of the 7-unit cells.
        camera.orthographicSize = 8;
        camera.pixelWidth = ScreenWidth;
        camera.pixelHeight = ScreenHeight;
        // A z of -10 keeps the camera in front of the z = 0 plane where everything is placed,
        // while screen x and y come only from the x and y offsets to it.
        camera.transform.position = new Vector3(0, 0, -10);
        // EventSystem.current finds this object, so IsPointerOverGameObject can be asked at all;
        // Host sets the static pointerOverUI flag it reports.
        Make("EventSystem", null, typeof(EventSystem));

        // Each mask has the single bit of its own layer.
        Manager manager = Make("Manager").AddComponent<Manager>()
            .Set("cells", (LayerMask)(1 << CellsLayer)).Set("building", (LayerMask)(1 << BuildingLayer))
            .Set("treeLayer", (LayerMask)(1 << TreeLayer)).Set("stoneLayer", (LayerMask)(1 << StoneLayer)).Set("ironLayer", (LayerMask)(1 << IronLayer));
        CellManager cellManager = Make("CellManager").AddComponent<CellManager>().Set("cells", (LayerMask)(1 << CellsLayer));

        // The player comes before BuildingManager, so that its click is read before a placement ends building mode.
        PlayerController player = Make("Player").AddComponent<PlayerController>();
        GameObject sword = Make("Sword", player.transform);
        sword.SetActive(false);
        // This is a 3 by 3 trigger. Passing layer 0 to Box puts the sword on the default layer,
        // outside every mask used above.
        Box(sword, 3, 0, true);
        Animator swordAnimator = sword.AddComponent<Animator>();
        sword.AddComponent<Sword>().Set("playerController", player);

        BuildingManager buildingManager = Make("BuildingManager").AddComponent<BuildingManager>();
        GameObject preview = Make("Preview", buildingManager.transform, typeof(SpriteRenderer));
        preview.SetActive(false);
        // currentPreview is a public field set directly. While building mode is on, Host prints
        // its colour and its cell.
        buildingManager.currentPreview = preview.GetComponent<SpriteRenderer>();

        Shop shop = Make("Shop").AddComponent<Shop>();
        MiniGameManager miniGameManager = Make("MiniGameManager").AddComponent<MiniGameManager>();
        SpawnBioms spawnBioms = Make("SpawnBioms").AddComponent<SpawnBioms>().Set("cellManager", cellManager).Set("playerController", player);
        SpawnEnemy spawnEnemy = Make("SpawnEnemy").AddComponent<SpawnEnemy>();
        Make("SaveManager").AddComponent<SaveManager>();
        Pause pause = Make("Pause").AddComponent<Pause>();

        AudioSource fon = Make("Music").AddComponent<AudioSource>();
        AudioClip fgm = new AudioClip("FGM");
        fon.clip = fgm;
        // Play is called while the scene is still being built, so the engine stub treats it as
        // Play On Awake and the music is already playing when the scene goes live.
        fon.Play();
        GameObject soundObject = Make("SoundManager");
        AudioSource sound = soundObject.AddComponent<AudioSource>();
        // Only the music source is passed to SoundManager by field. The effects source stays on
        // the same object and goes to the other scripts as sound.
        SoundManager soundManager = soundObject.AddComponent<SoundManager>().Set("audioSource2", fon);
        // Each name is used twice: as the field name given to Set and as the clip's name, which is
        // the text AudioSource.played records for each play.
        foreach (string clip in new[] { "hit", "lose", "select", "nonselect", "death", "deathBoss", "reload1", "reload2", "reload3", "reload4", "kickZombie", "kickSkelete" })
            soundManager.Set(clip, new AudioClip(clip));

        // Canvases.
        Canvas life = MakeCanvas("CanvasForLife", true);
        // There are seven HUD labels, all starting at "0". Their order matters because the
        // player's wiring below indexes them: hud[0] is Money and hud[6] is ProcStone.
        TextMeshProUGUI[] hud = new[] { "Money", "Wood", "Tree", "Iron", "ProcIron", "Stone", "ProcStone" }.Select(n => Text(n, life.transform, "0")).ToArray();
        Slider trust = Ui("Trust", life.transform, 0, 0, true, typeof(Slider)).GetComponent<Slider>();
        // The label starts hidden, so Host does not list it until it is activated.
        TextMeshProUGUI soon = Text("Soon", life.transform, "Enemies are coming soon!", false);
        GameObject map = Image("Map", life.transform);

        Canvas shopCanvas = MakeCanvas("CanvasForShop", false);
        Ui("List", shopCanvas.transform, 0, 0, true, typeof(ScrollRect)).AddComponent<ScrollView>().scrollSpeed = 1;

        Canvas pauseCanvas = MakeCanvas("CanvasForPause", false);
        // Hidden under the pause canvas and passed to Pause as menuForQuestion. Its text child is
        // listed only once this panel is active.
        GameObject tutorial = Ui("Tutorial", pauseCanvas.transform, 0, 0, false);
        Text("TutorialText", tutorial.transform, "Build, gather and defend your city.");

        Canvas settings = MakeCanvas("CanvasForSettings", false);
        Slider sliderVolume = Ui("SliderVolume", settings.transform, 0, 0, true, typeof(Slider)).GetComponent<Slider>();
        Slider sliderSound = Ui("SliderSound", settings.transform, 0, 0, true, typeof(Slider)).GetComponent<Slider>();
        // Both sliders start at 1. The chained assignment sets sliderSound first and then copies
        // the same value to sliderVolume.
        sliderVolume.value = sliderSound.value = 1;
        GameObject toggle = Ui("Toggle", settings.transform, 0, 0, true, typeof(Animator));
        toggle.AddComponent<Toggle>().Set("animator", toggle.GetComponent<Animator>()).Set("pause", pause);
        GameObject toggle2 = Ui("Toggle2", settings.transform, 0, 0, true, typeof(Animator));
        toggle2.AddComponent<Toggle2>().Set("animator", toggle2.GetComponent<Animator>()).Set("pause", pause);
        GameObject dropdownSample = Ui("DropdownSample", settings.transform);
        TMP_Dropdown withoutPlaceholder = Ui("DropdownWithoutPlaceholder", dropdownSample.transform, 0, 0, true, typeof(TMP_Dropdown)).GetComponent<TMP_Dropdown>();
        TMP_Dropdown withPlaceholder = Ui("DropdownWithPlaceholder", dropdownSample.transform, 0, 0, true, typeof(TMP_Dropdown)).GetComponent<TMP_Dropdown>();
        // Only the dropdown with a placeholder starts at -1; the other keeps 0, the first option
        // index.
        withPlaceholder.value = -1;
        dropdownSample.AddComponent<DropdownSample>().Set("text", Text("DropdownText", dropdownSample.transform))
            .Set("dropdownWithoutPlaceholder", withoutPlaceholder).Set("dropdownWithPlaceholder", withPlaceholder);

        Canvas died = MakeCanvas("CanvasForDied", false);
        Text("DiedText", died.transform, "The city has fallen");

        // ActivemapAndSound sits on the HUD canvas object and gets the same pause, map and audio
        // sources that Pause receives further down.
        life.gameObject.AddComponent<ActivemapAndSound>().Set("pauseScript", pause).Set("map", map).Set("fon", fon).Set("sound", sound);

        // Mini-games: one canvas each, with a panel, a 400x200 spawn area, a score and the tool.
        foreach (var (kind, tool) in new[] { ("Tree", "Axe"), ("Stone", "PickaxeForStone"), ("Iron", "PickaxeForIron") })
        {
            // Worked names for kind Tree: the canvas is CanvasForTree, and the fields are
            // canvasForTree, textScoreTree and gamePanelForTree.
            Canvas canvas = MakeCanvas("CanvasFor" + kind, false);
            GameObject area = Ui("AreaSpawn", canvas.transform);
            ((RectTransform)area.transform).sizeDelta = new Vector2(400, 200);
            // Two field names break the pattern, which is why the conditionals are there. Iron's
            // area field is areaSpawnForiron with a lower-case i, and Tree's tool field is axe,
            // while the other two tools go to pickaxeForStone and pickaxeForIron.
            miniGameManager.Set("canvasFor" + kind, canvas).Set("textScore" + kind, Text("Score", canvas.transform))
                .Set("gamePanelFor" + kind, Ui("GamePanel", canvas.transform)).Set(kind == "Iron" ? "areaSpawnForiron" : "areaSpawnFor" + kind, area.transform)
                .Set(kind == "Tree" ? "axe" : "pickaxeFor" + kind, Image(tool, canvas.transform).transform);
        }
        // Each CirclePrefab call builds a separate prefab, so the two fields do not share one
        // object.
        miniGameManager.Set("spawnBioms", spawnBioms).Set("playerController", player).Set("canvasForLife", life)
            .Set("prefabCircleForTreeAndStone", CirclePrefab()).Set("prefabCircleForIron", CirclePrefab());

        // Cells, and the resources on them.
        var resources = new (int x, int y, GameObject prefab)[] { (-2, 1, ResourcePrefab<Tree>("Tree", TreeLayer)), (-3, 1, ResourcePrefab<Tree>("Tree", TreeLayer)),
            (-2, -1, ResourcePrefab<Stone>("Stone", StoneLayer)), (-3, -1, ResourcePrefab<Iron>("Iron", IronLayer)) };
        // This makes 35 cells, x from -3 to 3 and y from -2 to 2, placed 7 units apart. With
        // 7-unit boxes they touch edge to edge and cover -24.5 to 24.5 across and -17.5 to 17.5
        // up.
        for (int x = -3; x <= 3; x++)
            for (int y = -2; y <= 2; y++)
            {
                GameObject cell = Make($"Cell ({x}, {y})");
                // The centre is the grid index times 7; for example, Cell (-3, -1) sits at (-21,
                // -7).
                cell.transform.position = new Vector3(x * 7, y * 7, 0);
                Box(cell, 7, CellsLayer);
                GameObject visual = Make("Visual", cell.transform, typeof(SpriteRenderer));
                // basic is taken from the assignment itself, so the cell's resting colour and the
                // renderer's starting colour are the same 20% white; the highlight raises the
                // alpha to 0.5.
                Color basic = visual.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.2f);
                // buildable is false exactly where the resources array places something; for
                // example, (-2, 1) holds a tree.
                cell.AddComponent<CellScript>().Set("canvasForShop", shopCanvas.gameObject).Set("cellManager", cellManager).Set("visualCell", visual)
                    .Set("alphaHighlight", new Color(1, 1, 1, 0.5f)).Set("basic", basic).Set("visualRenderer", visual.GetComponent<SpriteRenderer>())
                    .buildable = !resources.Any(r => r.x == x && r.y == y);
            }
        foreach (var (x, y, prefab) in resources)
        {
            // Each resource is placed at its cell's centre, so its 6-unit box lies inside the
            // cell's 7-unit box.
            GameObject resource = Object.Instantiate(prefab, new Vector3(x * 7, y * 7, 0), Quaternion.identity);
            // Each instance has only one of the three scripts, so two of these ?. calls do
            // nothing. The player and cell manager references go onto the instances only; the
            // prefabs themselves carry none.
            resource.GetComponent<Tree>()?.Set("playerController", player).Set("cellManager", cellManager);
            resource.GetComponent<Stone>()?.Set("playerController", player).Set("cellManager", cellManager);
            resource.GetComponent<Iron>()?.Set("playerController", player).Set("cellManager", cellManager);
        }
        // Indices 0, 2 and 3 pick the first tree, the stone and the iron, so reordering the array
        // above changes what these fields receive.
        miniGameManager.Set("prefTree", resources[0].prefab).Set("prefStone", resources[2].prefab).Set("prefIron", resources[3].prefab);

        // Buildings for the shop, each with its preview sprite.
        foreach (var (name, flags, level3) in new[] { ("House1", "trust house1", true), ("House2", "trust house23", true), ("House3", "trust house23", true),
            ("House4", "trust house4", true), ("Bank", "money", true), ("Forge", "procIron", true), ("Quarry", "procStone", true), ("Sawmill", "tree", true),
            ("WallR", "", false), ("WallL", "", false), ("WallF", "", false) })
        {
            // The field name is the building name with a lower-case first letter: House1 becomes
            // house1 and WallR becomes wallR.
            string field = char.ToLower(name[0]) + name.Substring(1);
            shop.Set(field, BuildingPrefab(name, flags, level3));
            // WallL gets no preview field. The other ten get "prev" plus their name, for example
            // prevHouse1 holding the sprite House1Preview.
            if (name != "WallL") shop.Set("prev" + name, new Sprite(name + "Preview"));
        }
        // The shop's two canvas field names begin with a capital C, unlike the same fields on the
        // other scripts.
        shop.Set("CanvasForLife", life.gameObject).Set("CanvasForShop", shopCanvas.gameObject).Set("buildingManager", buildingManager).Set("playerController", player);

        buildingManager.Set("canvasForLife", life).Set("canvasForDied", died).Set("manager", manager).Set("playerController", player)
            .Set("cellManager", cellManager).Set("canvasForShop", shopCanvas.gameObject);

        // Enemies: 40 spawn points on a ring of radius 35.
        for (int i = 0; i < 40; i++)
        {
            GameObject point = Make("SpawnPoint", spawnEnemy.transform);
            // The angle i·π/20 steps by 9 degrees, so 40 points close the circle: i = 10 gives (0,
            // 35) and i = 20 gives (-35, 0). A radius of 35 lies outside the grid, whose corners
            // are about 30.1 units from the centre.
            point.transform.position = new Vector3(35 * (float)Math.Cos(i * Math.PI / 20), 35 * (float)Math.Sin(i * Math.PI / 20), 0);
            // spawnPoints is a public list that is filled directly rather than through Set.
            spawnEnemy.spawnPoints.Add(point);
        }
        spawnEnemy.Set("buildingManager", buildingManager).Set("playerController", player).Set("enemyPref", EnemyPrefab())
            .Set("textForSoon", soon).Set("countEnemyStartWave", 5);

        // FGM is the same clip object that the music source plays, while QGM is a new clip made
        // only for Pause.
        pause.Set("canvasForPause", pauseCanvas).Set("canvasForLive", life).Set("canvasForSettings", settings).Set("buildingManager", buildingManager)
            .Set("sliderVolume", sliderVolume).Set("sliderSound", sliderSound).Set("fon", fon).Set("sound", sound).Set("playerController", player)
            .Set("map", map).Set("menuForQuestion", tutorial).Set("FGM", fgm).Set("QGM", new AudioClip("QGM"));

        // speedMove is the visible world width taken from the camera set up at the start: 2 × 8 ×
        // 1600/900 ≈ 28.44 units.
        player.Set("sword", sword).Set("animatorForSword", swordAnimator).Set("damageForStart", 50).Set("miniGameManager", miniGameManager)
            .Set("manager", manager).Set("soundManager", soundManager).Set("fon", fon).Set("sound", sound).Set("canvasForLive", life)
            .Set("canvasForPause", pauseCanvas).Set("textMoney", hud[0]).Set("textWood", hud[1]).Set("textForTree", hud[2]).Set("textIron", hud[3])
            .Set("textForProcIron", hud[4]).Set("textForStone", hud[5]).Set("textForProcStone", hud[6]).Set("sliderForTrust", trust)
            .Set("buildingManager", buildingManager).Set("cameraForMap", camera).Set("speedMove", 2 * camera.orthographicSize * camera.aspect);
        // moneyNow is a public field assigned after the Set chain, so the player starts with 150.
        player.moneyNow = 150;
    }

    private static GameObject CirclePrefab()
    {
        // The circle is a root UI object sized 80 by 80, and its Circle script is given the
        // object's own transform.
        GameObject circle = Image("Circle", null);
        ((RectTransform)circle.transform).sizeDelta = new Vector2(80, 80);
        circle.AddComponent<Circle>().Set("circle", circle.transform);
        return circle.AsPrefab();
    }

    private static GameObject ResourcePrefab<T>(string name, int layer) where T : Component
    {
        // The resource script T comes first, then the renderer, and Box adds a solid 6 by 6
        // collider on the given layer.
        GameObject resource = Make(name, null, typeof(T), typeof(SpriteRenderer));
        Box(resource, 6, layer);
        return resource.AsPrefab();
    }

    private static GameObject BuildingPrefab(string name, string flags, bool canLevel3)
    {
        GameObject root = Make(name, null, typeof(SpriteRenderer), typeof(Animator));
        Building building = root.AddComponent<Building>();
        root.tag = "Building";
        // This is a 6 by 6 trigger on BuildingLayer, which is the mask 128 that Manager's building
        // field tests.
        Box(root, 6, BuildingLayer, true);
        // The upgrade canvas is a child of the building and starts hidden. Host prints any canvas
        // with a parent prefixed by that parent's name.
        GameObject upgrade = Ui("CanvasForUpgrade", root.transform, 0, 0, false, typeof(Canvas));
        Text("Upgrade", upgrade.transform, "Upgrade");
        Text("Delete", upgrade.transform, "Delete");
        // Flags are space-separated bool field names set to true: "trust house23" sets trust and
        // house23. The walls' empty string yields no entries, so nothing is set for them.
        foreach (string flag in flags.Split(' ', StringSplitOptions.RemoveEmptyEntries)) building.Set(flag, true);
        // Of the three price labels, only Level 2 starts active. Every building gets the same
        // price texts and profit increases of 1.
        building.Set("visual", root.GetComponent<SpriteRenderer>()).Set("animator", root.GetComponent<Animator>())
            .Set("textForHp", Text("Hp", root.transform)).Set("textForProfit", Text("Profit", root.transform))
            .Set("profitUi", Ui("ProfitUi", root.transform).transform).Set("canvasForUpgrade", upgrade.GetComponent<Canvas>())
            .Set("priceForLevel2", Text("PriceLevel2", upgrade.transform, "Level 2: 30 coins").gameObject)
            .Set("priceForLevel3", Text("PriceLevel3", upgrade.transform, "Level 3: 50 coins", false).gameObject)
            .Set("maxLevel", Text("MaxLevel", upgrade.transform, "Max level", false).gameObject)
            .Set("spriteForLevel2", new Sprite(name + "2")).Set("spriteForLevel3", new Sprite(name + "3"))
            .Set("canLevel3", canLevel3).Set("increaseProfit2", 1).Set("increaseProfit3", 1);
        // The base sprite has the plain name and the level sprites add 2 or 3; for example, House1
        // uses House1, House12 and House13.
        root.GetComponent<SpriteRenderer>().sprite = new Sprite(name);
        return root.AsPrefab();
    }

    private static GameObject EnemyPrefab()
    {
        GameObject enemy = Make("Enemy", null, typeof(Rigidbody2D), typeof(Animator), typeof(SpriteRenderer));
        enemy.tag = "Enemy";
        // Both colliders go on the enemy object itself: a 1 by 1 solid box and a 1.5 by 1.5
        // trigger around it. Both Box calls leave the object on layer 0.
        enemy.AddComponent<EnemyController>().Set("animator", enemy.GetComponent<Animator>())
            .Set("boxCollider1", Box(enemy, 1, 0)).Set("boxCollider2", Box(enemy, 1.5f, 0, true));
        return enemy.AsPrefab();
    }
}
