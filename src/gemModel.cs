/*
 * Animates a gem quad by type from a clock of elapsed seconds: 1 spins once per second, 2 bobs 0.2
 * units, 3 pulses scale between 0.5 and 1.5, and 4 pulses color.
 */
using UnityEngine;

public class gemModel : MonoBehaviour {

public int gemType;
public float clock;

	// Use this for initialization
	void Start () {
	clock = 0;
	}
	
	// Update is called once per frame
	void Update () {
		clock = clock + Time.deltaTime;
		if(gemType == 1)
			transform.eulerAngles = new Vector3(0, 0, 360 * clock);
		if(gemType == 2)
			transform.localPosition = new Vector3(0, .2f * Mathf.Sin(5 * clock), 0);
		if(gemType == 3)
			transform.localScale = new Vector3(1+.5f*Mathf.Sin(3*clock), 1+.5f*Mathf.Sin(3*clock), 1);
		if(gemType == 4)
			renderer.material.color = new Color(1+.5f*Mathf.Sin(8*clock), 1+.5f*Mathf.Sin(8*clock), 1+.5f*Mathf.Sin(8*clock));
	}
}
