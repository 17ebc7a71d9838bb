using System.IO;
using UnityEngine;

// Sits on the "OverMind" object and keeps the launcher's settings in the game folder.
public class Startup: MonoBehaviour
{
    // Writes the settings of the OverMind on this object, one Name=Value line each, replacing the file.
    public void ModSave()
    {
        OverMind overMindScript = GetComponent<OverMind>();
        File.WriteAllLines("LauncherSettings.txt", new string[]
        {
            "LanguageSetting=" + overMindScript.LanguageSetting,
            "SkinSetting=" + overMindScript.SkinSetting,
            "NewWeaponsEnabled=" + overMindScript.NewWeaponsEnabled,
            "CustomResolution=" + overMindScript.CustomResolution,
            "ResWidth=" + overMindScript.ResWidth,
            "ResHeight=" + overMindScript.ResHeight,
            "SkipLaunchAndIntro=" + overMindScript.SkipLaunchAndIntro,
            "LaunchInWindow=" + overMindScript.LaunchInWindow,
            "WindowBorder=" + overMindScript.WindowBorder,
            "ExitAfterStart=" + overMindScript.ExitAfterStart,
            "RandomMusic=" + overMindScript.RandomMusic,
            "MusicLastSelected=" + overMindScript.MusicLastSelected
        });
    }
}
