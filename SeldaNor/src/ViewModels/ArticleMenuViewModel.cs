/*
 * Fetches articles for a request string fixed at construction and passes the deserialized array to
 * OnDidComplete instead of keeping it. IsBusy stops overlapping runs, and exceptions are caught
 * without action.
 */
using SeldaNor.Models;
using SeldaNor.Services;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace SeldaNor.ViewModels
{
    public class ArticleMenuViewModel : BaseViewModel
    {
        public Command LoadMenuArticleCommand { get; set; }
        ArticleService service;
        /// <summary>
        /// This is the only output of the load. If no handler is set, the fetched array is dropped.
        /// </summary>
        public OnBootstrapDidCompleteDelegate OnDidComplete { get; set; }


        public ArticleMenuViewModel(string urlData)
        {
            service = new ArticleService();
            LoadMenuArticleCommand = new Command(async () => await ExecuteLoadMenuArticleCommand(urlData));
        }
        async Task ExecuteLoadMenuArticleCommand(string urlData)
        {
            if (IsBusy)
                return;

            IsBusy = true;

            try

            {
                var response = await service.GetReponseFromServer((urlData));
                var content = await response.Content.ReadAsStringAsync();
                var _news = JsonConvert.DeserializeObject<ArticleObject>(content).result.ToArray();

                // The handler runs after the awaits, so it receives the array only once the
                // response is fully read and parsed.
                OnDidComplete?.Invoke(_news);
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
