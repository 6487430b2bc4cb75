/*
 * Callback signature receiving the article array once bootstrap completes.
 */
namespace SeldaNor.ViewModels
{
  public delegate void OnBootstrapDidCompleteDelegate(Models.Articles[] MenuArticle);
}
