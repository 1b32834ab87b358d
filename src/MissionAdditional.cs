/*
 * Adds extra tasks to generated missions. EldenexSettingsActions pairs each action with a toggle
 * and a number view, saves those numbers to PlayerPrefs and copies them by index into the nowValue
 * of MissionAdditional.Instance's actions. For each action, MissionAdditional asks for a
 * UserAction at a difficulty taken from the race's stars and appends it to the race's userAction
 * list.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[Serializable]
public class NumberToggle
{
	[SerializeField]
	public UIToggle toggle;
	[SerializeField]
	public FloatView floatView;

	public bool IsSelected
	{
		get 
		{
			return toggle.value;
		}
	}
}

public class EldenexSettingsActions : MonoBehaviour
{
	public List<NumberToggle> numberToggles;

    public int SelectedIndex
    {
        get
        {
            for (int i = 0; i < numberToggles.Count; i++)
                if (numberToggles[i].IsSelected)
                    return i;

            // 100 means no toggle is selected.
            return 100;
        }
    }

    private void OnEnable()
    {
        Restore();
    }

    void OnDisable()
    {
        Apply();
    }

    private void Apply()
    {
        MissionAdditional additional = MissionAdditional.Instance;

        // Indexes numberToggles with each action's index, so there must be at least as many
        // toggles as actions; values are truncated to int.
        for (int i = 0; i < additional.additionalActions.Count; i++)
			additional.additionalActions[i].nowValue = (int)numberToggles[i].floatView.Value;


        string settings = string.Empty;
        foreach (NumberToggle toggle in numberToggles)
            settings += toggle.floatView.Value + ";";
        
        PlayerPrefs.SetString("EldenexSettingsAction", settings);
    }

    private void Restore()
    {
        string settings = PlayerPrefs.GetString("EldenexSettingsAction");
        if (string.IsNullOrEmpty(settings))
            return;

        string[] props = settings.Split(';');

        // Needs at least as many saved values as there are toggles.
        for (int i = 0; i < numberToggles.Count; i++)
			numberToggles[i].floatView.Value = float.Parse(props[i]);
    }
}

// Gives generated missions their extra actions, at the difficulty of the mission's stars.
public class MissionAdditional : MonoBehaviour
{
	public List<MissionAdditionalAction> additionalActions;

	public static MissionAdditional Instance { get; private set; }

	void Awake()
	{
		// The last MissionAdditional to wake becomes the shared instance.
		Instance = this;
	}

	public void GenerateMissionDistance(PickRaceMode race)
	{
		AddActions(race);
	}

	public void GenerateMissionTimeTrial(PickRaceMode race)
	{
		AddActions(race);
	}

	// 1-2 stars are Easy, 3-4 Medium, 5-6 Hard.
	private void AddActions(PickRaceMode race)
	{
		Constants.MissionDifficulty difficulty = Constants.MissionDifficulty.Hard;
		if (race.difficultyStars <= 2)
			difficulty = Constants.MissionDifficulty.Easy;
		else if (race.difficultyStars <= 4)
			difficulty = Constants.MissionDifficulty.Medium;

		foreach (MissionAdditionalAction action in additionalActions)
		{
			UserAction userAction = action.ActionWithDifficulty(race, difficulty);
			// A value set in the custom race settings (EldenexSettingsActions) replaces the drawn one.
			if (action.nowValue > 0)
				userAction.requirement = action.nowValue;
			// Actions are appended, so calling this twice for one race adds them twice.
			race.userAction.Add(userAction);
		}
	}
}
