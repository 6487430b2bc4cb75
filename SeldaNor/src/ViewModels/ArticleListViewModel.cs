/*
 * Fetches articles for a request string fixed at construction and exposes them through a bindable
 * collection. Running LoadNewArticlesCommand clears the collection, asks ArticleService for the
 * response, deserializes the JSON into ArticleObject and puts its result array into NewArticles.
 * IsBusy stops overlapping loads and is reset in finally.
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
    public class ArticleListViewModel : BaseViewModel
    {
        public ObservableRangeCollection<Articles> NewArticles { get; set; }
        public Command LoadNewArticlesCommand { get; set; }
        ArticleService service;
        public bool NoResult;
        public ArticleListViewModel(string urlData)
        {
            NewArticles = new ObservableRangeCollection<Articles>();
            // The lambda captures urlData, so every run of the command sends the same request.
            LoadNewArticlesCommand = new Command(async () => await ExecuteLoadNewArticlesCommand(urlData));
            service = new ArticleService();
        }

        async Task ExecuteLoadNewArticlesCommand(string urlData)
        {
            if (IsBusy)
                return;

            IsBusy = true;

            try

            {
                // The clear happens before the request, and exceptions are caught without action.
                // A failed load therefore leaves the list empty and NoResult unchanged.
                NewArticles.Clear();

                var response = await service.GetReponseFromServer((urlData));
                var content = await response.Content.ReadAsStringAsync();
                var _news = JsonConvert.DeserializeObject<ArticleObject>(content).result.ToArray();

                NewArticles.ReplaceRange(_news);
                // NoResult is true when no articles were found and false when some were.
                if (NewArticles.Count == 0)
                    NoResult = true;
                else
                    NoResult = false;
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
