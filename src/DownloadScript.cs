using UnityEngine;

// Sits on "spr_Download" and reports the progress of a running download of the mod's files.
public class DownloadScript: MonoBehaviour
{
    // 0 when no download runs.
    public int downloadProgressPercent;
}
