/*
 * Gives access to the App42PushLogic component already placed in the scene; Instance finds it with
 * FindObjectOfType and caches it, returning null, and searching again on the next read, when none
 * exists.
 */
using UnityEngine;

public class App42PushLogic : MonoBehaviour
{
    private static App42PushLogic _instance = null;

    public static App42PushLogic Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(App42PushLogic)) as App42PushLogic;
            }

            return _instance;
        }
    }

    public void Start()
    {
    }

    public void StoreDeviceId(string deviceId)
    {
    }

    public void OnGCMMessageSuccess(string msg)
    {
    }

    public void OnGCMLastMessageSuccess(string msg)
    {
        if (msg != null)
        {
            Debug.Log("Push Message is Here: " + msg);
        }
        
    }
}
