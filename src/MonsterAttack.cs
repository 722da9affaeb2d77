using UnityEngine;

public class MonsterAttack : MonoBehaviour {

public float range;
public float speed;
public bool fade;
public float traveled;
public Character hero;
public float home;

public void init (float r, float s, bool f, float h){
	range = r;
	speed = s;
	fade = f;
	traveled = 0;
	home = h;
	
}	

// Use this for initialization
void Start () {
	
}


	
	// Update is called once per frame
	void Update () {

	traveled = traveled + Time.deltaTime * speed;
	// The attack flies along its own up axis, at speed units per second.
	transform.position = transform.position + transform.up * Time.deltaTime * speed;

		// Destroy in Unity takes effect at the end of the frame, so fading and homing still run
		// this frame.
		if(traveled >= range)
			Destroy(gameObject);

		if(fade)
		{ float alpha = 1 - traveled / range;
		Color color = renderer.material.color;
		color.a = alpha;
		renderer.material.color = color;
		}

	// Homing needs hero set before the first Update.
	if(home > 0)
			turnToHero (home);
}

public void turnToHero(float multiplier){
	Vector3 diff = transform.position - hero.model.transform.position; // finds the heading based of angle made by the model
			float angle = Mathf.Atan2 (diff.y, diff.x) * Mathf.Rad2Deg - 90.0f; //converts to a heading direction of 360 degrees based on the current orientation (so if it's oriented at up it would automatically make up 270 degrees
		// - 90 to account for the up/0degree position

		if (angle < 0)
			angle = angle + 360;


		float side = -1;
		if ((transform.eulerAngles.z + (360 - angle)) % 360 < 180)
			side = 1;
		// The turn is 90 degrees per second times multiplier, toward the hero's side.
		transform.eulerAngles += new Vector3 (0, 0, Time.deltaTime * 90 * side * multiplier);

}
}
