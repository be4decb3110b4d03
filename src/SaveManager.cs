/*
 * Keeps one persistent SaveManager and stores the player's resource counts as pretty-printed JSON
 * in a file under Application.persistentDataPath. SaveGame copies PlayerController's counters into
 * a GameData and writes it. LoadGame reads it back and falls back to fresh GameData with 150 coins
 * when the file is missing or unreadable. DeleteSaveGame and SaveExists work on the same path,
 * which is set in Awake, so these calls expect Awake to have run on the kept instance.
 */
using System;
using System.IO;
using UnityEngine;
using System.Resources;

public class SaveManager : MonoBehaviour
{
    private string savePath;
    private const string SAVE_FILENAME = "savegame.json";

    // Singleton pattern
    public static SaveManager Instance { get; private set; }

    /// <summary>
    /// The first instance becomes Instance and survives scene loads. Any later copy, for example
    /// from reloading a scene that contains one, destroys itself so that only one remains.
    /// </summary>
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
            InitializePaths();
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void InitializePaths()
    {
        // Используем persistentDataPath для кросс-платформенности
        savePath = Path.Combine(Application.persistentDataPath, SAVE_FILENAME);
    }

    /// <summary>
    /// A file is still written when player is null, holding only the GameData defaults and the save
    /// time. Any exception, such as an unwritable path, is logged and reported as false.
    /// </summary>
    public bool SaveGame(PlayerController player, BuildingManager buildingManager, ResourceManager resourceManager)
    {
        try
        {
            GameData saveData = new GameData();

            // Сохраняем основные данные
            saveData.lastSaveTime = DateTime.Now;

            if (player != null)
            {
                saveData.coins = player.moneyNow;
                saveData.wood = player.woodNow;
                saveData.stone = player.stoneNow;
                saveData.iron = player.ironNow;
                saveData.processedStone = player.procStoneNow;
                saveData.processedIron = player.procIronNow;
                saveData.tree = player.treeNow;
            }

            // Сохраняем в файл
            string json = JsonUtility.ToJson(saveData, true);
            // WriteAllText replaces any existing save at this path.
            File.WriteAllText(savePath, json);

            Debug.Log($"Игра успешно сохранена: {savePath}");
            return true;
        }
        catch (Exception e)
        {
            Debug.LogError($"Ошибка сохранения: {e.Message}");
            return false;
        }
    }

    public GameData LoadGame()
    {
        if (File.Exists(savePath))
        {
            try
            {
                string json = File.ReadAllText(savePath);
                GameData loadedData = JsonUtility.FromJson<GameData>(json);

                // The null-conditional access logs 0 when the data has no buildingsData list.
                Debug.Log($"Игра загружена. Сохранений зданий: {loadedData.buildingsData?.Count ?? 0}");
                return loadedData;
            }
            catch (Exception e)
            {
                Debug.LogError($"Ошибка загрузки: {e.Message}");
                // A failed read or parse is logged and replaced by new-game data rather than
                // thrown to the caller.
                return CreateNewGameData();
            }
        }
        else
        {
            Debug.Log("Сохранение не найдено. Создаем новую игру.");
            return CreateNewGameData();
        }
    }

    /// <summary>
    /// Errors while deleting are logged, not thrown. When no file exists, nothing happens.
    /// </summary>
    public void DeleteSaveGame()
    {
        try
        {
            if (File.Exists(savePath))
            {
                File.Delete(savePath);
                Debug.Log("Сохранение удалено");
            }
        }
        catch (Exception e)
        {
            Debug.LogError($"Ошибка при удалении сохранения: {e.Message}");
        }
    }

    public bool SaveExists()
    {
        return File.Exists(savePath);
    }

    /// <summary>
    /// New-game values are 150 coins and no wood or stone. Fields not set here keep GameData's
    /// defaults.
    /// </summary>
    private GameData CreateNewGameData()
    {
        return new GameData
        {
            coins = 150,
            wood = 0,
            stone = 0,

            lastSaveTime = DateTime.Now
        };
    }


}
