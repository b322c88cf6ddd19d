/*
 * Holds the child users for this process in one shared instance. GetObservableChildUsers returns
 * the live collection itself, so anything bound to it gets a CollectionChanged for each
 * AddChildUser.
 */
using SupervisionApp.Business.Valtedor;
using System.Collections.ObjectModel;

namespace SupervisionApp.Services.Database
{
    /// <summary>
    /// The program's data for its run, kept in memory.
    /// </summary>
    public class InMemoryDatabase
    {
        public static InMemoryDatabase Instance { get; } = new InMemoryDatabase();

        private readonly ObservableCollection<ChildUser> ChildUsers = new ObservableCollection<ChildUser>();

        public ObservableCollection<ChildUser> GetObservableChildUsers()
        {
            return ChildUsers;
        }

        public void AddChildUser(ChildUser childUser)
        {
            ChildUsers.Add(childUser);
        }
    }
}
