// The start: does the engine's part for the launcher's Start button, with the current folder as
// the game folder. It builds the scene, then sends the button what a user's hover and click produce.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Example
{
    // The scene's objects, under the names that the launcher finds; returns the Start button.
    public static GameObject BuildScene()
    {
        GameObject overMindObject = new GameObject("OverMind");
        OverMind overMind = overMindObject.AddComponent<OverMind>();
        overMindObject.AddComponent<Startup>();
        new GameObject("spr_Download").AddComponent<DownloadScript>();

        string[] skins = { "tb", "am", "ru", "ow", "ar" };
        string[] states = { "normal", "hover", "pressed" };
        overMind.ButtonSprites = new Sprite[16];
        for (int i = 1; i < 16; i++)
        {
            overMind.ButtonSprites[i] = new Sprite { name = skins[(i - 1) / 3] + "_" + states[(i - 1) % 3] };
        }
        overMind.MainTextString = new string[] { "Start the game" };
        overMind.MainTextStyle = new GUIStyle();
        overMind.SkinSetting = "ru";
        overMind.LanguageSetting = "GER";
        overMind.listOfMissionTexts = new List<string> { "MP01", "MP02" };
        overMind.listOfMusicFiles = new string[] { "Theme1.ogg", "Theme2.ogg", "Theme3.ogg" };
        overMind.RandomMusic = true;
        overMind.CustomResolution = true;
        overMind.ResWidth = 1920;
        overMind.ResHeight = 1080;
        overMind.NewWeaponsEnabled = true;
        overMind.LaunchInWindow = true;
        overMind.WindowBorder = true;
        overMind.ExitAfterStart = true;

        GameObject button = new GameObject("spr_Start");
        button.AddComponent<SpriteRenderer>();
        button.AddComponent<StartButtonScript>().SpriteUpdate();
        return button;
    }

    public static void Main()
    {
        GameObject button = BuildScene();
        foreach (string message in new string[] { "OnGUI", "OnMouseEnter", "OnMouseDown", "OnMouseUp" })
        {
            button.SendMessage(message);
            Console.WriteLine(message + ": sprite " + button.GetComponent<SpriteRenderer>().sprite.name);
        }
    }
}
