/*
 * Shows a popup with a title and a description, then schedules Hide through WaitAndCall with a 3
 * second delay. The last instance to run Awake is reachable through the static Instance.
 */
using UnityEngine;

public class AchievementWindow : MonoBehaviourExt
{
    public Showable achievementShowable;
    public UILabel titleLabel;
    public UILabel descriptionLabel;

    public static AchievementWindow Instance { get; private set; }

    void Awake()
    {
        AchievementWindow.Instance = this;
    }

    public void ShowAchievement(string title, string description)
    {
        // A null or empty argument leaves that label's previous text in place.
        if (!string.IsNullOrEmpty(title))
        {
            titleLabel.text = title;
        }
        if (!string.IsNullOrEmpty(description))
        {
            descriptionLabel.text = description;
        }

        achievementShowable.Show();
        StartCoroutine(WaitAndCall(3f, () => achievementShowable.Hide()));
    }

    [ContextMenu("Test")]
    void Test()
    {
        this.ShowAchievement(null, null);
    }
}
