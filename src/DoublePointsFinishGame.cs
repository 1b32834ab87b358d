/*
 * Offers a video on the finish screen that doubles the race's score and money combos, then
 * refreshes the result list and replays the label count-up.
 */
using UnityEngine;

public class DoublePointsFinishGame : MonoBehaviour
{
    public GameFinishScrollDelegate finishScrollDelegate;

    public DynamicScrollView scrollView;

    public AnimationMultipleLabels animationLabels;

    private void Start()
    {
        this.gameObject.SetActive(VideoManager.CanShowVideo());
    }

    private void OnClick()
    {
        VideoManager.ShowVideo(() =>
        {
            this.gameObject.SetActive(false);
            Race.raceCombos.Multiply(BoosterType.Scores, 2);
            Race.raceCombos.Multiply(BoosterType.Money, 2);

            this.finishScrollDelegate.UpdateView();

            int count = this.finishScrollDelegate.Count;
            var raceCombos = Race.raceCombos;

            // Treats the extra gold and extra points rows as the last two of the list, matching
            // the order in which Init adds them. Their views are re-initialized with the doubled
            // bonuses.
            this.Process(this.scrollView.GetObjectAt(count - 2), "ExtraGoldKey", raceCombos.goldBonus.PlusPercent());
            this.Process(this.scrollView.GetObjectAt(count - 1), "ExtraPointsKey", raceCombos.pointsBonus.PlusPercent());

            // After an earlier run, AnimationMultipleLabels credits only the gold added since that
            // run.
            this.animationLabels.StartAnimation();
        });
    }

    private void Process(GameObject go, string caption, string value)
    {
        ScrollItemPropertyView view = go.GetComponent<ScrollItemPropertyView>();
        ItemProperty item = new ItemProperty(Localization.Get(caption), value, null);
        view.Init(item);
    }
}
