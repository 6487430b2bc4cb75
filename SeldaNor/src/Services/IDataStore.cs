/*
 * Generic async item store: add, update and delete report success as a bool, and items load by
 * string id or all at once.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace SeldaNor.Services
{
    public interface IDataStore<T>
    {
        Task<bool> AddItemAsync(T item);
        Task<bool> UpdateItemAsync(T item);
        Task<bool> DeleteItemAsync(T item);
        Task<T> GetItemAsync(string id);
        Task<IEnumerable<T>> GetItemsAsync(bool forceRefresh = false);
    }
}
