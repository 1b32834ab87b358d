using UnityEngine;

// Shows as many of its star objects as the mission has difficulty stars.
public class MissionDifficultyLine : MonoBehaviour
{
    public GameObject[] stars;

    public void SetDifficulty(int count)
    {
        for (int i = 0; i < stars.Length; i++)
            stars[i].SetActive(i < count);
    }
}
