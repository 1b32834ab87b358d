/*
 * Handles the player car's collisions: grinding along a road border, hits with traffic cars, and
 * the game-over checks that follow. The collision callbacks set isInScratch and isTotal. Update
 * uses the scratch flag to drain health, match the scrape sound's volume and force a revive after
 * two slow seconds. lastRigidBodyVelocity, captured every frame, lets OnCollisionEnter compare
 * heading before and after an impact. Awake must run first, because it caches the layer ids, the
 * combo manager and the audio bus.
 */
using UnityEngine;
public class CarCollide : MonoBehaviour {
	public CarVisuals carvisual;
	public Collider bodyCollider;
	public AudioSource ScratchBodyAudio;
	public float criticalStrength = 35.0f;
	public float criticalDot = 0.7f;
	public GameObject wheel_VFX;
	
	
	private Vector3 lastRigidBodyVelocity;
	private int roadlayer;
	private int moblayer;
    /// <summary>
    /// Set on entering or staying against a road border and cleared on leaving it.
    /// </summary>
    private bool isInScratch = false;
	private ComboManager manager;
	private GroupBus ingamebus;


    /// <summary>
    /// Seconds spent scraping below 1 unit/s. It is reset when the car speeds up or stops scraping.
    /// </summary>
    float zeroVeclocityScratchTimer;
	void Awake () {
		roadlayer = LayerMask.NameToLayer("RoadBorder");
		moblayer = LayerMask.NameToLayer("MobLayer");
		carvisual.sparksStayEffect.gameObject.SetActive(false);
		carvisual.sparksStayEffect.Stop();
		manager = ComboManager.getInstance();
		ingamebus = MasterAudio.GrabBusByName("DriveSounds");
    }

	void Update(){
		// Collision callbacks run in the physics step before the next Update, so they compare
		// against this velocity from before the impact.
		lastRigidBodyVelocity = rigidbody.velocity;
        if (isInScratch)
        {
            ScratchBodyAudio.volume = MasterAudio.MasterVolumeLevel * ingamebus.volume;
            // Scraping costs 6 health per second.
            GamePlayManager.instance.DecHealth(6 * Time.deltaTime);
            if (rigidbody.velocity.magnitude < 1)
            {
                zeroVeclocityScratchTimer += Time.deltaTime;
                // After more than 2 s stuck against the border below 1 unit/s, ExtremeRevive is
                // called on each frame that this still holds.
                if (zeroVeclocityScratchTimer > 2)
                {
                    GamePlayManager.instance.ExtremeRevive(0, false);
                }
            }
            else
            {
                zeroVeclocityScratchTimer = 0;
            }

        }
        else
        {
            zeroVeclocityScratchTimer = 0;
        }

        // Catches health reaching zero from any source, including the scrape drain, and ends the
        // race while it is not already over.
        if (DataModel.RaceManager.CurrentRace.Health <= 0 && !GamePlayManager.instance.IsGameOver())
        {
            isTotal = true;
            GamePlayManager.instance.GameOver();
        }
	}

	/// <summary>
	/// Marks a collision that ended the run. OnCollisionEnter uses it to choose between crash and
	/// spark effects and clears it at the end.
	/// </summary>
	private bool isTotal = false;
	
	void OnCollisionStay(Collision collision) {
		if (GamePlayManager.instance.IsGameOver())
            return;

		// Squared relative speed drives spark emission: 30 units/s gives 900/30 = 30. The cap of
		// 100 is reached at about 55 units/s.
		float shockMagnitude = collision.relativeVelocity.sqrMagnitude;
		if(collision.gameObject.layer ==  roadlayer) {
			
			Vector3 v = rigidbody.velocity;
			// Upward velocity and spin are removed and roll is zeroed, so contact with the border
			// cannot launch, spin or tip the car.
			if (v.y > 0) v.y = 0;
			rigidbody.velocity = v;
			rigidbody.angularVelocity = Vector3.zero;
			transform.localRotation = Quaternion.Euler(transform.localRotation.eulerAngles.x, transform.localRotation.eulerAngles.y, 0);

			// Effects start once per scrape; OnCollisionEnter can already have started them.
			if(!isInScratch) {
				isInScratch = true;
				carvisual.sparksStayEffect.gameObject.SetActive(true);
                carvisual.sparksStayEffect.Play();
				ScratchBodyAudio.Play();
				
			}
			
			foreach(ContactPoint contact in collision.contacts) {
				// Only contacts on the body collider move the sparks, so wheel contacts do not.
				if(contact.thisCollider == bodyCollider) {
					carvisual.sparksStayEffect.transform.position = contact.point;

					float emission = Mathf.Min(shockMagnitude / 30f, 100);
					carvisual.sparksStayEffect.emissionRate = emission;
				}
			}
		}
	}

	void OnCollisionEnter(Collision collision){

        if (collision.gameObject.layer == moblayer)
        {
			// Any traffic hit breaks the near-miss combo before the damage is weighed.
			manager.breakNearMissCombo();

			if(collision.contacts.Length == 0 )
				return;

			ContactPoint contact = collision.contacts[0];
			
			foreach(var contactPoint in collision.contacts)
			{
				contact = contactPoint;
				break;
			}


			
			
			// spin is squared angular speed. headingDot compares both cars' forward axes, dot
			// compares the direction of travel before and after, and noseDot compares this car's
			// forward axis with the contact normal.
			float spin = rigidbody.angularVelocity.sqrMagnitude;
			
			float headingDot = Vector3.Dot(collision.transform.forward, this.transform.forward);
			
			var lastDirection = lastRigidBodyVelocity.normalized;
			var direction = rigidbody.velocity.normalized;
			var dot = Vector3.Dot(lastDirection, direction);
			var noseDot = Vector3.Dot(this.transform.forward, contact.normal);


			// Squared spin above 40 ends the game. If the direction barely changed, the car takes
			// the other car's velocity, but only when spin also exceeds 100 or dot exceeds 0.97.
			if( spin  > 40) {
				if(dot > 0.9){
				if(spin > 100 || dot > 0.97f)
					rigidbody.velocity = collision.rigidbody.velocity;
				}

				GamePlayManager.instance.GameOver();
			}

			else  if(headingDot > 0.8f && noseDot < - 0.85f){
				GamePlayManager.instance.DecHealth(15);
			}
			
			else if (headingDot < -0.8f && noseDot < -0.85f)
            {
                GamePlayManager.instance.DecHealth(10);

            }
            else
            {
                if (SliderCentric.instance != null)
                {
                    SliderCentric.instance.ResetWheel();
                }
                if (KeysControll.instance != null)
                {
                    KeysControll.instance.Reset();
                }
                GamePlayManager.instance.DecHealth(5);
            }

            // Player lights go off at 60 health or below.
            if (DataModel.RaceManager.CurrentRace.Health <= 60)
            {
                GamePlayManager.instance.DisablePlayerLights();
            }
            

            if (DataModel.RaceManager.CurrentRace.Health <= 0)
            {
                isTotal = true;
                GameAnalyticsEvents.ReportСarCrashNoFuel();
				GamePlayManager.instance.GameOver();
            }

			// The hit sound plays only above 2 units/s, which is a squared speed of 4.
			if(rigidbody.velocity.sqrMagnitude > 4)
			{
           		MasterAudio.PlaySoundAndForget("Hit", 1, Time.timeScale, 0);
			}

			// A turn in travel direction of more than about 120 degrees (dot below -0.5) is a
			// total wreck. The game ends, the front-right wheel effect is detached and launched
			// forward at half the pre-impact speed with an upward impulse and spin, and the wheel
			// mesh is hidden.
			if(!isTotal && dot < - 0.5f){
				isTotal = true;
				GameAnalyticsEvents.ReportCollideTotal();
				GamePlayManager.instance.GameOver();

				if(wheel_VFX!=null) {
					wheel_VFX.transform.parent = null;
					wheel_VFX.SetActive(true);
					wheel_VFX.transform.position = carvisual.PivotFR.transform.position;
					wheel_VFX.transform.rotation = carvisual.PivotFR.transform.rotation;
					wheel_VFX.transform.Rotate(0,180,0);
					wheel_VFX.rigidbody.velocity = this.transform.forward * lastRigidBodyVelocity.magnitude / 2;
					wheel_VFX.transform.LookAt( wheel_VFX.transform.position + wheel_VFX.rigidbody.velocity.normalized);
					wheel_VFX.rigidbody.AddForce(new Vector3(30, 1500, 0), ForceMode.Impulse);
					wheel_VFX.rigidbody.maxAngularVelocity = 600;
					wheel_VFX.rigidbody.angularVelocity = new Vector3(60, 0, 0);
					carvisual.MeshFR.gameObject.SetActive(false);
				}
			}
            
			// Total crashes play the crash effect at the chosen contact point; other hits play
			// sparks there.
			if(isTotal)
			{
				if(carvisual != null && carvisual.crashEffect != null) {
					carvisual.crashEffect.transform.position = contact.point;
					carvisual.crashEffect.Play();
				}

				GameAnalyticsEvents.ReportСarCrash();
            

			}
			else {
				GameAnalyticsEvents.ReportCarCollide();
				if (carvisual != null && carvisual.sparksEffect != null)
				{
					carvisual.sparksEffect.transform.position = contact.point;
					carvisual.sparksEffect.Play();
				}
			}
            // Cleared so the next collision starts out unclassified.
            isTotal = false;
		}
        
		// Entering a border starts a scrape and breaks the near-miss combo.
		if(collision.gameObject.layer ==  roadlayer) {
			isInScratch = true;
			manager.breakNearMissCombo();
			carvisual.sparksStayEffect.gameObject.SetActive(true);
			carvisual.sparksStayEffect.Play();
			ScratchBodyAudio.Play();
			
		}
	}
	
	void OnCollisionExit(Collision collision){
		// Leaving the border stops the sparks and the sound; Update then stops draining health.
		if(collision.gameObject.layer ==  roadlayer) {
			isInScratch = false;
			carvisual.sparksStayEffect.Stop();
			ScratchBodyAudio.Stop();
		}
	}
}
