/*
 * Loads the latest articles into a bindable collection through a fixed request string. The load
 * clears NewArticles, fetches and deserializes the ArticleObject JSON, then replaces the contents
 * with its result array. IsBusy stops overlapping loads.
 */
using SeldaNor.Helpers;
using SeldaNor.Models;
using SeldaNor.Services;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;

using Xamarin.Forms;

namespace SeldaNor.ViewModels
{
    public class LatestArticleListViewModel : BaseViewModel
    {
        public ObservableRangeCollection<Articles> NewArticles { get; set; }
        public Command LoadNewArticlesCommand { get; set; }
        ArticleService service;
        /// <summary>
        /// Unlike ArticleListViewModel, the request here is fixed, so the constructor takes no
        /// arguments.
        /// </summary>
        private string urlData = "getLatestArticles2";
        public LatestArticleListViewModel()
        {
            NewArticles = new ObservableRangeCollection<Articles>();
            LoadNewArticlesCommand = new Command(async () => await ExecuteLoadNewArticlesCommand());
            service = new ArticleService();
        }

        async Task ExecuteLoadNewArticlesCommand()
        {
            if (IsBusy)
                return;

            IsBusy = true;

            try

            {
                // The list is emptied first, so an exception caught below leaves it empty.
                NewArticles.Clear();

                var response = await service.GetReponseFromServer((urlData));
                var content = await response.Content.ReadAsStringAsync();
                var _news = JsonConvert.DeserializeObject<ArticleObject>(content).result.ToArray();

                NewArticles.ReplaceRange(_news);
            }
            catch (Exception ex)
            {
            }

            finally
            {
                IsBusy = false;
            }
        }
    }
}
