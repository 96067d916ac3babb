/// <summary>
/// Contract for starting a platform integration and for showing an ad.
/// </summary>
public interface IIntegration
{
    void StartIntegration(IntegrationManager.WindowsPlatform platform);
    void ShowAd();
}
