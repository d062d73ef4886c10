/*
 * Keeps the child particle system playing from Start and turns fire on and off by setting its
 * emission rate to 60 or zero.
 */
using UnityEngine;

public class DragonFireController : MonoBehaviour 
{
	ParticleSystem FireParticle;
	float startEmitionValue;

	// Use this for initialization
	void Start ()
	{
		FireParticle = gameObject.GetComponentInChildren<ParticleSystem> ();
		startEmitionValue = 60;
		FireParticle.emissionRate = 0;
		
		FireParticle.Play ();
	}
	
	public void StartFire()
	{
		FireParticle.emissionRate = startEmitionValue;
	}
	
	public void StopFire()
	{
		FireParticle.emissionRate = 0;
	}
}
