/*
 * Keeps one shared GameCenterLogic and tracks whether sign-in has succeeded. onUserLogin sends a
 * success to OnInitialize, which sets isInitialized, and a failure with its error text to
 * OnInitializeFailed, which logs the error and clears the flag; OnInitializeClose also clears it.
 */
using UnityEngine;
using System.Runtime.InteropServices; 

public class GameCenterLogic : ScriptableObject
{
    private static GameCenterLogic _instance = null;

    public static GameCenterLogic Instance
    {
        get
        {
            if(_instance == null)
            {
                _instance = ScriptableObject.CreateInstance(typeof(GameCenterLogic)) as GameCenterLogic;
            }
            
            return _instance;
        }
    }

    private bool _isInitialized;

    public bool isInitialized
    {
        get { return _isInitialized; }
        // Only the handlers in this class can change the flag; other code can only read it.
        private set { _isInitialized = value; }
    }

    public void Initialize()
    {
    }

    void onUserLogin(bool _success, string _error)
    {
        if (_success)
        {
            Debug.Log("Sign-In Successfully");
            OnInitialize();
        } else
        {
            Debug.Log("Sign-In Failed with error " + _error); 
            OnInitializeFailed(_error);
        }
    }

    void OnInitialize()
    {
        Debug.Log("gc: init complete");
        isInitialized = true;
    }

    void OnInitializeClose(){
        Debug.Log("gc: init logout");
        isInitialized = false;
    }

    void OnInitializeFailed(string error)
    {
        Debug.Log("gc: init error: " + error);
        isInitialized = false;
    }

    public void reportAchievement(string id, float percent)
    {
    }
}
