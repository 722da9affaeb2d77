/*
 * Builds and owns the player. init creates a quad carrying a CharacterModel, a collider, a
 * rigidbody and a sound, and links the model back to this object and to the manager it is given.
 * hurt and checkHealth are coroutines that share health: hurt lowers it and flashes the model
 * grey, while checkHealth waits for it to reach zero, fades the model out and loads a scene.
 */
using UnityEngine;



[System.Serializable]

public class Character : MonoBehaviour {

	public CharacterModel model;

	public Weapon weapon;

	public float hurtRecovery;

	public bool hurting;

	public int health;

	public GameObject modelObject;

	public AudioSource oofSound;

	public int killedMonsters;

	public virtual void init(object m) {

		health = 3;

		hurtRecovery = 0.5f;

		enabled = false;

		modelObject = GameObject.CreatePrimitive(PrimitiveType.Quad);

		model = (CharacterModel)modelObject.AddComponent("CharacterModel");

		// The quad's own collider is switched off and replaced with a box that is 10 deep in z, so
		// it spans a wide range of depths.
		modelObject.collider.enabled = false;

		modelObject.AddComponent(typeof(BoxCollider));

		((BoxCollider)modelObject.GetComponent(typeof(BoxCollider))).name = "Box1";

		((BoxCollider)modelObject.GetComponent(typeof(BoxCollider))).isTrigger = false;

		((BoxCollider)modelObject.GetComponent(typeof(BoxCollider))).size = new Vector3(0.5f, 0.5f, 10);

		modelObject.AddComponent(typeof(Rigidbody));

		((Rigidbody)modelObject.GetComponent(typeof(Rigidbody))).isKinematic = false;

		((Rigidbody)modelObject.GetComponent(typeof(Rigidbody))).useGravity = false;

		((Rigidbody)modelObject.GetComponent(typeof(Rigidbody))).inertiaTensor = new Vector3(1, 1, 1);

		((Rigidbody)modelObject.GetComponent(typeof(Rigidbody))).freezeRotation = true;

		modelObject.AddComponent(typeof(Animation));

		model.character = this;

		model.transform.parent = transform;

		model.transform.localPosition = new Vector3(0, 0, 0);

		model.name = "Character Model";

		model.renderer.material.mainTexture = (Texture)Resources.Load("Textures/CharTemp", typeof(Texture2D));

		model.renderer.material.color = new Color(1, 1, 1);

		model.renderer.material.shader = Shader.Find("Transparent/Diffuse");

		model.Manager = m;

		model.modelObject = modelObject;

		enabled = true;

		StartCoroutine(checkHealth());

		oofSound = (AudioSource)gameObject.AddComponent("AudioSource");

		oofSound.clip = (AudioClip)Resources.Load("Sounds/oof");

		killedMonsters = 0;

	}

	public virtual System.Collections.IEnumerator hurt() {

		oofSound.Play();

		health--;

		hurting = true;

		Color before = model.renderer.material.color;

		model.renderer.material.color = new Color(0.5f, 0.5f, 0.5f);

		// Counts down hurtRecovery (0.5 s) frame by frame. hurting stays true meanwhile, and
		// CharacterModel checks it to ignore further hits.
		float t = hurtRecovery;

		while (t > 0) {

			t -= Time.deltaTime;

			yield return null;

		}

		hurting = false;

		model.renderer.material.color = before;

	}

	public virtual void setWeapon(Weapon w) {

		weapon = w;

	}

	public virtual System.Collections.IEnumerator checkHealth() {

		while (health > 0) {

			yield return new WaitForSeconds(0.5f);

		}

		float t = 0;

		while (t < 2) {

			t += Time.deltaTime;

			Color c = model.renderer.material.color;

			// Alpha falls linearly over two seconds before the scene load, e.g. t = 1 gives 0.5.
			c.a = 1 - t / 2;

			model.renderer.material.color = c;

			yield return null;

		}

		Application.LoadLevel("Spectrum");

	}

}
