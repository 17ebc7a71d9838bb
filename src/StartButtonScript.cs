/*
 * A Unity button that prepares the Throwback mod's files on disk and then starts the game
 * executable with command-line arguments when it is clicked. All settings are read from the
 * OverMind component, which Awake caches, so Awake must run before any other handler. The sprite
 * follows the skin setting and the hover and press state. On release, OnMouseUp copies or deletes
 * stat files, installs mission texts for the chosen language and copies or removes interface
 * textures by resolution width. It then may pick random music, saves settings through
 * Startup.ModSave, launches OwarFull.exe and may quit the launcher.
 */
using System.IO;
using UnityEngine;

public class StartButtonScript: MonoBehaviour
{
    /// <summary>
    /// Cached OverMind component from the scene object named "OverMind"; every handler below
    /// dereferences it.
    /// </summary>
    private OverMind overMindScript;

    void Awake()
    {
        // GameObject.Find matches by name and only finds active objects, so a missing or inactive
        // "OverMind" leaves the field null and later handlers throw.
        overMindScript = GameObject.Find("OverMind").GetComponent<OverMind>();
    }

    void OnGUI()
    {
        // Redraws the first MainTextString entry at a fixed pixel rectangle on every GUI event,
        // styled by MainTextStyle.
        GUI.Label(new Rect(186.0f, 21.0f, 175.0f, 24.0f), overMindScript.MainTextString[0], overMindScript.MainTextStyle);
    }

    /// <summary>
    /// Sets the resting sprite. Each skin owns three consecutive ButtonSprites slots (normal,
    /// hover, pressed), starting at 1, 4, 7, 10 and 13, so "ru" maps to 7 here. An unknown skin
    /// matches no case and leaves the current sprite unchanged.
    /// </summary>
    public void SpriteUpdate()
    {
        SpriteRenderer spr = GetComponent<SpriteRenderer>();
        switch (overMindScript.SkinSetting)
        {

            case "tb":
                spr.sprite = overMindScript.ButtonSprites[1];
                break;

            case "am":
                spr.sprite = overMindScript.ButtonSprites[4];
                break;

            case "ru":
                spr.sprite = overMindScript.ButtonSprites[7];
                break;

            case "ow":
                spr.sprite = overMindScript.ButtonSprites[10];
                break;

            case "ar":
                spr.sprite = overMindScript.ButtonSprites[13];
                break;


        }

    }


    /// <summary>
    /// Hover sprite, one slot after the skin's normal sprite, so "ow" maps to 11.
    /// </summary>
    private void OnMouseEnter()
    {
        SpriteRenderer spr = GetComponent<SpriteRenderer>();
        switch (overMindScript.SkinSetting)
        {

            case "tb":
                spr.sprite = overMindScript.ButtonSprites[2];
                break;

            case "am":
                spr.sprite = overMindScript.ButtonSprites[5];
                break;

            case "ru":
                spr.sprite = overMindScript.ButtonSprites[8];
                break;

            case "ow":
                spr.sprite = overMindScript.ButtonSprites[11];
                break;

            case "ar":
                spr.sprite = overMindScript.ButtonSprites[14];
                break;


        }
    }

    private void OnMouseExit()
    {
        // Leaving the collider reverts to the normal sprite instead of keeping the hover or
        // pressed one.
        SpriteUpdate();
    }

    /// <summary>
    /// Pressed sprite, two slots after the normal sprite, so "ar" maps to 15.
    /// </summary>
    private void OnMouseDown()
    {
        SpriteRenderer spr = GetComponent<SpriteRenderer>();
        switch (overMindScript.SkinSetting)
        {

            case "tb":
                spr.sprite = overMindScript.ButtonSprites[3];
                break;

            case "am":
                spr.sprite = overMindScript.ButtonSprites[6];
                break;

            case "ru":
                spr.sprite = overMindScript.ButtonSprites[9];
                break;

            case "ow":
                spr.sprite = overMindScript.ButtonSprites[12];
                break;

            case "ar":
                spr.sprite = overMindScript.ButtonSprites[15];
                break;


        }


    }

    /// <summary>
    /// Runs the whole launch sequence when the mouse button pressed on this collider is released.
    /// File operations use relative paths, so they resolve against the process working directory.
    /// </summary>
    void OnMouseUp()
    {
        // Any non-zero download percentage aborts before a single file is touched or the game is
        // started.
        if (GameObject.Find("spr_Download").GetComponent<DownloadScript>().downloadProgressPercent != 0) { return; }

        // With new weapons, all six gameinit stat files are overwritten from Stats, and vehicles
        // come from the vehicles_tb variant.
        if (overMindScript.NewWeaponsEnabled)
        {
            File.Copy("mods/Throwback/Stats/vehicles_tb.txt", "mods/Throwback/data/gameinit/vehicles.txt", true);
            File.Copy("mods/Throwback/Stats/buildings.txt", "mods/Throwback/data/gameinit/buildings.txt", true);
            File.Copy("mods/Throwback/Stats/game.txt", "mods/Throwback/data/gameinit/game.txt", true);
            File.Copy("mods/Throwback/Stats/people.txt", "mods/Throwback/data/gameinit/people.txt", true);
            File.Copy("mods/Throwback/Stats/technologies.txt", "mods/Throwback/data/gameinit/technologies.txt", true);
            File.Copy("mods/Throwback/Stats/upgrades.txt", "mods/Throwback/data/gameinit/upgrades.txt", true);
        }
        else
        {
            // Without new weapons, only vehicles.txt is replaced, with the normal variant. The
            // other five overrides are removed, and deleting a file that is already absent is not
            // an error for File.Delete.
            File.Copy("mods/Throwback/Stats/vehicles_normal.txt", "mods/Throwback/data/gameinit/vehicles.txt", true);
            File.Delete("mods/Throwback/data/gameinit/buildings.txt");
            File.Delete("mods/Throwback/data/gameinit/game.txt");
            File.Delete("mods/Throwback/data/gameinit/people.txt");
            File.Delete("mods/Throwback/data/gameinit/technologies.txt");
            File.Delete("mods/Throwback/data/gameinit/upgrades.txt");
        }


        string languageToCopy;
        // Slovak reuses the Czech mission texts.
        if (overMindScript.LanguageSetting == "SVK") { languageToCopy = "CZE"; }
        else { languageToCopy = overMindScript.LanguageSetting; }

        // For each mission folder, texts.txt is taken from the "#LANG" subfolder when the language
        // is not ENG and that file exists; otherwise it comes from the "ENG" folder, which has no
        // '#'. For example, GER with a missing #GER/texts.txt falls back to ENG/texts.txt.
        for (int i = 0; i < overMindScript.listOfMissionTexts.Count; i++)
        {
            if (languageToCopy != "ENG" && File.Exists("mods/Throwback/Missions/_Multiplayer/" + overMindScript.listOfMissionTexts[i] + "/#" + languageToCopy + "/texts.txt"))
            {
                File.Copy("mods/Throwback/Missions/_Multiplayer/" + overMindScript.listOfMissionTexts[i] + "/#" + languageToCopy + "/texts.txt", "mods/Throwback/Missions/_Multiplayer/" + overMindScript.listOfMissionTexts[i] + "/texts.txt", true);
            }
            else { File.Copy("mods/Throwback/Missions/_Multiplayer/" + overMindScript.listOfMissionTexts[i] + "/ENG/texts.txt", "mods/Throwback/Missions/_Multiplayer/" + overMindScript.listOfMissionTexts[i] + "/texts.txt", true); }


        }

        // The three faction interface folders. Index 1 ("Arab") is the only one that also receives
        // face panel textures below.
        string[] textureFolders = new string[] { "Amer", "Arab", "Rus" };
        // The chain picks the highest size folder not above ResWidth. For example, a width of 1400
        // fails the tests for 1280, 1360 and 1366 but passes the test for 1440, so the 1366
        // textures are used. Widths of 1920 and above use the 1920 folder.
        if (overMindScript.CustomResolution)
        {
            // Below 1280, no override is installed, and any override left in the 1024/GameScreen
            // folders is removed.
            if(overMindScript.ResWidth < 1280)
            {
                for (int i = 0; i < textureFolders.Length; i++)
                {
                    File.Delete("mods/Throwback/Interface/" + textureFolders[i] + "/1024/GameScreen/1024FacePanel.tga");
                    File.Delete("mods/Throwback/Interface/" + textureFolders[i] + "/1024/GameScreen/FacePanel.tga");
                    File.Delete("mods/Throwback/Interface/" + textureFolders[i] + "/1024/GameScreen/Panel1.tga");
                    File.Delete("mods/Throwback/Interface/" + textureFolders[i] + "/1024/GameScreen/toolbar.tga");
                }                    
            }
            else if(overMindScript.ResWidth < 1360)
            {
                for (int i = 0; i < textureFolders.Length; i++)
                {                                          
                  // Panel1 and toolbar overrides are written for every faction.
                  File.Copy("mods/Throwback/Interface/" + textureFolders[i] + "/1280/Panel1.tga", "mods/Throwback/Interface/" + textureFolders[i] + "/1024/GameScreen/Panel1.tga", true);
                  File.Copy("mods/Throwback/Interface/" + textureFolders[i] + "/1280/toolbar.tga", "mods/Throwback/Interface/" + textureFolders[i] + "/1024/GameScreen/toolbar.tga", true);                                    
                 }
                // Face panels are copied only for textureFolders[1].
                File.Copy("mods/Throwback/Interface/" + textureFolders[1] + "/1280/1024FacePanel.tga", "mods/Throwback/Interface/" + textureFolders[1] + "/1024/GameScreen/1024FacePanel.tga", true);
                File.Copy("mods/Throwback/Interface/" + textureFolders[1] + "/1280/FacePanel.tga", "mods/Throwback/Interface/" + textureFolders[1] + "/1024/GameScreen/FacePanel.tga", true);
            }
            else if (overMindScript.ResWidth < 1366)
            {
                for (int i = 0; i < textureFolders.Length; i++)
                {
                    File.Copy("mods/Throwback/Interface/" + textureFolders[i] + "/1360/Panel1.tga", "mods/Throwback/Interface/" + textureFolders[i] + "/1024/GameScreen/Panel1.tga", true);
                    File.Copy("mods/Throwback/Interface/" + textureFolders[i] + "/1360/toolbar.tga", "mods/Throwback/Interface/" + textureFolders[i] + "/1024/GameScreen/toolbar.tga", true);
                }
                File.Copy("mods/Throwback/Interface/" + textureFolders[1] + "/1360/1024FacePanel.tga", "mods/Throwback/Interface/" + textureFolders[1] + "/1024/GameScreen/1024FacePanel.tga", true);
                File.Copy("mods/Throwback/Interface/" + textureFolders[1] + "/1360/FacePanel.tga", "mods/Throwback/Interface/" + textureFolders[1] + "/1024/GameScreen/FacePanel.tga", true);
            }
            else if (overMindScript.ResWidth < 1440)
            {
                for (int i = 0; i < textureFolders.Length; i++)
                {
                    File.Copy("mods/Throwback/Interface/" + textureFolders[i] + "/1366/Panel1.tga", "mods/Throwback/Interface/" + textureFolders[i] + "/1024/GameScreen/Panel1.tga", true);
                    File.Copy("mods/Throwback/Interface/" + textureFolders[i] + "/1366/toolbar.tga", "mods/Throwback/Interface/" + textureFolders[i] + "/1024/GameScreen/toolbar.tga", true);
                }
                File.Copy("mods/Throwback/Interface/" + textureFolders[1] + "/1366/1024FacePanel.tga", "mods/Throwback/Interface/" + textureFolders[1] + "/1024/GameScreen/1024FacePanel.tga", true);
                File.Copy("mods/Throwback/Interface/" + textureFolders[1] + "/1366/FacePanel.tga", "mods/Throwback/Interface/" + textureFolders[1] + "/1024/GameScreen/FacePanel.tga", true);
            }
            else if (overMindScript.ResWidth < 1600)
            {
                for (int i = 0; i < textureFolders.Length; i++)
                {
                    File.Copy("mods/Throwback/Interface/" + textureFolders[i] + "/1440/Panel1.tga", "mods/Throwback/Interface/" + textureFolders[i] + "/1024/GameScreen/Panel1.tga", true);
                    File.Copy("mods/Throwback/Interface/" + textureFolders[i] + "/1440/toolbar.tga", "mods/Throwback/Interface/" + textureFolders[i] + "/1024/GameScreen/toolbar.tga", true);
                }
                File.Copy("mods/Throwback/Interface/" + textureFolders[1] + "/1440/1024FacePanel.tga", "mods/Throwback/Interface/" + textureFolders[1] + "/1024/GameScreen/1024FacePanel.tga", true);
                File.Copy("mods/Throwback/Interface/" + textureFolders[1] + "/1440/FacePanel.tga", "mods/Throwback/Interface/" + textureFolders[1] + "/1024/GameScreen/FacePanel.tga", true);
            }
            else if (overMindScript.ResWidth < 1680)
            {
                for (int i = 0; i < textureFolders.Length; i++)
                {
                    File.Copy("mods/Throwback/Interface/" + textureFolders[i] + "/1600/Panel1.tga", "mods/Throwback/Interface/" + textureFolders[i] + "/1024/GameScreen/Panel1.tga", true);
                    File.Copy("mods/Throwback/Interface/" + textureFolders[i] + "/1600/toolbar.tga", "mods/Throwback/Interface/" + textureFolders[i] + "/1024/GameScreen/toolbar.tga", true);
                }
                File.Copy("mods/Throwback/Interface/" + textureFolders[1] + "/1600/1024FacePanel.tga", "mods/Throwback/Interface/" + textureFolders[1] + "/1024/GameScreen/1024FacePanel.tga", true);
                File.Copy("mods/Throwback/Interface/" + textureFolders[1] + "/1600/FacePanel.tga", "mods/Throwback/Interface/" + textureFolders[1] + "/1024/GameScreen/FacePanel.tga", true);
            }
            else if (overMindScript.ResWidth < 1920)
            {
                for (int i = 0; i < textureFolders.Length; i++)
                {
                    File.Copy("mods/Throwback/Interface/" + textureFolders[i] + "/1680/Panel1.tga", "mods/Throwback/Interface/" + textureFolders[i] + "/1024/GameScreen/Panel1.tga", true);
                    File.Copy("mods/Throwback/Interface/" + textureFolders[i] + "/1680/toolbar.tga", "mods/Throwback/Interface/" + textureFolders[i] + "/1024/GameScreen/toolbar.tga", true);
                }
                File.Copy("mods/Throwback/Interface/" + textureFolders[1] + "/1680/1024FacePanel.tga", "mods/Throwback/Interface/" + textureFolders[1] + "/1024/GameScreen/1024FacePanel.tga", true);
                File.Copy("mods/Throwback/Interface/" + textureFolders[1] + "/1680/FacePanel.tga", "mods/Throwback/Interface/" + textureFolders[1] + "/1024/GameScreen/FacePanel.tga", true);
            }
            else
            {
                for (int i = 0; i < textureFolders.Length; i++)
                {
                    File.Copy("mods/Throwback/Interface/" + textureFolders[i] + "/1920/Panel1.tga", "mods/Throwback/Interface/" + textureFolders[i] + "/1024/GameScreen/Panel1.tga", true);
                    File.Copy("mods/Throwback/Interface/" + textureFolders[i] + "/1920/toolbar.tga", "mods/Throwback/Interface/" + textureFolders[i] + "/1024/GameScreen/toolbar.tga", true);
                }
                File.Copy("mods/Throwback/Interface/" + textureFolders[1] + "/1920/1024FacePanel.tga", "mods/Throwback/Interface/" + textureFolders[1] + "/1024/GameScreen/1024FacePanel.tga", true);
                File.Copy("mods/Throwback/Interface/" + textureFolders[1] + "/1920/FacePanel.tga", "mods/Throwback/Interface/" + textureFolders[1] + "/1024/GameScreen/FacePanel.tga", true);
            }

        }
        else 
        {
            // Without a custom resolution, the same four override files are removed for every
            // faction.
            for (int i = 0; i < textureFolders.Length; i++)
            {
                File.Delete("mods/Throwback/Interface/" + textureFolders[i] + "/1024/GameScreen/1024FacePanel.tga");
                File.Delete("mods/Throwback/Interface/" + textureFolders[i] + "/1024/GameScreen/FacePanel.tga");
                File.Delete("mods/Throwback/Interface/" + textureFolders[i] + "/1024/GameScreen/Panel1.tga");
                File.Delete("mods/Throwback/Interface/" + textureFolders[i] + "/1024/GameScreen/toolbar.tga");
            }
        }

        if(overMindScript.RandomMusic)
        {
          // Picks a uniformly random index in [0, Length) of listOfMusicFiles and stores the
          // chosen file as MusicLastSelected.
          System.Random random = new System.Random();  
          overMindScript.MusicLastSelected = overMindScript.listOfMusicFiles[random.Next(overMindScript.listOfMusicFiles.Length)];
        }

        // Each token is appended with a trailing space as its separator, except "Border", which
        // comes last.
        string arguments = "Mod Throwback ";

        // The listed languages are passed through as "#LANG", Slovak becomes "#CZE", and every
        // other value, ENG included, becomes "#ENG". For example, GER with Skip, a 1600x900 custom
        // resolution and Window (no Border) yields "Mod Throwback #GER Skip CustomRes 1600 900
        // Window ".
        if (overMindScript.LanguageSetting == "CZE" ||
            overMindScript.LanguageSetting == "FRA" || overMindScript.LanguageSetting == "POL" ||
            overMindScript.LanguageSetting == "GER" || overMindScript.LanguageSetting == "ITA" ||
            overMindScript.LanguageSetting == "JAP" || overMindScript.LanguageSetting == "RUS" ||
            overMindScript.LanguageSetting == "SPA")
        {
            arguments += "#" + overMindScript.LanguageSetting + " ";
        }
        else if (overMindScript.LanguageSetting == "SVK") { arguments += "#CZE "; }
        else { arguments += "#ENG "; }

        if (overMindScript.SkipLaunchAndIntro)
        {
            arguments += "Skip ";
        }

        if (overMindScript.CustomResolution)
        {
            arguments += "CustomRes " + overMindScript.ResWidth + " " + overMindScript.ResHeight + " ";
        }

        if (overMindScript.LaunchInWindow)
        {
            arguments += "Window ";
        }

        // Border is added whether or not Window was added.
        if (overMindScript.WindowBorder)
        {
            arguments += "Border";
        }

        // Settings are saved before the process starts, so they are persisted even if the launcher
        // quits right afterwards.
        GameObject.Find("OverMind").GetComponent<Startup>().ModSave();
        // Process.Start can return null when no new process is started, which the null-conditional
        // call handles. Disposing only releases this handle; it does not stop the game.
        System.Diagnostics.Process newLaunch = System.Diagnostics.Process.Start("OwarFull.exe", arguments);
        newLaunch?.Dispose();

        // Replaces the pressed sprite with the resting one after the launch.
        SpriteUpdate();

        if(overMindScript.ExitAfterStart)
        {
            // Application.Quit closes a built player and has no effect inside the editor.
            Application.Quit();
        }

    }



}
