/*
 * Converts [Serializable] objects to a byte array and back with BinaryFormatter over a
 * MemoryStream. Both methods catch every exception and return null instead, so a null result is
 * the only failure signal.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace GALDELIX
{
    /// <summary>
    /// Упаковка [Serializable]-объектов (настройки, протоколы) в массив байт и обратно
    /// </summary>
    internal static class ObjectSerializator
    {
        /// <summary>
        /// null - объект не сериализуется
        /// </summary>
        public static byte[] SerializeToBytes(object obj)
        {
            byte[] result = null;
            try
            {
                using (MemoryStream mStream = new MemoryStream())
                {
                    new BinaryFormatter().Serialize(mStream, obj);
                    // ToArray copies only the bytes actually written, not the stream's whole
                    // buffer capacity.
                    result = mStream.ToArray();
                }
            }
            catch (Exception) { }
            return result;
        }

        /// <summary>
        /// null - данные не распознаны
        /// </summary>
        public static object DeserializeFromBytes(byte[] data)
        {
            object result = null;
            try
            {
                // A null array makes the MemoryStream constructor throw, which is caught, so the
                // method returns null.
                using (MemoryStream mStream = new MemoryStream(data))
                {
                    result = new BinaryFormatter().Deserialize(mStream);
                }
            }
            catch (Exception) { }
            return result;
        }
    }
}
