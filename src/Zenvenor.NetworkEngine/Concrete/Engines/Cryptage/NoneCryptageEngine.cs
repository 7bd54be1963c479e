/*
 * Leaves data unencrypted: both methods return the array they receive, so the crypt stage changes
 * nothing.
 */
using Zenvenor.NetworkEngine.Abstract.Engines;

namespace Zenvenor.NetworkEngine.Concrete.Engines.Cryptage
{
    public class NoneCryptageEngine : ICryptageEngine
    {
        public override byte[] Crypt(byte[] arrayDecrypted)
        {
            return arrayDecrypted;
        }

        public override byte[] Decrypt(byte[] arrayCrypted)
        {
            return arrayCrypted;
        }
    }
}
