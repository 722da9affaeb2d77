/*
 * A larger, slower monster with 4 health that walks toward the hero and then charges. act turns it
 * toward the hero every frame. Beyond 3 units it walks in and stamps timing each frame; within 3
 * units it starts charging, and charge times itself from that last stamp.
 */
using UnityEngine;

[System.Serializable]
public class Monster2 : Monster {

	public float timing;
	public bool chargin;
	public bool attacked;

    public AudioSource chargeSound;

    public override void init(Character c) {
        hero = c;
        hurting = false;
        health = 4;
        hurtRecovery = 0.7f;
        modelObject = GameObject.CreatePrimitive(PrimitiveType.Cube);
        model = (MonsterModel)modelObject.AddComponent("MonsterModel");
        model.monster = this;
        moveSpeed = 0.75f;
        turnSpeed = 60;

        timing = 0;
        chargin = false;
        attacked = false;

        model.transform.parent = transform;
        model.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        model.transform.localPosition = new Vector3(0, 0, 0);
        model.name = "Monster Model";
        model.renderer.material.mainTexture = (Texture2D)Resources.Load("Textures/Monster2", typeof(Texture2D));
        model.renderer.material.color = new Color(1, 1, 1);
        model.renderer.material.shader = Shader.Find("Transparent/Diffuse");
        modelObject.collider.enabled = false;
        modelObject.AddComponent(typeof(BoxCollider));
        ((BoxCollider)modelObject.GetComponent(typeof(BoxCollider))).isTrigger = false;
        ((BoxCollider)modelObject.GetComponent(typeof(BoxCollider))).size = new Vector3(0.75f, 0.75f, 10);
        modelObject.AddComponent(typeof(Rigidbody));
        ((Rigidbody)modelObject.GetComponent(typeof(Rigidbody))).isKinematic = false;
        ((Rigidbody)modelObject.GetComponent(typeof(Rigidbody))).useGravity = false;
        ((Rigidbody)modelObject.GetComponent(typeof(Rigidbody))).inertiaTensor = new Vector3(1, 1, 1);
        ((Rigidbody)modelObject.GetComponent(typeof(Rigidbody))).freezeRotation = true;

        chargeSound = gameObject.AddComponent("AudioSource") as AudioSource;
        chargeSound.clip = (AudioClip)Resources.Load("Sounds/snort");

        hurtSound = gameObject.AddComponent("AudioSource") as AudioSource;
        hurtSound.clip = (AudioClip)Resources.Load("Sounds/hit");

        splatSound = gameObject.AddComponent("AudioSource") as AudioSource;
        splatSound.clip = (AudioClip)Resources.Load("Sounds/splat");

        hissSound = gameObject.AddComponent("AudioSource") as AudioSource;
        hissSound.clip = (AudioClip)Resources.Load("Sounds/hiss");
    }

    public override void Update() {
        if (health > 0) {
            act();
        } else if (health > -100) {
            StartCoroutine(base.die(1));
            health -= 101;
        }
    }

    public override void act() {
        Vector3 fixPos = model.transform.position;
        fixPos.z = 0;
        model.transform.position = fixPos;

        base.turnToHero();

        if (chargin) charge();
        else if (base.distanceToHero() > 3) {
            // move multiplies by moveSpeed again, so the approach runs at 0.75 × 0.75 = 0.5625
            // units per second.
            move(moveSpeed);
            timing = Time.time;
        } else {
            chargin = true;
            // Turning is faster while charging, and charge restores 60 when the charge ends.
            turnSpeed = 120;

        }
    }

    public virtual void charge() {
        // Timeline from the last approach frame: from 0 to 1.25 s it only turns in place, and from
        // 1.25 to 2.5 s it rushes at 4.5 × 0.75 = 3.375 units/s. After 2.5 s it goes back to
        // approaching. If it spawned already within 3 units, timing is still 0 and the first call
        // can end the charge at once.
        if (Time.time - timing > 2.5f) {
            chargin = false;
            attacked = false;
            turnSpeed = 60;
            timing = Time.time;

        }
        else if (Time.time - timing > 1.25f) move(4.5f);

        // attacked allows one melee per charge, even if the hero stays within 1 unit.
        if (base.distanceToHero() < 1 && !attacked) {
            base.simpleMelee();
            chargeSound.Play();
            attacked = true;
        }
    }
}
