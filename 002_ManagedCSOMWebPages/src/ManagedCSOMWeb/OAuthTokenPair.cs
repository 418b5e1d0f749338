/*
 * Pairs an access token with a refresh token as two public string fields, both null until set.
 */
using Microsoft.SharePoint.Client;
using System.Security.Principal;
using System.Web;
using System.Web.Configuration;
using System.Web.UI;

namespace ManagedCSOMWeb
{
    public class OAuthTokenPair
    {
        public string AccessToken;
        public string RefreshToken;
    }
}
