/*
 * Frees a car held by a hinge joint when the player's car or a traffic car hits it, or when the
 * editor context menu is used. Removing the joint also destroys the MobCar's target object. A
 * MobCar whose behaviour is not CCnone is then handed to the cop AI, while one with CCnone is
 * marked dead and its lights are turned off.
 */
using UnityEngine;

public class CarCollideJoint : MonoBehaviour {
    void Start()
    { }
    [ContextMenu("detach phys")]
    public void Detach()
    {
        DetachFromJoint();
    }
    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.layer == LayerMask.NameToLayer("Car"))
        {
            DetachFromJoint(collision.gameObject);
			
			return;
        }
		if (collision.gameObject.layer == LayerMask.NameToLayer("MobLayer")) {
			DetachFromJoint();
			return;
		}
        

    }



    /// <summary>
    /// Without a hinge joint nothing happens, so hits after the first one change nothing.
    /// </summary>
    void DetachFromJoint(GameObject other = null)
    {
        HingeJoint j = GetComponent<HingeJoint>();
        if (j == null)
            return;

        j.breakForce = 0;
        Destroy(j);

        MobCar mc = GetComponent<MobCar>();
        if (mc != null && mc.target != null)
        {
            Destroy(mc.target.gameObject);
            mc.target = null;
        }
        
        // Only a hit by the player's car immediately gives the freed car its own forward speed.
        if (other != null && mc!=null)
        {
            rigidbody.velocity = mc.transform.forward * mc.m_speed;
        }

        // Without a MobCar only the joint goes. Any behaviour other than CCnone hands the car over
        // to the police AI and removes it from the traffic generator.
        if (mc == null)
            return;
        if (mc.behaviour != MobCar.Behaviour.CCnone)
        {

            // CarControl is initialised and velocity restored before the cop AI takes over. The
            // mob is then unregistered from the traffic generator, and this component and the
            // MobCar are disabled.
            CarControl cc = mc.GetComponent<CarControl>();
            cc.Init();
            rigidbody.velocity = mc.transform.forward * mc.m_speed;

            
            TrafficGenerator.instance.UnregisterMob(mc);

            
            gameObject.GetComponent<CopBotAi>().enabled = true;
            mc.enabled = false;
            this.enabled = false;
        }
        else
        {
            mc.isAlive = false;
            mc.disableLight();
        }
        
    }
}
