/*
 * Runs the single-player race scene. Awake spawns the level and, outside a Bolt client or server
 * session, asks GarageManager for the current car's LOD prefab. The callback places the car at the
 * spawn point, attaches a cop indicator, hands the car's components to the camera and LocalPlayer,
 * and copies the item's stats into CarControl. During the race, SetDistance and DecHealth feed the
 * shared Race. GameOver kills the race, stores the crash position, opens the revive prompt and
 * starts a slow-motion camera drift. ReviveCar and ExtremeRevive put the car back and set a
 * blinking flag, which Update uses to flicker two camera layers for five seconds while the car
 * body stays on a temporary collision layer.
 */
using UnityEngine;
using Holoville.HOTween;
using I2.Loc;

public class GamePlayManager : MonoBehaviour {
	public enum EnvironmentSitation
	{
		SUN_DRY,NIGHT_DRY,SUN_RAIN,NIGHT_RAIN
	};
	public static GamePlayManager instance;
	public Transform playerSpawnPoint;
	/// <summary>
	/// Shown as 0..5 in the inspector; SetPursuitLevel writes it at runtime.
	/// </summary>
	[Range(0,5)]
	public int pursuitStars;


	public EnvironmentSitation environment;
	

	public UITexture glassTexture;
	[HideInInspector]
	public UITexture bloodTexture;

	Tweener bloodTextureTweener ;

	CarVisuals visuals;
	private Race currentRace;
	/// <summary>
	/// Set by both revive paths; Update clears it once blinktimer passes 5 seconds.
	/// </summary>
	bool blinking;
	
	public GameObject LevelToLoad;
	/// <summary>
	/// Assigned only inside the GetCarLOD callback, but the revive, game-over and blink code all
	/// dereference it.
	/// </summary>
	GameObject carLod;
	public GameObject networkCarLod;
	
	public GameObject copIndicatorInstance;
	
	void Awake()
	{
		instance=this;//для камеры, чтобы не искать 60 раз в секунду
		// Unity still calls Awake on a disabled component, so the static instance is registered
		// but no level, car or race is set up.
		if(!enabled)
		{
			return;
		}
		
		Instantiate(LevelToLoad);
		// Without an initialized DataModel, the level is spawned but currentRace stays unset.
		if(!DataModel.IsInitialized || DataModel.Inventory==null)
		{
			return;
		}
		if (!isNetworkGame()) {
			//carLOD load
			CarBuyableItem carItem = DataModel.Inventory.CurrentCar;
			LoadCarLOD(carItem);
		}

		// Cached here for both network and local games; IsGameOver and the revive code read this
		// copy.
		currentRace = DataModel.RaceManager.CurrentRace;
		
		
		//выгружаем звук из лобби
		string clipName = PlaylistController.Instances [0].CurrentPlaylistClip.name.ToLower ();
		// The clip name is compared in lower case, so the playlist only advances when the current
		// track's name has no "gameplay" in it.
		if (!clipName.Contains ("gameplay")) {
			PlaylistController.Instances [0].PlayNextSong ();
		}
	}
	
	private bool isNetworkGame() {
		return BoltNetwork.isClient || BoltNetwork.isServer;
	}
	
	void Start ()
	{
		// Network games skip the repair here.
		if (isNetworkGame()) {
			return;
		}
		RepairCar ();		
	}
	
	void RepairCar ()
	{
		currentRace.RepairCar ();
	}
	private void LoadCarLOD(CarBuyableItem carItem){
		// Everything in this lambda runs only when GarageManager delivers the prefab.
		GarageManager.Instance.GetCarLOD(carItem.id,(GameObject LODprefab)=>{
			carLod = Instantiate(LODprefab,playerSpawnPoint.position,Quaternion.identity) as GameObject;
			CamSmoothFollow.instance.target = carLod.transform;
			
			GameObject copIndicatorIns = Instantiate(copIndicatorInstance,Vector3.zero,Quaternion.identity) as GameObject;
			copIndicatorIns.transform.parent = carLod.transform;
			// Places the indicator 0.2 up and 6.2 back along the car's local z axis, rotated 90
			// degrees about x.
			copIndicatorIns.transform.localPosition = new Vector3(0,0.2f,-6.2f);
			copIndicatorIns.transform.localRotation = Quaternion.Euler(new Vector3(90,0,0));
			copIndicatorIns.transform.localScale = Vector3.one;
			
			var resources = carLod.GetComponent<CarResources>();
			visuals = resources.carVisuals;
			
			carItem.Preview(resources);
			
			visuals.setupVisuals();
			
			// NearMissDetector later reads the motor stored here to find the player's collider and
			// speed.
			LocalPlayer.instance.playerControl = carLod.GetComponent<PlayerControl>();
			LocalPlayer.instance.motor = carLod.GetComponent<PlayerCarMotor>();
			
			var control = carLod.GetComponent<CarControl>();
			
			control.maxSpeed = carItem.maxSpeed;
			// Acceleration and transmission are summed, so 3 and 2 give a performance peak of 5.
			control.motorPerformancePeak = carItem.acceleration + carItem.transmission;
			control.brakeForceFactor = carItem.brakes;
			control.frontSidewaysGrip = carItem.grip;
		});
		// Runs right after the request is made, not inside the callback.
		LocalPlayer.instance.userInput.Clear();
	}
	
	#region game remastered
	/// <summary>
	/// Revives without going through Race.Revive or the revive UI. Velocities are zeroed, and with
	/// centered set the car is first turned toward the next tile's end so that its right vector can
	/// shift it sideways: an xDelta of -3 moves it 3 units to the left.
	/// </summary>
	public void ExtremeRevive(float xDelta = 0, bool centered = false){
		carLod.rigidbody.velocity = Vector3.zero;
		carLod.rigidbody.angularVelocity = Vector3.zero;
		
		lastPosition = carLod.transform.position;
		if (centered) {
			carLod.transform.LookAt (RoadTileLoader.instance.nextTile.endPoint.position);
			lastPosition += carLod.transform.right * xDelta;
		}
		// Height is forced to 0.8 whatever the road height at that point.
		lastPosition.y = 0.8f;
		
		carLod.transform.position = lastPosition;
		carLod.transform.LookAt (RoadTileLoader.instance.nextTile.endPoint);
		// Puts the car body on a temporary layer; Update returns it to PlayerBody when the
		// blinking ends.
		visuals.ignoredColliders[0].gameObject.layer = LayerMask.NameToLayer("IgnoreMobsTemporary");
		blinking=true;
	}
	/// <summary>
	/// Returns the race's status unchanged when a revive is refused; only on Success does it restore
	/// sound, position, camera and time scale.
	/// </summary>
	public ReviveStatus ReviveCar(ReviveReason reason)
	{
		ReviveStatus revStatus = currentRace.Revive(reason);
		if(revStatus!=ReviveStatus.Success)
			return revStatus;
		
		MasterAudio.FadeBusToVolume("DriveSounds",1,0.2f);
		ReviveManager.Instance.HideAndContinue();
		
		GameAnalyticsEvents.ReportRevive(reason);
		
		glassTexture.alpha=0;
		carLod.rigidbody.velocity = Vector3.zero;
		carLod.rigidbody.angularVelocity = Vector3.zero;
		// lastPosition is the crash point saved by GameOver, or the last ExtremeRevive position.
		carLod.transform.position=lastPosition;
		
		carLod.transform.LookAt (RoadTileLoader.instance.nextTile.endPoint);
		visuals.ignoredColliders[0].gameObject.layer = LayerMask.NameToLayer("IgnoreMobsTemporary");
		
		blinking=true;
		
		// Stops the camera drift started by FinishEffect.
		gameOvertweener.Kill();
		
		// FinishEffect nulled the camera target, so it has to be set again here.
		CamSmoothFollow.instance.target = carLod.transform;
		
		ActivateSloMo(false);
		
		// Every CopCollide in the scene is destroyed, clearing the pursuit at the revive point.
		var cops = FindObjectsOfType(typeof(CopCollide)) as CopCollide[];
		
		foreach(var c in cops)
		{
			c.Destruct(null);
		}
		visuals.MeshFR.gameObject.SetActive(true);
		visuals.setupVisuals();	
		return revStatus;
	}
	#endregion
	
	/// <summary>
	/// The label's colour from before the over-speed phase; it is restored when speed drops.
	/// </summary>
	Color scoresColor;
	bool lastOverSpeed;
	
	bool sloMoActive=false;
	Tweener timeTweener;
	Tweener gameOvertweener;
	Tweener gameOverSilentTweener;
	/// <summary>
	/// Public so HOTween can tween it by the name "_timeScale".
	/// </summary>
	public float _timeScale=1;
	
	Vector3 lastPosition;
	
	
	bool blinker;
	float timer;
	float blinktimer;
	
	public float opposingLaneDistance = 7.7f;
	
	/// <summary>
	/// Adds delta*dt*0.1 to the distance, so delta 1 at dt 0.02 adds 0.002. lastOverSpeed makes the
	/// red tint and colour save happen once when delta reaches 0.9, and the restore happen once
	/// when it drops below.
	/// </summary>
	public void SetDistance(float delta)
	{
		currentRace.AddDistance(delta*Time.deltaTime*0.1f);
		
		if(delta>=0.9f)
		{
			// On way timer
			currentRace.AddTimeOnSpeed(Time.deltaTime*0.1f);
			
			if(!lastOverSpeed)
			{
				lastOverSpeed=true;
				scoresColor = GameScoresView.instance.scoresLabel.color;
				GameScoresView.instance.scoresLabel.color = Color.red;
			}
		}
		else
		{
			if(lastOverSpeed)
			{
				lastOverSpeed=false;
				GameScoresView.instance.scoresLabel.color = scoresColor;
			}
		}
	}
	
	public void DecHealth(float damage)
	{
		// Once health is at or below zero, further hits are ignored.
		if(currentRace.Health <= 0)
				return;
		
		currentRace.Health-=damage;
		
		// Killing the previous fade lets a new hit restart the flash at full alpha instead of two
		// tweens fighting over it.
		if(bloodTextureTweener!=null)
			bloodTextureTweener.Kill();
		
		bloodTexture.alpha=1;
		
		bloodTextureTweener = HOTween.To(bloodTexture,0.5f,new TweenParms().Prop("alpha",0).Ease(EaseType.Linear));
	}
	
	public void GameOver()
	{
		// Makes repeat calls do nothing; Kill below moves the race into a state IsGameOver
		// reports.
		if(IsGameOver())
		{
			return;
		}
		currentRace.Kill();
		
		lastPosition=carLod.transform.position;
		ReviveManager.Instance.Show();
		
		glassTexture.alpha=1;
		
		FinishEffect();
		
		MasterAudio.PlaySoundAndForget("car_crash", 1, Time.timeScale);
	}
	
	public void FinishEffect(){
		CamSmoothFollow.instance.target=null;
		
		// Moves the camera over 1.7 seconds to its position plus half its current velocity; a
		// velocity of (0,0,40) gives a point 20 units ahead.
		gameOvertweener = HOTween.To(CamSmoothFollow.instance.transform,1.7f,new TweenParms().Prop("position",CamSmoothFollow.instance.transform.position+CamSmoothFollow.instance.currentVelocity/2f).Ease(EaseType.EaseOutSine));
		
		
		// ReviveCar fades this bus back to 1 over 0.2 seconds.
		MasterAudio.FadeBusToVolume("DriveSounds",0,0.5f);
		
		ActivateSloMo(true);
		
	}
	
	public bool IsGameOver()
	{
		if(!DataModel.IsInitialized || DataModel.RaceManager.CurrentRace==null)
		{
			return false;
		}
		
		return currentRace.Status==RaceState.Finished || currentRace.Status==RaceState.Killed || currentRace.Status==RaceState.Aborted;
	}
	
	void Update()
	{
		if(sloMoActive)
		{
			// While a slow-motion tween runs, its value is copied into the global time scale every
			// frame.
			Time.timeScale = _timeScale;
		}
		if(blinking)
		{
			// Starting with blinker false, the layers come back after 0.1 s and are hidden again
			// 0.2 s later. Scaled deltaTime is used, so slow motion stretches the cycle.
			timer+=Time.deltaTime;
			
			if(blinker)
			{
				if(timer>0.2f)
				{
					blinker=!blinker;
					Camera.main.cullingMask &= ~(1 << LayerMask.NameToLayer("Lightable"));
					Camera.main.cullingMask &= ~(1 << LayerMask.NameToLayer("VfxLayer"));
					timer=0;
				}
			}
			else
			{
				if(timer>0.1f)
				{
					blinker=!blinker;
					Camera.main.cullingMask |= 1 << LayerMask.NameToLayer("Lightable");
					Camera.main.cullingMask |= 1 << LayerMask.NameToLayer("VfxLayer");
					timer=0;
				}
			}
			
			blinktimer+=Time.deltaTime;
			
			// After 5 seconds, the mesh, the PlayerBody layer and both camera layers are restored,
			// and the timers are reset for the next revive.
			if(blinktimer>5)
			{
				blinking=false;
				blinker=false;
				visuals.bobyMesh.enabled=true;
				blinktimer = 0;
				timer=0;
				
				carLod.GetComponent<CarVisuals>().ignoredColliders[0].gameObject.layer=LayerMask.NameToLayer("PlayerBody");
				
				Camera.main.cullingMask |= 1 << LayerMask.NameToLayer("Lightable");
				Camera.main.cullingMask |= 1 << LayerMask.NameToLayer("VfxLayer");
			}
		}
	}
	
	void ActivateSloMo(bool slowDown)
	{
		// Slowing down again while slowed does nothing; a return to normal speed always runs, since
		// the slow-down's OnComplete clears sloMoActive with time still slowed.
		if(slowDown && sloMoActive)
			return;
		sloMoActive=true;
		
		if(slowDown)
		{
			
			// Drops to 0.6 at once, then eases toward 0 over 1.7 seconds.
			_timeScale=0.6f;
			
			timeTweener = HOTween.To(this,1.7f,new TweenParms().Prop("_timeScale",0f).
			                                      Ease(EaseType.EaseOutExpo).TimeScale(1).OnComplete(completeTween));	
		}
		else
		{
			// Kills any running slow-down so it cannot keep pulling _timeScale toward 0 against
			// the 0.7-second return to 1.
			if(timeTweener!=null)
				timeTweener.Kill();
			timeTweener = null;			
			
			
			HOTween.To(this,0.7f,new TweenParms().Prop("_timeScale",1)
			           .TimeScale(1).OnComplete(completeTween));
		}
	}
	void completeTween()
	{
		sloMoActive=false;
	}
	
	/// <summary>
	/// Turns off the car's rear flares and its light point and beam objects.
	/// </summary>
	public void DisablePlayerLights ()
	{
		visuals.backReflectionFlares.SetActive(false);
		visuals.backFlares.SetActive(false);
		visuals.lightPoint.SetActive (false);
		visuals.lightBeam.SetActive (false);
	}
	
	[ContextMenu("SetPursuitLevelTest 1")]
	public void SetPursuitLevelTest1 ()
	{
		SetPursuitLevel (1);
	}

	[ContextMenu("SetPursuitLevelTest 3")]
	public void SetPursuitLevelTest3 ()
	{
		SetPursuitLevel (3);
	}


	// Needed for network
	public void SetPursuitLevel (int level)
	{
		pursuitStars = level;
		CopStarsGuiManager.instance.SetPursuitLevel (level, true);
	}

}
