/*
 * Describes one recorded offline transaction and converts it with BinaryFormatter, either to a
 * file or to an in-memory byte array. The fields are public so OfflineSession can set the sequence
 * number and operation count directly. The Simple assembly style lets stored data be read by an
 * assembly whose version differs from the one that wrote it.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using GALDALOR.BRIX.Basis;

namespace GALDALOR.BRIX.Offline
{
	[Serializable]
	public class TransactionInfo
	{
		/// <summary>
		/// The type's full name and simple assembly name joined by one comma, the form
		/// BasisCommon.CreateObjectFromType accepts.
		/// </summary>
		public String _asmQualifiedName = String.Empty;
		public String _description = String.Empty;
		public String _transId = String.Empty;
		/// <summary>
		/// Stays -1 until CreateTransactionDir sets it to the TX directory index.
		/// </summary>
		public int	  _transSeqNo = -1;

		public TransactionStatusEnum _status = TransactionStatusEnum.NotSynchronised;
		public String _message = String.Empty;

		/// <summary>
		/// Number of TXOP files written so far. It is also the index of the next operation file.
		/// </summary>
		public int	  _nOperations = 0;

		/// <summary>
		/// Links a sub-transaction to its parent. It is null for an outermost transaction, which is
		/// the only kind saved to TX.info.
		/// </summary>
		public TransactionInfo _outerTrans = null;

		public TransactionInfo(Type type, String description) 
		{
			BxAssert.ArgNotNull(type,"type");

			// Set default description

			if (description == null || description.Length == 0)
			{
				description = "Unspecified transaction";
			}

			_description = description;

			// Setup _asmQualifiedName

			this._asmQualifiedName = type.FullName+","+type.Assembly.GetName().Name;

			// Setup _transId

			this._transId = System.Guid.NewGuid().ToString();
		}

		public TransactionInfo(TransactionInfo outerTrans, Type type, String description) : this(type,description) 
		{
			BxAssert.ArgNotNull(outerTrans,"outerTrans");
			this._outerTrans = outerTrans;
		}

		public static TransactionInfo LoadTransactionInfo(String path)
		{
			TransactionInfo returnValue = null;

			Stream inStream = File.Open(path, FileMode.Open);
			BinaryFormatter binFormatter = new BinaryFormatter();
			binFormatter.AssemblyFormat = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Simple;

			returnValue = (TransactionInfo)(binFormatter.Deserialize(inStream));
			inStream.Close();

			return returnValue;
		}

		public static void SaveTransactionInfo(TransactionInfo transInfo, String path)
		{
			Stream outStream = File.Open(path, FileMode.Create);
			BinaryFormatter binFormatter = new BinaryFormatter();
			binFormatter.AssemblyFormat = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Simple;

			binFormatter.Serialize(outStream, transInfo);
			outStream.Close();

			ExceptionSimulator.CheckException();
		}

		public static byte[] SerializeTransactionInfo(TransactionInfo transInfo)
		{
			MemoryStream outStream = new MemoryStream();
			BinaryFormatter binFormatter = new BinaryFormatter();
			binFormatter.AssemblyFormat = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Simple;

			binFormatter.Serialize(outStream, transInfo);
			outStream.Close();

			// GetBuffer returns the stream's whole internal array, which can be longer than the
			// bytes written.
			return outStream.GetBuffer();
		}

		public static TransactionInfo DeserializeTransactionInfo(byte[] transInfoString)
		{
			TransactionInfo returnValue = null;
			MemoryStream inStream = new MemoryStream(transInfoString);
			BinaryFormatter binFormatter = new BinaryFormatter();
			binFormatter.AssemblyFormat = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Simple;

			returnValue = (TransactionInfo)(binFormatter.Deserialize(inStream));
			inStream.Close();

			return returnValue;
		}


	}
}
