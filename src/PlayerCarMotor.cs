using UnityEngine;

/// <summary>
/// Scores the local player's driving each frame: distance and speed through GamePlayManager, and the
/// time spent on the oncoming side of the road.
/// </summary>
public class PlayerCarMotor : MonoBehaviour
{
	public CarControl control;
	public ME.MECollider mecollider;
	public GameObject opposingLaneGui;
	public UILabel opposingLaneTime;

	float laneTime;

	void Awake()
	{
		control = GetComponent<CarControl>();
	}

	void Update()
	{
		if (LocalPlayer.instance.motor != this)
			return;
		GamePlayManager manager = GamePlayManager.instance;
		manager.SetDistance(control.currentSpeed);

		// The road runs along z; everything left of x = opposingLaneDistance is the oncoming side.
		// Standing there does not count.
		bool onLane = transform.position.x < manager.opposingLaneDistance && control.currentSpeed > 0f;
		if (onLane)
		{
			laneTime += Time.deltaTime;
			DataModel.RaceManager.CurrentRace.AddTimeOnLane(Time.deltaTime);
		}
		else
		{
			laneTime = 0f;
		}
		// The HUD parts register themselves later, so they may not be here yet.
		if (opposingLaneGui != null)
			opposingLaneGui.SetActive(onLane);
		if (onLane && opposingLaneTime != null)
			opposingLaneTime.text = laneTime.ToString("F1");
	}
}
