/*
 * Exposes BaseSecureStorage unchanged as an ISecureStorage implementation.
 */
using Config;
using Interfaces;

namespace RALRIVEL.Config
{
    public class SecureStorage : BaseSecureStorage, ISecureStorage
    {
        public SecureStorage()
        {

        }
    }
}
