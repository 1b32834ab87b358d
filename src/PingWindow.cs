/*
 * Shows the next queued ping reward, with the money icon only for gold. An empty queue leaves the
 * window unchanged.
 */
using UnityEngine;

public class PingWindow : MonoBehaviour
{
    public UILabel label;
    public GameObject moneySprite;

    void Start()
    {
        if (PingManager.rewards.Count == 0)
            return;

        PingReward reward = PingManager.rewards.Dequeue();
        label.text = reward.value;
        moneySprite.SetActive(reward.isMoney);
    }
}
