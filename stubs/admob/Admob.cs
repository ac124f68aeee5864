// Stand-in for an older AdMob plugin (admob): only what AdMedManager names, so that it builds; nothing calls it.
namespace admob
{
    public class Admob
    {
    }

    public static class AdmobEvent
    {
        public const string onRewarded = "onRewarded";
        public const string onAdFailedToLoad = "onAdFailedToLoad";
    }
}
