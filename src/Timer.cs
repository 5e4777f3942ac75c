/*
 * Runs the level clock and shows it in whole seconds. After 2 s, StartDelay takes the start value
 * from GameAssets.getLevelTime, which also sets LevelUI's direction. Update then moves timeLeft
 * while GameStart holds. _timer and timeLeft are static so LevelUI can read them, and Start zeroes
 * them because statics keep their values across scene reloads.
 */
using UnityEngine;
using UnityEngine.UI;

public class timer : MonoBehaviour {

    string timedis;
    float sec;
    int min;
    int hou;
    public static float _timer = 0f;
    public static float timeLeft = 0f;


    public bool startime;
    LevelUI _levelUi;
    GamePlay _gamePlay;
    GameAssets _gameAssets;
    Text Timer;
	// Use this for initialization
	void Start () {
        _timer = 0f;
        timeLeft = 0f;
        sec = 0;
        min = 0;
        hou = 0;

        _levelUi = (LevelUI)FindObjectOfType(typeof(LevelUI));
        _gamePlay = (GamePlay)FindObjectOfType(typeof(GamePlay));
        _gameAssets = (GameAssets)FindObjectOfType(typeof(GameAssets));
        Timer = gameObject.GetComponent<Text>();
        Invoke("StartDelay", 2f);
	}
	   void Update()
    {
        if (_gamePlay.GameStart && startime)
        {
            if (_levelUi.timeType == LevelUI.TimeType.timeIncrease)
            {
                timeLeft += Time.deltaTime;
            }
            else
            {
                timeLeft -= Time.deltaTime;
            }
            _timer += Time.deltaTime;
            
            // Counting up from 0 turns positive after one frame, so only the countdown reaches
            // this. TimeOver clears GameStart, so it fires once.
            if (timeLeft <= 0)
            {
                _gamePlay.TimeOver();
            }
            
            
        }
        if (startime)
        {
            sec -= Time.deltaTime;

            if (Mathf.Floor(sec) >= 60)
            {
                sec = 0;
                min = min + 1;
            }

            if (min >= 60)
            {
                min = 0;
                hou = hou + 1;
            }

            timedis= Mathf.Floor(timeLeft).ToString();
            Timer.text = "TIME : " + timedis;
            Timer.horizontalOverflow= HorizontalWrapMode.Overflow;
        }
    }

        void StartDelay()
    {
        timeLeft = _gameAssets.getLevelTime();
        startime = true;
    }
}
