/*
 * Console entry point that loads log4net settings, logs Fatal-level start and end markers around
 * the client-server test, and then waits for Enter.
 */
using System;
using System.Reflection;


using log4net;
using log4net.Config;
using log4net.Layout;
using log4net.Appender;


namespace Zenvenor.UnitTest
{
    class Program
    {
        protected static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        static void Main(string[] args)
        {
            // Loads log4net settings from the application configuration; logging calls made before
            // this have no configured appenders.
            log4net.Config.XmlConfigurator.Configure();

            logger.Fatal("Start of unit test");

            ServeurClientUnitTest.Launch(logger);

            logger.Fatal("End of unit test (Press a Key)");
            Console.ReadLine();
        }
        
    }
}
