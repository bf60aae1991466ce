using UnityEngine;

public class WaterEffects : MonoBehaviour {
	public float speed;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// The offset grows without bound, so the texture needs Repeat wrap mode to keep scrolling.
		GetComponent<Renderer> ().material.SetTextureOffset ("_MainTex",new Vector2(0,Time.time*speed));
	}

}
