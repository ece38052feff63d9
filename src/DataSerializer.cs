/*
 * Round-trips any object through a byte array with BinaryFormatter; the object's type must be
 * marked serializable.
 */
using UnityEngine;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;


public class  DataSerializer
{
	public static byte[] SerializeObject<_T>(_T objectToSerialize)
	{
		BinaryFormatter bf = new BinaryFormatter();
		MemoryStream ms = new MemoryStream();
		bf.Serialize(ms , objectToSerialize);
		ms.Position = 0;
		return ms.ToArray();
	}
	public static _T DeserializeObject<_T>(byte[] dataStream)
	{
		Stream streamBuffer = new MemoryStream(dataStream);
		streamBuffer.Position = 0;
		var binaryFormatter = new BinaryFormatter();
		// Throws InvalidCastException if the stored object is not a _T.
		return (_T)binaryFormatter.Deserialize(streamBuffer);
		
	}
}
