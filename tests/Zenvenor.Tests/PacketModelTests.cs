/*
 * Checks the packet model that FullToolbox builds from Packets.xml: creating a personnagehumain
 * packet, rebuilding it from its binary frame, cloning it empty and refusing unknown names. It
 * also tests TypeDatabase. An unknown type name is refused, and GetObject, given a type name, must
 * read the column through the matching typed getter. RowResultSet is an in-memory row used for
 * that check.
 */
using System;
using System.Linq;
using Xunit;
using Zenvenor.BaseEngine.Interfaces;
using Zenvenor.Mediator;
using Zenvenor.Mediator.BinaryClasses;
using Zenvenor.Mediator.Exceptions;
using Zenvenor.Mediator.FullClasses;
using Zenvenor.Mediator.Toolbox;

namespace Zenvenor.Tests
{
    public class PacketModelTests
    {
        [Fact]
        public void Z1_PacketIsBuiltFromPacketsXmlAndRebuiltFromItsBinaryFrame()
        {
            FullPacket packet = FullToolbox.Instance.CreateFullPacket("personnagehumain");
            packet["login"] = "Toto";
            packet["privilege"] = 3;

            // The field order is login, password, privilege.
            Assert.Equal(new[] { "login", "password", "privilege" }, packet.FieldsDescription.Select(f => f.Name));
            // The password is unset, so it stays null in the binary frame.
            Assert.Equal(new object[] { "Toto", null, 3 }, packet.BinaryFrame.values);

            // Rebuilt from the binary frame alone: its name selects the description.
            FullPacket received = FullToolbox.Instance.PackBinPacketToFullPacket(packet.BinaryFrame);
            Assert.Equal("personnagehumain", received.Name);
            Assert.Equal("Toto", received["login"]);

            FullPacket empty = packet.CloneEmpty();
            // The empty clone shares the XML description object, and all its values are null.
            Assert.Same(packet.XmlFrame, empty.XmlFrame);
            Assert.All(empty.BinaryFrame.values, Assert.Null);
        }

        [Fact]
        public void UnknownPacketOrFieldNameIsRefused()
        {
            Assert.Throws<BadFunctionUseException>(() => FullToolbox.Instance.CreateFullPacket("inconnu"));
            Assert.Throws<BadFunctionUseException>(() => FullToolbox.Instance.PackBinPacketToFullPacket(new BinPacket("inconnu", 0)));
            FullPacket packet = FullToolbox.Instance.CreateFullPacket("personnagehumain");
            // Setting an unknown field name throws too.
            Assert.Throws<BadFunctionUseException>(() => packet["inconnu"] = 1);
        }

        [Fact]
        public void TypeDatabaseRefusesAnUnknownType()
        {
            Assert.Throws<DatabaseException>(() => TypeDatabase.GetSqlType("System.DateTime"));
        }

        [Fact]
        public void GetObjectReadsEachTypeWithItsGetter()
        {
            // One value per base type, in the order the test expects from AllBaseTypeStrings, so
            // index k pairs each value with its type name; for example, index 3 is the int 3.
            object[] expected = { true, (byte)1, (short)2, 3, 4L, 5f, 6m, 7d, "8" };
            IBaseResultSet rs = new RowResultSet(expected);

            Assert.Equal(expected, TypeDatabase.AllBaseTypeStrings.Select((type, k) => rs.GetObject(k, type)));
            // DateTime has a getter in RowResultSet, but GetObject still refuses it.
            Assert.Throws<DatabaseException>(() => rs.GetObject(0, "System.DateTime"));
        }

        /// <summary>Une ligne en mémoire, lue par les getters typés</summary>
        private class RowResultSet : IBaseResultSet
        {
            private readonly object[] row;
            public RowResultSet(object[] row) { this.row = row; }
            /// <summary>
            /// Each getter casts the stored object, so reading with the wrong getter throws
            /// InvalidCastException.
            /// </summary>
            public override bool IsNull(int index) { return row[index] == null; }
            public override bool GetBool(int index) { return (bool)row[index]; }
            public override byte GetByte(int index) { return (byte)row[index]; }
            public override short GetInt16(int index) { return (short)row[index]; }
            public override int GetInt32(int index) { return (int)row[index]; }
            public override long GetInt64(int index) { return (long)row[index]; }
            public override float GetSingle(int index) { return (float)row[index]; }
            public override decimal GetDecimal(int index) { return (decimal)row[index]; }
            public override double GetDouble(int index) { return (double)row[index]; }
            public override string GetString(int index) { return (string)row[index]; }
            public override DateTime GetDateTime(int index) { return (DateTime)row[index]; }
            /// <summary>
            /// Reports no further result, so nothing iterates this set.
            /// </summary>
            public override bool NextResult() { return false; }
            public override void Close() { }
        }
    }
}
