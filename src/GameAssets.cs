/*
 * Builds the playable level at startup and holds the per-level data that the other gameplay
 * components query. loadLevelAssets reads the saved car, level, mode and controller from
 * PlayerPrefs and maps the level through levelSwap. It then spawns the vehicle, scenery and
 * parking area at the matching child transforms and hands off to the camera, LevelUI and
 * PlayerFlow. The same level slot indexes the time, target and best-time lookups that LevelUI and
 * the timer use later.
 */
using UnityEngine;

public class GameAssets : MonoBehaviour
{
    private LevelUI _levelUi;
    private PlayerFlow _playerFlow;

    [SerializeField]
    private AudioClip[] GameSound;

    /// <summary>
    /// Backing fields for the properties below; loadLevelAssets fills most of them from
    /// PlayerPrefs, where a missing key yields 0.
    /// </summary>
    private int levelNumber, currentlevel,carNumber,levelTime,gameMode,levelBestTime,currentController;
    [SerializeField]
    private int[] levelSwap = { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15,16,17,18,19 };
    private string[] levelMods = { "FREE TIME", "EASY", "MEDIUM", "HARD" };
    private string levelMode;

    public enum VehicleType
    {
        cycle,
        TwoWheeler,
        FourWheeler
    }

    [HideInInspector]
    public VehicleType currentVehicleType = VehicleType.TwoWheeler;

    private GameObject playerVehicle, levelAssets, parkingAssets;

    [SerializeField]
    private GameObject[] _Players, _LevelAssets, _ParkingAssets;
    [SerializeField]
    private GameObject _PlayersPosition, _LevelAssetsPosition, _ParkingAssetsPosition;

    private int[] PlayerPostionNumber = { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15,16,17,18,19 };
    private int[] LevelAssetsPostionNumber = new int[21];
    private int[] LevelAssetsPrefNum = {0,1,2,3,4,5,6,7,8,9,10,11,12,13,14,15,16,17,18,19 };
    private int[] ParkingPostionNumber = { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15,16,17,18,19 };
    private int[] parkingPrefNum = new int[20];
    [SerializeField]
    private int[] LevelTarget;
    /// <summary>
    /// Base seconds per slot; getLevelTime adds a bonus that depends on the mode.
    /// </summary>
    private int[] LevelTimeData = { 60, 60, 60, 60, 60, 60, 60, 60, 60, 60,
                                    60, 60, 60, 60, 60, 60, 60, 60, 60,60,
                                  15,16,15,8,15,9,13,8,25,35,
                                  18,32,24,6,7,13,15,33,28,45};

    [HideInInspector]
    public int LevelNumber
    {
        get
        {
            return levelNumber;
        }
        set
        {
            levelNumber = value;
        }
    }
    [HideInInspector]
    public int Currentlevel
    {
        get
        {
            return currentlevel;
        }
        set
        {
            currentlevel = value;
        }
    }
    [HideInInspector]
    public int CarNumber
    {
        get
        {
            return carNumber;
        }
        set
        {
            carNumber = value;
        }
    }
    [HideInInspector]
    public int LevelTimer
    {
        get
        {
            return levelTime;
        }
        set
        {
            levelTime = value;
        }
    }
    [HideInInspector]
    public string LevelMode
    {
        get
        {
            return levelMode;
        }
        set
        {
            levelMode = value;
        }
    }
    [HideInInspector]
    public int GameMode
    {
        get
        {
            return gameMode;
        }
        set
        {
            gameMode = value;
        }
    }
    [HideInInspector]
    public int LevelBestTime
    {
        get
        {
            return levelBestTime;
        }
        set
        {
            levelBestTime = value;
        }
    }
    [HideInInspector]
    public int CurrentController
    {
        get
        {
            return currentController;
        }
        set
        {
            currentController = value;
        }
    }
    [HideInInspector]
    public GameObject PlayerVehicle
    {
        get
        {
            return playerVehicle;
        }
        set
        {
            playerVehicle = value;
        }
    }

    [HideInInspector]
    public GameObject LevelAssets
    {
        get
        {
            return levelAssets;
        }
        set
        {
            levelAssets = value;
        }
    }
    [HideInInspector]
    public GameObject ParkingAssets
    {
        get
        {
            return parkingAssets;
        }
        set
        {
            parkingAssets = value;
        }
    }

    /// <summary>
    /// Both LevelUI and PlayerFlow must be on this GameObject, because loadLevelAssets calls into
    /// each of them.
    /// </summary>
    void Start()
    {
        _levelUi = GetComponent<LevelUI>();
        _playerFlow = GetComponent<PlayerFlow>();
        loadLevelAssets();
    }

    /// <summary>
    /// Reads the saved state first, since every lookup below depends on currentlevel and carNumber.
    /// The player must exist before the camera target, controller setup and delayed audio are set
    /// up, because they all reach it through getPlayer. A level slot outside the tables, or a car
    /// index beyond _Players, throws here.
    /// </summary>
    public void loadLevelAssets()
    {
        carNumber = PlayerPrefs.GetInt("car");
        levelNumber = PlayerPrefs.GetInt("LevelUnlocked");
        currentlevel = PlayerPrefs.GetInt("CurrentLevel");
        gameMode = PlayerPrefs.GetInt("GameMode");
        currentController = PlayerPrefs.GetInt("currentController");
		// With CurrentLevel 4 and the default tables, levelSwap[4] is 4 and PlayerPostionNumber[4]
		// is 4, so the player spawns at child 4 of _PlayersPosition, with that child's rotation.
		Vector3 tempPosition = _PlayersPosition.transform.GetChild(PlayerPostionNumber[levelSwap[getCurrentLevel()]]).transform.position;
		Quaternion tempRotation = _PlayersPosition.transform.GetChild(PlayerPostionNumber[levelSwap[getCurrentLevel()]]).transform.rotation;
        playerVehicle = Instantiate(_Players[getPlayerNumber()], tempPosition, tempRotation) as GameObject;

        tempPosition = _LevelAssetsPosition.transform.GetChild(LevelAssetsPostionNumber[  levelSwap[getCurrentLevel()]]  ).transform.position;
        tempRotation = _LevelAssetsPosition.transform.GetChild(LevelAssetsPostionNumber[  levelSwap[getCurrentLevel()]]  ).transform.rotation;
        levelAssets = Instantiate(_LevelAssets[LevelAssetsPrefNum[levelSwap[getCurrentLevel()]]], tempPosition, tempRotation) as GameObject;
        levelAssets.SetActive(true);

        tempPosition = _ParkingAssetsPosition.transform.GetChild(ParkingPostionNumber[levelSwap[getCurrentLevel()]]).transform.position;
        tempRotation = _ParkingAssetsPosition.transform.GetChild(ParkingPostionNumber[levelSwap[getCurrentLevel()]]).transform.rotation;
        parkingAssets = Instantiate(_ParkingAssets[parkingPrefNum[levelSwap[getCurrentLevel()]]], tempPosition, tempRotation) as GameObject;

        GetComponent<CamHandler>().AssignCamTarget();

        _levelUi.updateLevelNumberTittle();
        // Passing true makes LevelUI apply the saved controller instead of advancing to the next
        // one.
        _levelUi.setDefaultController(true);
        // After 0.2 s, EnablePlayerAudio activates the parking area and turns on the vehicle
        // audio.
        Invoke("EnablePlayerAudio", 0.2f);	
        _playerFlow.SetLevelTarget(LevelTarget[levelSwap[getCurrentLevel()]]);
        changeSound();
        // First crowd update comes after 4 s, then every 2 s; Crowd must be assigned.
        InvokeRepeating("CrowdCheer", 4f, 2f);
    }

    /// <summary>
    /// Without the checkpoint flag the vehicle goes back to the spawn child used by
    /// loadLevelAssets; with it, Checkpoint must be non-null. Zeroing both velocities and clearing
    /// isKinematic stops leftover motion and hands the body back to physics.
    /// </summary>
    public void ChangePlayerPostion(bool CheckPointClear = false, Transform Checkpoint = null)
    {
        Vector3 tempPosition;
        Quaternion tempRotation;
        if (CheckPointClear)
        {
            tempPosition = Checkpoint.position;
            tempRotation = Checkpoint.rotation;
        }
        else
        {
            tempPosition = _PlayersPosition.transform.GetChild(PlayerPostionNumber[levelSwap[getCurrentLevel()]]).transform.position;
            tempRotation = _PlayersPosition.transform.GetChild(PlayerPostionNumber[levelSwap[getCurrentLevel()]]).transform.rotation;
        }
        playerVehicle.transform.position = tempPosition;
        playerVehicle.transform.rotation = tempRotation;
        playerVehicle.GetComponent<Rigidbody>().velocity = Vector3.zero;
        playerVehicle.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        playerVehicle.GetComponent<Rigidbody>().isKinematic = false;
        playerVehicle.GetComponent<CarGameplay>().showCrashPanel = false;
    }

    void EnablePlayerAudio()
    {
        getParkingAsset().SetActive(true);
        Debug.Log(getParkingAsset().name);
        getPlayer().GetComponent<EVP.VehicleAudio>().enabled = true;
    }
    public GameObject getPlayer()
    {
       
        return PlayerVehicle;
    }
    public GameObject getParkingAsset()
    {

        return parkingAssets; 
    }
    public GameObject getLevelAsset()
    {

        return levelAssets;
    }


    public int getLevelNumber()
    {
        return LevelNumber;
    }
    public int getCurrentLevel()
    {
        return Currentlevel;
    }
    public int getPlayerNumber()
    {
        return CarNumber;
    }
    /// <summary>
    /// Re-reads the preference on each call, so a value written by SetDefaultController is picked
    /// up.
    /// </summary>
    public int getCurrentController()
    {
        currentController=PlayerPrefs.GetInt("currentController");
        return CurrentController;
    }
    public void SetDefaultController(int controllerNumnber)
    {
        PlayerPrefs.SetInt("currentController", controllerNumnber);
    }
    /// <summary>
    /// Also sets LevelUI's timer direction, so it has to run before the timer counts;
    /// timer.StartDelay calls it. Mode 0 counts up from 0. Modes 1 and 2 add 100 or 50 to the base
    /// time, and any higher mode adds nothing. Example: slot 0 in mode 2 gives 60 + 50 = 110.
    /// </summary>
    public int getLevelTime()
    {

        if (getLevelMode() == 0)
        {
            _levelUi.timeType = LevelUI.TimeType.timeIncrease;
            levelTime =0;
        }
        else
        {
            _levelUi.timeType = LevelUI.TimeType.timeDecrease;
            if(getLevelMode()==1)
            {
                levelTime = LevelTimeData[levelSwap[getCurrentLevel()]] + 100;
            }
            else if (getLevelMode() == 2)
            {
                levelTime = LevelTimeData[levelSwap[getCurrentLevel()]] + 50;
            }
            else
            {
                levelTime = LevelTimeData[levelSwap[getCurrentLevel()]];
            }
        }
        return LevelTimer;
    }

    public int getLevelMode()
    {
        
        return GameMode;
    }

    /// <summary>
    /// A GameMode outside 0 to 3 throws here.
    /// </summary>
    public string getLevelModeText()
    {
        levelMode = levelMods[getLevelMode()];
        return levelMode;
    }
    /// <summary>
    /// The key is built from the slot, so slot 4 reads LevelBestTime4; 0 means no time has been
    /// recorded yet.
    /// </summary>
    public int getLevelBestTime()
    {
        levelBestTime = PlayerPrefs.GetInt("LevelBestTime" + levelSwap[getCurrentLevel()]);
        return LevelBestTime;
    }

    /// <summary>
    /// Lower is better. It saves when nothing is stored yet or when currentTime beats the stored
    /// value, and returns whether it saved. Example: with 45 stored, a run of 40 saves and returns
    /// true, while 50 returns false.
    /// </summary>
    public bool SetLevelBestTime(int currentTime)
    {
        bool getprefSeted = false;
       if( getLevelBestTime()==0)
        {
            PlayerPrefs.SetInt("LevelBestTime" + levelSwap[getCurrentLevel()], currentTime);
            getprefSeted = true;
        }
       else if(currentTime<getLevelBestTime())
        {
            PlayerPrefs.SetInt("LevelBestTime" + levelSwap[getCurrentLevel()], currentTime);
            getprefSeted = true;
        }
        else
        {
            getprefSeted = false;
            Debug.Log("Keep it Up");
        }
        return getprefSeted;
    }
    void changeSound()
    {

    }

    void CrowdCheer()
    {
        for(int i=0;i<Crowd.transform.childCount;i++)
        {
            // The int overload excludes the upper bound, so this is 0 or 1 with equal odds, and 1
            // picks Cheer.
            float CheerState = Random.Range(0, 2);

            if (CheerState == 1)
            {
                Crowd.transform.GetChild(i).GetComponent<Animation>().Play("Cheer");
            }
            else
            {
                Crowd.transform.GetChild(i).GetComponent<Animation>().Play("Ideal");
            }
        }
    }
    public GameObject Crowd;
}
