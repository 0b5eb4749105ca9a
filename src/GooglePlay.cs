/*
 * Persistent Google Play Games helper. Awake publishes the instance, Start keeps it across scene
 * loads, and the game controller calls initialize on every load. Sign-in is tried automatically
 * only while the 'SocialLoginTry' pref is unset, and again when the leaderboard is opened while
 * signed out. The static isLogged flag is set only in the sign-in callback and gates score reports
 * and the score load.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using System;
using UnityEngine.SocialPlatforms;

public class GooglePlay : MonoBehaviour
{
    public string leaderboard;
    public string leaderboardIOS;
    public static bool isLogged;

    public string[] achievementsID;
    public string[] achievementsID_ios;



    static ILeaderboard m_Leaderboard;
    public ScorePin scorepin;

    public static GooglePlay instance = null;

	void Awake()
	{
        instance = this;
	}

    

	// Use this for initialization
	void Start () {
        DontDestroyOnLoad(this);

    }

    public void initialize()
    {
        int s = PlayerPrefs.GetInt("SocialLoginTry", 0);
        if (s == 0)
        {
            PlayerPrefs.SetInt("SocialLoginTry",1);
            tryLog();
        }
        
        scorepin = null;
        // Looked up on every call, because the tagged ScorePin belongs to the reloaded scene while
        // this object persists.
        GameObject g = GameObject.FindGameObjectWithTag("ScorePin");

        scorepin = g.GetComponent<ScorePin>();

        // isLogged changes only inside the sign-in callback, so this check sees true only after
        // that callback has run.
        if (isLogged)
        {
            tryGetDataFromCenter();
        }
    }

    public void tryLog()
    {
        PlayGamesPlatform.DebugLogEnabled = true;
        PlayGamesPlatform.Activate();
        logIn();
    }

    public void logIn()
    {
        Social.localUser.Authenticate((bool success) =>
        {
            if (success)
            {
                Console.Log("Login Sucess");
                isLogged = true;
            }
            else
            {
                Console.Log("Login failed");
                isLogged = false;
            }
        });
    }

    void tryGetDataFromCenter()
    {
        ((PlayGamesPlatform)Social.Active).LoadScores(leaderboard, LeaderboardStart.PlayerCentered, 1, LeaderboardCollection.Public, LeaderboardTimeSpan.AllTime, (GooglePlayGames.BasicApi.LeaderboardScoreData data) =>
        {
            // A player with no score on the board yet has no PlayerScore.
            if (data.PlayerScore == null)
                return;
            // Loads the single player-centred all-time public entry and passes its value, with the
            // ScorePin, to trySetBestDist.
            int cscore = (int)data.PlayerScore.value;
            PlayerPrefsFile.instance.trySetBestDist(cscore, scorepin);

        });
    }

    void onAchievement(bool success)
    {
        if (success)
        {
            Console.Log("Update achievement Success");
        }
        else
        {
            Console.Log("Update achievement Fail");
        }
    }

    

    public void reportAchievement(int distance)
    {
        // A distance of 100 maps to index 0 and 1000 to index 9, so achievementsID needs ten
        // entries; each report sets progress to 100.
        Social.ReportProgress(achievementsID[(distance / 100)-1], 100d, onAchievement);
    }
    

    public void OnShowLeaderBoard()
    {
        if (!isLogged)
        {
            tryLog();
        }

        if (isLogged)
        {
            ((PlayGamesPlatform)Social.Active).ShowLeaderboardUI(leaderboard);
        }
    }

    public void OnAddScoreToLeaderBoard(int score)
    {
        // Needs both the callback flag and the platform's authenticated state.
        if (isLogged && Social.localUser.authenticated)
        {
            Social.ReportScore(score, leaderboard, (bool success) =>
            {
                if (success)
                {
                    Console.Log("Update Score Success");
                }
                else
                {
                    Console.Log("Update Score Fail");
                }
            });
        }
    }

    



}
