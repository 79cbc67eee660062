/*
 * Base for the object that supplies a license's runtime key: LicenseAttributes passes Key() into
 * ToByteArray, and subclasses may take an explicit key through SetKey. Serialize and Deserialize
 * round-trip an instance as Base64 text via BinaryFormatter, with a binder limiting which types
 * Deserialize will build.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace GarbeNo.Common.Licensing
{
    abstract class RuntimeAttributes
    {
        /// <summary>
        /// Ignores the key by default; only subclasses that override it store one.
        /// </summary>
        internal virtual void SetKey(string key)
        {
        }

        public abstract string Key();

        /// <summary>
        /// Serializes the runtime attributs.
        /// </summary>
        /// <returns>The serialized attributes</returns>
        public string Serialize()
        {
            BinaryFormatter formatter = new BinaryFormatter();
            MemoryStream stream = new MemoryStream();
            formatter.Serialize(stream, this);
            return Convert.ToBase64String(stream.ToArray());
        }

        /// <summary>
        /// Deserializes runtime attributes.
        /// </summary>
        /// <param name="serialized">Serialized attributes</param>
        /// <returns>
        /// Instance of class derived from RuntimeAttributes.
        /// </returns>
        public static RuntimeAttributes Deserialize(string serialized)
        {
            // Invalid Base64 throws FormatException before deserializing starts.
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Binder = new RuntimeAttributesBinder();
            MemoryStream stream = new MemoryStream(
                Convert.FromBase64String(serialized));
            RuntimeAttributes attributes =
                (RuntimeAttributes)formatter.Deserialize(stream);
            return attributes;
        }

        /// <summary>
        /// Only lets known runtime attribute types be deserialized.
        /// </summary>
        private sealed class RuntimeAttributesBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                // Matches on the full type name alone and ignores assemblyName; any other type
                // name makes it throw SerializationException.
                if (typeName == typeof(RuntimeAttributes0).FullName)
                {
                    return typeof(RuntimeAttributes0);
                }
                throw new SerializationException("Unexpected type in runtime attributes");
            }
        }
    }
}
