/*
 * Adds the daily coin bonus. HandleDailyBonusReward runs as a coroutine: it waits one frame, then
 * adds DailyBonus times multiplier to the shared Settings coins. Instance finds the active
 * component on first use and caches it.
 */
using System.Collections;
using UnityEngine;

public class DailyBonusManager : MonoBehaviour
{
    private static DailyBonusManager _Instance = null;

    // The coins of a day.
    public int DailyBonus;

    public static DailyBonusManager Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = (DailyBonusManager)FindObjectOfType(typeof(DailyBonusManager));
            }

            return _Instance;
        }
    }

    public IEnumerator HandleDailyBonusReward(int multiplier)
    {
        yield return null;
        Settings.Instance.coins += DailyBonus * multiplier;
    }
}
