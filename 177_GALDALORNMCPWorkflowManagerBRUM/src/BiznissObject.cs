/*
 * Gives business objects a unit of work that every object and transaction on the same thread
 * shares, because the field holding it is thread-static. Transactions can replace it, clear it or
 * get finders from its mapper registry, and the next read after clearing creates a new one.
 */
using System;
using GALDALOR.BRIX.BRUM;

namespace GALDALOR.NMCP.WorkflowManager.BRUM
{
    public class BiznissObject
    {
        internal UnitOfWork UnitOfWork
        {
            get
            {
                return _bt.UnitOfWork;
            }
        }

        protected BiznissTransaction _bt = new BiznissTransaction();
        public BiznissObject()
        {
        }
    }


    public class BiznissTransaction
    {
        [ThreadStatic]
        static UnitOfWork _unitOfWork = new UnitOfWork();

        public BiznissTransaction()
        {
        }
        public BiznissTransaction(bool startnew)
        {
            if (startnew)
                _unitOfWork = new UnitOfWork();
        }
        public void Start()
        {
            _unitOfWork = new UnitOfWork();
        }
        public void Reset()
        {
            _unitOfWork = null;
        }

        public void ResetKnowledge()
        {
            UnitOfWork.MapperRegistry.ResetKnownledge();
            _unitOfWork = null;
        }

        public UnitOfWork UnitOfWork
        {
            get
            {
                if (_unitOfWork == null)
                    _unitOfWork = new UnitOfWork();
                return _unitOfWork;
            }
            set
            {
                _unitOfWork = value;
            }
        }
        public IFinder Finder(string type)
        {
            IFinder f = null;
            try
            {
                // Any exception from the lookup is swallowed, so callers must check for null.
                f = UnitOfWork.MapperRegistry.Finder(type);
            }
            catch (Exception)
            {
            }
            return f;
        }
    }
}
