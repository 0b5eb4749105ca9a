/*
 * Switches between groups of BackScroll layers as mainBackground.distance grows. distances and
 * escapeDistances are threshold lists. Update starts the layers of a newly reached distance group
 * and tells the group at the previous escape index to finish scrolling. Reaching the last escape
 * threshold resets both indices, restarts group 0 and blocks Update until reset or setMove(true)
 * clears the block.
 */
using UnityEngine;

[System.Serializable]
public class BackgroundTiledContainer
{
    public BackScroll[] backgrounds;
}
public class BackgroundController : MonoBehaviour
{

    public float[] distances;
    public float[] escapeDistances;
    public BackgroundTiledContainer[] backgrounds;
    public FallingDownController fallingController;

    public ScrollBackgrounds mainBackground;

    public int currentIndex;
    public int currentIndexEscape;
    int escapingIndex = 0;

    /// <summary>
    /// While this is true, Update does nothing. setMove(false) and the end of an escape cycle set
    /// it; reset and setMove(true) clear it.
    /// </summary>
    public bool blockSystem = true;

    float startEscapeTime;

    // Use this for initialization
    void Start()
    {
        currentIndex = 0;
        currentIndexEscape = 0;
    }

    public void reset()
    {
        blockSystem = false;
    }
    public void setMove(bool smove)
    {

        int indexGlobal = 0;
        // Scans from the end, so the highest index whose threshold is passed wins. With distances
        // {0, 100, 250} and a distance of 180 the index is 1; it stays 0 if no threshold is
        // passed.
        for (int i = distances.Length - 1; i >= 0; i--)
        {
            if (mainBackground.distance > distances[i])
            {
                indexGlobal = i;
                break;
            }
        }
        if (smove)
        {
            blockSystem = false;
            foreach (BackScroll g in backgrounds[indexGlobal].backgrounds)
            {

                g.startMoving();
            }
            if (indexGlobal > 0)
            {

                // The previous group keeps moving only while it is still on screen, then runs out
                // without recycling.
                foreach (BackScroll g in backgrounds[indexGlobal - 1].backgrounds)
                {
                    g.maybeStartMoving();
                }
            }
        }
        else
        {
            // Blocking Update stops it from restarting layers while the background is halted.
            blockSystem = true;
            foreach (BackScroll g in backgrounds[indexGlobal].backgrounds)
            {
                g.stopMoving();
            }
            if (indexGlobal > 0)
            {

                foreach (BackScroll g in backgrounds[indexGlobal - 1].backgrounds)
                {
                    g.stopMoving();
                }
            }
        }
    }

    public void escaped()
    {

        escapingIndex--;
    }
    // Update is called once per frame
    void Update()
    {

        if (!blockSystem)
        {
            int indexGlobal = 0;
            for (int i = distances.Length - 1; i >= 0; i--)
            {
                if (mainBackground.distance > distances[i])
                {
                    indexGlobal = i;
                    break;
                }
            }
            // Only an increase is acted on; a smaller index leaves currentIndex unchanged.
            if (indexGlobal != currentIndex)
            {
                if (indexGlobal > currentIndex)
                {
                    foreach (BackScroll g in backgrounds[indexGlobal].backgrounds)
                    {
                        g.startMoving();
                        // Counted once per layer started; escaped() lowers it.
                        escapingIndex++;
                    }
                    currentIndex = indexGlobal;
                }

            }
            int indexEscape = 0;
            for (int i = escapeDistances.Length - 1; i >= 0; i--)
            {
                if (mainBackground.distance > escapeDistances[i])
                {
                    indexEscape = i;
                    break;
                }
            }
            if (indexEscape != currentIndexEscape)
            {
                if (indexEscape > currentIndexEscape)
                {
                    // Only the group at the old escape index is ended, even if the distance
                    // skipped several thresholds.
                    foreach (BackScroll g in backgrounds[currentIndexEscape].backgrounds)
                    {
                        g.endScrolling();

                    }
                    currentIndexEscape = indexEscape;
                    if (currentIndexEscape == escapeDistances.Length - 1)
                    {
                        currentIndex = 0;
                        currentIndexEscape = 0;
                        foreach (BackScroll g in backgrounds[0].backgrounds)
                        {
                            g.startMoving();

                        }
                        blockSystem = true;
                    }
                }

            }
        }
    }
}
