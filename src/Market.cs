/// <summary>
/// The app store targeted; Menu sets GooglePlay for AdsManager.
/// </summary>
public enum Market
{
    GooglePlay,
    Amazon,
    AppStore
}
