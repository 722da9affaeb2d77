using UnityEngine;

public class MonsterModel : MonoBehaviour {

	public Monster monster;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void  OnTriggerEnter ( Collider col  ){
		// Only a weapon that is mid-swing hurts, and not while a hurt is already running.
		if (col.gameObject.name == "WeaponObject" && ((WeaponModel)col.gameObject.GetComponent(typeof(WeaponModel))).weapon.swinging && monster.hurting == false)
			StartCoroutine (monster.hurt ());
			
}
}
