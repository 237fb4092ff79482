/*
 * A light mote that flies off in a random direction and then homes in on the object tagged
 * SavePoint. On contact it stops, hides itself and bursts into particles. Its speed changes over
 * time: it falls from 7 to 0 or below, jumps to 9, then climbs until it reaches at least 15, where
 * it stays.
 */
using UnityEngine;

public class Savelight : MonoBehaviour 
{
	public static GameObject target;
	Vector3 targetdirection;
	Vector3 direction;
	
	float radain;
	float t = 0;
	
	bool bo_stop;
	
	float speed = 7;
	float tm;
	private void OnEnable()
	{
		tm = 0.5f;
		target = GameObject.FindGameObjectWithTag("SavePoint");
		
		radain = Random.Range(0, Mathf.PI * 2);
		direction = new Vector3(Mathf.Cos(radain), Mathf.Sin(radain), 0);
	}
	private void Update () 
	{
		t += Time.deltaTime;
		
		if(speed < 8)
		{
			if(speed > 0)
			{
				speed -= Time.deltaTime * 16;
			}
			else
			{
				speed = 9;
			}
		}
		else if(speed < 15)
		{
			speed += Time.deltaTime * 15;
		}
		
		if(!bo_stop)
		{	
			// For the first 0.5 s it keeps its random heading. After that, the heading eases
			// toward the target by 10 times the frame time of the gap on each frame.
			if(t > tm)
			{
				targetdirection = target.transform.position - transform.position;
				targetdirection.z = 0;
				targetdirection = targetdirection.normalized;
				
				direction.x += (targetdirection.x - direction.x) * Time.deltaTime * 10;
				direction.y += (targetdirection.y - direction.y) * Time.deltaTime * 10;
			}
			transform.Translate(direction.normalized * Time.deltaTime * speed);
		}
	}
	private void OnTriggerEnter(Collider other)
	{
		if(other.CompareTag("SavePoint"))
		{
			GetComponent<ParticleSystem>().Play();
			collider.enabled = false;
			renderer.enabled = false; 
			bo_stop = true;
		}
	}
}
