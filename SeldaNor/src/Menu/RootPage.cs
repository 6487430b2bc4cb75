/*
 * Hosts MenuPage as the popover master and a NavigationPage as the detail, starting at MainPage.
 * Selecting a menu row calls NavigateTo, which switches on the item's TargetType name. The store
 * entry opens App.storeUrl outside the app, and other entries are created by reflection and shown
 * as the new detail.
 */
using System;
using Xamarin.Forms;

namespace SeldaNor.Menu
{
    public class RootPage : MasterDetailPage
    {
        private MenuPage menuPage;
        public RootPage()
        {
            menuPage = new MenuPage();
           
            // Non-MenuItem selections and the null from clearing the selection arrive as null and
            // are ignored by NavigateTo.
            menuPage.Menu.ItemSelected += (sender, e) => NavigateTo(e.SelectedItem as MenuItem);

            Master = menuPage;

            Detail = new NavigationPage(new MainPage());

            MasterBehavior = MasterBehavior.Popover;

        }
        void NavigateTo(MenuItem menu)
        {
            if (menu == null)
                return;

            Page displayPage = null;

            bool isStorePage = false;

            // Matches Type.Name, the simple name without its namespace.
            switch (menu.TargetType.Name)
            {
                case "HomePage":
                    break;
                case "LoginPage":
                    break;
                case "MainPage5":
                    isStorePage = true;

                    Device.OpenUri(new Uri($"{App.storeUrl}"));
                    break;
                default:
                    // Requires the type to be a Page with a public parameterless constructor.
                    displayPage = (Page)Activator.CreateInstance(menu.TargetType);
                    break;
            }
      
            try
            {
                if (!isStorePage)
                {              
                    Detail = new NavigationPage(displayPage);
                }   
                
            }
            catch (Exception ex)
            {               
                // A failure building the detail page is shown as an alert, and the code below
                // still runs.
                Application.Current.MainPage.DisplayAlert("ERRO", $"Erro {ex.Message}", "OK");           
            }
            
            // Clearing the selection lets the same row be tapped again; it raises ItemSelected
            // with null, which the guard above returns on.
            menuPage.Menu.SelectedItem = null;
            IsPresented = false;
        }
    }
}
