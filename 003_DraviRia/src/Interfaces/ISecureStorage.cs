/*
 * A string key-value store, with a single Reset call.
 */
namespace Interfaces
{
    public interface ISecureStorage
    {
        string GetValue(string key);
        void SetValue(string key, string value);
        void Reset();
    }
}
