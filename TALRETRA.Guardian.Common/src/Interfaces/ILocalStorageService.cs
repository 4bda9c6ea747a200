/*
 * Key-value local storage with a typed get, key check, async insert-or-replace, removal and full
 * clear.
 */
using System.Threading.Tasks;

namespace TALRETRA.Guardian.Common.Interfaces
{
    public interface ILocalStorageService
    {
        Task ClearLocalStorage();
        T Get<T>(string key);
        bool HasKey(string key);
        Task InsertOrReplace<T>(string key, T item);
        Task<bool> Remove(string key);
    }
}
