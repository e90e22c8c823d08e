/*
 * One recorded facade call: the method name, its argument array, and the facade type name that
 * OfflineSession stamps on before saving. The static helpers write and read records with
 * BinaryFormatter in Simple assembly mode, to a TXOPk.rec file or to a byte array, so every
 * parameter must itself be serialisable.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using GALDALOR.BRIX.Basis;


namespace GALDALOR.BRIX.Offline
{
	[Serializable]
	public class TransactionOperationRecord
	{
		private String _asmQualifiedName;
		private String _methodName;
		private object[] _parameters;

		public TransactionOperationRecord(String methodName, object[] parameters)
		{
			// Requires a method name of at least one character and a parameter array that is
			// non-null but may be empty.
			BxAssert.ArgStringLength(methodName,1,"methodName");
			BxAssert.ArgNotNull(parameters,"parameters");
			
			this._methodName = methodName;
			this._parameters = parameters;
		}

		/// <summary>
		/// Settable because OfflineSession.AddOperation fills it in after construction.
		/// </summary>
		public String AsmQualifiedName
		{
			get
			{
				return this._asmQualifiedName;
			}
			set
			{
				this._asmQualifiedName = value;
			}
		}

		public String MethodName
		{
			get
			{
				return this._methodName;
			}
		}

		public object[] Parameters
		{
			get
			{
				// Returns the stored array itself, so changes made by callers alter the record.
				return this._parameters;
			}
		}

		public static void SaveTransactionOperation(TransactionOperationRecord transOp, String path)
		{
			// FileMode.Create overwrites an existing file, which is what lets a rolled-back
			// operation index be reused.
			Stream outStream = File.Open(path, FileMode.Create);
			BinaryFormatter binFormatter = new BinaryFormatter();
			binFormatter.AssemblyFormat = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Simple;

			binFormatter.Serialize(outStream, transOp);
			outStream.Close();
		}

		public static TransactionOperationRecord LoadTransactionOperation(String path)
		{
			TransactionOperationRecord returnValue = null;

			Stream inStream = File.Open(path, FileMode.Open);
			BinaryFormatter binFormatter = new BinaryFormatter();
			binFormatter.AssemblyFormat = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Simple;

			returnValue = (TransactionOperationRecord)(binFormatter.Deserialize(inStream));
			inStream.Close();

			return returnValue;
		}

		public static byte[] SerializeTransactionOperationRecord(TransactionOperationRecord transRec)
		{
			MemoryStream outStream = new MemoryStream();
			BinaryFormatter binFormatter = new BinaryFormatter();
			binFormatter.AssemblyFormat = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Simple;

			binFormatter.Serialize(outStream, transRec);
			outStream.Close();

			// As with TransactionInfo, the returned array is the stream's whole buffer and can be
			// longer than the data written.
			return outStream.GetBuffer();
		}

		public static TransactionOperationRecord DeserializeTransactionOperationRecord(byte[] transRecString)
		{
			TransactionOperationRecord returnValue = null;
			MemoryStream inStream = new MemoryStream(transRecString);
			BinaryFormatter binFormatter = new BinaryFormatter();
			binFormatter.AssemblyFormat = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Simple;

			returnValue = (TransactionOperationRecord)(binFormatter.Deserialize(inStream));
			inStream.Close();

			return returnValue;		
		}
	}
}
