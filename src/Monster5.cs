/*
 * A two-health base monster that turns invisible and visible in turn every 3 seconds and ignores
 * hurt while invisible. Its own clock drives blink the same way GameManager's spawn timer works,
 * so the first blink happens on the first frame and hides it until about 3 seconds.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Monster5 : Monster {

     

    public bool isVisible;
    public float clock;
    public int blinkCounter;

    public override void init(Character c) {
        print("Monster 5");
        base.init(c);
        isVisible = true;
        clock = 0;
        blinkCounter = 0;
        health = 2;
    }



    public override IEnumerator hurt() {
        if (isVisible)
            StartCoroutine(base.hurt());
        // The damage runs as a coroutine started here, so callers get back an empty enumerator.
        return UnityScript.Lang.UnityRuntimeServices.EmptyEnumerator;
    }


    public virtual void blink() {
        if (clock % 3 >= .1f || clock / 3 <= blinkCounter) return;
        print("Monster Blinkz");
        if (isVisible) {
            vip1Sound.Play();
            isVisible = false;
            blinkCounter++;
            Color col = model.renderer.material.color;
            col.a = 0;
            model.renderer.material.color = col;
        } else {
            vip2Sound.Play();
            isVisible = true;
            blinkCounter++;
            Color col = model.renderer.material.color;
            col.a = 1;
            model.renderer.material.color = col;
        }
    }

    public override void Update() {
        base.Update();
        clock += Time.deltaTime;
        blink();
    }
}
