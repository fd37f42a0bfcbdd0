/*
 * Gives an email and access token, gives an auth code and ID token for a server client ID, and
 * sets a rationale.
 */
namespace GooglePlayGames
{
    internal interface TokenClient
    {
        string GetEmail();
        string GetAccessToken();
        string GetAuthorizationCode(string serverClientId);
        string GetIdToken(string serverClientId);
        void SetRationale(string rationale);
    }
}
