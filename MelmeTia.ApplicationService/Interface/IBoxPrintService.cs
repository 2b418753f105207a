/*
 * Names the controller and action of one API endpoint and gives the ApiService client that serves
 * it.
 */
using JalviNo.eShop.Pos.ApiServiceClient;

namespace MelmeTia.ApplicationService.Interface
{
    /// <summary>
    /// 装箱打印API服务
    /// </summary>
    public interface IBoxPrintService
    {
        string ControllerName();

        string ActionName();

        ApiService ApiService();
    }
}
