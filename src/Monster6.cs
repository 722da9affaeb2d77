/*
 * A one-health monster that circles the hero until a random 3% chance per act call, at about four
 * units away inside the 160–200 heroAngle window, starts a lunge that ends in simpleMelee.
 */
using UnityEngine;

public class Monster6: Monster {


		public bool lunging;
		public float lungeTimer;


	public override void init (Character c) {
		base.init (c);

		health = 1;
		moveSpeed = 2;
		lunging = false;
		lungeTimer = 0;
	}


	public override void act () {


		float distance = distanceToHero ();

		if (heroAngle () > 160 && heroAngle () < 200  && distance < 4.1f && distance > 3.9f && Random.value > .97f) {

			lunging = true;
		} 



			if (lunging) {
				move(2);
				lungeTimer = lungeTimer + Time.deltaTime;
			} else 
				circleBehind ();

			// This groups as (lunging && distance < 1) || lungeTimer > 2, so a lunge lasting over
			// two seconds strikes even when out of reach.
			if (lunging && distance < 1 || lungeTimer > 2) {
				simpleMelee ();
				lunging = false;
				lungeTimer = 0;
		  }
		}



		
public virtual void circleBehind(){
	if (heroAngle() < 180)
		moveRight ();
		
if (heroAngle() >= 180)
		moveLeft ();
		
	turnToHero (1.5F);
		
		if(distanceToHero () > 4)
			move ();
		    else 
			moveBack (.5F);
		
	}
		
}
