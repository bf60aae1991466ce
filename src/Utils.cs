/*
 * Static helpers that scale coordinates laid out for an 800 by 480 screen to the current screen
 * size.
 */
using UnityEngine;
using UnityEngine.UI;

public class Utils 
{
	public static float getX(float valX){
		// For example, 400 on a 1920-wide screen gives 50 percent, then 960.
		float perc=valX/800f*100;

		return (perc/100)*Screen.width;
	}

	public static float getY(float valY){

		float perc=valY/480f*100;

		return (perc/100)*Screen.height;

	}
	public bool isBackKeyPressed() {
		return Input.GetKeyDown(KeyCode.Escape);
	}



	/// <summary>
	/// Returns the same result as getX.
	/// </summary>
	public static float percX(float valX){
		float perc=valX/800f*100;

		return (perc/100)*Screen.width;
	}

	public static float percY(float valY){

		float perc=valY/480f*100;

		return (perc/100)*Screen.height;

	}
}
