/*
 * Page code-behind that loads its XAML, binds it to a view model built from the image URL, and
 * shows the title.
 */
using System;
using NorlaTro.ViewModels;
using NorlaTro.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorlaTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShowImagePage : GradientContentPage
    {
        public ShowImagePage(String imageurl, string title)
        {
            InitializeComponent();
            // Set after InitializeComponent, so the XAML bindings resolve against this view model.
            BindingContext = new ShowImageViewModel(imageurl);
            Title = title;
        }
    }
}
