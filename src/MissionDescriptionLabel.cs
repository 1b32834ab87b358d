/*
 * Fills a fixed set of mission rows from Race.pickRaceMode.userAction. Row i shows action i's
 * localized description and a done mark, and rows beyond the action count are hidden. The whole
 * object is hidden when there is no pick mode or action list.
 */
using System.Collections.Generic;
using UnityEngine;

public class MissionDescriptionLabel : MonoBehaviour
{
    public MissionDesc[] missions;



    private void Start()
    {
        PickRaceMode pickRaceMode = Race.pickRaceMode;
        if (pickRaceMode == null || pickRaceMode.userAction == null)
        {
            gameObject.SetActive(false);
            return;
        }

        List<UserAction> actions = pickRaceMode.userAction;
        for (int i = 0; i < missions.Length; i++)
        {
            if (actions.Count <= i)
            {
                // With 3 rows and 2 actions, the third row is hidden.
                missions[i].SetActive(false);
            } else {
                missions[i].label.text = Localization.Get("MissionStatKey") + actions[i].DescriptionDesc;
                missions[i].mark.SetActive (actions [i].Status == UserActionStatus.Done);
                missions[i].SetActive(true);
            }
        }
    }
}

[System.Serializable]
public class MissionDesc
{
	public UILabel label;
	public GameObject mark;
	public GameObject root;
	
	
    public void SetActive(bool state)
    {
        label.gameObject.SetActive(state);
        root.SetActive(state);
    }
}
