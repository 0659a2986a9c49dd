using System.Collections.Generic;

namespace GiftClient
{
    /// <summary>
    /// The real-money products, read from local_iap_config.
    /// </summary>
    public class GiftIAPConfig
    {
        public List<GiftIAPInfo> iap_list;
    }
}
