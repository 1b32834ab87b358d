/// <summary>
/// The near-miss combo of the current race: each near miss raises it, a hit breaks it.
/// </summary>
public class ComboManager
{
	static ComboManager instance;

	int comboLevel;
	Race race;

	public static ComboManager getInstance()
	{
		if (instance == null)
			instance = new ComboManager();
		return instance;
	}

	/// <summary>
	/// Raises the combo and scores the near miss with the current race; a new race starts from 0.
	/// </summary>
	public int AddNearMissCombo()
	{
		Race current = DataModel.RaceManager.CurrentRace;
		if (current != race)
		{
			race = current;
			comboLevel = 0;
		}
		comboLevel++;
		race.RegisterNearMiss(comboLevel);
		return comboLevel;
	}

	public void breakNearMissCombo()
	{
		comboLevel = 0;
	}
}
