/*
 * Saves and loads tutorial recordings with BinaryFormatter. Both Read overloads install
 * typeconvertor as the binder. It maps recordings saved under the TutorialWriter assembly to the
 * current DataSerializable type and rejects any type outside the few the recording uses, so
 * Deserialize throws rather than build anything else.
 */
using System;
using System.IO;
using System.Drawing;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace Tutorial
{
	/// <summary>
	/// Saves and reads tutorial data files.
	/// </summary>
	public static class DataSerializer
	{
		/// <summary>
		/// Save the serializable data object to the file.
		/// </summary>
		public static void Save(DataSerializable data, string fileName)
		{
			// FileMode.Create overwrites an existing file, and one Serialize call writes the whole
			// DataSerializable graph.
			Stream f = File.Open(fileName, FileMode.Create);
			try
			{
				BinaryFormatter b = new BinaryFormatter();
				b.Serialize(f, data);
			}
			finally
			{
				f.Close();
				f.Dispose();
			}
		}

		/// <summary>
		/// Reads and returns the serializable data object 
		/// from the specified file.
		/// </summary>
		public static DataSerializable Read(string fileName)
		{
			FileInfo fileInfo = new FileInfo(fileName);
			Stream f = File.Open(fileName, FileMode.Open, FileAccess.Read);
			try
			{
				BinaryFormatter b = new BinaryFormatter();
			
				// Required since we altered the namespace from this class' original location.
				b.Binder = new typeconvertor();
			
				return (DataSerializable) b.Deserialize(f);
			}
			finally
			{
				f.Close();
				f.Dispose();
			}
		}

		/// <summary>
		/// Reads and returns the serializable data object 
		/// from the specified stream.
		/// </summary>
		/// 
		public static DataSerializable Read(Stream stream)
		{
			BinaryFormatter b = new BinaryFormatter();
			
			// Required since we altered the namespace from this class' original location.
			b.Binder = new typeconvertor();
			
			// The stream is closed after reading, so the caller cannot reuse it.
			DataSerializable data = (DataSerializable) b.Deserialize(stream);
			stream.Close();
			stream.Dispose();
			return data;
		}

	}
    
    /// <summary>
    /// Required for deserialization when the namespace of the
    /// DataSerializable class has been changed from TutorialWriter
    /// to just Tutorial.
    /// </summary>
    sealed class typeconvertor : SerializationBinder 
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            Type typeToDeserialize = null;
            
            // Only this exact old assembly identity and type name are remapped; every other name
            // is resolved as given.
            if(assemblyName == "TutorialWriter, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null" 
                && typeName == "TutorialWriter.DataSerializable")
            {
                assemblyName = System.Reflection.Assembly.GetExecutingAssembly().FullName;
                typeName = "Tutorial.DataSerializable";
            }
 
            // The following line of code returns the type.
            typeToDeserialize = Type.GetType(String.Format("{0}, {1}", 
 
                typeName, assemblyName));

            // Only the types that make up the tutorial data may be created.
            if (!IsAllowed(typeToDeserialize))
            {
                throw new SerializationException("Unexpected type in tutorial data: " + typeName);
            }
 
             return typeToDeserialize;
        }

        private static bool IsAllowed(Type type)
        {
            // Array types are unwrapped to their element type, so int[] and Rectangle[] are judged
            // as int and Rectangle.
            while (type != null && type.IsArray)
            {
                type = type.GetElementType();
            }
            // Primitives cover the int, bool and short fields; a new field of any other type must
            // be added here, or loading fails.
            return type != null
                && (type == typeof(DataSerializable)
                    || type == typeof(Rectangle)
                    || type == typeof(Point)
                    || type.IsPrimitive);
        }
    }
}
