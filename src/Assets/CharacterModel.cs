/*
 * Drives the player each frame from keyboard input. WASD set movement flags, the arrow keys set
 * rotation flags, and space starts a roll or, while blue, a jump; every flag change is copied to
 * the CameraMovement found under the manager. Update then moves the model, snaps the camera to it,
 * and ends timed rolls and jumps. Colour flags toggled by ColorCircle choose the tint, and red
 * also enlarges the model and its collider.
 */
using UnityEngine;



[System.Serializable]

public class CharacterModel : MonoBehaviour {

	public bool moveN;

	public bool moveW;

	public bool moveS;

	public bool moveE;

	/// <summary>
	/// Expected to be a Component with a CameraMovement below its GameObject, since every camera
	/// update casts it that way.
	/// </summary>
	public object Manager;

	public bool rotateL;

	public bool rotateR;

	public int speed;

	public bool blue;

	public bool red;

	public bool yellow;

	public bool rolling;

	public bool jumping;

	public bool vincible;

	/// <summary>
	/// One timer shared by roll length, jump length and both cooldowns. It is reset to zero
	/// whenever a roll or jump starts or ends.
	/// </summary>
	public float rjTimer;

	public Character character;

	public object modelObject;

	public AnimationClip walkclip;

	public Color colorStore;

	public Vector3 heading;

	public float rollTime;

	public float rollSpeed;

	public float rollCooldown;

	public float jumpCooldown;

	public AudioSource rollSound;

	public AudioSource jumpSound;

	public AudioSource landSound;

	// Use this for initialization

	public virtual void Start() {

		speed = 2;

		blue = false;

		red = false;

		yellow = false;

		rolling = false;

		vincible = true;

		colorStore = new Color(1, 1, 1);

		heading = Vector3.zero;

		rollTime = 0.5f;

		rollSpeed = 8;

		rollCooldown = 1.5f;

		jumpCooldown = 1;

		rollSound = (AudioSource)gameObject.AddComponent("AudioSource");

		rollSound.clip = (AudioClip)Resources.Load("Sounds/tumble");

		jumpSound = (AudioSource)gameObject.AddComponent("AudioSource");

		jumpSound.clip = (AudioClip)Resources.Load("Sounds/boing");

		landSound = (AudioSource)gameObject.AddComponent("AudioSource");

		landSound.clip = (AudioClip)Resources.Load("Sounds/thump");

	}

	// Update is called once per frame

	public virtual void Update() {

		Vector3 pos = transform.position;

		// Pins the model to the z = 0 plane, undoing any depth change from physics.
		pos.z = 0;

		transform.position = pos;

		rjTimer += Time.deltaTime;

		if (rolling) {

			// While rolling, heading is not recomputed, so the model keeps the direction it had
			// when space was pressed; a zero heading rolls in place.
			transform.Translate(heading * Time.deltaTime * speed);

			if (rjTimer >= rollTime) {

				rolling = false;

				renderer.material.color = colorStore;

				((CameraMovement)((Component)Manager).gameObject.GetComponentInChildren(typeof(CameraMovement))).rolling = false;

				speed = 2;

				((CameraMovement)((Component)Manager).gameObject.GetComponentInChildren(typeof(CameraMovement))).speed = 2;

				rjTimer = 0;

			}

		}

		if (jumping) {

			// A jump lasts one second. At that point vincible is restored and the landing sound is
			// played.
			if (rjTimer >= 1) {

				jumping = false;

				renderer.material.color = colorStore;

				((CameraMovement)((Component)Manager).gameObject.GetComponentInChildren(typeof(CameraMovement))).jumping = false;

				vincible = true;

				rjTimer = 0;

				landSound.Play();

			}

		}

		if (Input.GetKeyUp("w")) {

			moveN = false;

			((CameraMovement)((Component)Manager).gameObject.GetComponentInChildren(typeof(CameraMovement))).moveN = false;

		}

		if (Input.GetKeyDown("w")) {

			moveN = true;

			((CameraMovement)((Component)Manager).gameObject.GetComponentInChildren(typeof(CameraMovement))).moveN = true;

		}

		if (Input.GetKeyUp("a")) {

			moveW = false;

			((CameraMovement)((Component)Manager).gameObject.GetComponentInChildren(typeof(CameraMovement))).moveW = false;

		}

		if (Input.GetKeyDown("a")) {

			moveW = true;

			((CameraMovement)((Component)Manager).gameObject.GetComponentInChildren(typeof(CameraMovement))).moveW = true;

		}

		if (Input.GetKeyUp("s")) {

			moveS = false;

			((CameraMovement)((Component)Manager).gameObject.GetComponentInChildren(typeof(CameraMovement))).moveS = false;

		}

		if (Input.GetKeyDown("s")) {

			moveS = true;

			((CameraMovement)((Component)Manager).gameObject.GetComponentInChildren(typeof(CameraMovement))).moveS = true;

		}

		if (Input.GetKeyUp("d")) {

			moveE = false;

			((CameraMovement)((Component)Manager).gameObject.GetComponentInChildren(typeof(CameraMovement))).moveE = false;

		}

		if (Input.GetKeyDown("d")) {

			moveE = true;

			((CameraMovement)((Component)Manager).gameObject.GetComponentInChildren(typeof(CameraMovement))).moveE = true;

		}

		// The right arrow drives rotateL (a negative z turn) and the left arrow drives rotateR.
		// Each is ignored while the opposite turn is held, so the two never run together.
		if (Input.GetKeyUp("right")) {

			if (!rotateR) {

				rotateL = false;

				((CameraMovement)((Component)Manager).gameObject.GetComponentInChildren(typeof(CameraMovement))).rotateL = false;

			}

		}

		if (Input.GetKeyDown("right")) {

			if (!rotateR) {

				rotateL = true;

				((CameraMovement)((Component)Manager).gameObject.GetComponentInChildren(typeof(CameraMovement))).rotateL = true;

			}

		}

		if (Input.GetKeyUp("left")) {

			if (!rotateL) {

				rotateR = false;

				((CameraMovement)((Component)Manager).gameObject.GetComponentInChildren(typeof(CameraMovement))).rotateR = false;

			}

		}

		if (Input.GetKeyDown("left")) {

			if (!rotateL) {

				rotateR = true;

				((CameraMovement)((Component)Manager).gameObject.GetComponentInChildren(typeof(CameraMovement))).rotateR = true;

			}

		}

		if (Input.GetKeyDown("space")) {

			// A roll needs blue off and 1.5 s (rollCooldown) since rjTimer was last reset. It
			// greys the model and raises speed to 8 for both model and camera.
			if (!jumping && !rolling && !blue) {

				if (rjTimer >= rollCooldown) {

					rollSound.Play();

					colorStore = renderer.material.color;

					renderer.material.color = new Color(0.5f, 0.5f, 0.5f);

					speed = (int)rollSpeed;

					((CameraMovement)((Component)Manager).gameObject.GetComponentInChildren(typeof(CameraMovement))).speed = (int)rollSpeed;

					rolling = true;

					((CameraMovement)((Component)Manager).gameObject.GetComponentInChildren(typeof(CameraMovement))).rolling = true;

					rjTimer = 0;

				}

			}

			// A jump needs blue on and 1 s since the last reset. It sets the colour components to
			// 2 and makes the model immune to attack triggers until it lands.
			if (!jumping && !rolling && blue) {

				if (rjTimer >= jumpCooldown) {

					jumpSound.Play();

					colorStore = renderer.material.color;

					renderer.material.color = new Color(2, 2, 2);

					jumping = true;

					((CameraMovement)((Component)Manager).gameObject.GetComponentInChildren(typeof(CameraMovement))).jumping = true;

					rjTimer = 0;

					vincible = false;

				}

			}

		}

		if (!rolling) {

			if (rotateR) {

				transform.Rotate(new Vector3(0, 0, Time.deltaTime * 160 * speed));

			}

			if (rotateL) {

				transform.Rotate(new Vector3(0, 0, -Time.deltaTime * 160 * speed));

			}

			// Heading is rebuilt from scratch each frame and normalised, so W+D gives about
			// (0.707, 0.707, 0) and diagonals are no faster. Opposite keys cancel to zero.
			heading = Vector3.zero;

			if (moveN) {

				heading += Vector3.up;

			}

			if (moveE) {

				heading += Vector3.right;

			}

			if (moveS) {

				heading += Vector3.down;

			}

			if (moveW) {

				heading += Vector3.left;

			}

			heading.Normalize();

			transform.Translate(heading * Time.deltaTime * speed);

		}

		// The camera sits at z = -10 and 3 units ahead along the model's up, and it copies the
		// model's rotation so the model's facing stays screen-up.
		Vector3 newCameraPos = new Vector3(transform.position.x, transform.position.y, -10) + 3 * transform.up;

		((CameraMovement)((Component)Manager).gameObject.GetComponentInChildren(typeof(CameraMovement))).gameObject.transform.position = newCameraPos;

		Quaternion newCameraRot = transform.rotation;

		((CameraMovement)((Component)Manager).gameObject.GetComponentInChildren(typeof(CameraMovement))).gameObject.transform.rotation = newCameraRot;

	}

	public virtual void OnCollisionExit(Collision collisionInfo) {

		((Rigidbody)((GameObject)modelObject).GetComponent(typeof(Rigidbody))).velocity = Vector3.zero;

	}

	public virtual void changeBlue() {

		if (blue) {

			blue = false;

		} else {

			blue = true;

		}

		renderer.material.color = colorChoice();

		print("Blue: " + blue);

	}

	public virtual void changeRed() {

		if (red) {

			red = false;

			renderer.material.color = colorChoice();

			// Toggling red off restores unit scale and a box of 0.25 by 0.5. Turning it on doubles
			// the scale and uses 0.5 by 1.
			transform.localScale = new Vector3(1, 1, 1);

			((BoxCollider)((GameObject)modelObject).GetComponent(typeof(BoxCollider))).size = new Vector3(0.25f, 0.5f, 10);

		} else {

			red = true;

			renderer.material.color = colorChoice();

			transform.localScale = new Vector3(2, 2, 2);

			((BoxCollider)((GameObject)modelObject).GetComponent(typeof(BoxCollider))).size = new Vector3(0.5f, 1, 10);

		}

		print("Red: " + red);

	}

	public virtual void changeYellow() {

		if (yellow) {

			yellow = false;

		} else {

			yellow = true;

		}

		renderer.material.color = colorChoice();

		print("Yellow: " + yellow);

	}

	/// <summary>
	/// Maps the eight red/yellow/blue combinations to a tint. One flag gives its own colour,
	/// red+yellow gives orange, red+blue magenta, yellow+blue green, all three black and none
	/// white.
	/// </summary>
	public virtual Color colorChoice() {

		if (!red) {

			if (!yellow) {

				if (!blue) {

					return new Color(1, 1, 1);

				} else {

					return new Color(0, 0, 1);

				}

			} else if (!blue) {

				return new Color(1, 1, 0);

			} else {

				return new Color(0, 1, 0);

			}

		} else if (!yellow) {

			if (!blue) {

				return new Color(1, 0, 0);

			} else {

				return new Color(1, 0, 1);

			}

		} else if (!blue) {

			return new Color(1, 0.5f, 0);

		} else {

			return new Color(0, 0, 0);

		}

	}

	/// <summary>
	/// Clears every movement and rotation flag on both model and camera. A key that is still held
	/// stays inactive until it is pressed again.
	/// </summary>
	public virtual void stopMovement() {

		rotateR = false;

		((CameraMovement)((Component)Manager).gameObject.GetComponentInChildren(typeof(CameraMovement))).rotateR = false;

		rotateL = false;

		((CameraMovement)((Component)Manager).gameObject.GetComponentInChildren(typeof(CameraMovement))).rotateL = false;

		moveE = false;

		((CameraMovement)((Component)Manager).gameObject.GetComponentInChildren(typeof(CameraMovement))).moveE = false;

		moveW = false;

		((CameraMovement)((Component)Manager).gameObject.GetComponentInChildren(typeof(CameraMovement))).moveW = false;

		moveS = false;

		((CameraMovement)((Component)Manager).gameObject.GetComponentInChildren(typeof(CameraMovement))).moveS = false;

		moveN = false;

		((CameraMovement)((Component)Manager).gameObject.GetComponentInChildren(typeof(CameraMovement))).moveN = false;

	}

	public virtual void OnTriggerEnter(Collider col) {

		// Only objects whose name contains "attack" hurt. The hurting flag and vincible both gate
		// it, so a hit cannot stack during recovery or a jump.
		if (col.gameObject.name.Contains("attack")) {

			if (!character.hurting) {

				if (vincible) {

					StartCoroutine(character.hurt());

				}

			}

		}

	}

	public virtual void OnDrawGizmos() {

		Gizmos.color = Color.yellow;

		Gizmos.DrawWireCube(transform.position, ((BoxCollider)((GameObject)modelObject).GetComponent(typeof(BoxCollider))).size);

	}

}
