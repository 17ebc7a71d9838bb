using System.Collections.Generic;
using UnityEngine;

// The launcher's state, set by its scene and menus and read by the Start button.
public class OverMind: MonoBehaviour
{
    public string[] MainTextString;
    public GUIStyle MainTextStyle;
    public string SkinSetting;
    public Sprite[] ButtonSprites;
    public bool NewWeaponsEnabled;
    public string LanguageSetting;
    public List<string> listOfMissionTexts;
    public bool CustomResolution;
    public int ResWidth;
    public int ResHeight;
    public bool RandomMusic;
    public string MusicLastSelected;
    public string[] listOfMusicFiles;
    public bool SkipLaunchAndIntro;
    public bool LaunchInWindow;
    public bool WindowBorder;
    public bool ExitAfterStart;
}
