/*
 * Brings up Google Play Games sign-in and unlocks achievements through Unity's Social API. Start
 * activates PlayGamesPlatform as the Social implementation and asks for sign-in when the local
 * user is not signed in yet. The sign-in result is ignored. The twelve static AchivNOpen methods
 * can be called from any class without an instance, and each one sends a fixed achievement id to
 * NewAchiv.
 */
using GooglePlayGames;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;
using UnityEngine;

public class GooglePlayManager : MonoBehaviour
{
    bool UserAuthenticated;

    const string achiv1 = "ACHIEVEMENT_ID_1";
    const string achiv2 = "ACHIEVEMENT_ID_2";
    const string achiv3 = "ACHIEVEMENT_ID_3";
    const string achiv4 = "ACHIEVEMENT_ID_4";
    const string achiv5 = "ACHIEVEMENT_ID_5";
    const string achiv6 = "ACHIEVEMENT_ID_6";
    const string achiv7 = "ACHIEVEMENT_ID_7";
    const string achiv8 = "ACHIEVEMENT_ID_8";
    const string achiv9 = "ACHIEVEMENT_ID_9";
    const string achiv10 = "ACHIEVEMENT_ID_10";
    const string achiv11 = "ACHIEVEMENT_ID_11";
    const string achiv12 = "ACHIEVEMENT_ID_12";

    void Start()
    {
        PlayGamesPlatform.DebugLogEnabled = true;
        PlayGamesPlatform.Activate();
        // Sign-in is requested only once per Start, and a failed attempt is not retried here.
        if (!Social.localUser.authenticated)
        {Social.localUser.Authenticate((bool success) => { });}
    }

    /// <summary>
    /// Social progress is a percentage, so reporting 100.0 marks the achievement fully unlocked.
    /// The callback only logs whether the report succeeded.
    /// </summary>
    static void NewAchiv(string achivId)
    {
        Social.ReportProgress(achivId, 100.0, (bool success) =>
        {
            Debug.Log(success);
        });
    }

    public static void Achiv1Open()
    {
        NewAchiv(achiv1);
    }
    public static void Achiv2Open()
    {
        NewAchiv(achiv2);
    }
    public static void Achiv3Open()
    {
        NewAchiv(achiv3);
    }
    public static void Achiv4Open()
    {
        NewAchiv(achiv4);
    }
    public static void Achiv5Open()
    {
        NewAchiv(achiv5);
    }
    public static void Achiv6Open()
    {
        NewAchiv(achiv6);
    }
    public static void Achiv7Open()
    {
        NewAchiv(achiv7);
    }
    public static void Achiv8Open()
    {
        NewAchiv(achiv8);
    }
    public static void Achiv9Open()
    {
        NewAchiv(achiv9);
    }
    public static void Achiv10Open()
    {
        NewAchiv(achiv10);
    }
    public static void Achiv11Open()
    {
        NewAchiv(achiv11);
    }
    public static void Achiv12Open()
    {
        NewAchiv(achiv12);
    }

}
