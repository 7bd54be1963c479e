/*
 * Runs the database layer against the MariaDB server named by the connectionStringMySql app
 * setting. Each test gets a new instance; its constructor opens a MySqlAccess, drops the test
 * tables and recreates an empty crudtest, and Dispose closes the access. Crud builds FullPackets
 * for crudtest. The tests pass a packet with only some values set as a filter, and Crud() with
 * every value null matches every row. Cohere registers one XmlPacket in the shared packet list for
 * a single CoherenceEngine run. The tests cover table coherence, ProcessEngine round trips and
 * their error cases, the connection pool and the console program.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Reflection;
using log4net;
using log4net.Appender;
using log4net.Config;
using Xunit;
using Zenvenor.BaseEngine;
using Zenvenor.BaseEngine.Generics;
using Zenvenor.BaseEngine.Interfaces;
using Zenvenor.BaseEngine.SqlServer;
using Zenvenor.Mediator.BinaryClasses;
using Zenvenor.Mediator.Database.Query;
using Zenvenor.Mediator.Exceptions;
using Zenvenor.Mediator.FullClasses;
using Zenvenor.Mediator.Toolbox;
using Zenvenor.Mediator.XmlClasses;

namespace Zenvenor.Tests
{
    /// <summary>Tests sur la base MariaDB démarrée par .ci/run (un à la fois)</summary>
    [Collection("MariaDB")]
    public class DatabaseTests : IDisposable
    {
        private static readonly string connectionString = ConfigurationManager.AppSettings["connectionStringMySql"];
        private readonly MySqlAccess access = new MySqlAccess();

        public DatabaseTests()
        {
            access.Connection(connectionString);
            // The tests create the coherence table under both spellings, so both are dropped.
            access.ExecuteSimple("DROP TABLE IF EXISTS crudtest, coherencetest, CoherenceTest");
            // crudtest starts empty in every test; the row counts asserted later depend on it.
            access.ExecuteSimple("CREATE TABLE crudtest (login VARCHAR(255), password VARCHAR(255), privilege INT)");
        }

        public void Dispose()
        {
            access.Close();
        }

        private static XmlField Field(string name, string type)
        {
            return new XmlField { Name = name, SystemType = type };
        }

        private static FullPacket Crud(string login = null, string password = null, object privilege = null)
        {
            // The crudtest packet borrows personnagehumain's fields, so its three values map to
            // login, password and privilege in that order.
            XmlPacket xml = new XmlPacket { Name = "crudtest", Fields = FullToolbox.Instance.CreateFullPacket("personnagehumain").XmlFrame.Fields };
            BinPacket bin = new BinPacket("crudtest", 3);
            // Arguments left out stay null: Crud("Toto") serves as a filter on login, and
            // Crud(privilege: 5) serves as the values to write.
            bin.values = new object[] { login, password, privilege };
            return new FullPacket(bin, xml);
        }

        private List<string> Column(string query)
        {
            // Reads the first column of every row as a string; for SHOW COLUMNS that column holds
            // the column names, in table order.
            IBaseResultSet rs = access.ExecuteQuery(query);
            List<string> values = new List<string>();
            while (rs.NextResult())
                values.Add(rs.GetString(0));
            rs.Close();
            return values;
        }

        /// <summary>Cohérence de la base pour ce seul packet, comme au démarrage du programme</summary>
        private static void Cohere(XmlPacket xml)
        {
            // Added only for this run so that the engine sees the packet; the finally block
            // removes it even if the engine throws, leaving the shared list as the other tests
            // expect.
            FullToolbox.Instance.allPackets.Add(xml);
            try
            {
                CoherenceEngine<MySqlAccess> engine = new CoherenceEngine<MySqlAccess>();
                // A separate engine with its own connection, initialised from the same connection
                // string.
                engine.Initialise(connectionString);
                engine.SetCoherence();
            }
            finally
            {
                FullToolbox.Instance.allPackets.Remove(xml);
            }
        }

        [Fact]
        public void Z4_CoherenceCreatesTheTableThenAddsAMissingColumn()
        {
            XmlPacket xml = new XmlPacket { Name = "CoherenceTest", Description = "Packet d'essai", ChargerEnBase = true, Fields = { Field("a", "System.Int32"), Field("b", "System.String") } };
            // The first run creates the table from the packet; the packet's Description becomes
            // the table comment.
            Cohere(xml);
            Assert.Equal(new[] { "a", "b" }, Column("SHOW COLUMNS FROM CoherenceTest"));
            Assert.Equal("Packet d'essai", access.ExecuteAndGetOneString("SELECT TABLE_COMMENT FROM information_schema.TABLES WHERE TABLE_SCHEMA = DATABASE() AND TABLE_NAME = 'CoherenceTest'"));

            xml.Fields.Add(Field("c", "System.Double"));
            // The second run, after field c is added, adds only the missing column and keeps a and
            // b.
            Cohere(xml);
            Assert.Equal(new[] { "a", "b", "c" }, Column("SHOW COLUMNS FROM CoherenceTest"));
        }

        [Fact]
        public void CoherenceReportsAColumnThatShouldGo()
        {
            access.ExecuteSimple("CREATE TABLE coherencetest (a INT, old INT)");
            MemoryAppender log = new MemoryAppender();
            // Points the log4net repository of the engine's assembly at an in-memory appender so
            // the warning can be read back.
            BasicConfigurator.Configure(LogManager.GetRepository(typeof(CoherenceEngine<>).Assembly), log);
            Cohere(new XmlPacket { Name = "coherencetest", ChargerEnBase = true, Fields = { Field("a", "System.Int32") } });

            Assert.Contains(log.GetEvents(), e => e.RenderedMessage == "User have to delete column old in base coherencetest");
            // The extra column is only reported: old is still in the table.
            Assert.Equal(new[] { "a", "old" }, Column("SHOW COLUMNS FROM coherencetest"));
        }

        [Fact]
        public void BooleanAndUnsetFieldsAreStoredReadBackAndFound()
        {
            XmlPacket xml = new XmlPacket { Name = "coherencetest", ChargerEnBase = true, Fields = { Field("vivant", "System.Boolean"), Field("vie", "System.Double") } };
            Cohere(xml);
            BinPacket dead = new BinPacket("coherencetest", 2) { values = new object[] { false, 2.5 } };
            // alive differs from dead in vivant and leaves vie null.
            BinPacket alive = new BinPacket("coherencetest", 2) { values = new object[] { true, null } };
            ProcessEngine.InsertAll(new FullPacket(dead, xml), access);
            ProcessEngine.InsertAll(new FullPacket(alive, xml), access);

            // With alive as the filter, only the row with vivant true must come back; its null vie
            // must read back as null.
            Assert.Equal(new object[] { true, null }, ProcessEngine.SelectAll(new FullPacket(alive, xml), access).Single().BinaryFrame.values);
        }

        [Fact]
        public void Z5_ProcessEngineSelectsUpdatesDeletesAndInsertsThroughThePool()
        {
            PoolSwitcher<MySqlAccess> pool = new PoolSwitcher<MySqlAccess>();
            // A pool of two connections; the test takes one and gives it back at the end.
            pool.Initialise(connectionString, 2);
            IBaseAccess con = pool.GetConnection();

            Assert.Equal(1, ProcessEngine.InsertAll(Crud("Toto", "Tata", 1), con));
            Assert.Equal(1, ProcessEngine.InsertAll(Crud("Titi", "Tutu", 2), con));
            Assert.Equal(2, ProcessEngine.SelectAll(Crud(), con).Count);
            // SelectOne's packet is indexed by field name; privilege reads back as the int 1.
            Assert.Equal(1, ProcessEngine.SelectOne(Crud("Toto"), con)["privilege"]);
            // The first packet is the filter and the second holds the new values; the count of
            // changed rows is 1.
            Assert.Equal(1, ProcessEngine.UpdateAll(Crud("Toto"), Crud(privilege: 5), con));
            Assert.Equal(5, ProcessEngine.SelectOneException(Crud("Toto"), con)["privilege"]);
            Assert.Equal(1, ProcessEngine.DeleteAll(Crud("Toto"), con));
            // After the delete, only the Titi row remains, with its three values intact.
            Assert.Equal(new object[] { "Titi", "Tutu", 2 }, ProcessEngine.SelectAll(Crud(), con).Single().BinaryFrame.values);
            pool.FreeConnection(con);
        }

        [Fact]
        public void QuotesAndBackslashesInValuesAreStoredAsWritten()
        {
            // The C# literal is O'Neil followed by one backslash; the quote and the backslash must
            // survive both the insert and the filter.
            ProcessEngine.InsertAll(Crud("O'Neil\\", "x", 1), access);

            Assert.Equal("O'Neil\\", ProcessEngine.SelectOneException(Crud("O'Neil\\"), access)["login"]);
        }

        [Fact]
        public void SelectOneExceptionWantsExactlyOneRow()
        {
            // With no matching row, SelectOneException throws and SelectOne returns null.
            Assert.Throws<DatabaseResultNumberException>(() => ProcessEngine.SelectOneException(Crud("Toto"), access));
            Assert.Null(ProcessEngine.SelectOne(Crud("Toto"), access));

            ProcessEngine.InsertAll(Crud("Toto", "a", 1), access);
            ProcessEngine.InsertAll(Crud("Toto", "b", 2), access);
            // With two matching rows, SelectOne gives a row (the test expects the one with
            // password a), while SelectOneException throws.
            Assert.Equal("a", ProcessEngine.SelectOne(Crud("Toto"), access)["password"]);
            Assert.Throws<DatabaseResultNumberException>(() => ProcessEngine.SelectOneException(Crud("Toto"), access));
            Assert.Equal(2, ProcessEngine.SelectAll(Crud("Toto"), access).Count);
        }

        [Fact]
        public void AConnectionOpenedAgainAnswersScalars()
        {
            // Connection is called a second time on an access that is already open.
            access.Connection(connectionString);

            Assert.True(access.IsOpenned());
            Assert.Equal(0, access.ExecuteAndGetOneInt("SELECT COUNT(*) FROM crudtest"));
            // With no row, the string scalar comes back as an empty string.
            Assert.Equal("", access.ExecuteAndGetOneString("SELECT login FROM crudtest"));
        }

        [Fact]
        public void UpdateOrInsertWithNothingToWriteIsRefused()
        {
            // An update with no value to write and an insert of an all-null packet are both
            // refused.
            Assert.Throws<InvalidDatabaseEngineUtilisationException>(() => ProcessEngine.UpdateAll(Crud("Toto"), Crud(), access));
            Assert.Throws<InvalidDatabaseEngineUtilisationException>(() => ProcessEngine.InsertAll(Crud(), access));
        }

        [Fact]
        public void PoolSwitcherMustBeInitialisedFirst()
        {
            PoolSwitcher<MySqlAccess> pool = new PoolSwitcher<MySqlAccess>();

            // Both calls need Initialise first.
            Assert.Throws<ArgumentException>(() => pool.GetConnection());
            Assert.Throws<ArgumentException>(() => pool.FreeConnection(access));
        }

        [Fact]
        public void Z6_ConsoleProgramRunsEndToEndAndLeavesTheTotoRowAsItFoundIt()
        {
            // One slash-joined string per Toto row, so the before and after lists can be compared
            // as a whole.
            const string row = "SELECT CONCAT_WS('/', login, password, privilege) FROM personnagehumain WHERE login = 'Toto'";
            List<string> before = Column(row);
            MemoryAppender log = new MemoryAppender();
            BasicConfigurator.Configure(LogManager.GetRepository(typeof(DatabaseTests).Assembly), log);

            Type program = Type.GetType("Zenvenor.UnitTest.ServeurClientUnitTest, Zenvenor.UnitTest");
            // The console program is loaded by name through reflection, and its static Launch is
            // given a logger.
            program.GetMethod("Launch").Invoke(null, new object[] { LogManager.GetLogger(typeof(DatabaseTests)) });

            Assert.DoesNotContain(log.GetEvents(), e => e.RenderedMessage == "Binary Serialisation engine not valid");
            // Exactly one Toto row must exist beforehand, and the same row must be there after the
            // run.
            Assert.Single(before);
            Assert.Equal(before, Column(row));
        }

        [Fact]
        public void Z9_SqlServerAccessOpensItsConnection()
        {
            // Port 1 on the loopback with a one-second timeout; the failed open must surface as
            // DatabaseException.
            Assert.Throws<DatabaseException>(() => new SqlServerAccess().Connection("Server=127.0.0.1,1;Connect Timeout=1;User Id=sa;Password=x"));
        }
    }
}
