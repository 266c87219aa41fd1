// Stand-in for the sign-in service: each request is signed in as the user that its UserName header
// names; without the header there is no user. It checks no password or token.
using System.Security.Claims;
using Microsoft.AspNetCore.Builder;

namespace ValvoTo.SignIn
{
    public static class HeaderSignIn
    {
        public static IApplicationBuilder UseHeaderSignIn(this IApplicationBuilder app)
        {
            return app.Use((context, next) =>
            {
                string userName = context.Request.Headers["UserName"];
                if (!string.IsNullOrEmpty(userName))
                {
                    context.User = new ClaimsPrincipal(new ClaimsIdentity(new[] { new Claim(ClaimTypes.Name, userName) }, "UserName"));
                }
                return next();
            });
        }
    }
}
