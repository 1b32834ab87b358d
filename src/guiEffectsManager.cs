using UnityEngine;

/// <summary>
/// HUD effects: the near-miss sign with its combo, shown for a moment.
/// </summary>
public class guiEffectsManager : MonoBehaviour
{
	static guiEffectsManager instance;

	public GameObject nearMissSign;
	public UILabel comboLabel;
	public float showTime = 1.5f;

	float timer;

	public static guiEffectsManager getInstance()
	{
		return instance;
	}

	void Awake()
	{
		instance = this;
		nearMissSign.SetActive(false);
	}

	public void NearMiss(int combo)
	{
		nearMissSign.SetActive(true);
		// A first near miss shows no combo.
		comboLabel.text = combo > 1 ? "x" + combo : "";
		timer = showTime;
	}

	void Update()
	{
		if (timer <= 0f)
			return;
		timer -= Time.deltaTime;
		if (timer <= 0f)
			nearMissSign.SetActive(false);
	}
}
