using System;
using UnityEngine;

[Serializable]
public class RaceParameters
{
    [SerializeField]
    private int expPerStar = 50;

    [SerializeField]
    private int expPerDifficultyStar = 25;

    // Experience for a finished mission: none without a star, more with each star and each
    // difficulty star, e.g. 2 difficulty stars and 1 star give 50 + 2 * 25 = 100.
    public int ExpForMission(int difficultyStars, int stars)
    {
        if (stars <= 0)
            return 0;

        return stars * (expPerStar + difficultyStars * expPerDifficultyStar);
    }
}
