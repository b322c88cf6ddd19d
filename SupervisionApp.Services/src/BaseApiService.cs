/*
 * Base class that gives derived API services the shared ApiManager instance passed in by the
 * constructor.
 */
using SupervisionApp.Business.Valtedor;

namespace SupervisionApp.Services.Api
{
    public class BaseApiService
    {
        protected readonly ApiManager ApiManager;

        protected BaseApiService(ApiManager apiManager)
        {
            ApiManager = apiManager;
        }
    }

}
