using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;

namespace DORDEBEX_Core
{
    /// <summary>
    /// The program's configuration, set at start before any service is made.
    /// </summary>
    public static class AppSettings
    {
        public static IConfiguration Configuration { get; set; }
    }

    /// <summary>
    /// The request being served and its signed-in user.
    /// </summary>
    public static class App
    {
        public static IHttpContextAccessor HttpContextAccessor { get; set; }

        public static UserInfo User => new UserInfo { UserName = HttpContextAccessor?.HttpContext?.User?.Identity?.Name };
    }

    public class UserInfo
    {
        public string UserName { get; set; }
    }
}
