/*
 * Switches the scene's weather look from UI buttons. Each setter retextures the road and mountain
 * materials, turns the rain and snow particle objects on or off, and sets the skybox. openPanel
 * uses the opened flag to alternate between the open and close animations of a button panel.
 */
using UnityEngine;

public class WeatherChange : MonoBehaviour {

	public GameObject mainButton;
	/// <summary>
	/// Records whether the open animations played last, and Start resets it to false.
	/// </summary>
	bool opened;
	public GameObject buttonPanel;

	public Material road_mat;
	public Material mountain_mat;

	public Texture road_green;
	public Texture road_snow;
	public Texture road_desert;

	public Texture mountain_green;
	public Texture mountain_snow;
	public Texture mountain_desert;

	public GameObject[] snowParticles;
	public GameObject[] rainParticles;

	public Material sunnySky;
	public Material rainysky;
	public Material snowysky;
	// Use this for initialization
	void Start () {
		opened = false;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void openPanel(){

		if(!opened){
			opened = true;

			mainButton.GetComponent<Animation> ().Play ("button_open");
			buttonPanel.GetComponent<Animation> ().Play ("weatherPanelAnimationOpen");
		}
		else{
			opened = false;

			mainButton.GetComponent<Animation> ().Play ("button_close");
			buttonPanel.GetComponent<Animation> ().Play ("weatherPanelAnimationClose");
		}


	}

	public void setGreen(){
		// The change is made on the Material objects, so every renderer that shares them changes
		// at once.
		road_mat.mainTexture = road_green;
		mountain_mat.mainTexture = mountain_green;

		foreach (GameObject go in rainParticles) {
			go.SetActive (true);
		}
		foreach (GameObject go in snowParticles) {
			go.SetActive (false);
		}

		// The green setting turns rain on and uses the rainy skybox.
		RenderSettings.skybox = rainysky;
	}

	public void setSnow(){
		road_mat.mainTexture = road_snow;
		mountain_mat.mainTexture = mountain_snow;

		foreach (GameObject go in rainParticles) {
			go.SetActive (false);
		}
		foreach (GameObject go in snowParticles) {
			go.SetActive (true);
		}

		RenderSettings.skybox = snowysky;
	}

	public void setDesert(){
		road_mat.mainTexture = road_desert;
		mountain_mat.mainTexture = mountain_desert;

		foreach (GameObject go in rainParticles) {
			go.SetActive (false);
		}
		foreach (GameObject go in snowParticles) {
			go.SetActive (false);
		}

		// Desert turns off both particle sets and uses the sunny skybox.
		RenderSettings.skybox = sunnySky;
	}
}
