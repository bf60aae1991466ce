/*
 * Runs the level flow for two level types. An oil-filling level first shows the filling scene with
 * the vehicle camera disabled, and a click on the filler control, once its completion child is
 * shown, switches to driving; a drive level starts driving at once. Both paths show the objective
 * for 1.5 seconds and then set the shared GameController.Isgamestarted flag, which
 * CharactersScript waits on. UI handlers cycle a camera-angle value, play a horn, fill the tanker,
 * change the weather and toggle a button animation, and most of them do nothing while the game is
 * over or paused.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using EVP;

public class Controllers : MonoBehaviour
{
    /// <summary>
    /// ChangeCameraAngle relies on this declaration order, stepping Right, Front, Left, Back and
    /// then back to Right.
    /// </summary>
    public enum CameraAngles
    {
        Right,
        Front,
        Left,
        Back
    };
    public CameraAngles cameraAngles;
    /// <summary>
    /// Taken from the same GameObject in Start; it stays disabled until the oil-filling stage ends.
    /// </summary>
    VehicleCameraController vcc;
    public Camera uiCamera;

    public AudioClip whistlesound;
    public enum leveltype
    {
        Oilfilling,
        drive
    };
    public leveltype Leveltype;
    #region oilfilling Scene
    public Transform _oilfillingscene;
    public Transform _oilfillercontrol;
    #endregion
    #region train scene
    public Transform _trainController;
    public Transform _objective;
    public Transform _animationbutton;
    public Weatherconditions[] weatherconditions;
    #endregion

    #region Punjabi variables
    public bool isFilled;
    #endregion

    #region scottish variables
    public bool open;
    #endregion

    /// <summary>
    /// Index of the weather condition ChangeWeather applied last, so its rain can be hidden before
    /// the new one is shown; it starts at entry 0.
    /// </summary>
    int previous = 0;
    AudioSource weathersounds;
    void Start()
    {
        // Added at runtime so ChangeWeather has a source on which to loop weather clips.
        weathersounds = gameObject.AddComponent<AudioSource>();

        cameraAngles = CameraAngles.Right;
        vcc = GetComponent<VehicleCameraController>();
        if (Leveltype == leveltype.Oilfilling)
        {
            _oilfillingscene.gameObject.SetActive(true);
            vcc.enabled = false;
            _oilfillercontrol.gameObject.SetActive(true);
            _trainController.gameObject.SetActive(false);

        }
        else
        {
            _objective.gameObject.SetActive(true);
            StartCoroutine(StartTheGame());
        }
    }

    void Update()
    {
        if (Leveltype == leveltype.Oilfilling)
        {
            // The click must land inside the filler control's rect as seen by uiCamera, and child
            // 2 must be active. StartFilling activates that child only once the slider reaches
            // 0.99, so driving cannot begin before filling ends.
            if (Input.GetMouseButtonDown(0) && RectTransformUtility.RectangleContainsScreenPoint
              (_oilfillercontrol.GetComponent<RectTransform>(), Input.mousePosition, uiCamera) && _oilfillercontrol.transform.GetChild(2).gameObject.activeInHierarchy)
            {
                vcc.enabled = true;
                _oilfillercontrol.gameObject.SetActive(false);
                _trainController.gameObject.SetActive(true);
                _oilfillingscene.gameObject.SetActive(false);
                _objective.gameObject.SetActive(true);
                StartCoroutine(StartTheGame());

            }
        }
    }
    /// <summary>
    /// Changes the camera angle.
    /// </summary>
    public void ChangeCameraAngle()
    {

        if (!GameController.IsGameOver && !GameController.IsGamePaused)
        {
            switch (cameraAngles)
            {
                case CameraAngles.Right:
                    // Incrementing the enum moves to the next declared value, for example from
                    // Right (0) to Front (1); Back is handled separately and wraps to Right.
                    cameraAngles++;
                    break;
                case CameraAngles.Front:
                    cameraAngles++;
                    break;
                case CameraAngles.Left:
                    cameraAngles++;
                    break;
                case CameraAngles.Back:
                    cameraAngles = CameraAngles.Right;
                    break;



            }
        }

    }

    public void PressedhornSound()
    {
        if(!GameController.IsGameOver && !GameController.IsGamePaused)
        {
            GetComponent<AudioSource>().clip = whistlesound;
            GetComponent<AudioSource>().loop = false;
            GetComponent<AudioSource>().Play();
        }
       
    }

    public void ReleasedhornSound()
    {
        // This is not gated on pause or game over, so a held horn still stops when the button is
        // released.
        GetComponent<AudioSource>().clip = null;
        GetComponent<AudioSource>().Stop();
    }
    public void FilltheTanker()
    {
        // The flag makes later calls do nothing, so only one filling coroutine runs; nothing in
        // this class resets it.
        if (!isFilled)
        {
            isFilled = true;
            StartCoroutine(StartFilling());
            // Child 4 of the oil-filling scene holds objects shown only while filling;
            // StartFilling hides them again when it finishes.
            for (var a = 0; a < _oilfillingscene.GetChild(4).childCount; a++)
            {
                _oilfillingscene.GetChild(4).GetChild(a).gameObject.SetActive(true);
            }
        }

    }

    IEnumerator StartFilling()
    {
        // The slider rises 0.01 every 0.05 seconds, so starting from 0 it needs about 99 to 100
        // steps, roughly 5 seconds, to pass 0.99.
        while (_oilfillercontrol.transform.GetChild(0).gameObject.GetComponent<Slider>().value < 0.99f)
        {
            yield return new WaitForSeconds(0.05f);
            _oilfillercontrol.transform.GetChild(0).gameObject.GetComponent<Slider>().value += 0.01f;

        }
        _oilfillercontrol.transform.GetChild(2).gameObject.SetActive(true);
        for (var i = 0; i < _oilfillingscene.GetChild(4).childCount; i++)
        {
            _oilfillingscene.GetChild(4).GetChild(i).gameObject.SetActive(false);

        }

        yield return null;

    }

    /// <summary>
    /// The 1.5 second delay keeps the objective on screen before the shared start flag lets
    /// characters begin running.
    /// </summary>
    IEnumerator StartTheGame()
    {
        yield return new WaitForSeconds(1.5f);
        _objective.gameObject.SetActive(false);
        GameController.Isgamestarted = true;
    }

    public void ChangeWeather(int index)
    {
        if (!GameController.IsGameOver && !GameController.IsGamePaused)
        {
            // The previous entry's rain is hidden first. If index equals previous, the same rain
            // is hidden and then shown again.
            if (weatherconditions[previous]._rain)
            {
                weatherconditions[previous]._rain.gameObject.SetActive(false);
            }
            if (weatherconditions[index]._rain)
            {
                weatherconditions[index]._rain.gameObject.SetActive(true);
            }
            RenderSettings.skybox = weatherconditions[index]._skyboxmaterial;
            if (weatherconditions[index].Sound)
            {
                weathersounds.clip = weatherconditions[index].Sound;
                weathersounds.loop = true;
                weathersounds.Play();
            }
            else
            {
                // A condition with no clip stops the loop left over from the earlier condition.
                weathersounds.Stop();
            }
            for (var a = 0; a < weatherconditions[index]._tree.childCount; a++)
            {
                weatherconditions[index]._tree.GetChild(a).GetComponent<Renderer>().material.mainTexture = weatherconditions[index]._treetexture;
            }
            weatherconditions[index]._land.GetComponent<Renderer>().material.mainTexture = weatherconditions[index]._landtexture;
            previous = index;
        }

    }
    public void Play_animation()
    {
        // Clicks are ignored while the clip is playing, so the toggle cannot reverse an animation
        // halfway through.
        if (!GameController.IsGameOver && !GameController.IsGamePaused&&!_animationbutton.GetComponent<Animation>().IsPlaying("Button"))
        {
            if (open == false)
            {
                _animationbutton.GetComponent<Animation>()["Button"].speed = 1;

                _animationbutton.GetComponent<Animation>().Play("Button");
                open = true;
            }
            else
            {
                // A speed of -1 with the time set to the clip length plays the same clip from its
                // end back to its start. The open flag records which direction the next click will
                // use.
                _animationbutton.GetComponent<Animation>()["Button"].speed = -1;
                _animationbutton.GetComponent<Animation>()["Button"].time = _animationbutton.GetComponent<Animation>()["Button"].length;
                _animationbutton.GetComponent<Animation>().Play("Button");

                open = false;
            }
        }

        

    }
   
  
}
