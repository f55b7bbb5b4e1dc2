/*
 * Base for UI services; its protected constructor stores the authentication service, beside a
 * per-instance NLog logger named UIBaseService.
 */
using NLog;

namespace TelriZa.Services
{
    public class UIBaseService
    {
        private ILogger logger = LogManager.GetLogger("UIBaseService");
        private IAuthenticaitonService authenticaitonService;
        protected UIBaseService(IAuthenticaitonService authenticaitonService)
        {
            this.authenticaitonService = authenticaitonService;
        }
    }
}
