using UnityEngine;
using System.Collections;

public class TestInternet : MonoBehaviour {

    /// Set this value to true to enable the use of 3G/EDGE/GPRS data connection.
    /// This is false by default to prevent high data charges to the user.
    const bool allowCarrierDataNetwork = false;
    public string pingAddress = "8.8.8.8"; // Google Public DNS server
    const float waitingTime = 2.0f;
    private float counter = 0;
    /// <summary>
    /// Static and starting true, so readers assume access until the first check fails.
    /// </summary>
    public static bool internetAccess = true;

    private Ping ping;
    private float pingStartTime;

    bool checkRunning = false;
    // Use this for initialization
    void Start()
    {
        DontDestroyOnLoad(gameObject);
        checkRunning = true;
        StartCoroutine(CheckConnectionToMasterServer());
    }

    IEnumerator CheckConnectionToMasterServer()
    {
        Ping pingMasterServer = new Ping(pingAddress);
        var startTime = Time.time;
        // Polls every 0.1 s for up to 2 s. A ping still pending after that counts as no access.
        while (!pingMasterServer.isDone && Time.time < startTime + waitingTime)
        {
            yield return new WaitForSeconds(0.1f);
        }
        Console.Log("Ping time: " + pingMasterServer.time);

        // A non-positive time counts as a failure even when the ping is done.
        if (pingMasterServer.isDone && pingMasterServer.time > 0)
        {
            checkRunning = false;
            InternetAvailable();
        }
        else
        {
            checkRunning = false;
            InternetIsNotAvailable();
        }
    }

    public void Update()
    {
        counter += Time.deltaTime;
        // checkRunning allows one check at a time. The counter keeps running during a check, so the
        // next check can start as soon as the previous one ends.
        if (counter >= 4.0f && !checkRunning)
        {
            checkRunning = true;
            counter = 0.0f;
            StartCoroutine(CheckConnectionToMasterServer());
        }
    }


    private void InternetIsNotAvailable()
    {
        internetAccess = false;

    }

    private void InternetAvailable()
    {
        
        internetAccess = true;
    }
}
