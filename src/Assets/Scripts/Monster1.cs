/*
 * A base monster that stops acting and flees at triple speed once exactly one health is left.
 */
using UnityEngine;

[System.Serializable]
public class Monster1 : Monster {

    public override void Update() {
        if (health == 1)
            moveFromHero(3);
    	else if (health > 0) {
    		act();
        } else if (health > -100) {
        	StartCoroutine(die(1));
        	health -= 101;
        }
    }


}
