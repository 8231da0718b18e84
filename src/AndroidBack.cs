using System;
using UnityEngine;

/// <summary>
/// Raises OnTrigger when the back key (Escape) goes down.
/// </summary>
public class AndroidBack : MonoBehaviour
{
    public event Action OnTrigger;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && OnTrigger != null)
        {
            OnTrigger();
        }
    }
}
