/// <summary>
/// Tells which reward, if any, a watched rewarded video should grant.
/// </summary>
public enum RewardVideoType
{
    RVT_StartAd,
    RVT_DailyBonus,
    RVT_Revive,
    RVT_UnlockUtilities,
    EnergyRevive
}
