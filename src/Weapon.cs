/*
 * Attaches a weapon to a Character. init builds a child object with a trigger box, a gravity-free
 * rigidbody, a WeaponModel and a stick sprite, then starts resetPosition. Update turns an up-key
 * press into a swing, spin or toss coroutine, chosen by the owner model's yellow, jumping and red
 * flags. Each attack holds swinging during its active part and recovering afterwards. Update
 * starts a new attack only when both flags are false.
 */
using UnityEngine;
using System.Collections;

public class Weapon : MonoBehaviour {

	public GameObject weaponObject;
	public Character owner;
	public WeaponModel model;
	public Vector3 baseRotation;
	public Vector3 basePosition;
	public bool swinging;
	public bool recovering;
	public AudioSource swingSound;
	public AudioSource tossSound;
	


public void init (object c){

		name = "Weapon";
		recovering = false;
		// The cast throws unless c is a Character, and setWeapon runs before weaponObject or model
		// exist.
		owner = (Character)c;

		owner.setWeapon (this);
		weaponObject = new GameObject ();
		weaponObject.name = "WeaponObject";
		baseRotation = new Vector3 (0, 0, -55);
		basePosition = new Vector3 (0, 0, 0);

		weaponObject.AddComponent(typeof(BoxCollider));
		((BoxCollider) weaponObject.GetComponent(typeof(BoxCollider))).isTrigger = true;
		((BoxCollider) weaponObject.GetComponent(typeof(BoxCollider))).size = new Vector3(.1f, 2, .5f);


		weaponObject.AddComponent(typeof(Rigidbody));
		((Rigidbody) weaponObject.GetComponent(typeof(Rigidbody))).isKinematic = false;
		((Rigidbody) weaponObject.GetComponent(typeof(Rigidbody))).useGravity = false;
		((Rigidbody) weaponObject.GetComponent(typeof(Rigidbody))).inertiaTensor = new Vector3(1, 1, 1);


		weaponObject.transform.parent = owner.model.transform; 
	
	
		model = weaponObject.AddComponent ("WeaponModel") as WeaponModel;
		model.weapon = this;
		model.transform.parent = weaponObject.transform;
		// model and weaponObject share one transform, so the base pose set here is what swing,
		// spin and toss restore.
		model.transform.localPosition = basePosition;
		model.transform.localEulerAngles = baseRotation;


		SpriteRenderer sr = weaponObject.AddComponent ("SpriteRenderer") as SpriteRenderer;
		// Takes a 60x100 pixel region of stick2 starting at x=40, pivoted at bottom center, at 100
		// pixels per unit, giving a 0.6 by 1 unit sprite.
		sr.sprite = Sprite.Create ((Texture2D)Resources.Load ("Textures/stick2", typeof(Texture2D)), new Rect(40, 0, 60, 100), new Vector2 (0.5f, 0), 100);
		StartCoroutine (resetPosition ());

		stopSwinging ();

		swingSound = gameObject.AddComponent ("AudioSource") as AudioSource;
		swingSound.clip = (AudioClip)Resources.Load("Sounds/woosh");
		swingSound.volume = 0.7f;

		tossSound = gameObject.AddComponent ("AudioSource") as AudioSource;
		tossSound.clip = (AudioClip)Resources.Load("Sounds/woosh-woosh");
		tossSound.volume = 0.5f;

	}	





public float distanceFromOwner(){
	return (Vector3.Magnitude (model.transform.position - owner.model.transform.position));

}


public void startSwinging(){
	swinging = true;
		model.renderer.material.color = new Color(1,1,1);


		owner.model.rjTimer = owner.model.rollTime;
	}



public void stopSwinging(){
	swinging = false;
		model.renderer.material.color = new Color(.8f,.6f,.6f);
	}

public void startRecovery(){
	recovering = true;
	model.renderer.material.color = new Color(.7f,.5f,.5f);
}

public void stopRecovery(){
	recovering = false;
		model.renderer.material.color = new Color(.8f,.6f,.6f);

}


/// <summary>
/// Turns at angle/time degrees per second for time seconds, then at -angle/recovery per second
/// until t reaches time + recovery, ending about where it began. Frame steps overshoot slightly, so
/// the base pose is restored at the end. For swing(110, .3f, 1) that is about 367 degrees per
/// second out and 110 per second back.
/// </summary>
public IEnumerator swing (int angle, float time, float recovery) {

				swingSound.Play ();
				startSwinging ();
				float t = 0;
				while (t < time) {
						t += Time.deltaTime;
						model.transform.RotateAround (model.transform.position, Vector3.forward, angle / time * Time.deltaTime);
						yield return null;
				}
				stopSwinging ();
				startRecovery ();
				while (t < time + recovery) {
						t += Time.deltaTime;
						model.transform.RotateAround (model.transform.position, Vector3.forward, -angle / recovery * Time.deltaTime);
						yield return null;
				}
				model.transform.localEulerAngles = baseRotation;
				model.transform.localPosition = basePosition;
	stopRecovery ();

}



/// <summary>
/// Turns 360 + overshoot degrees in time seconds, then unwinds only the overshoot, since the full
/// turn lands back on the start angle. For example, spin(.5f, 1.5f, 110) turns 940 degrees per
/// second.
/// </summary>
public IEnumerator spin (float time, float recovery, float overshoot){

		startSwinging ();
		float t = 0;
		while (t < time) {
			if(tossSound.isPlaying == false)
			tossSound.Play();
						t += Time.deltaTime;
						model.transform.RotateAround (model.transform.position, Vector3.forward, (360 +overshoot) / time * Time.deltaTime);
						yield return null;
				}
				stopSwinging ();
				startRecovery ();
				t = 0;
		
				while (t < recovery) {
						t += Time.deltaTime;
						model.transform.RotateAround (model.transform.position, Vector3.forward, -overshoot / recovery * Time.deltaTime);
						yield return null;
				}
				model.transform.localEulerAngles = baseRotation;
				model.transform.localPosition = basePosition;
	stopRecovery ();


}



	public IEnumerator toss(float distance, float time , float spinSpeed, float recovery){


		model.transform.parent = null;
				Vector3 heading = owner.model.transform.up;

				heading.Normalize ();
				// swinging stays true for the whole flight because resetPosition only snaps the
				// model back while swinging is false.
				startSwinging ();
				float t = 0;
				while (t < time) {
						if (tossSound.isPlaying == false)
								tossSound.Play ();
						t += Time.deltaTime;
						model.transform.RotateAround (model.transform.position, Vector3.forward, spinSpeed * Time.deltaTime);
						// Moves at distance/time per second along the owner's facing captured at
						// launch, so toss(4, .8f, ...) travels 5 units per second for 0.8 seconds.
						model.transform.position = model.transform.position + heading * distance * Time.deltaTime / time;
						yield return null;
				}
	t = 0;

				// Flies back at the same speed toward wherever the owner is now, until within 0.1
				// units.
				while (distanceFromOwner() > .1f) {
						t = t + Time.deltaTime;
						if (tossSound.isPlaying == false)
								tossSound.Play ();
						model.transform.RotateAround (model.transform.position, Vector3.forward, spinSpeed * Time.deltaTime);
						heading = model.transform.position - owner.model.transform.position;
						model.transform.position = model.transform.position - heading.normalized *distance * Time.deltaTime / time;
						yield return null;
				}
				model.transform.parent = owner.model.transform;
				model.transform.localEulerAngles = baseRotation;
				model.transform.localPosition = basePosition;
				model.transform.position = owner.model.transform.position;
				model.transform.localScale = Vector3.one;

				stopSwinging ();
				startRecovery ();
				t = 0;
				while (t < recovery) {
						t += Time.deltaTime;
						yield return null;
				}
	stopRecovery ();
}



public void Update () {


		// yellow chooses melee over toss. With yellow set, jumping chooses spin over swing, and
		// red selects the slower variant with the longer recovery.
		if (Input.GetKeyDown ("up") && swinging == false && recovering == false && owner.model.yellow == true) 
		{
				if (owner.model.jumping == true) {
						if (owner.model.red == false) 
								StartCoroutine (spin (.5f, 1.5f, 110));
						else 
								StartCoroutine (spin (1, 2.5f, 110)); 

				
						} else {
						if (owner.model.red == false)
								StartCoroutine (swing (110, .3f, 1));
						else 
								StartCoroutine (swing (110, .5f, 1.5f));

				}
		} else if (Input.GetKeyDown ("up") && swinging == false && recovering == false && owner.model.yellow == false) {
				// Throws 4 units in 0.8 seconds, spinning 1000 degrees per second, then recovers
				// for 1 second.
				StartCoroutine (toss (4, .8f, 1000, 1));
		}
}

/// <summary>
/// Loops for the weapon's lifetime, snapping the model to the owner's model about every 0.01
/// seconds, or once per frame if frames are longer, unless swinging.
/// </summary>
public IEnumerator resetPosition(){
		while (true) {
				if (swinging == false)
						model.transform.position = owner.model.transform.position;

				yield return new WaitForSeconds (.01f);
		}
}




}
