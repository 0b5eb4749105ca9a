/*
 * Keeps the player's saved data in one PlayerData object: coins, selected character, best distance
 * and rank, the ads flag and per-character lock states. The data is stored as JSON in a file under
 * the persistent data path. Start sets the static instance, keeps the object across scene loads
 * and loads the file. Other scripts change the data through the setters, which write the file only
 * when asked. Otherwise changes are saved on quit, on pause, or by trySetBestDist.
 */
using UnityEngine;
using System.IO;
using System;

public class PlayerPrefsFile : MonoBehaviour
{

    [Serializable]
    public class PlayerData
    {
        public int coinsCount;
        public int selectedChar;
        public int bestDistance;
        public int bestRank;
        public bool adsStatus = true;
        /// <summary>
        /// One status per character, 1 locked and 0 unlocked, sized for 25 by default.
        /// </summary>
        public int[] charsStatus = new int[25];

        public PlayerData()
        {
            setDefault();
        }

        /// <summary>
        /// Defaults are no coins, ads on, and character 0 selected and unlocked with all others
        /// locked. bestRank is -1, which ScorePin treats as no rank yet.
        /// </summary>
        public void setDefault()
        {
            coinsCount = 0;
            adsStatus = true;
            selectedChar = 0;
            bestDistance = 0;
            bestRank = -1;
            for(int i = 0; i < 25; i++)
            {
                charsStatus[i] = 1;
            }
            charsStatus[0] = 0;
        }
    }

    public static PlayerPrefsFile instance;
    string fileName;

    public bool prefsLoaded;

    private PlayerData playerData = new PlayerData();

    // Use this for initialization
    void Start()
    {
        instance = this;
        prefsLoaded = false;
        fileName = Application.persistentDataPath + "/iwfprefs.pref";
        DontDestroyOnLoad(gameObject);
        loadPrefs();
    }

    private void OnApplicationQuit()
    {
        writePrefs();
    }

    /// <summary>
    /// Writes only when the app goes to the background (pauseStatus true), not when it resumes.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            writePrefs();
        }
    }

    public void setCoins(int coins, bool write = false)
    {
        playerData.coinsCount = coins;
        if (write)
        {
            writePrefs();
        }
    }

    public int getCoins()
    {
        return playerData.coinsCount;
    }

    public void setAds(bool ads, bool write = false)
    {
        playerData.adsStatus = ads;
        if (write)
        {
            writePrefs();
        }
    }

    public bool getAds()
    {
        return playerData.adsStatus;
    }

    public int getBestDistance()
    {
        return playerData.bestDistance;
    }

    public void setBestDistance(int dist, bool write=false)
    {
        playerData.bestDistance = dist;
        if (write)
        {
            writePrefs();
        }
    }
    public int getBestRank() 
    {
        return playerData.bestRank;
    }

    public void setBestRank(int rank, bool write = false)
    {
        playerData.bestRank = rank;
        if (write)
        {
            writePrefs();
        }
    }

    public int getSelectedChar()
    {
        return playerData.selectedChar;
    }

    public void setSelectedChar(int index, bool write = false)
    {
        playerData.selectedChar = index;
        if (write)
        {
            writePrefs();
        }
    }

    public bool isCharLocked(int index)
    {
        // Any status other than 1 counts as unlocked.
        return (playerData.charsStatus[index]==1) ? true : false;
    }

    public void unlockChar(int index, bool write = false)
    {
        playerData.charsStatus[index] = 0;
        if (write)
        {
            writePrefs();
        }
    }

    /// <summary>
    /// Only a strictly greater distance counts. The rank comes from ScorePin.setRank with 0 as the
    /// current rank, so the stored best rank follows the newest best distance, and the file is
    /// written.
    /// </summary>
    public void trySetBestDist(int distance, ScorePin pin)
    {
        if (playerData.bestDistance < distance)
        {
            playerData.bestDistance = distance;
            int rank = pin.setRank(distance, 0);
            playerData.bestRank = rank;
            writePrefs();
        }
    }

    /// <summary>
    /// Reads the whole file and parses it as PlayerData JSON. A missing or unreadable file throws,
    /// and the exception path resets to defaults; prefsLoaded is set afterwards in every case.
    /// </summary>
    public void loadPrefs()
    {
        try
        {
            Stream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);

            if (stream != null)
            {
                Console.Log("loadPrefs: Prefs loaded correctly.");
                string text;
                using (StreamReader reader = new StreamReader(stream))
                    text = reader.ReadToEnd();
                PlayerData loaded = JsonUtility.FromJson<PlayerData>(text);
                // A null parse result falls back to a new default object.
                playerData = loaded != null ? loaded : new PlayerData();
            }
            else
            {
                Console.Log("loadPrefs: Failed to load prefs.");
                playerData.setDefault();
            }
        }
        catch
        {
            Console.Log("loadPrefs Exception: Failed to load prefs.");
            playerData.setDefault();
        }
        prefsLoaded = true;
    }

    public void writePrefs()
    {
        try
        {
            // FileMode.Create replaces any existing file, and the writer's using block closes the
            // stream so the JSON is flushed. A failure is only logged and the in-memory data is
            // kept.
            Stream stream = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.None);
            using (StreamWriter writer = new StreamWriter(stream))
                writer.Write(JsonUtility.ToJson(playerData));
            Console.Log("Serialization of prefs succeeded.");
        }

        catch
        {
            Console.Log("Serialization of prefs failed.");
        }
    }
}
