/*
 * Lists places where ads may be requested; the last member, AdPlaceCount, equals 12, the count of
 * the others.
 */
namespace pellavel.ads
{
    public enum AdPlace
    {
        AppLaunch,
        AppResume,
        ReturnToMap,
        LevelComplete,
        TutorialStart,
        TutorialEnd,
        TutorialSkip,
        ShopOpen,
        BankOpen,
        IAPCancelled,
        Options,
        PauseWindow,
        AdPlaceCount
    }
}
