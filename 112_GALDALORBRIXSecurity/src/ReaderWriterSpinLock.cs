using System;
using System.Threading;

namespace GALDALOR.BRIX.Security
{
    /// <summary>
    /// Spin-based reader/writer lock. It is not re-entrant and blocks no thread, so hold it only
    /// for short sections.
    /// </summary>
    public class ReaderWriterSpinLock
    {
        // m_state contains the lock state encoded as follows:
        // bit #31 (i.e. sign bit):
        //          when 0, no writer is trying to get write lock;
        //          when 1, a writer holds the write lock or is trying to get one.
        // bit #30:
        //          when 1, a writer has been blocked by the current readers;
        //          this flag will prevent new readers from entring the lock in order to
        //          avoid writer starvation in some situations
        //          eg (suppose data on network can be updated by both server-end and client-end):
        //              client 1 gets read lock and start to process request from client 2
        //              server gets write lock;
        //              client 1 get another request & get read lock to processit;
        //              server waits until client 1 finishes all requests, but
        //              client 1 doesn't know server is waiting, so client
        //              1 responds to the 2nd request without checking for pending write lock
        //              client 1 now stale
        // rest of the bits count the number of readers.

        private const int MASK_WRITER_BIT = unchecked((int)0x80000000);
        /// <summary>
        /// Set by a waiting writer so that new readers stop entering while existing readers drain.
        /// </summary>
        private const int MASK_WRITER_WAITING_BIT = 0x40000000;
        private const int MASK_WRITER_BITS = unchecked((int)0xC0000000);
        /// <summary>
        /// Reader count held in the low 30 bits, up to 0x3FFFFFFF readers.
        /// </summary>
        private const int MASK_READER_BITS = 0x3FFFFFFF;
        private int m_state;

        public void EnterWriteLock()
        {
            while (true)
            {
                int x = m_state;
                // A writer can take the lock only when there are no readers and no other writer.
                // Taking it replaces the state with the writer bit alone, which clears the waiting
                // bit.
                if ((x == 0 || x == MASK_WRITER_WAITING_BIT)
                    && Interlocked.CompareExchange(ref m_state, MASK_WRITER_BIT, x) == x)
                    return;
                // Marks the writer as waiting. If the CompareExchange loses a race, the next spin
                // tries again.
                if ((x & MASK_WRITER_WAITING_BIT) == 0)
                    Interlocked.CompareExchange(ref m_state, (x | MASK_WRITER_WAITING_BIT), x);
                Thread.SpinWait(1);
            }
        }

        public void ExitWriteLock()
        {
            Interlocked.Exchange(ref m_state, m_state & MASK_WRITER_WAITING_BIT);
        }

        public void EnterReadLock()
        {
            while (true)
            {
                // is a writer trying/holding the lock? if so, spin
                int x = m_state;
                // Enters only when neither writer bit is set. The count is raised with
                // CompareExchange so that concurrent readers are not lost.
                if ((x & MASK_WRITER_BITS) == 0 &&
                    Interlocked.CompareExchange(ref m_state, x + 1, x) == x)
                    break;
                Thread.SpinWait(1);
            }
        }

        public void ExitReadLock()
        {
            while (true)
            {
                int x = m_state;
                // Unbalanced calls are detected only when the count is already zero.
                if ((x & MASK_READER_BITS) == 0)
                    throw new Exception("Cannot exit read lock when there are no readers");
                // Lowers the count while keeping the waiting bit. For example, 0x40000002 becomes
                // 0x40000001, so a waiting writer still holds new readers back.
                if (Interlocked.CompareExchange(ref m_state, ((x & MASK_READER_BITS) - 1) | (x & MASK_WRITER_WAITING_BIT), x) == x)
                    return;
                Thread.SpinWait(1);
            }
        }
    }
}
