/*
 * Holds three game flags that other code reads and sets through Instance, which is found among
 * active objects on first use and then cached. The notify and revive methods only set a flag, and
 * the loading one also logs.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    private static GameManager _Instance = null;

    public bool IsLoadingOver;
    public bool IsGameOver;
    public bool IsUtilitiesUnlocked;

    public static GameManager Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = (GameManager)FindObjectOfType(typeof(GameManager));
            }

            return _Instance;
        }
    }

    public void NotifyLoadingOver()
    {
        IsLoadingOver = true;
        Debug.Log("Loading over");
    }

    public void ReviveVideoWatched()
    {
        // The player plays on.
        IsGameOver = false;
    }

    public void NotifyUtilityUnlockVideoComplete()
    {
        IsUtilitiesUnlocked = true;
    }
}
