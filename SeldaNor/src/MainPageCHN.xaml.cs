/*
 * Builds the app's drawer-style shell. The constructor fills a list of menu entries that feeds the
 * drawer list, shows the home page in the detail area, and shows the app version from a platform
 * service. When an entry is selected, the handler stores an article name in the shared static
 * App.MenuArticleName. It then either opens the store URL outside the app or replaces Detail with
 * a new instance of the entry's target page. Finally it closes the drawer.
 */
namespace SeldaNor
{
    using System;
    using System.Collections.Generic;
    using SeldaNor.MenuItems;
    using Views;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPageCHN : MasterDetailPage
    {
        /// <summary>
        /// The order of this list is the order the drawer shows.
        /// </summary>
        public List<MasterPageItem> MenuList { get; set; }

        public MainPageCHN()
        {
            // Must run first because navigationDrawerList and label_app_version come from the
            // XAML.
            this.InitializeComponent();
            this.MenuList = new List<MasterPageItem>();

            // Creating our pages for menu navigation
            // Here you can define title for item, 
            // icon on the left side, and page that you want to open after selection
            var page1 = new MasterPageItem() { Title = "Home", Icon = "ic_action_home.png", TargetType = typeof(HomePage) };
            var page2 = new MasterPageItem() { Title = "Category", Icon = "ic_action_category.png", TargetType = typeof(CategoryPage) };
            var page6 = new MasterPageItem() { Title = "Store", Icon = "ic_action_store.png", TargetType = typeof(MainPage5) };
            var page3 = new MasterPageItem() { Title = "About Us", Icon = "ic_action_about_us.png", TargetType = typeof(AboutUsPage) };
            var page4 = new MasterPageItem() { Title = "Contact", Icon = "ic_action_contact.png", TargetType = typeof(ArticlePageMenu) };
            var page5 = new MasterPageItem() { Title = "Low Price Guarantee", Icon = "ic_action_law_price.png", TargetType = typeof(ArticlePageMenu) };
            var page7 = new MasterPageItem() { Title = "Search", Icon = "ic_action_search.png", TargetType = typeof(SearchPage) };

            // The display order comes from these Add calls, not from the variable numbers: Home,
            // Category, Contact, About Us, Store, Low Price Guarantee, Search.
            MenuList.Add(page1);
            MenuList.Add(page2);
            MenuList.Add(page4);
            MenuList.Add(page3);
            MenuList.Add(page6);
            MenuList.Add(page5);            
            MenuList.Add(page7);

            navigationDrawerList.ItemsSource = MenuList;

            // Wrapping the page in a NavigationPage gives the detail area its own navigation
            // stack.
            Detail = new NavigationPage((Page)Activator.CreateInstance(typeof(HomePage)));
            string app_version = DependencyService.Get<IAppVersionProvider>().AppVersion;
            label_app_version.Text = "App Version: "+app_version;


        }
        void OnMenuItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // The cast holds because ItemsSource is MenuList, which contains only MasterPageItem
            // objects.
            var item = (MasterPageItem)e.SelectedItem;
            var page = item.TargetType;
            bool isURLPage = false;
           

            // Here we can differentiate some page types for other navigation
            switch (item.Title)
            {
                // Contact and Low Price Guarantee both open ArticlePageMenu, so this name is the
                // only thing that tells them apart. It is set before the page is built.
                case "Contact":
                    App.MenuArticleName = "Contact";
                    break;
                case "Low Price Guarantee":
                    App.MenuArticleName = "Low Price Guarantee";
                    break;
                case "Event":
                    App.MenuArticleName = "Event";
                    break;
                case "Search":
                    App.MenuArticleName = "Search";
                    break;
                case "Test":
                    App.MenuArticleName = "Test";
                    break;
                // For example, "Home" or "Store" gets "SeldaNor".
                default:
                    App.MenuArticleName = "SeldaNor";
                    break;
            }
      
            switch (page.Name)
            {
                case "LoginPage":
                    
                    
                    break;
                // A null storeUrl becomes an empty string, and the flag keeps the current Detail
                // page.
                case "MainPage5":
                    Device.OpenUri(new Uri(App.storeUrl??""));
                    isURLPage = true;
                    break;
                default: break;

            }


            try
            {
                // Just change the Detail property to navigate to different page
                if (!isURLPage)
                {
                    // Creating the page by reflection needs a public parameterless constructor.
                    // Each selection replaces the previous navigation stack.
                    Detail = new NavigationPage((Page)Activator.CreateInstance(page));
                }
                    
            }catch(Exception ex)
            {
                App.Current.MainPage.DisplayAlert("ERRO", "Erro "+ex.Message, "OK");
            }
          
            // Runs on every path, including the store link and the error alert.
            IsPresented = false;
        }

     


    }
}
