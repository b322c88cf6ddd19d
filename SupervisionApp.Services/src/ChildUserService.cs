/*
 * Creates managed child users on the server and mirrors them in the in-memory store.
 * AddManagedUser first fetches the default filter levels and picks an id from them. It then posts
 * the new user with a formatted birthdate and the machine's time zone. The returned user is
 * converted to a ChildUser and added to InMemoryDatabase.Instance, the same store whose observable
 * collection GetObservableChildUsers returns.
 */
using Microsoft.Extensions.Logging;
using NodaTime;
using SupervisionApp.Business.Valtedor;
using SupervisionApp.Services.Api.JsonModel;
using SupervisionApp.Services.Database;
using SupervisionApp.Services.Interfaces.Api;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace SupervisionApp.Services.Api
{
    public class ChildUserService : BaseApiService, IChildUserService
    {
        private readonly ILogger<ChildUserService> Logger;

        public ChildUserService(ILogger<ChildUserService> logger, ApiManager apiManager) : base(apiManager)
        {
            Logger = logger;
        }

        public ObservableCollection<ChildUser> GetObservableChildUsers()
        {
            return InMemoryDatabase.Instance.GetObservableChildUsers();
        }


        public async Task<ChildUser> AddManagedUser(string name, DateTime birthDate, bool monitorOnly, string? imageData = null)
        {

            var filterLevelResponse = await ApiManager.PostAsync<FilterLevelsResponse>("defaults/filter-levels", null, ApiRequestType.Session);
#pragma warning disable CS8601 // Possible null reference assignment.
            // Takes the id of the level named exactly "Monitor". If no level has that name, the id
            // falls back to 4.
            int filterLevelId = filterLevelResponse.FilterLevels.FirstOrDefault(filterLevel => filterLevel.Name.Equals("Monitor"))?.Id ?? 4;

#pragma warning restore CS8601 // Possible null reference assignment.

            // When monitorOnly is false, the id becomes 7 and the looked-up value is discarded.
            // When it is true, the "Monitor" id (or 4) is kept.
            if (!monitorOnly)
            {
                filterLevelId = monitorOnly ? 4 : 7;
            }

            // The birthdate is sent as yyyyMMdd, so 9 March 2015 becomes "20150309". The timezone
            // is the system default's Tzdb id, such as "Europe/Paris".
            var requestJsonBodyDictionary = new Dictionary<string, dynamic>() { {"ManagedUser" , new { name = name, birthdate = birthDate.ToString("yyyyMMdd"), filterLevelId = filterLevelId, timezone = DateTimeZoneProviders.Tzdb.GetSystemDefault().Id, imageData= imageData } } };
            var newUser = (await ApiManager.PostAsync<AddManagedUserResponse>("managed-user/add", requestJsonBodyDictionary, ApiRequestType.Session)).ManagedUser;

            ChildUser newChildUser = newUser.ToBusinessModel();
            // The server's copy is converted and stored, so the returned ChildUser is also the one
            // held in the in-memory database.
            InMemoryDatabase.Instance.AddChildUser(newChildUser);
            return newChildUser;
        }
    }
}
