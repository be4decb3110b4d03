/*
 * Drives the menus, camera, sounds, save file and dropdown through typed commands, then checks the
 * scene. A canvas counts as open when Shown finds it by name and as closed when it returns null.
 * Music reads through a null check because after the Lose sound no music object is found.
 */
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    private static AudioSource Music => Shown("Music")?.GetComponent<AudioSource>();

    [Fact]
    public void EscapeOpensAndClosesThePauseMenu()
    {
        Do("key Escape");
        Assert.NotNull(Shown("CanvasForPause"));
        Assert.Null(Shown("CanvasForLife"));
        // Pausing freezes time, disables building and stops the music; the second Escape restores
        // all three.
        Assert.Equal((0f, false, false), (Time.timeScale, Buildings.enabled, Music.isPlaying));
        Do("key Escape");
        Assert.Null(Shown("CanvasForPause"));
        Assert.NotNull(Shown("CanvasForLife"));
        Assert.Equal((1f, true, true), (Time.timeScale, Buildings.enabled, Music.isPlaying));
    }

    [Fact]
    public void AfterResumingFromTheMenuTheNextEscapePausesAgain()
    {
        // Leavepause resumes the game, and the next Escape must pause again rather than resume.
        Do("key Escape", "press Pause Leavepause");
        Assert.NotNull(Shown("CanvasForLife"));
        Assert.Equal((1f, true), (Time.timeScale, Music.isPlaying));
        Do("key Escape");
        Assert.NotNull(Shown("CanvasForPause"));
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void ThePauseMenuOpensSettingsAndTheTutorialAndLeavesTheGame()
    {
        Do("key Escape", "press Pause OpenSettings");
        // Settings replace the pause canvas and disable the player until CloseSettings brings back
        // the pause menu.
        Assert.Equal((false, true, false), (Shown("CanvasForPause") != null, Shown("CanvasForSettings") != null, Player.enabled));
        Do("press Pause CloseSettings");
        Assert.Equal((true, false, true), (Shown("CanvasForPause") != null, Shown("CanvasForSettings") != null, Player.enabled));
        // The same button opens and then closes the tutorial.
        Do("press Pause OpenAndCloseQuestion");
        Assert.NotNull(Shown("Tutorial"));
        Do("press Pause OpenAndCloseQuestion");
        Assert.Null(Shown("Tutorial"));
        Do("press Pause LeaveGame");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void SettingsSetTheVolumesAndTheirSwitchesShowOnReturnToTheGame()
    {
        AudioSource music = Music, sound = One<SoundManager>().GetComponent<AudioSource>();
        // The music slider value 0.5 becomes the music volume, while a sound level of 0.01
        // deactivates the sound object instead of lowering it.
        Do("key Escape", "press Pause OpenSettings", "set SliderVolume 0.5", "set SliderSound 0.01");
        Assert.Equal(0.5f, music.volume);
        Assert.False(sound.gameObject.activeSelf);
        // With both switches pressed, returning to the game hides Map, plays the QGM clip and
        // keeps sound off; the last entry of AudioSource.played names the source and the clip.
        Do("press Toggle ChangeToggler", "press Toggle2 ChangeToggler", "press Pause CloseSettings", "press Pause Leavepause");
        Assert.Null(Shown("Map"));
        Assert.Equal(("QGM", true, false), (music.clip.name, music.isPlaying, sound.gameObject.activeSelf));
        Assert.Equal("Music: QGM", AudioSource.played.Last());

        // The second round raises sound to 0.8 and presses Toggle again, after which its animator
        // shows On; taking volume to 0.01 and back to 0.5 before Toggle2 ends with Map shown and
        // FGM playing.
        Do("key Escape", "press Pause OpenSettings", "set SliderSound 0.8", "press Toggle ChangeToggler");
        Assert.True(Shown("Toggle").GetComponent<Animator>().GetBool("On"));
        Do("set SliderVolume 0.01", "set SliderVolume 0.5", "press Toggle2 ChangeToggler");
        Do("press Pause CloseSettings", "press Pause Leavepause");
        Assert.NotNull(Shown("Map"));
        Assert.True(sound.gameObject.activeSelf);
        Assert.Equal(("Music: FGM", true), (AudioSource.played.Last(), music.isPlaying));
    }

    [Fact]
    public void TheMapPansWithTheMiddleButtonAndZoomsWithTheWheelWithinItsBounds()
    {
        Do("drag -800 400");
        Assert.Equal(14.22f, Camera.main.transform.position.x, 2);
        Assert.Equal(-12.64f, Camera.main.transform.position.y, 2);
        Do("wheel 1");
        Assert.Equal(6, Camera.main.orthographicSize);
        Do("wheel -0.2");
        Assert.Equal(7, Camera.main.orthographicSize);
        // A wheel of -10 would overshoot, so 10 is the largest size; ten long drags likewise stop
        // the camera at the corner (184, 89).
        Do("wheel -10");
        Assert.Equal(10, Camera.main.orthographicSize);
        for (int i = 0; i < 10; i++) Do("drag -1600 -1600");
        Assert.Equal((184f, 89f), (Camera.main.transform.position.x, Camera.main.transform.position.y));

        // With the shop open, the ui wheel scrolls the list to 0.7 and leaves the camera size at
        // 10.
        Do("press Shop OpenShop", "wheel -0.3 ui");
        Assert.Equal(0.7f, Shown("List").GetComponent<ScrollRect>().verticalNormalizedPosition, 3);
        Assert.Equal(10, Camera.main.orthographicSize);
    }

    [Fact]
    public void EachSoundEffectPlaysItsClipAndLoseSilencesTheMusic()
    {
        // Each pair names a SoundManager method and the clip it must log; Lose comes last because
        // after it the music object is gone.
        foreach (var (method, clip) in new[] { ("Hit", "hit"), ("Select", "select"), ("NonSelect", "nonselect"), ("Dead", "death"), ("DeadBoss", "deathBoss"),
            ("Reload1", "reload1"), ("Reload2", "reload2"), ("Reload3", "reload3"), ("Reload4", "reload4"), ("KickZombie", "kickZombie"),
            ("KickSkelete", "kickSkelete"), ("Lose", "lose") })
        {
            Do($"press SoundManager {method}");
            Assert.Equal("SoundManager: " + clip, AudioSource.played.Last());
        }
        Assert.Null(Music);
    }

    [Fact]
    public void TheSaveFileKeepsTheResourcesAndAMissingOrBrokenOneGivesANewGame()
    {
        SaveManager save = SaveManager.Instance;
        Assert.False(save.SaveExists());
        // Without a save file, LoadGame gives a new game with 150 coins.
        Assert.Equal(150, save.LoadGame().coins);

        (Player.moneyNow, Player.woodNow, Player.treeNow, Player.stoneNow, Player.procStoneNow, Player.ironNow, Player.procIronNow) = (42, 1, 2, 3, 4, 5, 6);
        Assert.True(save.SaveGame(Player, Buildings, null));
        GameData data = save.LoadGame();
        Assert.Equal((42, 1, 2, 3, 4, 5, 6), (data.coins, data.wood, data.tree, data.stone, data.processedStone, data.iron, data.processedIron));

        // Invalid JSON in the save file gives the same new-game values instead of an exception.
        File.WriteAllText(Path.Combine(Application.persistentDataPath, "savegame.json"), "{ broken");
        Assert.Equal(150, save.LoadGame().coins);
        save.DeleteSaveGame();
        Assert.False(save.SaveExists());
    }

    [Fact]
    public void TheDropdownSampleShowsBothValuesOrAsksForASelection()
    {
        Do("key Escape", "press Pause OpenSettings", "press DropdownSample OnButtonClick");
        // With nothing selected the button shows the error; after choosing 2 and 1 it shows both
        // joined by " - ".
        Assert.Equal("Error: Please make a selection", Shown("DropdownText").GetComponent<TextMeshProUGUI>().text);
        Do("set DropdownWithoutPlaceholder 2", "set DropdownWithPlaceholder 1", "press DropdownSample OnButtonClick");
        Assert.Equal("Selected values:\n2 - 1", Shown("DropdownText").GetComponent<TextMeshProUGUI>().text);
    }
}
