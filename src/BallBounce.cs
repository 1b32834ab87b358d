/*
 * Simulates a ball's vertical height with gravity and a ground spring in FixedUpdate. Update then
 * moves the object to that height, clamped at ground, and sets a MegaStretch amount from how far
 * the ball has sunk below ground.
 */
using UnityEngine;

[ExecuteInEditMode]
public class BallBounce : MonoBehaviour
{

	public float	radius		= 1.0f;	
	public float	spring		= 10.0f;
	public float	py			= 1.0f;
	public float	mass		= 1.0f;
	public float	vel			= 0.0f;	

	public float	ground		= 0.0f;
	public float	timescale	= 1.0f;

	MegaStretch	mod	= null;

	MegaModifyObject	modobj;

	void FixedUpdate()
	{
		float dt = Time.fixedDeltaTime * timescale;
		float springForce = -9.81f;
		if ( py	< ground ) 
		{
        	springForce += spring * (ground - py) / mass;
		}
		vel += springForce * dt;
		py += vel * dt;
	}

	void Update()
	{
		if ( !mod )
		{
			mod = (MegaStretch)GetComponent(typeof(MegaStretch));
			modobj = (MegaModifyObject)GetComponent(typeof(MegaModifyObject));
		}

		if ( mod )
		{
			Vector3 p = transform.position;
			float force			= py - ground;
			if ( force > 0.0f )
				force = 0.0f;

			float	fpos			= py;
			if ( fpos < ground )
				fpos = ground;

			if ( mod.amount == 0.0f && force == 0.0f )
			{
				modobj.enabled = false;
			}
			else
			{
				modobj.enabled = true;
			}
	
			// Depth below ground divided by radius, for example py -0.5 with radius 1 gives -0.5;
			// it is zero whenever the ball is above ground.
			mod.amount = force / radius;

			p.y = fpos;
			transform.position = p;
		}
	}
}
