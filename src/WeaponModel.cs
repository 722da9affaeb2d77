using UnityEngine;

public class WeaponModel : MonoBehaviour {

	public Weapon weapon;


	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void  OnTriggerEnter ( Collider col  ){
		// Only while swinging, this destroys any object whose name contains "d:True".
		if (col.gameObject.name.Contains ("d:True") && weapon.swinging) 
				Destroy (col.gameObject);
	}



}
