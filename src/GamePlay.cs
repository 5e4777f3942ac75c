/*
 * Routes end-of-level outcomes to LevelUI and the interstitial ad. GameStart is the shared flag:
 * each outcome method does nothing once it is false, so only the first outcome takes effect.
 * ContinueAfterAd sets the flag again.
 */
using UnityEngine;

public class GamePlay : MonoBehaviour
{
    int ParkingAreaLeft;
    public bool GameStart;
    private LevelUI _levelUI;
    [HideInInspector]
    public GameObject PlayerVehicle;
    [HideInInspector]
    public int CarNumber;
    [HideInInspector]
    public int currentlevel;
    private int levelname;

    private AD Ad;
    void Start()
    {
         Ad = (AD)GetComponent(typeof(AD));
        System.Console.WriteLine("HelloWorld");
        GameStart = true;
        _levelUI = GetComponent<LevelUI>();
        // Requested at startup so an interstitial can be ready when an outcome calls
        // ShowInterstitial.
        Ad.RequestInterstitial();
    }
    public void LevelFailed()
    {   if (!GameStart)
            return;
        
        _levelUI._GameOver();
        GameStart = false;
        Ad.ShowInterstitial();


    }

   
    public void LevelComplete()
    {
        if (!GameStart)
            return;
        
        _levelUI._LevelComplete();
        GameStart = false;
        Ad.ShowInterstitial();


    }

    public void TimeOver()
    {
        if (!GameStart)
            return;
        _levelUI._TimeOver();
        GameStart = false;    
        Ad.ShowInterstitial();
    }

    public void ShowTheEnd()
    {
        if (!GameStart)
            return;
        _levelUI._CrashScreen();
        GameStart = false;
    }
    #region Ads
    public void ContinueAfterAd()
    {
        _levelUI.Continue();
        GameStart = true;
    }
    #endregion
}
