/// <summary>
/// Lists the ad networks; Program's ad command parses one, ignoring case.
/// </summary>
public enum Ads
{
    AdColony,
    Chartboost,
    UnityAds
}
