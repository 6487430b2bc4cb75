/*
 * Read-only app version text, fetched per platform by MenuPage through DependencyService.
 */
namespace SeldaNor
{
    public interface IAppVersionProvider
    {
        string AppVersion { get; }
    }    
}
