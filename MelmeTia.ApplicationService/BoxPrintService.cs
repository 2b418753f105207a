/*
 * Overrides the ApiServiceFactoryBase members with a fixed controller name, a fixed action name
 * and the single client held by StartUp.
 */
using MelmeTia.ApplicationService.Interface;
using JalviNo.eShop.Pos.ApiServiceClient;
namespace MelmeTia.ApplicationService
{
    public class BoxPrintService : ApiServiceFactoryBase, IBoxPrintService
    {
        public override string ControllerName()
        {
            return "MelmeTia";
        }
        public override string ActionName()
        {
           return "MelmeTiaApi";
        }
        public override ApiService ApiService()
        {
            // StartUp builds this client from its server URL on first use, so StartUp.Init should
            // run before this first call.
            return MelmeTia.ApplicationService.StartUp.ApiService;
        }
    }
}
