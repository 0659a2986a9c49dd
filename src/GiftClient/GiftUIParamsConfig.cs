namespace GiftClient
{
    /// <summary>
    /// UI parameters of the IAP screens, read from local_iap_ui_param; nothing in it is read.
    /// </summary>
    public class GiftUIParamsConfig
    {
    }
}
