/*
 * Holds the ad ids, the Pokkt switch, energy and coins in one component reached through Instance,
 * which is found among active objects and cached. An energy revive by video refills energy to
 * maxEnergy, for example from 0 to 5.
 */
using UnityEngine;

public class Settings : MonoBehaviour
{
    private static Settings _Instance = null;

    public string admobInterstitalAdId;
    public string admobVideoAdId;
    public bool isPokktEnabled;
    public int energy;
    public int maxEnergy;
    public int coins;

    public static Settings Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = (Settings)FindObjectOfType(typeof(Settings));
            }

            return _Instance;
        }
    }

    public void NotifyEnergyReviveByVideo()
    {
        energy = maxEnergy;
    }
}
