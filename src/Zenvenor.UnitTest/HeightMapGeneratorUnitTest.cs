/*
 * Declares a static Launch method that takes a logger and runs no steps.
 */
using log4net;

namespace Zenvenor.UnitTest
{
    class HeightMapGeneratorUnitTest
    {
        public static void Launch(ILog logger)
        {
        }
    }
}
