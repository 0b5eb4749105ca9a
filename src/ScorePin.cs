/*
 * Maps a distance to a rank from an array of PinElement thresholds and shows that rank's pin and
 * name. On start it shows the saved best rank, or hides the display when the saved rank is -1.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

[Serializable]
public class PinElement
{
    /// <summary>
    /// Distance that must be exceeded to reach this rank; setRank picks the highest index whose
    /// value is exceeded.
    /// </summary>
    public int distanceRange;
    public Sprite distancePin;
    public string rankName;
}

public class ScorePin : MonoBehaviour
{

    public PinElement[] elements;

    public SpriteRenderer pinImage;

    public Text rankText;

    public Text currentBestRank;
    public Image currentBestRankImg;

    // Use this for initialization
    void Start()
    {
        int rank = PlayerPrefsFile.instance.getBestRank();
        if (rank == -1)
        {
            currentBestRank.text = string.Empty;
            currentBestRankImg.enabled = false;
        }
        else
        {
            currentBestRank.text = elements[rank].rankName;
            currentBestRankImg.enabled = true;
        }
    }

    public int setRank(int distance, int currentRank_)
    {
        // Scans from the last element down and takes the first threshold strictly below the
        // distance. Example: with thresholds 0, 100 and 500, a distance of 300 gives rank 1. The
        // best label shows the larger of that rank and currentRank_, and the rank is saved only
        // when it is above currentRank_.
        for (int i = elements.Length - 1; i >= 0; i--)
        {
            if (distance > elements[i].distanceRange)
            {
                pinImage.sprite = elements[i].distancePin;
                rankText.text = elements[i].rankName;
                currentBestRank.text = elements[Math.Max(i, currentRank_)].rankName;
                currentBestRankImg.enabled = true;

                if (i > currentRank_)
                    PlayerPrefsFile.instance.setBestRank(i, true);
                return i;
            }
        }
        //if new distance is too low
        pinImage.sprite = elements[0].distancePin;
        // A distance at or below every threshold falls back to rank 0 without changing the
        // best-rank display.
        rankText.text = elements[0].rankName;
        return 0;
    }

    public int getRankDist(int rank)
    {
        return elements[rank].distanceRange;
    }

    public string getRankName(int index)
    {
        return elements[index].rankName;
    }
}
