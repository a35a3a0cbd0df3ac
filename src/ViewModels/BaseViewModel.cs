/*
 * Base for the view models: raises PropertyChanged for bound views, keeps an IsLoading flag that
 * notifies on every set, and gives GetData as a do-nothing hook that subclasses may override.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace NorlaTro.ViewModels
{
    public class BaseViewModel : INotifyPropertyChanged
    {
        bool isLoading;

        public event PropertyChangedEventHandler PropertyChanged;

        public bool IsLoading
        {
            get
            {
                return isLoading;
            }
            set
            {
                isLoading = value;
                OnPropertyChanged("IsLoading");
            }
        }

        public virtual Task GetData()
        {
            return Task.CompletedTask;
        }

        protected void OnPropertyChanged([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
