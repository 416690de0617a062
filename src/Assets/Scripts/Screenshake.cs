/*
 * Shakes this object's transform for a random number of fixed steps after StartShake is called,
 * then puts it back at the position saved in Start. While no shake is running, each fixed step
 * resets it to that position.
 */
using UnityEngine;

public class Screenshake : MonoBehaviour
{
    Transform cam;
    Vector3 origin;
	int time = 0;
	float r;
	float radius = 0.1f;
	bool isShaking = false;

	void Start ()
	{
        cam = transform;
        origin = new Vector3(cam.position.x, cam.position.y, cam.position.z);
    }

	void FixedUpdate ()
	{
		if(isShaking &&(time>0))
		{
			Shake();
			time--;
		}
		else
		{
			isShaking = false;
			time = 0;
            cam.position = origin;
		}
	}

	public void StartShake(int t)
	{
		isShaking = true;
		// For example, t=10 gives 7 to 12 steps, because the upper bound of the int Range is
		// exclusive.
		time = Random.Range( Mathf.RoundToInt(t*0.7f), Mathf.RoundToInt(t*1.3f));
		r = Random.Range(radius*0.8f, radius*1.2f);
	}

	private void Shake()
	{
		float x = origin.x + Random.Range(-r, r);
		float y = origin.y + Random.Range(-r, r);
		float z = origin.z+ Random.Range(-r, r);
        cam.position = new Vector3(x, y, z);
	}
}
