/*
 * Handles a police car's collisions. It grinds along road borders like the player car, wakes the
 * cop AI when the player's car touches it, and is wrecked by a hard hit from traffic. Awake caches
 * the layer ids and the audio bus. Update keeps three audio sources at master volume times the
 * drive bus volume and records velocity for the impact checks. Once the AI is DESTROYED,
 * OnCollisionEnter returns before the traffic and border handling, while OnCollisionStay still
 * applies border contact.
 */
using UnityEngine;

public class CopCollide : MonoBehaviour {
	public CarVisuals carvisual;
	public Collider bodyCollider;
	public AudioSource ScratchBodyAudio;
   public AudioSource WreckAudio;
	public AudioSource ExplosionAudio;

	public CopBotAi copAi;

	public float criticalStrength = 35.0f;
	public float criticalDot = 0.7f;

	private Vector3 lastRigidBodyVelocity;
	private int roadlayer;
    private int moblayer;
    private int carlayer;
    private bool isInScratch = false; 
	private GroupBus ingamebus;
	
	void Awake () {
		roadlayer = LayerMask.NameToLayer("RoadBorder");
		moblayer = LayerMask.NameToLayer("MobLayer");
        carlayer = LayerMask.NameToLayer("Car");
		ingamebus = MasterAudio.GrabBusByName("DriveSounds");

		Init();
	}
	
	/// <summary>
	/// Hides and stops the scraping sparks; Awake calls it, and it is public for other callers.
	/// </summary>
	public void Init (){

		carvisual.sparksStayEffect.gameObject.SetActive(false);
		carvisual.sparksStayEffect.Stop();
		
	}
	
	void Update(){
		lastRigidBodyVelocity = rigidbody.velocity;

		ScratchBodyAudio.volume = MasterAudio.MasterVolumeLevel * ingamebus.volume ;
		WreckAudio.volume = MasterAudio.MasterVolumeLevel * ingamebus.volume ;
		ExplosionAudio.volume = MasterAudio.MasterVolumeLevel * ingamebus.volume ;
	}

	void OnCollisionStay(Collision collision) {
		
	
	
		float shockMagnitude = collision.relativeVelocity.sqrMagnitude;
		if(collision.gameObject.layer ==  roadlayer) {
			// Same border handling as the player car, without the roll correction.
			Vector3 v = rigidbody.velocity;
			if (v.y > 0) v.y = 0;
			rigidbody.velocity = v;
			rigidbody.angularVelocity = Vector3.zero;

			if(!isInScratch) {
				isInScratch = true;
				carvisual.sparksStayEffect.gameObject.SetActive(true);
				carvisual.sparksStayEffect.Play();
				ScratchBodyAudio.Play();
			}

			foreach(ContactPoint contact in collision.contacts) {
				if(contact.thisCollider == bodyCollider) {
					carvisual.sparksStayEffect.transform.position = contact.point;
                    
					float emission = Mathf.Min(shockMagnitude / 30f, 100);
					carvisual.sparksStayEffect.emissionRate = emission;
				}
			}
		}
	}
	private bool isTotal = false;
	
	void OnCollisionEnter(Collision collision){

        if (collision.gameObject.layer == carlayer)
        {
            // Contact with the player's car starts the chase only from INTRAFFIC or WAITING; other
            // modes are left unchanged.
            if (copAi.copMode == CopBotAi.Mode.INTRAFFIC || copAi.copMode == CopBotAi.Mode.WAITING)
            {
                copAi.StartWorking();
            }
        }

        if (copAi.copMode == CopBotAi.Mode.DESTROYED)
            return;

		if (collision.gameObject.layer == moblayer)
         {
            float spin = rigidbody.angularVelocity.sqrMagnitude;

			float headingDot = Vector3.Dot(collision.transform.forward, this.transform.forward);

			var lastDirection = lastRigidBodyVelocity.normalized;
			var direction = rigidbody.velocity.normalized;
			var dot = Vector3.Dot(lastDirection, direction);
			var noseDot = Vector3.Dot(this.transform.forward, collision.contacts[0].normal);

			// Any of three conditions wrecks the cop: a nose-on hit while facing the same way as
			// the traffic car, a turn in travel direction (dot below -0.5), or squared spin above
			// 25.
			if(headingDot > 0.8f && noseDot < - 0.85f){
				isTotal = true;
			}

			if(!isTotal && dot < - 0.5f){
				isTotal = true;
			}

			if( spin  > 25) {
				isTotal = true;
			}
			
			if(isTotal){
				Destruct(collision);		
			}
			else{
				// A hit the cop survives gets the hit sound only above 2 units/s, plus sparks at
				// the first contact.
				if(rigidbody.velocity.sqrMagnitude > 4)
				{
					MasterAudio.PlaySoundAndForget("Hit", 1, Time.timeScale, 0);
				}
					if(carvisual != null && carvisual.sparksEffect != null) {
						carvisual.sparksEffect.transform.position = collision.contacts[0].point;
						carvisual.sparksEffect.Play();
					}
			}

			// Reset so each collision is judged on its own; Destruct sets it again.
			isTotal = false;
		}
       
		if(collision.gameObject.layer ==  roadlayer) {
			isInScratch = true;
			carvisual.sparksStayEffect.gameObject.SetActive(true);
			carvisual.sparksStayEffect.Play();
			ScratchBodyAudio.Play();
		}
	}
  
	
	/// <summary>
	/// Plays the wreck and explosion sounds, sets DESTROYED, stops the siren and hides the cop
	/// direction arrow. Without a collision, the crash effect is placed 2 units ahead of the car.
	/// </summary>
	public void Destruct(Collision _collision = null){
		isTotal = true;
	
		WreckAudio.Play();
          
			ExplosionAudio.Play();
			copAi.copMode = CopBotAi.Mode.DESTROYED;

        copAi.siren.Stop();
		if(carvisual != null && carvisual.crashEffect != null) {
			if (_collision != null)
				carvisual.crashEffect.transform.position = _collision.contacts[0].point;
			else
			{
				carvisual.crashEffect.transform.position = transform.position + transform.forward * 2.0f;
			}
			carvisual.crashEffect.Play();
		}
		if (CopDirectionVFX.instance != null)
		{
			GameObject arrow = CopDirectionVFX.instance.gameObject;
			if (arrow != null)
			{
				arrow.SetActive(false);

				
			}
		}
	}
	
	void OnCollisionExit(Collision _collision){
		if(_collision.gameObject.layer ==  roadlayer) {
			isInScratch = false;
			
            carvisual.sparksStayEffect.Stop();
			
			ScratchBodyAudio.Stop();
		}
	}
}
