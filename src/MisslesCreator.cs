/*
 * Spawns moving obstacles at random points just off the left or right screen edge, choosing which
 * obstacle groups run from the distance reported by backControl. Each active frame, Update finds
 * the distance band that has been reached and calls updateFragment for every group code listed in
 * the matching obstaclesOnDistances entry. Each group method keeps its own timer and a randomly
 * drawn interval. When the timer reaches that interval, it instantiates a random prefab from its
 * array, passes direction and speed (or a launch vector) to that prefab's Meteorite component, and
 * draws a new interval. Speeds rise with backControl.lap through a per-group lapMul factor, and
 * camera extents cached in Start set the spawn area.
 */
using UnityEngine;
/// <summary>
/// Serializable so arrays of it can be edited in the Unity Inspector; one entry describes which
/// obstacle groups run within one distance band.
/// </summary>
[System.Serializable]
public class containHelper
{
    public int lapIndex;
    /// <summary>
    /// Group codes passed to updateFragment (0 to 16). A code listed twice advances that group's
    /// timer twice per frame, so it spawns about twice as often; codes outside 0-16 do nothing.
    /// </summary>
    public int[] elems;
}

/// <summary>
/// Needs backControl assigned and a camera tagged MainCamera in the scene, since Start reads
/// Camera.main.
/// </summary>
public class MisslesCreator : MonoBehaviour
{
    /// <summary>
    /// Read on every active frame: distance selects the band and lap scales every spawn speed.
    /// </summary>
    public ScrollBackgrounds backControl;
    /// <summary>
    /// Band thresholds compared with backControl.distance. With values in ascending order, the
    /// backward scan in Update finds the highest threshold that has been passed.
    /// </summary>
    public float[] distances;
    /// <summary>
    /// Indexed by the same band number as distances, so it needs at least as many entries as
    /// distances. It also needs at least one entry even when distances is empty, because band 0 is
    /// the fallback.
    /// </summary>
    public containHelper[] obstaclesOnDistances;
    /// <summary>
    /// While false, Update returns at once, so no timer advances and nothing spawns; nothing in
    /// this class sets it to true.
    /// </summary>
    public bool isActive = false;
    
    /// <summary>
    /// Every group below uses the same layout: lapMul adds speed per lap, a prefab array to pick
    /// from, min and max seconds between spawns, a private drawn interval, min and max speed, and a
    /// private timer.
    /// </summary>
    [Header("Bats")]

    public float lapMulB = 0.2f;
    /// <summary>
    /// Slot 0 is treated as the rising bat and every other slot as descending; see updateBats.
    /// </summary>
    public GameObject[] spawnBats;

    public float minSpawnTimeBats = 2f;
    public float maxSpawnTimeBats = 3f;

    /// <summary>
    /// Stays 0 until the first bat spawns, so the first frame this group is called spawns a bat at
    /// once.
    /// </summary>
    private float spawnTimeBats; // bats


    public float minBatsSpeed = 5f;
    public float maxBatsSpeed = 10f;

    private float timerBats = 0; // bats

    [Header("Rockets Normal")]

    public float lapMulR = 0.2f;
    public GameObject[] spawnElement;

    public float minSpawnTimeRocket = 2f;
    public float maxSpawnTimeRocket = 3f;

    /// <summary>
    /// Drawn in Start, so the first rocket waits between minSpawnTimeRocket and maxSpawnTimeRocket
    /// seconds instead of appearing on the first call.
    /// </summary>
    private float spawnTime;

    public float minRocketSpeed = 5f;
    public float maxRocketSpeed = 10f;

    private float timer = 0;

    [Header("Rockets Group")]

    public float lapMulRG = 0.2f;
    public GameObject[] spawnElementG;

    public float minSpawnTimeRocketG = 2f;
    public float maxSpawnTimeRocketG = 3f;

    private float spawnTimeG;

    public float minRocketSpeedG = 5f;
    public float maxRocketSpeedG = 10f;

    private float timerG = 0;


    [Header("Meteorites")]

    public float lapMulM = 0.2f;
    /// <summary>
    /// Only the last two slots get a vertical drift; see updateMeteorites.
    /// </summary>
    public GameObject[] spawnMeteorites;

    public float minSpawnTimeMeteorite = 2f;
    public float maxSpawnTimeMeteorite = 3f;

    /// <summary>
    /// Also drawn in Start, so meteors get a first delay as well; most other groups' intervals
    /// start at 0.
    /// </summary>
    private float spawnTimeMet;

    

    public float minMeteroiteSpeed = 5f;
    public float maxMeteoriteSpeed = 10f;

    private float timerMet = 0;

    [Header("Meteorites Faster")]
    public float lapMulMF = 0.2f;
    public GameObject[] spawnMeteoritesF;

    public float minSpawnTimeMeteoriteF = 2f;
    public float maxSpawnTimeMeteoriteF = 3f;

    private float spawnTimeMetF;

   

    public float minMeteroiteSpeedF = 5f;
    public float maxMeteoriteSpeedF = 10f;

    private float timerMetF = 0;

    [Header("Birds Small")]

    public float lapMulBS = 0.2f;
    /// <summary>
    /// Slots 0 to 3 drift vertically and any slot from 4 onward flies level; see updateBirds.
    /// </summary>
    public GameObject[] spawnBirds;

    public float minSpawnTimeBirds = 2f;
    public float maxSpawnTimeBirds = 3f;

    private float spawnTimeBirds; // birds


    public float minBirdSpeed = 5f;
    public float maxBirdSpeed = 10f;

    private float timerBirds = 0; // birds


    [Header("Birds Slow")]

    public float lapMulBSlow = 0.2f;
    public GameObject[] spawnBirdsS;

    public float minSpawnTimeBirdsS = 2f;
    public float maxSpawnTimeBirdsS = 3f;

    private float spawnTimeBirdsS;


    public float minBirdSpeedS = 5f;
    public float maxBirdSpeedS = 10f;

    private float timerBirdsS = 0;


    [Header("Birds Group")]

    public float lapMulBG = 0.2f;
    public GameObject[] spawnBirdsG;

    public float minSpawnTimeBirdsG = 2f;
    public float maxSpawnTimeBirdsG = 3f;

    private float spawnTimeBirdsG; // birds


    public float minBirdSpeedG = 5f;
    public float maxBirdSpeedG = 10f;

    private float timerBirdsG = 0; // birds


    [Header("Birds Diagonally")]
    public float lapMulBD = 0.2f;
    /// <summary>
    /// Slot 0 spawns low and climbs, and every other slot spawns high and descends; see
    /// updateBirdsD.
    /// </summary>
    public GameObject[] spawnBirdsD;

    public float minSpawnTimeBirdsD = 2f;
    public float maxSpawnTimeBirdsD = 3f;

    private float spawnTimeBirdsD; // birds

    

    public float minBirdSpeedD = 5f;
    public float maxBirdSpeedD = 10f;

    private float timerBirdsD = 0; // birds

    [Header("Dynamit")]
    public float lapMulD = 0.2f;
    public GameObject[] spawnDynamits;

    public float minSpawnTimeDynamits = 2f;
    public float maxSpawnTimeDynamits = 3f;

    private float spawnTimeDynamits;


    public float minDynamitsSpeed = 5f;
    public float maxDynamitsSpeed = 10f;

    private float timerDynamits = 0;

    [Header("Dynamit 2")]
    public float lapMulD2 = 0.2f;
    public GameObject[] spawnDynamits2;

    public float minSpawnTimeDynamits2 = 2f;
    public float maxSpawnTimeDynamits2 = 3f;

    private float spawnTimeDynamits2;


    public float minDynamitsSpeed2 = 5f;
    public float maxDynamitsSpeed2 = 10f;

    private float timerDynamits2 = 0;

    [Header("Lava")]
    public float lapMulL = 0.2f;
    public GameObject[] spawnLava;

    public float minSpawnTimeLava = 2f;
    public float maxSpawnTimeLava = 3f;

    private float spawnTimeLava;


    public float minLavaSpeed = 5f;
    public float maxLavaSpeed = 10f;

    private float timerLava = 0;

    [Header("Lava Rockets")]
    public float lapMulLR = 0.2f;
    public GameObject[] spawnLavaR;

    public float minSpawnTimeLavaR = 2f;
    public float maxSpawnTimeLavaR = 3f;

    private float spawnTimeLavaR;


    public float minLavaSpeedR = 5f;
    public float maxLavaSpeedR = 10f;

    private float timerLavaR = 0;

    [Header("Lava diagonally")]
    public float lapMulLDD = 0.2f;
    /// <summary>
    /// Slot 0 is the rising lava and all other slots fall, so the order of prefabs here changes
    /// behaviour.
    /// </summary>
    public GameObject[] spawnLavaD;

    public float minSpawnTimeLavaD = 2f;
    public float maxSpawnTimeLavaD = 3f;

    private float spawnTimeLavaD;


    public float minLavaSpeedD = 5f;
    public float maxLavaSpeedD = 10f;

    private float timerLavaD = 0;


    [Header("Drills")]
    public float lapMulDR = 0.2f;
    public GameObject[] spawnDrills;

    public float minSpawnTimeDrills = 2f;
    public float maxSpawnTimeDrills = 3f;

    private float spawnTimeDrills;

    public float minDrillsSpeed = 5f;
    public float maxDrillsSpeed = 10f;

    private float timerDrills = 0;

    [Header("Drills Group")]
    public float lapMulDG = 0.2f;
    public GameObject[] spawnDrillsG;

    public float minSpawnTimeDrillsG = 2f;
    public float maxSpawnTimeDrillsG = 3f;

    private float spawnTimeDrillsG;

    public float minDrillsSpeedG = 5f;
    public float maxDrillsSpeedG = 10f;

    private float timerDrillsG = 0;

    [Header("Drills Group Faster")]
    public float lapMulDGF = 0.2f;
    public GameObject[] spawnDrillsGF;

    public float minSpawnTimeDrillsGF = 2f;
    public float maxSpawnTimeDrillsGF = 3f;

    private float spawnTimeDrillsGF;

    public float minDrillsSpeedGF = 5f;
    public float maxDrillsSpeedGF = 10f;

    private float timerDrillsGF = 0;


    /// <summary>
    /// Half the visible width in world units, filled in by Start.
    /// </summary>
    private float horSize;
    /// <summary>
    /// Half the visible height in world units, equal to the orthographic size.
    /// </summary>
    private float verSize;

    /// <summary>
    /// Cached camera; its position is read again at every spawn, so the spawn area follows a moving
    /// camera.
    /// </summary>
    private Camera mainCam;

    // Use this for initialisation
    void Start()
    {
        // orthographicSize is half the view height, and multiplying by width/height gives half the
        // width. For example, size 5 on a 1920x1080 screen gives 5 * 1.778 = 8.89. The float casts
        // stop integer division from rounding the aspect ratio down.
        horSize = Camera.main.orthographicSize * ((float)Screen.width / (float)Screen.height);
        verSize = Camera.main.orthographicSize;
        // Later spawns use this field instead of calling Camera.main again.
        mainCam = Camera.main;

        // Only the rocket and meteor intervals are drawn here; the other groups draw theirs after
        // their first spawn.
        spawnTime = Random.Range(minSpawnTimeRocket, maxSpawnTimeRocket);
        spawnTimeMet = Random.Range(minSpawnTimeMeteorite, maxSpawnTimeMeteorite);
    }

    /// <summary>
    /// Runs one frame of the second meteor group, using only the F-suffixed fields so it can be
    /// tuned apart from updateMeteorites while following the same steps.
    /// </summary>
    void updateMeteoritesF()
    {
        // The timer only moves on frames when updateFragment calls this group, so it pauses while
        // the current band doesn't list the group and later resumes from the same value.
        timerMetF += Time.deltaTime;
        if (timerMetF >= spawnTimeMetF)
        {
            // The spawn height covers the whole visible height, from camera y - verSize to camera
            // y + verSize.
            float yPos = Random.Range(mainCam.transform.position.y - verSize, mainCam.transform.position.y + verSize);

            float posX = 0.0f;
            float direction = 0.0f;
            // Integer Random.Range excludes its upper bound, so side is 0 to 9 and each edge gets
            // an even chance.
            int side = Random.Range(0, 10);
            if (side < 5)
            {
                // 1.3 times the half-width puts the spawn 30% past the screen edge. With horSize
                // 8.89 and camera x 0, that is x = -11.56, out of view.
                posX = mainCam.transform.position.x - horSize * 1.3f;
                direction = 1f; // to the right
            }
            else
            {
                posX = mainCam.transform.position.x + horSize * 1.3f;
                direction = -1f;  // to the left
            }

            // The array needs at least one prefab; because the upper bound is exclusive, every
            // slot can be picked.
            int randomInd = Random.Range(0, spawnMeteoritesF.Length);

            GameObject newObj = Instantiate(spawnMeteoritesF[randomInd], new Vector3(posX, yPos, 0), Quaternion.identity) as GameObject;
            

            // Every prefab in these arrays needs a Meteorite component, which all groups use to
            // move what they spawn.
            Meteorite met = newObj.GetComponent<Meteorite>();

            // Only the last two prefabs drift vertically. With 5 prefabs, indices 3 and 4 pass
            // randomInd > 2 and get a y between -0.4 and 0.4, while 0 to 2 fly level.
            met.setDirection(new Vector2(direction, randomInd > spawnMeteoritesF.Length - 3 ?Random.Range(-0.4f, 0.4f) : 0.0f));
            // With lap 3 and lapMulMF 0.2 the factor is 3 * 0.2 + 1 = 1.6, so a base speed of 7
            // becomes 11.2; lap 0 or below keeps the factor at 1.0.
            met.setSpeed(Random.Range(minMeteroiteSpeedF, maxMeteoriteSpeedF) * (backControl.lap > 0 ? (backControl.lap * lapMulMF) + 1.0f : 1.0f));

            met.addRandomRot();

            // Resetting to 0 instead of subtracting the interval drops any overshoot, so at most
            // one object spawns per call even after a long frame.
            timerMetF = 0;
            spawnTimeMetF = Random.Range(minSpawnTimeMeteoriteF, maxSpawnTimeMeteoriteF);
        }

    }


    /// <summary>
    /// Main meteor group, spawned with the same steps as updateMeteoritesF but from the unsuffixed
    /// meteor fields.
    /// </summary>
    void updateMeteorites()
    {
        timerMet += Time.deltaTime;
        if (timerMet >= spawnTimeMet)
        {
            float yPos = Random.Range(mainCam.transform.position.y - verSize, mainCam.transform.position.y + verSize);

            float posX = 0.0f;
            float direction = 0.0f;
            int side = Random.Range(0, 10);
            if (side < 5)
            {
                posX = mainCam.transform.position.x - horSize * 1.3f;
                direction = 1f; // to the right
            }
            else
            {
                posX = mainCam.transform.position.x + horSize * 1.3f;
                direction = -1f;  // to the left
            }

            int randomInd = Random.Range(0, spawnMeteorites.Length);

            GameObject newObj = Instantiate(spawnMeteorites[randomInd], new Vector3(posX, yPos, 0), Quaternion.identity) as GameObject;
            

            Meteorite met = newObj.GetComponent<Meteorite>();

            // Prefabs in the last two slots get a random vertical drift and the rest travel
            // straight.
            met.setDirection(new Vector2(direction, randomInd > spawnMeteorites.Length - 3 ? Random.Range(-0.4f, 0.4f) : 0.0f));
            met.setSpeed(Random.Range(minMeteroiteSpeed, maxMeteoriteSpeed) * (backControl.lap > 0 ? (backControl.lap * lapMulM) + 1.0f : 1.0f));

            met.addRandomRot();

            timerMet = 0;
            spawnTimeMet = Random.Range(minSpawnTimeMeteorite, maxSpawnTimeMeteorite);
        }
        
    }

    /// <summary>
    /// Rockets travel level across the screen: the direction has no y part, and unlike meteors they
    /// get no random rotation.
    /// </summary>
    void updateRockets()
    {
        timer += Time.deltaTime;
        if (timer >= spawnTime)
        {
            float yPos = Random.Range(mainCam.transform.position.y - verSize, mainCam.transform.position.y + verSize);

            float posX = 0.0f;
            float direction = 0.0f;
            int side = Random.Range(0, 10);
            if (side < 5)
            {
                posX = mainCam.transform.position.x - horSize * 1.3f;
                direction = 1f; // to the right
            }
            else
            {
                posX = mainCam.transform.position.x + horSize * 1.3f;
                direction = -1f;  // to the left
            }

            // The prefab index is drawn inline because nothing later depends on which prefab was
            // chosen.
            GameObject newObj = Instantiate(spawnElement[Random.Range(0, spawnElement.Length)], new Vector3(posX, yPos, 0), Quaternion.identity) as GameObject;

            Meteorite met = newObj.GetComponent<Meteorite>();

            met.setDirection(new Vector2(direction, 0));
            met.setSpeed(Random.Range(minRocketSpeed, maxRocketSpeed) * (backControl.lap > 0 ? (backControl.lap * lapMulR) + 1.0f : 1.0f));

            timer = 0;
            spawnTime = Random.Range(minSpawnTimeRocket, maxSpawnTimeRocket);
        }
        
    }

    /// <summary>
    /// Same level, horizontal spawn as updateRockets, driven by the G-suffixed fields and its own
    /// timer.
    /// </summary>
    void updateRocketsGroup()
    {
        timerG += Time.deltaTime;
        if (timerG >= spawnTimeG)
        {
            float yPos = Random.Range(mainCam.transform.position.y - verSize, mainCam.transform.position.y + verSize);

            float posX = 0.0f;
            float direction = 0.0f;
            int side = Random.Range(0, 10);
            if (side < 5)
            {
                posX = mainCam.transform.position.x - horSize*1.3f;
                direction = 1f; // to the right
            }
            else
            {
                posX = mainCam.transform.position.x + horSize * 1.3f;
                direction = -1f;  // to the left
            }

            GameObject newObj = Instantiate(spawnElementG[Random.Range(0, spawnElementG.Length)], new Vector3(posX, yPos, 0), Quaternion.identity) as GameObject;

            Meteorite met = newObj.GetComponent<Meteorite>();

            met.setDirection(new Vector2(direction, 0));
            met.setSpeed(Random.Range(minRocketSpeedG, maxRocketSpeedG) * (backControl.lap > 0 ? (backControl.lap * lapMulRG) + 1.0f : 1.0f));

            timerG = 0;
            spawnTimeG = Random.Range(minSpawnTimeRocketG, maxSpawnTimeRocketG);
        }

    }


    /// <summary>
    /// Second dynamite group; it follows the same steps as updateDynamits but reads its own fields.
    /// </summary>
    void updateDynamits2()
    {
        timerDynamits2 += Time.deltaTime;
        if (timerDynamits2 >= spawnTimeDynamits2)
        {
            float yPos = Random.Range(mainCam.transform.position.y - verSize, mainCam.transform.position.y + verSize * 0.8f);

            float posX = 0.0f;
            float direction = 0.0f;
            int side = Random.Range(0, 10);
            if (side < 5)
            {
                posX = mainCam.transform.position.x - horSize * 1.3f;
                direction = 1f; // to the right
            }
            else
            {
                posX = mainCam.transform.position.x + horSize * 1.3f;
                direction = -1f;  // to the left
            }

            GameObject newObj = Instantiate(spawnDynamits2[Random.Range(0, spawnDynamits2.Length)], new Vector3(posX, yPos, 0), Quaternion.identity) as GameObject;

            Meteorite met = newObj.GetComponent<Meteorite>();

            Vector2 randomVec = new Vector2(direction, Random.Range(0.7f, 1.4f));

            randomVec.Normalize();

            randomVec *= Random.Range(minDynamitsSpeed2, maxDynamitsSpeed2) * (backControl.lap > 0 ? (backControl.lap * lapMulD2) + 1.0f : 1.0f);

            met.addRandomRot();
            met.setForce(randomVec);

            timerDynamits2 = 0;
            spawnTimeDynamits2 = Random.Range(minSpawnTimeDynamits2, maxSpawnTimeDynamits2);
        }

    }

    /// <summary>
    /// Dynamite is thrown: it gets one launch vector through setForce, instead of the direction and
    /// speed pair the other groups use.
    /// </summary>
    void updateDynamits()
    {
        timerDynamits += Time.deltaTime;
        if (timerDynamits>=spawnTimeDynamits)
        {
            // The upper bound is camera y + 0.8 * verSize, so dynamite never starts in the top
            // tenth of the view. With verSize 5, the range is y - 5 to y + 4.
            float yPos = Random.Range(mainCam.transform.position.y - verSize, mainCam.transform.position.y + verSize * 0.8f);

            float posX = 0.0f;
            float direction = 0.0f;
            int side = Random.Range(0, 10);
            if (side < 5)
            {
                posX = mainCam.transform.position.x - horSize * 1.3f;
                direction = 1f; // to the right
            }
            else
            {
                posX = mainCam.transform.position.x + horSize * 1.3f;
                direction = -1f;  // to the left
            }

            GameObject newObj = Instantiate(spawnDynamits[Random.Range(0,spawnDynamits.Length)], new Vector3(posX, yPos, 0), Quaternion.identity) as GameObject;

            Meteorite met = newObj.GetComponent<Meteorite>();

            // A y between 0.7 and 1.4 tilts the launch upward. After normalising, the angle above
            // horizontal is between about 35 and 54 degrees; for example, (1, 1) becomes (0.707,
            // 0.707).
            Vector2 randomVec = new Vector2(direction, Random.Range(0.7f, 1.4f));

            randomVec.Normalize();

            // Scaling the unit vector makes its length equal to the lap-scaled speed, so the
            // vector passed to setForce carries both direction and strength.
            randomVec *= Random.Range(minDynamitsSpeed, maxDynamitsSpeed) * (backControl.lap > 0 ? (backControl.lap * lapMulD) + 1.0f : 1.0f);

            met.addRandomRot();
            // Both dynamite groups call setForce; every other group uses setDirection and
            // setSpeed.
            met.setForce(randomVec);

            timerDynamits = 0;
            spawnTimeDynamits = Random.Range(minSpawnTimeDynamits, maxSpawnTimeDynamits);
        }

    }



    /// <summary>
    /// Drills move level like rockets, using the drill speed range and lapMulDR.
    /// </summary>
    void updateDrills()
    {
        timerDrills += Time.deltaTime;
        if (timerDrills >= spawnTimeDrills)
        {
            float yPos = Random.Range(mainCam.transform.position.y - verSize, mainCam.transform.position.y + verSize);

            float posX = 0.0f;
            float direction = 0.0f;
            int side = Random.Range(0, 10);
            if (side < 5)
            {
                posX = mainCam.transform.position.x - horSize * 1.3f;
                direction = 1f; // to the right
            }
            else
            {
                posX = mainCam.transform.position.x + horSize * 1.3f;
                direction = -1f;  // to the left
            }

            GameObject newObj = Instantiate(spawnDrills[Random.Range(0, spawnDrills.Length)], new Vector3(posX, yPos, 0), Quaternion.identity) as GameObject;

            Meteorite met = newObj.GetComponent<Meteorite>();

            met.setDirection(new Vector2(direction, 0));
            met.setSpeed(Random.Range(minDrillsSpeed, maxDrillsSpeed) * (backControl.lap > 0 ? (backControl.lap * lapMulDR) + 1.0f : 1.0f));

            timerDrills = 0;
            spawnTimeDrills = Random.Range(minSpawnTimeDrills, maxSpawnTimeDrills);
        }

    }

    /// <summary>
    /// Grouped drills, spawned level from the G-suffixed drill fields.
    /// </summary>
    void updateDrillsG()
    {
        timerDrillsG += Time.deltaTime;
        if (timerDrillsG >= spawnTimeDrillsG)
        {
            float yPos = Random.Range(mainCam.transform.position.y - verSize, mainCam.transform.position.y + verSize);

            float posX = 0.0f;
            float direction = 0.0f;
            int side = Random.Range(0, 10);
            if (side < 5)
            {
                posX = mainCam.transform.position.x - horSize * 1.3f;
                direction = 1f; // to the right
            }
            else
            {
                posX = mainCam.transform.position.x + horSize * 1.3f;
                direction = -1f;  // to the left
            }

            GameObject newObj = Instantiate(spawnDrillsG[Random.Range(0, spawnDrillsG.Length)], new Vector3(posX, yPos, 0), Quaternion.identity) as GameObject;

            Meteorite met = newObj.GetComponent<Meteorite>();

            met.setDirection(new Vector2(direction, 0));
            met.setSpeed(Random.Range(minDrillsSpeedG, maxDrillsSpeedG) * (backControl.lap > 0 ? (backControl.lap * lapMulDG) + 1.0f : 1.0f));

            timerDrillsG = 0;
            spawnTimeDrillsG = Random.Range(minSpawnTimeDrillsG, maxSpawnTimeDrillsG);
        }

    }

    /// <summary>
    /// Third drill group, spawned level from the GF-suffixed fields with its own timer.
    /// </summary>
    void updateDrillsGF()
    {
        timerDrillsGF += Time.deltaTime;
        if (timerDrillsGF >= spawnTimeDrillsGF)
        {
            float yPos = Random.Range(mainCam.transform.position.y - verSize, mainCam.transform.position.y + verSize);

            float posX = 0.0f;
            float direction = 0.0f;
            int side = Random.Range(0, 10);
            if (side < 5)
            {
                posX = mainCam.transform.position.x - horSize * 1.3f;
                direction = 1f; // to the right
            }
            else
            {
                posX = mainCam.transform.position.x + horSize * 1.3f;
                direction = -1f;  // to the left
            }

            GameObject newObj = Instantiate(spawnDrillsGF[Random.Range(0, spawnDrillsGF.Length)], new Vector3(posX, yPos, 0), Quaternion.identity) as GameObject;

            Meteorite met = newObj.GetComponent<Meteorite>();

            met.setDirection(new Vector2(direction, 0));
            met.setSpeed(Random.Range(minDrillsSpeedGF, maxDrillsSpeedGF) * (backControl.lap > 0 ? (backControl.lap * lapMulDGF) + 1.0f : 1.0f));

            timerDrillsGF = 0;
            spawnTimeDrillsGF = Random.Range(minSpawnTimeDrillsGF, maxSpawnTimeDrillsGF);
        }

    }

    /// <summary>
    /// Diagonal lava: the prefab index decides both which half of the screen it starts in and
    /// whether it moves up or down.
    /// </summary>
    void updateLavaD()
    {
        timerLavaD += Time.deltaTime;
        if (timerLavaD >= spawnTimeLavaD)
        {
            float yPos = Random.Range(mainCam.transform.position.y - verSize, mainCam.transform.position.y + verSize);

            float posX = 0.0f;
            float direction = 0.0f;
            int side = Random.Range(0, 10);
            if (side < 5)
            {
                posX = mainCam.transform.position.x - horSize * 1.3f;
                direction = 1f; // to the right
            }
            else
            {
                posX = mainCam.transform.position.x + horSize * 1.3f;
                direction = -1f;  // to the left
            }

            // Slot 0 is the rising variant and every other slot is treated as falling.
            int rng = Random.Range(0, spawnLavaD.Length);

            if (rng == 0) {
                // This replaces the height drawn above: slot 0 starts in the lower half, from
                // camera y - verSize up to camera y, so it has room to climb.
                yPos = Random.Range(mainCam.transform.position.y - verSize, mainCam.transform.position.y);
            }
            else {
                // Other slots start in the upper half, from camera y up to camera y + verSize, and
                // move down.
                yPos = Random.Range(mainCam.transform.position.y, mainCam.transform.position.y + verSize);
            }


            GameObject newObj = Instantiate(spawnLavaD[rng], new Vector3(posX, yPos, 0), Quaternion.identity) as GameObject;

            Meteorite met = newObj.GetComponent<Meteorite>();

            if (rng == 0)
            {
                // Equal x and y magnitudes give a 45 degree path, upward here.
                met.setDirection(new Vector2(direction, 1));
            }
            else {
                met.setDirection(new Vector2(direction, -1));
            }

            // Diagonal lava scales with lapMulLDD.
            met.setSpeed(Random.Range(minLavaSpeedD, maxLavaSpeedD) * (backControl.lap > 0 ? (backControl.lap * lapMulLDD) + 1.0f : 1.0f));

            timerLavaD = 0;
            spawnTimeLavaD = Random.Range(minSpawnTimeLavaD, maxSpawnTimeLavaD);
        }

    }

    /// <summary>
    /// Lava that crosses level at any height in view.
    /// </summary>
    void updateLava()
    {
        timerLava += Time.deltaTime;
        if (timerLava >= spawnTimeLava)
        {
            float yPos = Random.Range(mainCam.transform.position.y - verSize, mainCam.transform.position.y + verSize);

            float posX = 0.0f;
            float direction = 0.0f;
            int side = Random.Range(0, 10);
            if (side < 5)
            {
                posX = mainCam.transform.position.x - horSize * 1.3f;
                direction = 1f; // to the right
            }
            else
            {
                posX = mainCam.transform.position.x + horSize * 1.3f;
                direction = -1f;  // to the left
            }

            GameObject newObj = Instantiate(spawnLava[Random.Range(0, spawnLava.Length)], new Vector3(posX, yPos, 0), Quaternion.identity) as GameObject;

            Meteorite met = newObj.GetComponent<Meteorite>();

            met.setDirection(new Vector2(direction, 0));
            met.setSpeed(Random.Range(minLavaSpeed, maxLavaSpeed) * (backControl.lap > 0 ? (backControl.lap * lapMulL) + 1.0f : 1.0f));

            timerLava = 0;
            spawnTimeLava = Random.Range(minSpawnTimeLava, maxSpawnTimeLava);
        }

    }

    /// <summary>
    /// Lava rockets, spawned level like ordinary rockets but with their own interval, speeds and
    /// lapMulLR.
    /// </summary>
    void updateLavaR()
    {
        timerLavaR += Time.deltaTime;
        if (timerLavaR >= spawnTimeLavaR)
        {
            float yPos = Random.Range(mainCam.transform.position.y - verSize, mainCam.transform.position.y + verSize);

            float posX = 0.0f;
            float direction = 0.0f;
            int side = Random.Range(0, 10);
            if (side < 5)
            {
                posX = mainCam.transform.position.x - horSize * 1.3f;
                direction = 1f; // to the right
            }
            else
            {
                posX = mainCam.transform.position.x + horSize * 1.3f;
                direction = -1f;  // to the left
            }

            GameObject newObj = Instantiate(spawnLavaR[Random.Range(0, spawnLavaR.Length)], new Vector3(posX, yPos, 0), Quaternion.identity) as GameObject;

            Meteorite met = newObj.GetComponent<Meteorite>();

            met.setDirection(new Vector2(direction, 0));
            met.setSpeed(Random.Range(minLavaSpeedR, maxLavaSpeedR) * (backControl.lap > 0 ? (backControl.lap * lapMulLR) + 1.0f : 1.0f));

            timerLavaR = 0;
            spawnTimeLavaR = Random.Range(minSpawnTimeLavaR, maxSpawnTimeLavaR);
        }

    }

    /// <summary>
    /// Every prefab in this group gets a random vertical drift between -0.4 and 0.4, whatever its
    /// index.
    /// </summary>
    void updateBirdsGroup()
    {
        timerBirdsG += Time.deltaTime;
        if (timerBirdsG >= spawnTimeBirdsG)
        {
            float yPos = Random.Range(mainCam.transform.position.y - verSize, mainCam.transform.position.y + verSize);

            float posX = 0.0f;
            float direction = 0.0f;
            int side = Random.Range(0, 10);
            if (side < 5)
            {
                posX = mainCam.transform.position.x - horSize * 1.3f;
                direction = 1f; // to the right
            }
            else
            {
                posX = mainCam.transform.position.x + horSize * 1.3f;
                direction = -1f;  // to the left
            }

            int randomInd = Random.Range(0, spawnBirdsG.Length);

            GameObject newObj = Instantiate(spawnBirdsG[randomInd], new Vector3(posX, yPos, 0), Quaternion.identity) as GameObject;

            Meteorite met = newObj.GetComponent<Meteorite>();

            met.setDirection(new Vector2(direction, Random.Range(-0.4f, 0.4f)));
            met.setSpeed(Random.Range(minBirdSpeedG, maxBirdSpeedG) * (backControl.lap > 0 ? (backControl.lap * lapMulBG) + 1.0f : 1.0f));

            timerBirdsG = 0;
            spawnTimeBirdsG = Random.Range(minSpawnTimeBirdsG, maxSpawnTimeBirdsG);
        }
    }

    /// <summary>
    /// Bats follow the diagonal lava rule, except that the vertical slope is random instead of
    /// fixed.
    /// </summary>
    void updateBats()
    {
        timerBats += Time.deltaTime;
        if (timerBats >= spawnTimeBats)
        {
            float yPos = Random.Range(mainCam.transform.position.y - verSize, mainCam.transform.position.y + verSize);

            float posX = 0.0f;
            float direction = 0.0f;
            int side = Random.Range(0, 10);
            if (side < 5)
            {
                posX = mainCam.transform.position.x - horSize * 1.3f;
                direction = 1f; // to the right
            }
            else
            {
                posX = mainCam.transform.position.x + horSize * 1.3f;
                direction = -1f;  // to the left
            }

            int randomInd = Random.Range(0, spawnBats.Length);
            // Slot 0 spawns in the lower half and rises; other slots spawn in the upper half and
            // descend.
            if (randomInd == 0)
            {
                yPos = Random.Range(mainCam.transform.position.y - verSize, mainCam.transform.position.y);
            }
            else
            {
                yPos = Random.Range(mainCam.transform.position.y, mainCam.transform.position.y + verSize);
            }

            GameObject newObj = Instantiate(spawnBats[randomInd], new Vector3(posX, yPos, 0), Quaternion.identity) as GameObject;

            Meteorite met = newObj.GetComponent<Meteorite>();

            if (randomInd == 0)
            {
                // A slope between 0 and 1 against a horizontal 1 gives an upward angle anywhere
                // from level to 45 degrees.
                met.setDirection(new Vector2(direction, Random.Range(0f, 1f)));
            }
            else
            {
                // Negating the slope gives the same range of angles pointing down.
                met.setDirection(new Vector2(direction, Random.Range(0f, 1f) * -1f));
            }

            met.setSpeed(Random.Range(minBatsSpeed, maxBatsSpeed) * (backControl.lap > 0 ? (backControl.lap * lapMulB) + 1.0f : 1.0f));

            timerBats = 0;
            spawnTimeBats = Random.Range(minSpawnTimeBats, maxSpawnTimeBats);
        }
    }

    /// <summary>
    /// Diagonal birds use the same rule as updateLavaD, where slot 0 rises from the lower half,
    /// with a fixed slope of 1.
    /// </summary>
    void updateBirdsD()
    {
        timerBirdsD += Time.deltaTime;
        if (timerBirdsD >= spawnTimeBirdsD)
        {
            float yPos = Random.Range(mainCam.transform.position.y - verSize, mainCam.transform.position.y + verSize);

            float posX = 0.0f;
            float direction = 0.0f;
            int side = Random.Range(0, 10);
            if (side < 5)
            {
                posX = mainCam.transform.position.x - horSize * 1.3f;
                direction = 1f; // to the right
            }
            else
            {
                posX = mainCam.transform.position.x + horSize * 1.3f;
                direction = -1f;  // to the left
            }

            int randomInd = Random.Range(0, spawnBirdsD.Length);
            if (randomInd == 0)
            {
                yPos = Random.Range(mainCam.transform.position.y - verSize, mainCam.transform.position.y);
            }
            else
            {
                yPos = Random.Range(mainCam.transform.position.y, mainCam.transform.position.y + verSize);
            }

            GameObject newObj = Instantiate(spawnBirdsD[randomInd], new Vector3(posX, yPos, 0), Quaternion.identity) as GameObject;

            Meteorite met = newObj.GetComponent<Meteorite>();

            if (randomInd == 0)
            {
                met.setDirection(new Vector2(direction, 1f));
            }
            else
            {
                met.setDirection(new Vector2(direction, -1f));
            }

            met.setSpeed(Random.Range(minBirdSpeedD, maxBirdSpeedD) * (backControl.lap > 0 ? (backControl.lap * lapMulBD) + 1.0f : 1.0f));

            timerBirdsD = 0;
            spawnTimeBirdsD = Random.Range(minSpawnTimeBirdsD, maxSpawnTimeBirdsD);
        }

    }

    /// <summary>
    /// Small birds: a prefab's position in spawnBirds decides whether it drifts vertically.
    /// </summary>
    void updateBirds()
    {
        timerBirds += Time.deltaTime;
        if (timerBirds >= spawnTimeBirds)
        {
            float yPos = Random.Range(mainCam.transform.position.y - verSize, mainCam.transform.position.y + verSize);

            float posX = 0.0f;
            float direction = 0.0f;
            int side = Random.Range(0, 10);
            if (side < 5)
            {
                posX = mainCam.transform.position.x - horSize * 1.3f;
                direction = 1f; // to the right
            }
            else
            {
                posX = mainCam.transform.position.x + horSize * 1.3f;
                direction = -1f;  // to the left
            }

            int randomInd = Random.Range(0, spawnBirds.Length);

            GameObject newObj = Instantiate(spawnBirds[randomInd], new Vector3(posX, yPos, 0), Quaternion.identity) as GameObject;

            Meteorite met = newObj.GetComponent<Meteorite>();

            // This is the opposite of the meteor rule: the first four prefabs (indices 0 to 3)
            // drift vertically and any prefab from index 4 on flies level.
            met.setDirection(new Vector2(direction, randomInd<4 ? Random.Range(-0.4f, 0.4f) : 0.0f));
            met.setSpeed(Random.Range(minBirdSpeed, maxBirdSpeed) * (backControl.lap > 0 ? (backControl.lap * lapMulBS) + 1.0f : 1.0f));

            timerBirds = 0;
            spawnTimeBirds = Random.Range(minSpawnTimeBirds, maxSpawnTimeBirds);
        }

    }


    /// <summary>
    /// Slow birds use the same index rule as updateBirds, with the S-suffixed fields and
    /// lapMulBSlow.
    /// </summary>
    void updateBirdsS()
    {
        timerBirdsS += Time.deltaTime;
        if (timerBirdsS >= spawnTimeBirdsS)
        {
            float yPos = Random.Range(mainCam.transform.position.y - verSize, mainCam.transform.position.y + verSize);

            float posX = 0.0f;
            float direction = 0.0f;
            int side = Random.Range(0, 10);
            if (side < 5)
            {
                posX = mainCam.transform.position.x - horSize * 1.3f;
                direction = 1f; // to the right
            }
            else
            {
                posX = mainCam.transform.position.x + horSize * 1.3f;
                direction = -1f;  // to the left
            }

            int randomInd = Random.Range(0, spawnBirdsS.Length);

            GameObject newObj = Instantiate(spawnBirdsS[randomInd], new Vector3(posX, yPos, 0), Quaternion.identity) as GameObject;

            Meteorite met = newObj.GetComponent<Meteorite>();

            met.setDirection(new Vector2(direction, randomInd < 4 ? Random.Range(-0.4f, 0.4f) : 0.0f));
            met.setSpeed(Random.Range(minBirdSpeedS, maxBirdSpeedS) * (backControl.lap > 0 ? (backControl.lap * lapMulBSlow) + 1.0f : 1.0f));

            timerBirdsS = 0;
            spawnTimeBirdsS = Random.Range(minSpawnTimeBirdsS, maxSpawnTimeBirdsS);
        }
    }

    /// <summary>
    /// Maps a group code from obstaclesOnDistances to its spawner. The codes don't follow the order
    /// of the fields above, so band setups in the Inspector must use these numbers.
    /// </summary>
    void updateFragment(int index) {
        switch (index) {
            case 0:
                updateMeteorites();
                break;
            case 1:
                updateRockets();
                break;
            case 2:
                updateBirds();
                break;
            case 3:
                updateDynamits();
                break;
            case 4:
                updateLava();
                break;
            case 5:
                updateDrills();
                break;
            case 6:
                updateBirdsD();
                break;
            case 7:
                updateBirdsGroup();
                break;
            case 8:
                updateRocketsGroup();
                break;
            case 9:
                updateBats();
                break;
            case 10:
                updateLavaD();
                break;
            case 11:
                updateBirdsS();
                break;
            case 12:
                updateMeteoritesF();
                break;
            case 13:
                updateLavaR();
                break;
            case 14:
                updateDrillsG();
                break;
            case 15:
                updateDrillsGF();
                break;
            case 16:
                updateDynamits2();
                break;
            // Unknown codes are ignored and advance no timer.
            default:
                break;
                
        }
    }


    /// <summary>
    /// Per-frame entry point: picks the current distance band, then runs every spawner listed for
    /// it.
    /// </summary>
    void Update()
    {
        if (!isActive) {
            return;
        }

        // Band 0 is the fallback when distance has not passed any threshold, including when
        // distances is empty.
        int ind = 0;
        // Scanning from the end returns the highest index whose threshold is exceeded. With
        // distances {0, 500, 1500} and distance 800, i = 2 fails and i = 1 matches, so ind = 1.
        // The comparison is strict, so a distance of exactly 500 stays in band 0.
        for (int i = distances.Length - 1; i >= 0; i--)
        {
            if (backControl.distance > distances[i])
            {
                ind = i;
                break;
            }
        }


        // Listed groups run in list order, once per listing each frame. Groups not in this band
        // keep their timers frozen until a later band lists them again.
        foreach (int mcEl in obstaclesOnDistances[ind].elems) {
            updateFragment(mcEl);
        }
    }
}
