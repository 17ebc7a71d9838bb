/*
 * Each test drives the Start button the way a user would, by sending it engine messages by name,
 * and then checks what it leaves in a fresh game folder: files copied or removed under the mod
 * folder, the arguments that the copied OwarFull.exe records in OwarFull.args, the settings file,
 * the sprite shown and the text written to the console. The constructor redirects the current
 * folder and the console, fills the folder with mod files and builds the scene. Dispose undoes
 * both redirections and deletes the folder. Click is the shared path that most tests use to start
 * the game and read its arguments.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

// One class, since the tests share the console and the current folder. Each works in a fresh game
// folder whose source files hold their own path as text, so a copied file shows where it came from.
public class LauncherTests : IDisposable
{
    /// <summary>
    /// Relative, so it resolves inside the game folder once the constructor has made that the
    /// current folder.
    /// </summary>
    const string Mod = "mods/Throwback/";
    const string Missions = Mod + "Missions/_Multiplayer/";
    /// <summary>
    /// The base names that the test with every option on expects copied into data/gameinit;
    /// vehicles is handled apart, chosen from vehicles_tb or vehicles_normal.
    /// </summary>
    static readonly string[] Stats = { "buildings", "game", "people", "technologies", "upgrades" };
    static readonly string[] Factions = { "Amer", "Arab", "Rus" };
    static readonly string[] Images = { "Panel1", "toolbar", "1024FacePanel", "FacePanel" };
    /// <summary>
    /// Widths with their own interface images; the band test expects a width to pick the largest
    /// band not above it, so 1599 uses 1440.
    /// </summary>
    static readonly int[] Bands = { 1280, 1360, 1366, 1440, 1600, 1680, 1920 };

    /// <summary>
    /// The current folder and console writer are kept at construction so Dispose can put them back.
    /// </summary>
    readonly string home = Directory.GetCurrentDirectory();
    readonly TextWriter output = Console.Out;
    readonly string game = Directory.CreateTempSubdirectory().FullName;
    readonly StringWriter console = new StringWriter();
    readonly GameObject button;
    readonly OverMind overMind;

    public LauncherTests()
    {
        // The executable comes from the test's build folder; Click waits for the OwarFull.args
        // file that it writes when started.
        File.Copy(Path.Combine(AppContext.BaseDirectory, "OwarFull.exe"), Path.Combine(game, "OwarFull.exe"));
        // Must come before Put and BuildScene, since every relative path here and
        // LauncherSettings.txt then lands in the game folder.
        Directory.SetCurrentDirectory(game);
        // Captured so tests can look for the GUI.Label and Application.Quit lines.
        Console.SetOut(console);
        Put(Stats.Concat(new[] { "vehicles_tb", "vehicles_normal" }).Select(s => Mod + "Stats/" + s + ".txt"));
        Put(new[] { "MP01/ENG", "MP01/#GER", "MP01/#CZE", "MP01/#HUN", "MP02/ENG" }.Select(m => Missions + m + "/texts.txt"));
        // Per band, Amer and Rus get Panel1 and toolbar, Arab all four images: 8 files per band,
        // 56 in all.
        Put(from f in Factions from b in Bands from i in Images where Copied(f, i) select Image(f, b + "", i));
        // Empty target folders, so any file found in them later was put there by the start.
        Directory.CreateDirectory(Mod + "data/gameinit");
        foreach (string f in Factions) { Directory.CreateDirectory(Mod + "Interface/" + f + "/1024/GameScreen"); }
        // The scene list is static and survives between tests, so Find relies on returning the
        // newest object of a name, the one just built.
        button = Example.BuildScene();
        overMind = GameObject.Find("OverMind").GetComponent<OverMind>();
    }

    public void Dispose()
    {
        Console.SetOut(output);
        // The process leaves the game folder before it is deleted.
        Directory.SetCurrentDirectory(home);
        Directory.Delete(game, true);
    }

    static void Put(IEnumerable<string> paths)
    {
        foreach (string path in paths)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // Each file holds its own path, so reading a target shows which source was copied
            // there.
            File.WriteAllText(path, path);
        }
    }

    static string Image(string faction, string band, string image) => Mod + "Interface/" + faction + "/" + band + "/" + image + ".tga";

    // Face panels are copied for Arab alone.
    static bool Copied(string faction, string image) => faction == "Arab" || !image.EndsWith("FacePanel");

    /// <summary>
    /// The twelve paths, one per faction and image, where a chosen band's images are copied.
    /// </summary>
    static IEnumerable<string> Overrides => from f in Factions from i in Images select Image(f, "1024/GameScreen", i);

    /// <summary>
    /// Null for a missing file lets assertions expect absence and content in one comparison.
    /// </summary>
    static string Read(string path) => File.Exists(path) ? File.ReadAllText(path) : null;

    Sprite Shown => button.GetComponent<SpriteRenderer>().sprite;

    // Hover, press and release; returns the arguments that the stand-in game records, waiting for them.
    string Click()
    {
        // Removes the previous click's arguments so the wait below can't finish on them.
        File.Delete("OwarFull.args");
        button.SendMessage("OnMouseEnter");
        button.SendMessage("OnMouseDown");
        button.SendMessage("OnMouseUp");
        // Polls every 50 ms, at most 200 times (about 10 seconds), until the file ends with a
        // newline, that is, until a whole line is written.
        for (int wait = 0; wait < 200 && !(Read("OwarFull.args") ?? "").EndsWith("\n"); wait++) { Thread.Sleep(50); }
        return Read("OwarFull.args")?.TrimEnd('\n');
    }

    void SetAll(bool on)
    {
        // Chained assignment gives every boolean option the same value.
        overMind.NewWeaponsEnabled = overMind.CustomResolution = overMind.RandomMusic = on;
        overMind.SkipLaunchAndIntro = overMind.LaunchInWindow = overMind.WindowBorder = overMind.ExitAfterStart = on;
    }

    [Fact]
    public void CaptionIsDrawnAtItsPlace()
    {
        button.SendMessage("OnGUI");
        // Nothing else writes to the console before this, so the label must be its only output.
        Assert.Equal("GUI.Label (186, 21, 175, 24): Start the game", console.ToString().Trim());
    }

    [Fact]
    public void EachSkinShowsItsNormalHoverAndPressedSprites()
    {
        string[] skins = { "tb", "am", "ru", "ow", "ar" };
        foreach (string skin in skins)
        {
            overMind.SkinSetting = skin;
            button.SendMessage("OnMouseEnter");
            Assert.Equal(skin + "_hover", Shown.name);
            button.SendMessage("OnMouseDown");
            Assert.Equal(skin + "_pressed", Shown.name);
            button.SendMessage("OnMouseExit");
            Assert.Equal(skin + "_normal", Shown.name);
        }
        // An unknown skin makes each message, hover and press included, show ar_normal.
        overMind.SkinSetting = "xx";
        foreach (string message in new[] { "OnMouseEnter", "OnMouseDown", "OnMouseExit", "SpriteUpdate" })
        {
            button.SendMessage(message);
            Assert.Equal("ar_normal", Shown.name);
        }
    }

    [Fact]
    public void StartWithEveryOptionOnPreparesTheModAndStartsTheGame()
    {
        SetAll(true);
        overMind.ResWidth = 1600;
        overMind.ResHeight = 900;

        // Expected order: mod, language, skip, custom resolution with width and height, window,
        // border.
        Assert.Equal("Mod Throwback #GER Skip CustomRes 1600 900 Window Border", Click());

        // NewWeaponsEnabled on selects vehicles_tb; with it off, vehicles_normal is expected.
        Assert.Equal(Mod + "Stats/vehicles_tb.txt", Read(Mod + "data/gameinit/vehicles.txt"));
        foreach (string s in Stats) { Assert.Equal(Mod + "Stats/" + s + ".txt", Read(Mod + "data/gameinit/" + s + ".txt")); }
        Assert.Equal(Missions + "MP01/#GER/texts.txt", Read(Missions + "MP01/texts.txt"));
        Assert.Equal(Missions + "MP02/ENG/texts.txt", Read(Missions + "MP02/texts.txt"));
        foreach (string f in Factions)
        {
            foreach (string i in Images)
            {
                // Width 1600 falls in the 1600 band; images never made for a faction, such as
                // Amer's FacePanel, must stay absent.
                Assert.Equal(Copied(f, i) ? Image(f, "1600", i) : null, Read(Image(f, "1024/GameScreen", i)));
            }
        }
        // Substring(18) drops the 18 characters of "MusicLastSelected=", leaving the file name
        // chosen at random.
        string music = File.ReadAllLines("LauncherSettings.txt").Single(l => l.StartsWith("MusicLastSelected=")).Substring(18);
        Assert.Contains(music, overMind.listOfMusicFiles);
        Assert.Equal(new[]
        {
            "LanguageSetting=GER", "SkinSetting=ru", "NewWeaponsEnabled=True", "CustomResolution=True", "ResWidth=1600", "ResHeight=900",
            "SkipLaunchAndIntro=True", "LaunchInWindow=True", "WindowBorder=True", "ExitAfterStart=True", "RandomMusic=True", "MusicLastSelected=" + music
        }, File.ReadAllLines("LauncherSettings.txt"));
        // After release the sprite returns to the normal state of skin ru.
        Assert.Equal("ru_normal", Shown.name);
        Assert.Contains("Application.Quit", console.ToString());
    }

    // The stand-in game sees its arguments split at spaces, so the trailing space of "#ENG " is not kept.
    [Fact]
    public void StartWithEveryOptionOffUndoesTheOverridesAndDoesNotQuit()
    {
        SetAll(false);
        overMind.LanguageSetting = "ENG";
        overMind.MusicLastSelected = "Theme1.ogg";
        // Targets put there first, so the test shows that a start with the options off removes
        // them.
        Put(Stats.Select(s => Mod + "data/gameinit/" + s + ".txt"));
        Put(Overrides);

        Assert.Equal("Mod Throwback #ENG", Click());

        Assert.Equal(Mod + "Stats/vehicles_normal.txt", Read(Mod + "data/gameinit/vehicles.txt"));
        Assert.All(Stats, s => Assert.False(File.Exists(Mod + "data/gameinit/" + s + ".txt")));
        Assert.All(Overrides, p => Assert.False(File.Exists(p)));
        Assert.Equal(Missions + "MP01/ENG/texts.txt", Read(Missions + "MP01/texts.txt"));
        Assert.Contains("MusicLastSelected=Theme1.ogg", File.ReadAllLines("LauncherSettings.txt"));
        Assert.DoesNotContain("Application.Quit", console.ToString());
    }

    [Fact]
    public void SlovakUsesCzechAndAnUnlistedLanguageKeepsItsTextsButStartsInEnglish()
    {
        SetAll(false);
        overMind.LanguageSetting = "SVK";
        // SVK has no texts folder of its own, so the Czech texts and argument are expected.
        Assert.Equal("Mod Throwback #CZE", Click());
        Assert.Equal(Missions + "MP01/#CZE/texts.txt", Read(Missions + "MP01/texts.txt"));

        overMind.LanguageSetting = "HUN";
        // HUN texts exist for MP01 and are copied, but the argument falls back to #ENG; MP02 has
        // no #HUN folder and keeps ENG.
        Assert.Equal("Mod Throwback #ENG", Click());
        Assert.Equal(Missions + "MP01/#HUN/texts.txt", Read(Missions + "MP01/texts.txt"));
        Assert.Equal(Missions + "MP02/ENG/texts.txt", Read(Missions + "MP02/texts.txt"));
    }

    [Fact]
    public void EachWidthBandCopiesItsImagesAtBothEdges()
    {
        SetAll(false);
        overMind.CustomResolution = true;
        int[][] widthAndBand =
        {
            new[] { 1280, 1280 }, new[] { 1359, 1280 }, new[] { 1360, 1360 }, new[] { 1365, 1360 }, new[] { 1366, 1366 },
            new[] { 1439, 1366 }, new[] { 1440, 1440 }, new[] { 1599, 1440 }, new[] { 1600, 1600 }, new[] { 1679, 1600 },
            new[] { 1680, 1680 }, new[] { 1919, 1680 }, new[] { 1920, 1920 }
        };
        foreach (int[] wb in widthAndBand)
        {
            overMind.ResWidth = wb[0];
            // Each width is clicked in turn; every click replaces the images of the band before.
            Click();
            Assert.Equal(Image("Rus", wb[1] + "", "toolbar"), Read(Image("Rus", "1024/GameScreen", "toolbar")));
            Assert.Equal(Image("Arab", wb[1] + "", "FacePanel"), Read(Image("Arab", "1024/GameScreen", "FacePanel")));
        }
        // 1279 is below the smallest band, so the images left by the 1920 click must be removed.
        overMind.ResWidth = 1279;
        Click();
        Assert.All(Overrides, p => Assert.False(File.Exists(p)));
    }

    [Fact]
    public void RunningDownloadIgnoresTheClick()
    {
        // Any non-zero progress counts as a running download.
        GameObject.Find("spr_Download").GetComponent<DownloadScript>().downloadProgressPercent = 40;
        button.SendMessage("OnMouseDown");
        button.SendMessage("OnMouseUp");
        Assert.False(File.Exists(Mod + "data/gameinit/vehicles.txt"));
        Assert.False(File.Exists("OwarFull.args"));
        // The press still shows its sprite even though the release starts nothing.
        Assert.Equal("ru_pressed", Shown.name);
    }

    [Fact]
    public void MissionWithoutEnglishTextsStopsTheStart()
    {
        overMind.listOfMissionTexts.Add("MP03");
        // MP03 has no ENG folder; the exception reaches the test because the engine's Call invokes
        // with DoNotWrapExceptions.
        Assert.ThrowsAny<IOException>(() => button.SendMessage("OnMouseUp"));
        Assert.False(File.Exists("OwarFull.args"));
    }
}
