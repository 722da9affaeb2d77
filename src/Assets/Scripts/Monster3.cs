/*
 * A one-health base monster that orbits the hero at 0.5 units and, when closer than that, has a 5%
 * chance per frame to strike.
 */
using UnityEngine;

[System.Serializable]
public class Monster3 : Monster {

      public override void init(Character c) {
        base.init(c);
        health = 1;
    }

    public override void act() {
        Vector3 fixPos = model.transform.position;
        fixPos.z = 0;
        model.transform.position = fixPos;
        circlingBehaviour(.5f);
        if (UnityEngine.Random.value > .95f && distanceToHero() < .5)
        simpleMelee();
    }
}
