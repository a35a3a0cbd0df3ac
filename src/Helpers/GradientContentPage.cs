/*
 * Page base class that loads data into a BaseViewModel binding context each time the page appears,
 * after a fixed pause. The page's IsBusy flag keeps these loads from overlapping. Subclasses can
 * override IsAppearing to return false and skip the load, and the empty catch swallows errors
 * raised while the load is started.
 */
using NorlaTro.Services;
using NorlaTro.ViewModels;
using System;
using Xamarin.Forms;

namespace NorlaTro.Helpers
{
    public class GradientContentPage : ContentPage
    {
        public Color StartColor { get; set; }
        public Color EndColor { get; set; }

        public virtual bool IsAppearing()
        {
            return true;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            if (IsAppearing())
            {
                try
                {
                    if (!IsBusy)
                    {
                        var vm = BindingContext as BaseViewModel;
                        if (vm != null)
                        {
                            try
                            {
                                IsBusy = true;
                                vm.IsLoading = true;
                                await System.Threading.Tasks.Task.Delay(800);
                                // GetData is started but not awaited. The finally block therefore
                                // clears both busy flags right after the 800 ms delay, not when
                                // loading ends.
                                _ = vm.GetData();
                            }
                            finally
                            {
                                IsBusy = false;
                                vm.IsLoading = false;
                            }
                        }
                    }
                }
                catch
                {
                }
            }

        }
    }
}
