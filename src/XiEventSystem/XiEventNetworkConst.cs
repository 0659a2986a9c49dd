namespace XiEventSystem
{
    /// <summary>
    /// HTTP methods of the event server.
    /// </summary>
    public static class XiEventNetworkConst
    {
        public const string POST = "POST";
    }
}
