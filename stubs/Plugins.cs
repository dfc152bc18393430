// Stand-ins for the outside plug-ins the scripts call: GodTouch (touch input, fed by the engine
// stand-in), UnityEngine.Advertisements (ads: ready, and Show reports Finished unless a test sets
// otherwise), MediaPlayerCtrl (a movie player: plays its file, where StreamingAssets holds it,
// for a fixed length of game time),
// UnityEngine.Video (declared only), SocialConnector (the share sheet: prints the share) and
// GooglePlayDownloader (expansion files kept in a folder of the data folder; FetchOBB, standing
// in for the store, writes them there).
using System;
using System.IO;
using UnityEngine;

namespace GodTouch
{
    public enum GodPhase { None = -1, Began = 0, Moved = 1, Stationary = 2, Ended = 3, Double = 5 }

    public static class GodTouch
    {
        static GodPhase phase = GodPhase.None;
        static Vector3 position;
        internal static void Set(GodPhase p, Vector2 pos) { phase = p; position = pos; }
        public static GodPhase GetPhase() => phase;
        public static Vector3 GetPosition() => position;
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        /// <summary>Whether an ad is ready, and how the shown ad ends; a test may change either.</summary>
        public static bool Ready = true;
        public static ShowResult Result = ShowResult.Finished;
        public static bool IsReady(string placementId) => Ready;
        public static void Show(string placementId, ShowOptions options)
        {
            Engine.Output("ad: " + placementId + " " + Result);
            options?.resultCallback?.Invoke(Result);
        }
    }
}

namespace UnityEngine.Video
{
    public class VideoPlayer : Behaviour { }
}

namespace SocialConnector
{
    public static class SocialConnector
    {
        public static void Share(string text, string url, string textureUrl) =>
            Engine.Output("share: " + text + " " + url + " " + textureUrl);
    }
}

/// <summary>Plays m_strFileName from StreamingAssets for Seconds of game time; IsEnd is true after
/// that. A name with no file there is missing and never ends.</summary>
public class MediaPlayerCtrl : Behaviour
{
    public const float Seconds = 5f;
    public string m_strFileName;
    float played;
    float since = -1;
    float volume = 1;

    public void Play()
    {
        if (!File.Exists(Path.Combine(Application.streamingAssetsPath, m_strFileName)))
        {
            Engine.Output("movie missing: " + m_strFileName);
            return;
        }
        if (since < 0) since = Time.time;
        Engine.Output("movie: " + m_strFileName + " " + volume.ToString(System.Globalization.CultureInfo.InvariantCulture));
    }
    public void Pause()
    {
        if (since >= 0) played += Time.time - since;
        since = -1;
    }
    public void SetVolume(float v) { volume = v; }
    public bool IsEnd() => played + (since >= 0 ? Time.time - since : 0) >= Seconds;
}

public static class GooglePlayDownloader
{
    public static string GetExpansionFilePath() => Path.Combine(Application.persistentDataPath, "obb");
    static string Existing(string folder, string kind)
    {
        var f = Path.Combine(folder, kind + ".obb");
        return File.Exists(f) ? f : null;
    }
    public static string GetMainOBBPath(string expansionFilePath) => Existing(expansionFilePath, "main");
    public static string GetPatchOBBPath(string expansionFilePath) => Existing(expansionFilePath, "patch");
    public static void FetchOBB()
    {
        var folder = GetExpansionFilePath();
        Directory.CreateDirectory(folder);
        File.WriteAllText(Path.Combine(folder, "main.obb"), "main");
        File.WriteAllText(Path.Combine(folder, "patch.obb"), "patch");
        Engine.Output("fetch: expansion files");
    }
}
