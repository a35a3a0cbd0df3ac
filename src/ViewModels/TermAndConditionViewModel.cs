/*
 * Runs the terms and conditions screen, whose behaviour depends on the view model stored in Page.
 * For a SignUpPageViewModel, accepting or declining only sets its IsAccept flag and returns to the
 * form. For any other page, accepting records acceptance for the stored username through
 * SolriVel.UpdateProfile and then opens the main route, while declining just pops the page.
 * IsVisible is false only when Page is a ProfileViewModel.
 */
using System;
using System.Runtime.CompilerServices;
using NorlaTro.Services;
using NorlaTro.Models;
using System.Windows.Input;
using Xamarin.Forms;
using NorlaTro.Views;
using Xamarin.Essentials;

namespace NorlaTro.ViewModels
{
    public class TermAndConditionViewModel : BaseViewModel
    {
        bool isVisible;
        /// <summary>
        /// Public field behind the Page property; assigning it directly skips the IsVisible update
        /// that the setter performs.
        /// </summary>
        public BaseViewModel page;

        public TermAndConditionViewModel()
        {
            IsLoading = false;
            isVisible = true;
            // This goes through the setter, so IsVisible is computed here as well and stays true
            // for a plain BaseViewModel.
            this.Page = new BaseViewModel();

            AcceptCommand = new Command(OnAccept);
            NotAcceptCommand = new Command(OnNotAccept);

        }

        public BaseViewModel Page
        {
            get
            {
                return page;
            }
            set
            {
                page = value;
                // Page raises no change notification of its own; only IsVisible does.
                IsVisible = !(value is ProfileViewModel);
            }
        }

        public bool IsVisible
        {
            get
            {
                return isVisible;
            }
            set
            {
                isVisible = value;
                OnPropertyChanged("IsVisible");
            }
        }

        public ICommand AcceptCommand { get; protected set; }

        public async void OnAccept()
        {
            try
            {
                IsLoading = true;

                // From sign-up the acceptance stays on the form and is sent later with the sign-up
                // request.
                if (Page is SignUpPageViewModel signUp)
                {
                    signUp.IsAccept = true;
                    await Application.Current.MainPage.Navigation.PopAsync(false);
                }
                else
                {
                    // Reads the username that sign-in wrote to secure storage.
                    string username = await SecureStorage.GetAsync("username");

                    // Sends only the username and a "Y" status, with the username and "R" as the
                    // other arguments.
                    var result = await SolriVel.UpdateProfile(new UserProfiles()
                    {
                        username = username,
                        pstatus = "Y"
                    }, username, "R");

                    // On a service error the message is shown and the terms page closes without
                    // reaching the main route.
                    if (result.out_err == "Y")
                    {
                        await Application.Current.MainPage.DisplayAlert("V Connect", result.out_msg, "OK");
                        await Application.Current.MainPage.Navigation.PopAsync(false);
                        return;
                    }

                    await Shell.Current.GoToAsync("//main");
                    // Gives the same landing as a direct sign-in: the second section of the
                    // current shell item.
                    Shell.Current.CurrentItem.CurrentItem = Shell.Current.CurrentItem.Items[1];
                }

           }
            catch (Exception ex)
            {
                await Application.Current.MainPage.DisplayAlert("V Connect", ex.Message, "OK");
            }
            finally
            {
                IsLoading = false;
            }
        }

        public ICommand NotAcceptCommand { get; protected set; }

        public async void OnNotAccept()
        {
            try
            {
                IsLoading = true;

                if (Page is SignUpPageViewModel signUp)
                {
                    signUp.IsAccept = false;
                }

                // The page is popped for every caller, and only a sign-up form also has its flag
                // cleared.
                await Application.Current.MainPage.Navigation.PopAsync(false);

            }
            catch (Exception ex)
            {
                await Application.Current.MainPage.DisplayAlert("V Connect", ex.Message, "OK");
            }
            finally
            {
                IsLoading = false;
            }
        }
    }
}
