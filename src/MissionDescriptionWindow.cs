/*
 * On Awake, fills the mission briefing from Race.pickRaceMode. It shows the localized mission
 * type, distance and time only when missionType has those flags, and pursuit stars only when cops
 * are enabled. It then fills as many action lines as there are labels, sets the difficulty stars
 * and lays the grid out again.
 */
using I2.Loc;
using UnityEngine;

public class MissionDescriptionWindow : MonoBehaviour
{
	public UILabel missionLabel;
	public UILabel distanceLabel;
	public UILabel timeLabel;
	public CopStarsGuiManager pursuitLevel;
	public UILabel[] missionDescriptions;
    public MissionDifficultyLine missionDifficulty;

    public UIGrid grid;

	private void Awake()
	{
		PickRaceMode race = Race.pickRaceMode;

		missionLabel.text = Localization.Get(race.missionType.ToString());
        
		// missionType is used as bit flags, so a mission can require distance and time together.
		if ((race.missionType & Constants.MissionType.Distance) > 0)
		{
			distanceLabel.text = string.Format(Localization.Get("DistanceStatKey"), race.kilometers.ToString("F2"));   
		} else {
            distanceLabel.gameObject.SetActive (false);
		}

		if ((race.missionType & Constants.MissionType.Time) > 0)
		{
            //minutes
            int totalSeconds = (int)race.time;
            int minutes = totalSeconds / 60;
            int seconds = totalSeconds % 60;
            // 125.7 s truncates to 125 and shows as "2:05"; "##00" keeps the seconds at two
            // digits.
            string timeText = minutes + ":" + seconds.ToString("##00").Trim();

            timeLabel.text = string.Format(Localization.Get("TimeStatKey"), timeText);   
		} else {
            timeLabel.gameObject.SetActive(false);
		}

		if (race.copsEnabled)
		{
            pursuitLevel.SetPursuitLevel (race.pursuitLevel, false);
		} else {
            pursuitLevel.transform.parent.gameObject.SetActive (false);
		}

		var descriptions = race.userAction;
		
		for (int i=0;i<missionDescriptions.Length;i++)
		{
			if (descriptions.Count <= i)
			{
				missionDescriptions[i].gameObject.SetActive (false);
			} else {
				// The bracketed hex code is an NGUI colour tag applied to the description text.
				missionDescriptions[i].text = Localization.Get("MissionStatKey") + "[bbffff]" + descriptions[i].DescriptionDesc;   
			}
		}

        missionDifficulty.SetDifficulty(race.difficultyStars);
        // Runs after rows are hidden, so the grid lays out again.
        grid.Reposition();
	}
}
