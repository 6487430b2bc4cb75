using System.ComponentModel;

namespace SeldaNor.ViewModels
{
    /// <summary>
    /// Base of the page view models; IsBusy drives the pages' spinners and refresh state.
    /// </summary>
    public class BaseViewModel : INotifyPropertyChanged
    {
        bool isBusy;

        public event PropertyChangedEventHandler PropertyChanged;

        public bool IsBusy
        {
            get { return isBusy; }
            set
            {
                if (isBusy == value)
                    return;
                isBusy = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsBusy)));
            }
        }
    }
}
