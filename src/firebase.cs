using UnityEngine;

/// <summary>
/// The game's analytics: reports level-ups to the analytics SDK.
/// </summary>
public class firebase : MonoBehaviour {

    public static firebase f_base;

    void Awake()
    {
        f_base = this;
    }

    public void AnalyticsLevelUp()
    {
        Firebase.Analytics.FirebaseAnalytics.LogEvent("level_up", "level", PlayerPrefs.GetInt("LevelNumber"));
    }
}
