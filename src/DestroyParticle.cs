using UnityEngine;

public class DestroyParticle : MonoBehaviour {

	ParticleSystem[] particles;


	// Use this for initialization
	void Start () {
	    // Collected once. With no particle systems, the object is never destroyed.
	    particles = transform.GetComponentsInChildren<ParticleSystem>();
	}
	
	// Update is called once per frame
	void Update () {
	foreach(var particle in particles)
	{

		if(particle.IsAlive())
		{
			return;
		}
		

	}
	if(particles.Length>0)
	{
		Destroy(transform.gameObject,0);
	}


	}
}
