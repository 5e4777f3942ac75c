/*
 * Drives the in-level HUD, the menu panels and the exits from a level. _ui[0] is the main panel:
 * its Animator receives state triggers and its title shows the state name, while the other _ui
 * entries only fade. Outcome methods called by GamePlay set the panel state, freeze the car and
 * update the saved coins, unlocks and best times. Navigation methods restore the time scale, fade,
 * and load a scene through bl_SceneLoader after half a second. Each LateUpdate also handles the
 * pause and controller keys and refreshes the bike gauges.
 */
using UnityEngine;
using ControlFreak2;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
/// <summary>
/// Bike HUD references plus the last gear and needle angle computed by ShowBikeUI; bikeScript is
/// filled from the player when left empty.
/// </summary>
[System.Serializable]
public class BikeUIClass
{
   public Image tachometerNeedle;
   public Image barShiftGUI;
   public Text speedText;
   public Text GearText;
    public BikeControl bikeScript;
    public int gearst;
    public float thisAngle=-150;
    
}

public class LevelUI : MonoBehaviour
{
    public GameObject[] _ui;
    public GameObject[] _gameControll;
    [SerializeField]
    private Text LevelNumberField, LevelBestTime, LevelDifficltyMode;
    public KeyCode pause = KeyCode.P, _setting = KeyCode.U;
    private string[] _levelStateName = { "PAUSE", "SUCCESS", "GAME COMPLETED", "TIME OVER", "YOU CRASHED", "GAME OVER" };
    private string[] _levelStateType = { "Pause", "Success", "GameOver", "TheEnd" };
    private string LoadingSceneName;
    /// <summary>
    /// Blocks key input in LateUpdate until STD clears it, 0.2 s after Start.
    /// </summary>
    public bool StartDelay = true;

    private int currentControl;
    private GameObject playerVehicle;
    private GameAssets _gameAssets;
    private bl_SceneLoader loader;
    public bool _pause;
    public Transform checkPointPostion;
    public bool checkPointClear;

    public BikeUIClass BikeUI;

    public enum TimeType
    {
        timeIncrease,
        timeDecrease
    }
    public TimeType timeType = TimeType.timeDecrease;
    void Start()
    {
        _gameAssets = GetComponent<GameAssets>();
        loader = (bl_SceneLoader)FindObjectOfType(typeof(bl_SceneLoader));
        Invoke("STD", 0.2f );
        _mobileControls = GetComponent<mobileControls>();

        
    }

    private mobileControls _mobileControls;


    public void updateLevelNumberTittle()
    {
        LevelNumberField.text = "LEVEL : " +  (_gameAssets.getCurrentLevel()+1);
        LevelBestTime.text= "BEST TIME : " + _gameAssets.getLevelBestTime();
        LevelDifficltyMode.text = "MODE : " +  _gameAssets.getLevelModeText();
    }
    void LateUpdate()
    {
        if (StartDelay)
            return;

        if (CF2Input.GetKeyDown(pause))
        {

            _PausePanel();
        }

        if (CF2Input.GetKeyDown(_setting))
        {

            setDefaultController();
        }

        if (_gameAssets.currentVehicleType == GameAssets.VehicleType.TwoWheeler)
        {
            ShowBikeUI();
        }
    }



    void STD()
    {
        StartDelay = false;
    }
    public void _menu()
    {
        // The time scale is restored first because pausing sets it to 0, and at scale 0 the
        // WaitForSeconds in LoadScene would not finish.
        TimeS(1);
        _ui[0].GetComponent<Animator>().SetTrigger("Fade");
        LoadingSceneName = "MainMenu";
        StartCoroutine(LoadScene());
    }

    public void _level()
    {

        TimeS(1);//Time=1
        _ui[0].GetComponent<Animator>().SetTrigger("Fade");
        LoadingSceneName = "MainMenu";
        StartCoroutine(LoadScene());
    }

    /// <summary>
    /// Sends the same Pause trigger and title as _PausePanel, restores the time scale and unfreezes
    /// the car.
    /// </summary>
    public void _resume()
    {
        _pause = false;
        TimeS(1);
        setLevelState(_levelStateType[0], _levelStateName[0]);
        pauseRigidbody(false);
    }

    public void _retry()
    {
        TimeS(1);
        _ui[0].GetComponent<Animator>().SetTrigger("Fade");
        Scene currentScene = SceneManager.GetActiveScene();
        LoadingSceneName = currentScene.name;
        StartCoroutine(LoadScene());
    }

    /// <summary>
    /// Saves the next level before reloading the same scene; GameAssets.loadLevelAssets reads
    /// CurrentLevel on the new load and spawns that level.
    /// </summary>
    public void _next()
    {
        {
            TimeS(1);
            
            PlayerPrefs.SetInt("CurrentLevel", _gameAssets.getCurrentLevel() + 1);
            _ui[0].GetComponent<Animator>().SetTrigger("Fade");
            Scene currentScene = SceneManager.GetActiveScene();
            LoadingSceneName = currentScene.name;
            StartCoroutine(LoadScene());
        }

    }
 
        /// <summary>
        /// Called from GamePlay.ContinueAfterAd. The TheEnd trigger with None leaves the title
        /// unchanged, and the player is moved back to the checkpoint or the spawn point.
        /// </summary>
        public void Continue()
    {
        setLevelState(_levelStateType[3], "None");
        changePlayerPostion();

    }

    public void _Close()
    {
        _ui[0].GetComponent<Animator>().SetBool("Game_Over", true);

        _ui[0].transform.GetChild(0).transform.GetChild(1).GetComponent<Text>().text = _levelStateName[5];
        pauseRigidbody(true);
    }


    public void _CrashScreen()
    {
        setLevelState(_levelStateType[3], _levelStateName[4]);// "YOU CRASHED");
        pauseRigidbody(true);
    }

    public void _GameOver()
    {

        setLevelState(_levelStateType[2], _levelStateName[5]);//"GAME OVER");
        pauseRigidbody(true);
    }


    /// <summary>
    /// Levels below 19 are not final. Clearing the highest unlocked level unlocks the next one and
    /// adds 500 coins; replaying an earlier level adds 100. Example: with 3 unlocked, finishing
    /// level 3 saves LevelUnlocked 4. Otherwise the level is the last one, which shows GAME
    /// COMPLETED and adds 5000 coins. Both branches offer timer._timer, truncated to whole seconds,
    /// as a best time and reveal the badge when it is saved.
    /// </summary>
    public void _LevelComplete()
    {
        if (_gameAssets.Currentlevel < 19)
        {
            if (_gameAssets.LevelNumber == _gameAssets.Currentlevel)
            {
                PlayerPrefs.SetInt("LevelUnlocked", _gameAssets.getCurrentLevel() + 1);
                PlayerPrefs.SetInt("Coin", PlayerPrefs.GetInt("Coin")+500);
            }
            else
            {
                PlayerPrefs.SetInt("Coin", PlayerPrefs.GetInt("Coin") + 100);
            }
            setLevelState(_levelStateType[1], _levelStateName[1]);// "SUCCESS");
            if(_gameAssets.SetLevelBestTime((int)timer._timer))
            {
                _ui[0].transform.GetChild(0).transform.GetChild(2).transform.GetChild(3).gameObject.SetActive(true);
                _ui[0].transform.GetChild(0).transform.GetChild(2).transform.GetChild(3).GetComponentInChildren<Text>().text= "BEST TIME : " + (int)timer._timer;
            }
            pauseRigidbody(true);
            
        }

        else
        {
            if (_gameAssets.SetLevelBestTime((int)timer._timer))
            {
                _ui[0].transform.GetChild(0).transform.GetChild(2).transform.GetChild(3).gameObject.SetActive(true);
                _ui[0].transform.GetChild(0).transform.GetChild(2).transform.GetChild(3).GetComponentInChildren<Text>().text = "BEST TIME : " + (int)timer._timer;
            }
            setLevelState(_levelStateType[2], _levelStateName[2]);// "GAME COMPLETED");
            pauseRigidbody(true);
            PlayerPrefs.SetInt("Coin", PlayerPrefs.GetInt("Coin") + 5000);
        }
    }

    public void _TimeOver()
    {
        setLevelState(_levelStateType[2], _levelStateName[3]);// "TIME OVER");
        pauseRigidbody(true);
    }

    /// <summary>
    /// Acts only when not already paused, so repeated presses do not retrigger; _resume clears the
    /// flag.
    /// </summary>
    public void _PausePanel()
    {
        if (!_pause)
        {
            _pause = true;
            setLevelState(_levelStateType[0], _levelStateName[0]);//"PAUSE");
            TimeS(0);//Time = 0  
        }
    }

    /// <summary>
    /// The title is child 1 of the first child of _ui[0]; passing None keeps the current text.
    /// </summary>
    public void setLevelState(string currentStateType = "Pause", string currentStateName = "None")
    {
        for (int i = 0; i < _ui.Length; i++)
        {
            if (i == 0)
            {
                _ui[i].GetComponent<Animator>().SetTrigger(currentStateType);
                if (currentStateName != "None")
                    _ui[i].transform.GetChild(0).transform.GetChild(1).GetComponent<Text>().text = currentStateName;
            }
            else
            {
                _ui[i].GetComponent<Animator>().SetTrigger("Fade");
            }
        }
    }

   


    /// <summary>
    /// The 0.5 s wait uses scaled time and lets the Fade animation play before the loader takes
    /// over.
    /// </summary>
    IEnumerator LoadScene()
    {
        yield return new WaitForSeconds(0.5f);
        loader.LoadLevel(LoadingSceneName);
    }

    #region Controller Settings

    /// <summary>
    /// With true it applies the saved controller; with false it advances to the next of three,
    /// wrapping from 2 to 0, and saves the choice. The index becomes the steeringMode on
    /// BikeControl or VehicleStandardInput, and only the matching _gameControll entry stays active,
    /// so _gameControll needs at least three entries.
    /// </summary>
    public void setDefaultController( bool setDefaultCont=false)
    {
        // Cached on the first call; GameAssets first calls this right after spawning the player.
        if(playerVehicle==null)
        {
           playerVehicle = GetComponent<GameAssets>().getPlayer();
            
        }
        if(setDefaultCont)
        {
           currentControl= _gameAssets.getCurrentController();
        }
        else
        {
            currentControl = (currentControl + 1) % 3;
            _gameAssets.SetDefaultController(currentControl);

        }
        


        for (int i = 0; i < 3; i++)
        {
            if (i == currentControl)
            {
                if(_gameAssets.currentVehicleType==GameAssets.VehicleType.TwoWheeler)
                {
                    playerVehicle.GetComponent<BikeControl>().steeringMode = i;
                }
                else if (_gameAssets.currentVehicleType == GameAssets.VehicleType.FourWheeler)
                {
                    playerVehicle.GetComponent<EVP.VehicleStandardInput>().steeringMode = i;
                }
                else
                {
                    Debug.Log("Cycle");
                }

                _gameControll[i].SetActive(true);
            }
            else
            {
                _gameControll[i].SetActive(false);
            }
        }
        
    }
    #endregion

    #region PlayerRelatedPurpose

    /// <summary>
    /// checkPointClear and checkPointPostion choose between the checkpoint and the spawn point; the
    /// cycle also resets its mobileControls.
    /// </summary>
    public void changePlayerPostion()
    {

        _gameAssets.ChangePlayerPostion(checkPointClear, checkPointPostion); 
        if(_gameAssets.currentVehicleType == GameAssets.VehicleType.cycle)
        {
            _mobileControls.restartPostion();
        }
       else if(_gameAssets.currentVehicleType == GameAssets.VehicleType.TwoWheeler)
        {
            Debug.Log("MOTOR CYCLE.....");
        }
       else
        {
            Debug.Log("CAAAAAAAAArrrrr.....");
        }
    }


    /// <summary>
    /// Only the four-wheeler is frozen, through EVP.RigidbodyPause; other vehicle types just log.
    /// </summary>
    public void pauseRigidbody(bool rigidBodyPause = false)
    {
        if (_gameAssets.currentVehicleType == GameAssets.VehicleType.FourWheeler)
        {
            _gameAssets.getPlayer().GetComponent<EVP.RigidbodyPause>().pause = rigidBodyPause;
        }
        else
        {
            Debug.Log("TwoWheeler");
        }
    }

    #endregion

    #region TwoWheeler class
    /// <summary>
    /// With automatic gears, a positive gear above speed 1 shows green, any other gear above speed
    /// 1 shows a red R, and at rest it shows N. With manual gears, NeutralGear shows N, gear 0
    /// shows R and any other gear shows green.
    /// </summary>
    public void ShowBikeUI()
    {
        if (BikeUI.bikeScript == null)
        {
            BikeUI.bikeScript = _gameAssets.getPlayer().GetComponent<BikeControl>();
        }
        if (BikeUI.bikeScript == null)
            return;

        BikeUI.gearst = BikeUI.bikeScript.currentGear;
        BikeUI.speedText.text = ((int)BikeUI.bikeScript.speed).ToString();

        if (BikeUI.bikeScript.bikeSetting.automaticGear)
        {
            if (BikeUI.gearst > 0 && BikeUI.bikeScript.speed > 1)
            {
                BikeUI.GearText.color = Color.green;
                BikeUI.GearText.text = BikeUI.gearst.ToString();
            }
            else
            {
                if (BikeUI.bikeScript.speed > 1)
                {
                    BikeUI.GearText.color = Color.red;
                    BikeUI.GearText.text = "R";
                }
                else
                {
                    BikeUI.GearText.color = Color.white;
                    BikeUI.GearText.text = "N";
                }
            }
        }
        else
        {
            if (BikeUI.bikeScript.NeutralGear)
            {
                BikeUI.GearText.color = Color.white;
                BikeUI.GearText.text = "N";
            }
            else
            {
                if (BikeUI.bikeScript.currentGear != 0)
                {
                    BikeUI.GearText.color = Color.green;
                    BikeUI.GearText.text = (BikeUI.gearst).ToString();
                }
                else
                {
                    BikeUI.GearText.color = Color.red;
                    BikeUI.GearText.text = "R";
                }
            }
        }

        // At 3000 rpm the angle is 3000/20 - 175 = -25, drawn as a 25 degree Z rotation; at 6000
        // rpm it is 125, clamped to 90.
        BikeUI.thisAngle = BikeUI.bikeScript.motorRPM / 20 - 175;
        BikeUI.thisAngle = Mathf.Clamp(BikeUI.thisAngle, -180, 90);
        BikeUI.tachometerNeedle.rectTransform.rotation = Quaternion.Euler(0, 0, -BikeUI.thisAngle);

        // The shift bar's width follows powerShift and is full at 100.
        BikeUI.barShiftGUI.rectTransform.localScale = new Vector3(BikeUI.bikeScript.powerShift / 100, 1f, 1f);




    }
    #endregion

    #region TimeS
    /// <summary>
    /// gate becomes Time.timeScale (0 freezes, 1 runs) for every vehicle type; the cycle also
    /// clears controlHub's levelFailed flag.
    /// </summary>
    public void TimeS(int gate)
    {
        if (_gameAssets.currentVehicleType == GameAssets.VehicleType.cycle)
        {
            GetComponent<controlHub>().levelFailed = false; 
            Time.timeScale = gate;
        }
        else if (_gameAssets.currentVehicleType == GameAssets.VehicleType.TwoWheeler)
        {
            Time.timeScale = gate;
        }
        else
        {
            Debug.Log("CAAAAAAAAArrrrr.....");
            Time.timeScale = gate;
        }
    }
    #endregion
}
