using System.ComponentModel;
using System.Runtime.CompilerServices;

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

        public virtual void GetData()
        {
        }

        protected void OnPropertyChanged([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
