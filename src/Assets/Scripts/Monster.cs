/*
 * Base enemy. init builds a child cube that carries a MonsterModel, a solid box collider, a
 * gravity-free rigidbody and a set of sound sources. Every later movement, turn and distance check
 * works on that model's transform, not on this object's. Update calls act while health is
 * positive; by default act circles the hero and now and then fires a bullet through attack. hurt
 * and die are coroutines: hurt lowers health and tints the model while it flees, and Update starts
 * die once health reaches zero. Subclasses override init, act or Update and reuse these movement
 * and attack helpers.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Monster : MonoBehaviour {
	public MonsterModel model;

	public Character hero;

    public float moveSpeed;
    public float turnSpeed;
    
    public int health;
    public float hurtRecovery;
    public bool hurting;

    public GameObject modelObject;

    public AudioSource hurtSound;
    public AudioSource splatSound;
    public AudioSource puffSound;
    public AudioSource hissSound;
    public AudioSource vip1Sound;
    public AudioSource vip2Sound;

    public virtual void init(Character c) {
        hero = c;
        hurting = false;
        health = 3;
        hurtRecovery = 1f;
        // The visible and physical body is a separate child cube, and its position, not this
        // transform's, is the monster's real position.
        modelObject = GameObject.CreatePrimitive(PrimitiveType.Cube);
        model = (MonsterModel)modelObject.AddComponent("MonsterModel");
        model.monster = this;
        moveSpeed = 1;
        turnSpeed = 90;
        model.transform.parent = transform;
        model.transform.localPosition = new Vector3(0, 0, 0);
        model.name = "Monster Model";
        model.renderer.material.mainTexture = (Texture2D)Resources.Load("Textures/gem1", typeof(Texture2D));
        model.renderer.material.color = new Color(1, 1, 1);
        model.renderer.material.shader = Shader.Find("Transparent/Diffuse");
        // The primitive's default collider is swapped for a non-trigger box 0.5 wide and 10 deep
        // on z, so it still meets objects offset along z.
        modelObject.collider.enabled = false;
        modelObject.AddComponent(typeof(BoxCollider));
        ((BoxCollider)modelObject.GetComponent(typeof(BoxCollider))).isTrigger = false;
        ((BoxCollider)modelObject.GetComponent(typeof(BoxCollider))).size = new Vector3(0.5f, 0.5f, 10);
        // The rigidbody is dynamic but gravity-free with rotation frozen, so collisions can push
        // the model without tipping it; act resets z to 0 each frame.
        modelObject.AddComponent(typeof(Rigidbody));
        ((Rigidbody)modelObject.GetComponent(typeof(Rigidbody))).isKinematic = false;
        ((Rigidbody)modelObject.GetComponent(typeof(Rigidbody))).useGravity = false;
        ((Rigidbody)modelObject.GetComponent(typeof(Rigidbody))).inertiaTensor = new Vector3(1, 1, 1);
        ((Rigidbody)modelObject.GetComponent(typeof(Rigidbody))).freezeRotation = true;

        hurtSound = gameObject.AddComponent("AudioSource") as AudioSource;
        hurtSound.clip = (AudioClip)Resources.Load("Sounds/hit");

        splatSound = gameObject.AddComponent("AudioSource") as AudioSource;
        splatSound.clip = (AudioClip)Resources.Load("Sounds/splat");

        hissSound = gameObject.AddComponent("AudioSource") as AudioSource;
        hissSound.clip = (AudioClip)Resources.Load("Sounds/hiss");

        puffSound = gameObject.AddComponent("AudioSource") as AudioSource;
        puffSound.clip = (AudioClip)Resources.Load("Sounds/puff");

        vip1Sound = gameObject.AddComponent("AudioSource") as AudioSource;
        vip1Sound.clip = (AudioClip)Resources.Load("Sounds/vip1");

        vip2Sound = gameObject.AddComponent("AudioSource") as AudioSource;
        vip2Sound.clip = (AudioClip)Resources.Load("Sounds/vip2");
    }

    // Heading

    public virtual void move() {
    	// Moves along the model's local up axis, which is its facing in the XY plane, at moveSpeed
    	// units per second.
    	model.transform.position = model.transform.position + model.transform.up*Time.deltaTime*moveSpeed*1;
    }

    /// <summary>
    /// The multiplier scales moveSpeed, so move(2) with moveSpeed 1 covers 2 units per second.
    /// </summary>
    public virtual void move(float multiplier) {
        model.transform.position = model.transform.position + model.transform.up*Time.deltaTime*moveSpeed*multiplier;
    }

    public virtual void moveBack() {
    	model.transform.position = model.transform.position + -1*model.transform.up*Time.deltaTime*moveSpeed*1;
    }

    public virtual void moveBack(float multiplier) {
        model.transform.position = model.transform.position + -1*model.transform.up*Time.deltaTime*moveSpeed*multiplier;
    }

    public virtual void moveLeft() {
    	model.transform.position = model.transform.position + -1*model.transform.right*Time.deltaTime*moveSpeed*1;
    }

    public virtual void moveLeft(float multiplier) {
        model.transform.position = model.transform.position + -1*model.transform.right*Time.deltaTime*moveSpeed*multiplier;
    }

    public virtual void moveRight() {
    	model.transform.position = model.transform.position + 1*model.transform.right*Time.deltaTime*moveSpeed*1;
    }

    public virtual void moveRight(float multiplier) {
        model.transform.position = model.transform.position + 1*model.transform.right*Time.deltaTime*moveSpeed*multiplier;
    }

    public virtual void moveTowardHero(float m) {
    	// Normalizing makes the step independent of distance. If the model sits exactly on the
    	// hero, the zero vector gives no movement.
    	Vector3 direction = hero.model.transform.position - model.transform.position;
    	model.transform.position = model.transform.position + direction.normalized*Time.deltaTime*moveSpeed*m;
    }

    public virtual void moveTowardHero() {
        moveTowardHero(1);
    }

    public virtual void moveFromHero(float m) {
        Vector3 direction = hero.model.transform.position - model.transform.position;
        model.transform.position = model.transform.position + 
        direction.normalized*Time.deltaTime*moveSpeed*m*-1;
    }

    public virtual void moveFromHero() {
        moveFromHero(1);
    }

    public virtual void turnRight(float m) {
    	// Turning right lowers the z angle and turnLeft raises it, at turnSpeed degrees per
    	// second.
    	model.transform.eulerAngles = model.transform.eulerAngles + 
    	new Vector3(0, 0, Time.deltaTime*turnSpeed*m*-1);
    }
    public virtual void turnRight() {
    	turnRight(1);
    }

    public virtual void turnLeft(float m) {
    	model.transform.eulerAngles = model.transform.eulerAngles + 
    	new Vector3(0, 0, Time.deltaTime*turnSpeed*m*1);
    }
    public virtual void turnLeft() {
    	turnLeft(1);
    }

    public virtual float distanceToHero() {
    	return Vector3.Magnitude(model.transform.position -
    	 hero.model.transform.position);
    }

    public virtual float heroAngle() {
    	Vector3 direction = model.transform.position - hero.model.transform.position;
    	// Atan2 gives the angle of the hero-to-monster vector measured from +x. Subtracting 90
    	// turns it into a z rotation measured from +y, the axis that move follows.
    	var angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg -90;
    	var currentAngle = angle - hero.model.transform.eulerAngles.z;
    	// C# % keeps the sign, so adding 360 gives a value between 0 and 720. Example: with the
    	// monster straight above the hero the angle is 0, and with the hero at z 30 that gives
    	// -30, which becomes 330.
    	return currentAngle % 360 + 360;
    }

    public virtual void turnToHero(float multiplier) {
    	
	 	Vector3 direction = model.transform.position - hero.model.transform.position;
    	var angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg -90;
    	// Atan2 minus 90 ranges from -270 to 90, and adding 360 to negative values brings the
    	// angle into 0 to 360. This angle is the heading that points away from the hero, so the
    	// hero lies at angle + 180.
    	if (angle < 0) angle += 360;
    	var side = -1;
    	// If the facing lies less than 180 degrees past the away heading, raising z turns toward
    	// the hero; otherwise it turns the other way. Example: angle 0 and facing z 90 give 90 <
    	// 180, so z rises toward 180, which faces the hero. There is no tolerance, so once aligned
    	// it turns alternately each frame.
    	if ((model.transform.eulerAngles.z + (360 - angle)) % 360 < 180) side = 1;
    	model.transform.eulerAngles = model.transform.eulerAngles + 
    	new Vector3(0, 0, Time.deltaTime*turnSpeed*side*multiplier);
    }

    public virtual void turnToHero() {
    	turnToHero(1);
    }

    public virtual IEnumerator flee(float speed, float duration) {
    	var t = 0f;
    	// Ends after duration seconds, or as soon as health drops to zero or below.
    	while (t < duration && health > 0) {
    		t += Time.deltaTime;
    		moveFromHero(speed);
    		yield return null;
    	}

    }

    public virtual IEnumerator hurt() {
    	hurtSound.Play();
    	// flee runs as its own coroutine alongside this one, moving away at twice moveSpeed for
    	// the whole recovery time.
    	StartCoroutine(flee(2, hurtRecovery));
    	health -= 1;
    	hurting = true;
    	model.renderer.material.color = new Color(0.5f,0.5f,0.5f);
    	// Waits hurtRecovery seconds, ending early on death, before clearing the hurting flag and
    	// restoring white.
    	var t = hurtRecovery;
    	while (t > 0 && health > 0) {
    		t -= Time.deltaTime;
    		yield return null;
    	}
    	hurting = false;
    	model.renderer.material.color = new Color(1, 1, 1);
      
    }

    public virtual void Update() {
    	if (health > 0) {
    		act();
        } else if (health > -100) {
        	StartCoroutine(die(1));
        	health -= 101;
        }
    }
    public virtual IEnumerator die(float deathTime) {
    	
        // The kill is counted when the death starts, not when the fade ends.
        hero.killedMonsters=hero.killedMonsters+1;
    	var t = 0f;
    	splatSound.Play();
    	while (t < deathTime) {
    		t += Time.deltaTime;

            // Alpha falls linearly from 1 to 0 over deathTime, which relies on the
            // Transparent/Diffuse shader set in init.
            float a = 1-(t/deathTime);
            Color col = model.renderer.material.color;
            col.a=a;
            model.renderer.material.color = col;
    		yield return null;
    	}
    	// Only the model is destroyed. This object and its sound sources remain, and Update stays
    	// idle because health is at or below -100.
    	Destroy(modelObject);
    }

    public virtual void act() {
        
        // Collisions can push the model along z, so it is pinned back to the z = 0 plane every
        // frame.
        Vector3 fixPos = model.transform.position;
        fixPos.z = 0;
        model.transform.position = fixPos;
        circlingBehaviour(2);
        // About a 1% chance per frame, so how often it fires depends on frame rate.
        if (UnityEngine.Random.value > .99f) simpleBullet();
    }

    public virtual void attack(float range, float speed, float home, float width, float depth, Color color, bool destructible, bool fade, string keyword) {
        GameObject obj = GameObject.CreatePrimitive(PrimitiveType.Cube);
        MonsterAttack attack = (MonsterAttack)obj.AddComponent("MonsterAttack");
        attack.transform.localPosition = new Vector3(0, 0, 0);
        // The attack starts at the model's position and facing and has no parent, so it moves on
        // its own after launch.
        attack.transform.position = model.transform.position;
        attack.transform.rotation = model.transform.rotation;

        attack.name = "Monster Attack";
        attack.renderer.material.mainTexture = (Texture2D)Resources.Load("Textures/ball", typeof(Texture2D));
        attack.renderer.material.color = color;
        attack.renderer.material.shader = Shader.Find("Transparent/Diffuse");
        attack.transform.localScale = new Vector3(width, depth, 1);
        // init takes range, speed, fade and then home, an order that differs from this method's
        // parameters.
        attack.init(range, speed, fade, home);
        attack.hero = hero;
        obj.collider.enabled = false;
        obj.AddComponent(typeof(BoxCollider));
        // Setting a component's name renames its GameObject. The name carries the destructible
        // flag and keyword, for example "attack d:True bullet".
        obj.GetComponent(typeof(BoxCollider)).name = "attack d:"+ destructible + " " + keyword;
        ((BoxCollider)obj.GetComponent(typeof(BoxCollider))).isTrigger = true;
        ((BoxCollider)obj.GetComponent(typeof(BoxCollider))).size = new Vector3(0.5f, 0.5f, 10);
        obj.AddComponent(typeof(Rigidbody));
        ((Rigidbody)obj.GetComponent(typeof(Rigidbody))).isKinematic = false;
        ((Rigidbody)obj.GetComponent(typeof(Rigidbody))).useGravity = false;
        ((Rigidbody)obj.GetComponent(typeof(Rigidbody))).inertiaTensor = new Vector3(1, 1, 1);
        ((Rigidbody)obj.GetComponent(typeof(Rigidbody))).freezeRotation = true;

    }

    //Behavior Stuff
    public virtual void circlingBehaviour(float distance) {
    	// Strafing right while always turning to face the hero curves the path into an orbit.
    	// Moving forward or back keeps the radius near distance.
    	moveRight();
    	turnToHero();
        if (distanceToHero() > distance) move();
        else moveBack();
        
    }

    public virtual void simpleMelee() {
        // A short, wide, fading white strike: range 1, speed 4, no homing, 1 by 0.2 in size, not
        // destructible.
        attack(1, 4, 0, 1, 0.2f, new Color(1, 1, 1), false, true, "melee");
        hissSound.Play();
    }

    public virtual void simpleBullet() {
        // A longer-range magenta projectile: range 5, speed 2.5, home 0.5, 0.3 square,
        // destructible, no fade.
        attack(5, 2.5f, 0.5f, 0.3f, 0.3f, new Color(1, 0, 1), true, false, "bullet");
        puffSound.Play();
    }
}
