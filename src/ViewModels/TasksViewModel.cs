/*
 * Task screen view model that only starts with the loading flag cleared.
 */
using System.Runtime.CompilerServices;

namespace NorlaTro.ViewModels
{
    public class TasksViewModel : BaseViewModel
    {
        public TasksViewModel()
        {
            IsLoading = false;
        }
    }
}
