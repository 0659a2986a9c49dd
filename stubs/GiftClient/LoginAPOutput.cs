// Stand-in for GiftClient's account-server client: the login reply (nothing in it is read).
namespace GiftClient
{
    /// <summary>
    /// The reply to a successful login.
    /// </summary>
    public class LoginAPOutput
    {
    }
}
