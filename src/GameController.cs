/*
 * Holds weather data for ChangeWeather and static game-state flags shared across all scripts.
 */
using UnityEngine;
[System.Serializable]
public class Weatherconditions
{
    /// <summary>
    /// Rain and Sound are optional, since ChangeWeather checks them before use.
    /// </summary>
    public Material _skyboxmaterial;
    public Transform _rain;
    public Transform _land;
    public Texture _landtexture;
    public Transform _tree;
    public Texture _treetexture;
    public AudioClip Sound;

}
public class GameController {

public static   bool IsGameOver;
    public static bool IsGamePaused;
    public static bool Isgamestarted=false;
}
