/*
 * Map marker for a race offer. It animates in and out and, when clicked, stores its PickRaceMode
 * in Race.pickRaceMode before opening the mission selection window; RaceMode later reads it from
 * there.
 */
using UnityEngine;

public class MapPickElement : MonoBehaviour
{
    public PickRaceMode pickRaceMode;
    public float timeToDisappear;
    public UISprite meSprite;
    public UITexture IconTexture;
    public UIWidget ContainerWidget;
    public UILabel TitleLabel;
    public UILabel DescriptionLabel;
    public MissionDifficultyLine DifficultyLine;
    [HideInInspector]
    public Transform point;

    public virtual void Start()
    {
        // The marker stays invisible until an appear animation plays.
        meSprite.alpha = 0;
    }

    public virtual void Appear(bool animate = true, float fill = 1)
    {
        if (animate)
        {
            meSprite.animation.Play("pickUp");
            ContainerWidget.animation.Play("pickDescDown");
        }
        else
        {
            meSprite.animation.Play("pickUp");
            var pickUpState = meSprite.animation["pickUp"];
            // Jumping each state to its end shows the final pose at once instead of animating it.
            pickUpState.time = pickUpState.length;
            
            ContainerWidget.animation.Play("pickDescDown");
            var descDownState = ContainerWidget.animation["pickDescDown"];
            descDownState.time = descDownState.length - 0.05f;
        }
    }

    public virtual void Disappear()
    {
        meSprite.animation.Play("pickDown");
        ContainerWidget.animation.Play("pickDescUp");
        // Removes this marker's point from the shared PickGenerator.used collection.
        deReregisterPoint();
    }

    public void deReregisterPoint()
    {
        PickGenerator.used.Remove(point);
    }

    /// <summary>
    /// Empty hook that subclasses override.
    /// </summary>
    public virtual void Update()
    {
    }

    public virtual void OnClick()
    {
        Race.pickRaceMode = pickRaceMode;
        ME.Windows.Show(ME.Windows.WindowType.SelectMissionWindow);
    }
}
