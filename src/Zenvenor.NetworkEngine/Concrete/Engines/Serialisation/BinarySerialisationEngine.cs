/*
 * Serialises objects with BinaryFormatter and, on the way back, uses a binder that admits only
 * BinPacket as a type to construct. Both methods log and return null on any exception, which
 * INetEngine treats as a failed stage.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Zenvenor.Mediator.FullClasses;
using Zenvenor.NetworkEngine.Abstract.Engines;
using Zenvenor.Mediator.BinaryClasses;

namespace Zenvenor.NetworkEngine.Concrete.Engines.Serialisation
{
    public class BinarySerialisationEngine : ISerialisationEngine
    {

        public override byte[] Serialise(object obj)
        {
            try
            {
                BinaryFormatter bf = new BinaryFormatter();
                MemoryStream ms = new MemoryStream();
                bf.Serialize(ms, obj);

                // ToArray copies only the bytes written, not the stream's whole internal buffer.
                return (ms.ToArray());
            }
            catch (Exception e)
            {
                ISerialisationEngine.logger.Error("Unable to Serialise : " + (obj == null ? "null" : obj.GetType().ToString()) + " ; " + e.Message);
                return (null);
            }
        }

        public override object Deserialise(byte[] array)
        {
            try
            {
                BinaryFormatter bf = new BinaryFormatter();
                // Without this binder the formatter would load whatever type the incoming bytes
                // name. The binder rejects every type except BinPacket.
                bf.Binder = new BinPacketBinder();
                MemoryStream ms = new MemoryStream(array);

                return (bf.Deserialize(ms));

            }
            catch (Exception e)
            {
                ISerialisationEngine.logger.Error("Unable to Deserialise " + (array == null ? "null" : array.GetType().ToString()) + " ; " + e.Message);
                return (null);
            }
        }

        /// <summary>
        /// Ce qui arrive du réseau ne peut construire qu'un BinPacket (ses valeurs, de types de base, s'écrivent sans type à lier)
        /// </summary>
        private sealed class BinPacketBinder : SerializationBinder
        {
            /// <summary>
            /// Only the full type name is compared, and the assembly name is ignored. Any other
            /// name throws SerializationException, which Deserialise turns into null.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                if (typeName == typeof(BinPacket).FullName)
                    return typeof(BinPacket);

                throw new SerializationException("Type refusé : " + typeName);
            }
        }
    }
}
