/*
 * Records offline work as files in a per-user session directory. Each outermost transaction gets a
 * numbered TXn subdirectory holding its serialised TransactionInfo in TX.info. Each operation
 * becomes a TXOPk.rec file, numbered by the outermost transaction's operation count. Calls must
 * run StartTransaction, then any nesting of StartSubTransaction each closed by Commit or Rollback,
 * with AddOperation in between, and finally Commit or Rollback of the outermost before the next
 * can start. Sub-transactions share the outermost directory and counter, while _subTransOpStarts
 * remembers where each began.
 */
using System;
using System.Collections;
using System.IO;
using GALDALOR.BRIX.Offline;

namespace GALDALOR.BRIX.Basis
{
	public class OfflineSession
	{
		private String _sessionId = null;
		private String _userName = null;
		private DirectoryInfo _sessionDir = null;
		private DirectoryInfo _transDir = null;
		/// <summary>
		/// The innermost open transaction. It is null when none is open and equals _outermostTrans
		/// when no sub-transaction is open.
		/// </summary>
		private TransactionInfo _currentTrans = null;
		private TransactionInfo _outermostTrans = null;
		/// <summary>
		/// For each open sub-transaction, the outermost operation count when it started, boxed as
		/// int, with the innermost on top.
		/// </summary>
		private Stack _subTransOpStarts = new Stack();

		public OfflineSession(String userName, String sessionId) 
		{
			BxAssert.ArgStringLength(userName,1,"User name cannot be null or empty string");
			BxAssert.ArgStringLength(sessionId,1,"Session Id cannot be null or empty string");

			// The path comes from OfflineManager. The directory must already exist; it is never
			// created here.
			String sessionIdPath = OfflineManager.Instance.GetSessionPath(userName,sessionId);

			_userName = userName;
			_sessionId = sessionId;
			_sessionDir = new DirectoryInfo (sessionIdPath);
			BxAssert.ValidOp(_sessionDir.Exists, "Session directory should exist: "+ sessionIdPath);
		}

		public OfflineSession(String userName, DirectoryInfo dir) 
		{
			BxAssert.ArgStringLength(userName,1,"User name cannot be null or empty string");
			BxAssert.ArgNotNull(dir,"Session Id cannot be null or empty string");

			_userName = userName;
			_sessionId = "Not Set - OK";
			_sessionDir = dir;
			BxAssert.ValidOp(_sessionDir.Exists, "Session directory should exist: "+ dir.FullName);
		}

		public String SessionId 
		{
			get 
			{
				return this._sessionId;
			}
		}

		public DirectoryInfo SessionDirectory
		{
			get
			{
				return this._sessionDir;
			}
		}

		public void StartTransaction (Type type, String description)
		{
			BxAssert.ArgNotNull(type,"type");
			// Only types derived from BusinessFacadeBase are accepted. The type's name and
			// assembly are stamped on every operation recorded under it.
			BxAssert.ArgRange(type.IsSubclassOf(typeof(BusinessFacadeBase)),"type",type.FullName,"type must be a subclass of "+typeof(BusinessFacadeBase).FullName);

			BxAssert.ValidOp(_outermostTrans == null,"Cannot run parallel transactions within one session. Current transaction must be termintaed before starting a new one ("+description+")");

			this._outermostTrans = new TransactionInfo(type,description);
			// The directory is created before TX.info is written, because the file lives inside it
			// and CreateTransactionDir also sets the sequence number saved in that file.
			this._transDir = CreateTransactionDir(_outermostTrans);
			SaveTransactionInfo(_outermostTrans, _transDir);
			this._currentTrans = _outermostTrans;
		}

		public void StartSubTransaction (Type type, String description)
		{
			BxAssert.ArgNotNull(type,"type");
			BxAssert.ArgRange(type.IsSubclassOf(typeof(BusinessFacadeBase)),"type",type.FullName,"type must be a subclass of "+typeof(BusinessFacadeBase).FullName);

			BxAssert.ValidOp(_outermostTrans != null,"Cannot start a sub-transaction ('"+ description +"')without an outermost transaction.");

			// Pushes the shared count so a later rollback knows the first TXOP index of this
			// sub-transaction. For example, after 3 operations, 3 is pushed and the next operation
			// goes to TXOP3.rec.
			this._subTransOpStarts.Push(_outermostTrans._nOperations);
			// Kept only in memory and linked to its parent. It gets no directory or TX.info of its
			// own.
			this._currentTrans = new TransactionInfo(_currentTrans,type,description);
		}

		public void CommitTransaction()
		{
			BxAssert.ValidOp(_currentTrans != null,"No current transaction to commit");

			// A commit only drops references, and files already written stay on disk. Committing a
			// sub-transaction keeps its operations in the outermost set.
			if (_currentTrans == _outermostTrans) 
			{
				this._currentTrans = null;
				this._outermostTrans = null;
				this._transDir = null;
			}
			else 
			{
				this._subTransOpStarts.Pop();
				this._currentTrans = _currentTrans._outerTrans;
			}
		}

		public void RollbackTransaction()
		{
			BxAssert.ValidOp(_currentTrans != null,"No current transaction to abort");

			if (_currentTrans == _outermostTrans) 
			{
				this._currentTrans = null;
				this._outermostTrans = null;
				// Removes the whole TXn directory, including every operation file.
				this._transDir.Delete(true);
				this._transDir = null;
			}
			else 
			{
				// Trace: a sub-transaction started at 3 and the count is now 5. TXOP3.rec and
				// TXOP4.rec are deleted and the count returns to 3, so the next operation reuses
				// index 3.
				int firstOp = (int)this._subTransOpStarts.Pop();
				for (int i=firstOp; i<_outermostTrans._nOperations; i++)
				{
					File.Delete(Path.Combine(_transDir.FullName,"TXOP" + i.ToString() + ".rec"));
				}
				_outermostTrans._nOperations = firstOp;
				this._currentTrans = _currentTrans._outerTrans;
			}
		}

		public void AddOperation(TransactionOperationRecord transOp)
		{
			BxAssert.ValidOp(_currentTrans != null,"No current transaction context");
			BxAssert.ArgNotNull(transOp,"transOp");

			// Stamped with the innermost transaction's type, but always written into the outermost
			// directory and numbering.
			transOp.AsmQualifiedName = this._currentTrans._asmQualifiedName;
			SaveTransactionOperation(_outermostTrans,transOp,_transDir);
		}

		public TransactionInfo[] GetAllTransactions()
		{
			// Counts the TX* directories, then finds the first index i for which TXi/TX.Info
			// exists, relying on names TX0, TX1 and so on. Leading directories without an info
			// file are skipped.
			String[] transDirs = Directory.GetDirectories(this._sessionDir.FullName,"TX*");

			// Analysing trans dirs

			int transDirStartIndex = -1;

			for (int i=0; i<transDirs.Length; i++)
			{
				String txInfoFilePath = Path.Combine(Path.Combine(this._sessionDir.FullName,"TX" + i.ToString()),"TX.Info");
				if (System.IO.File.Exists(txInfoFilePath))
				{
					transDirStartIndex = i;
					break;
				}
			}

			if (transDirStartIndex == -1)
			{
				return new TransactionInfo[0];
			}

			// Example: with 5 TX directories where TX0 and TX1 lack info files, the start is 2, so
			// TX2 to TX4 are loaded.
			int cTransInfos=transDirs.Length-transDirStartIndex;

			int prevSeqNo = -2;
			TransactionInfo[] returnValue = new TransactionInfo[cTransInfos];

			TransactionInfo transInfo = null;

			for (int i=0; i<cTransInfos; i++)
			{
				transInfo = TransactionInfo.LoadTransactionInfo(Path.Combine(Path.Combine(this._sessionDir.FullName,"TX" + (transDirStartIndex+i).ToString()),"TX.Info"));
				// The first loaded number seeds the check, so it always passes. Each later number
				// must be exactly one higher, or UncontrolledException is thrown.
				if (prevSeqNo == -2)
				{
					prevSeqNo = transInfo._transSeqNo -1;
				}
				BxAssert.Assert((transInfo._transSeqNo == prevSeqNo+1),"Transaction inconsistency: transaction numbers out of sequence, asm: "+transInfo._asmQualifiedName);

				returnValue[i] = transInfo;
				prevSeqNo ++;
			}

			return returnValue;
		}

		public void UpdateTransactionInfo(TransactionInfo aTrans)
		{
			UpdateTransactionInfo(aTrans, this._sessionDir);
		}

		public TransactionOperationRecord[] GetAllTransactionOperations(TransactionInfo transInfo)
		{
			// Counts the TXOP* files and then loads TXOP0 to TXOP(n-1) in order, so the numbering
			// on disk must have no gaps.
			String transInfoPath = Path.Combine(this._sessionDir.FullName,"TX" + transInfo._transSeqNo);
			DirectoryInfo transInfoDir = new DirectoryInfo(transInfoPath);

			int cTransOps = transInfoDir.GetFiles("TXOP*").Length;
			TransactionOperationRecord[] returnValue = new TransactionOperationRecord[cTransOps];

			for (int i=0; i<cTransOps; i++)
			{
				returnValue[i] = LoadTransactionOperation(i,transInfoDir);
			}

			return returnValue;
		}

		private DirectoryInfo CreateTransactionDir(TransactionInfo aTrans)
		{
			// The new sequence number is the current count of TX* directories. With TX0 and TX1
			// present, the new directory is TX2 and _transSeqNo becomes 2.
			int nTransDirs = this._sessionDir.GetDirectories("TX*").Length;

			String dirName = "TX" + nTransDirs.ToString();
			DirectoryInfo returnValue = this._sessionDir.CreateSubdirectory(dirName);
			aTrans._transSeqNo = nTransDirs;

			return returnValue;
		}

		private void SaveTransactionInfo(TransactionInfo transInfo, DirectoryInfo transDir)
		{
			String path = Path.Combine(transDir.FullName,"TX.info");
			TransactionInfo.SaveTransactionInfo(transInfo,path);
		}

		private TransactionInfo LoadTransactionInfo(int transSeqNo, DirectoryInfo sessionDir)
		{
			String path = Path.Combine(sessionDir.FullName,"TX" + transSeqNo.ToString()+ "\\TX.Info");
			return TransactionInfo.LoadTransactionInfo(path);
		}

		private void UpdateTransactionInfo(TransactionInfo transInfo, DirectoryInfo sessionDir)
		{
			// Replaces TX.Info through a backup. The old file is renamed to TX.Info-Backup and the
			// new one is saved; on failure the backup is moved back and the error rethrown. After
			// a success the backup stays and is deleted at the start of the next update.
			String originalPath = Path.Combine(sessionDir.FullName,"TX" + transInfo._transSeqNo.ToString()+ "\\TX.Info");
			String tempOriginalPath = originalPath+"-Backup";
			FileInfo originalFile = new FileInfo(originalPath);
			FileInfo tempFile = new FileInfo(tempOriginalPath);

			// Get rid of previous temp file

			if (tempFile.Exists)
			{
				tempFile.Delete();
			}

			// Move the original to temp

			originalFile.MoveTo(tempOriginalPath);

			// Save newly updated file as new original

			try 
			{
				TransactionInfo.SaveTransactionInfo(transInfo,originalPath);
			}
			catch (Exception)
			{
				originalFile = new FileInfo(originalPath);
				tempFile = new FileInfo(tempOriginalPath);
				// Restore previous

				if (originalFile.Exists && tempFile.Exists)
				{
					// A partly written new file is removed first, because MoveTo throws when the
					// target already exists.
					originalFile.Delete();
				}
				tempFile.MoveTo(originalPath);
				throw;
			}
		}

		private void SaveTransactionOperation(TransactionInfo transInfo, TransactionOperationRecord transOp, DirectoryInfo transDir)
		{
			// The file index is the count before it is incremented, so operations are numbered
			// TXOP0, TXOP1 and so on. The count rises only after the save succeeds.
			String path = Path.Combine(transDir.FullName,"TXOP" + transInfo._nOperations.ToString() + ".rec");
			TransactionOperationRecord.SaveTransactionOperation(transOp,path);
			transInfo._nOperations++;
		}

		private TransactionOperationRecord LoadTransactionOperation(int transOpSeqNo, DirectoryInfo transDir)
		{
			String path = Path.Combine(transDir.FullName,"TXOP" + transOpSeqNo.ToString() + ".rec");
			return TransactionOperationRecord.LoadTransactionOperation(path);

		}

	}
}
