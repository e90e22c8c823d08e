using System;
using System.Collections.Generic;
using Weldetec.TaskExecution;

namespace GALDALOR.BRIX.TaskExecution
{
  /// <summary>
  /// Handles the message queue of task execution jobs.
  /// </summary>
  /// <remarks>
  /// Each job inserted into the queue has an associated priority factor, so that messages
  /// are organized in as many queues as required to satisfy the priority factor and are
  /// sorted by priority.
  /// </remarks>
  /// <design href="../../../XML/Documentation-BRIX/docs/Architecture_and_Design/04%20-%20DESIGN.htm#API=33" />
  internal static class JobQueueHandler
  {
    /// <summary>
    /// Guards every collection below; MessageQueue also locks internally, so lock order is always
    /// this lock first, then the inner queue.
    /// </summary>
    private static object _queueLock;
    private static MessageQueue<TaskExecutionJob> _pendingJobQueue;
    private static List<TaskExecutionJob> _completedJobs;
    private static List<TaskExecutionJob> _abortedJobs;
    private static List<TaskExecutionJob> _faultedJobs;
    private static List<TaskExecutionJob> _suspendedJobs;
    private static Dictionary<Guid, TaskExecutionJob> _executingJobs;
    /// <summary>
    /// Holds every job ever scheduled until RemoveJob or Flush; the state lists and the executing
    /// table are views over jobs that must also be in this table.
    /// </summary>
    private static Dictionary<Guid, TaskExecutionJob> _jobTable;

    #region Constructor
    /// <summary>
    /// Initializes a new instance of the <see cref="JobQueueHandler"/> class.
    /// </summary>
    static JobQueueHandler()
    {
      _queueLock = new object();
      _pendingJobQueue = new MessageQueue<TaskExecutionJob>();
      _completedJobs = new List<TaskExecutionJob>();
      _abortedJobs = new List<TaskExecutionJob>();
      _faultedJobs = new List<TaskExecutionJob>();
      _suspendedJobs = new List<TaskExecutionJob>();
      _executingJobs = new Dictionary<Guid, TaskExecutionJob>();
      _jobTable = new Dictionary<Guid, TaskExecutionJob>();
    }
    #endregion

    #region Public and Internal Methods
    /// <summary>
    /// Gets a value indicating whether the processing service has pending jobs.
    /// </summary>
    /// <returns>
    /// <c>true</c> if the processing service has pending jobs, otherwise <c>false</c>.
    /// </returns>
    public static bool HasPendingJobs
    {
      // Reads the message table count without taking the lock, so the value can be stale by the
      // time the caller acts on it.
      get { return _pendingJobQueue.Count > 0; }
    }

    /// <summary>
    /// Gets a value indicating whether the processing service is executing a job.
    /// </summary>
    /// <returns>
    /// <c>true</c> if the processing service is executing a job, otherwise <c>false</c>.
    /// </returns>
    public static bool HasExecutingJobs
    {
      // Read without the lock; treat as a hint only.
      get { return _executingJobs.Count > 0; }
    }


    /// <summary>
    /// Determines whether specified job is pending.
    /// </summary>
    /// <param name="jobId">The job Id.</param>
    /// <returns>
    /// <c>true</c> if the specified job is pending, otherwise <c>false</c>.
    /// </returns>
    public static bool JobIsPending(Guid jobId)
    {
      return _pendingJobQueue.MessageIsPending(jobId);
    }

    /// <summary>
    /// Determines whether specified job is executing.
    /// </summary>
    /// <param name="jobId">The job Id.</param>
    /// <returns>
    /// <c>true</c> if the specified job is executing, otherwise <c>false</c>.
    /// </returns>
    public static bool JobIsExecuting(Guid jobId)
    {
      return _executingJobs.ContainsKey(jobId);
    }

    /// <summary>
    /// Gets the specified job.
    /// </summary>
    /// <param name="jobId">The job Id.</param>
    /// <returns>The specified job, or <c>null</c> if the specified job is not in the queue.</returns>
    public static TaskExecutionJob GetJob(Guid jobId)
    {
      TaskExecutionJob job = null;

      lock (_queueLock)
      {
        if (_jobTable.ContainsKey(jobId))
        {
          job = _jobTable[jobId];
        }
      }

      return job;
    }

    /// <summary>
    /// Schedules specified job, so that tasks are executed in order of priority.
    /// </summary>
    /// <param name="job">The job to be queued.</param>
    public static void ScheduleJob(TaskExecutionJob job)
    {
      lock (_queueLock)
      {
        // Duplicate ids are rejected, so a job id can be scheduled only once until RemoveJob drops
        // it from the table.
        if (!_jobTable.ContainsKey(job.JobId))
        {
          _pendingJobQueue.AddMessage(job.Priority, job.JobId, job);
          _jobTable.Add(job.JobId, job);
        }
        else
        {
          string msg = string.Format("Task execution job {0} already in message queue", job.JobId);
          Log.Error(msg, job, LogEventTypes.Default);
          throw new ApplicationException(msg);
        }

        // Start runs only after the job is in both the queue and the table; a duplicate throws
        // before reaching it.
        job.Start();
      }
    }
    
    /// <summary>
    /// Reschedules pending or executing specified job.
    /// </summary>
    /// <param name="job">The job to be rescheduled.</param>
    /// <remarks>
    /// This method is used to reschedule jobs that were executing and for some reason are reinitialized at
    /// execution.
    /// If the job to be rescheduled is in the job table, then the job is reinserted in the message queue; otherwise,
    /// the job is initialized and inserted in the message queue.
    /// </remarks>
    public static void RescheduleJob(TaskExecutionJob job)
    {
      lock (_queueLock)
      {
        // A job still in the table is taken out of the executing table and re-queued; if it is
        // also still pending, AddMessage throws on the duplicate id.
        if (_jobTable.ContainsKey(job.JobId))
        {
          _executingJobs.Remove(job.JobId);
          _pendingJobQueue.AddMessage(job.Priority, job.JobId, job);
        }
        else
        {
          _pendingJobQueue.AddMessage(job.Priority, job.JobId, job);
          _jobTable.Add(job.JobId, job);
        }

        job.Start();
      }
    }

    /// <summary>
    /// Removes the specified job from queue.
    /// </summary>
    /// <param name="jobId">The job Id.</param>
    /// <remarks>
    /// Removes the specified job from the queue and the lists of finished jobs.
    /// </remarks>
    public static void RemoveJob(Guid jobId)
    {
      lock (_queueLock)
      {
        if (_jobTable.ContainsKey(jobId))
        {
          // Only the table and the pending queue are cleared; any reference in the executing table
          // or the finished lists stays behind.
          if (_pendingJobQueue.HasMessage(jobId))
          {
            _pendingJobQueue.Remove(jobId);
          }

          _jobTable.Remove(jobId);
        }
      }
    }

    /// <summary>
    /// Completes the specified job.
    /// </summary>
    /// <param name="jobId">The job Id.</param>
    /// <remarks>
    /// Removes specified job from pending queue and executing jobs and inserts it in the list of completed jobs.
    /// </remarks>
    public static void CompleteJob(Guid jobId)
    {
      lock (_queueLock)
      {
        if (_jobTable.ContainsKey(jobId))
        {
          TaskExecutionJob job = _jobTable[jobId];

          // Completion may arrive for a job in any state, so each collection is checked before
          // removal.
          if (_pendingJobQueue.HasMessage(jobId))
          {
            _pendingJobQueue.Remove(jobId);
          }

          if (_executingJobs.ContainsKey(jobId))
          {
            _executingJobs.Remove(jobId);
          }

          if (_suspendedJobs.Contains(job))
          {
            _suspendedJobs.Remove(job);
          }

          _completedJobs.Add(job);
        }
      }
    }

    /// <summary>
    /// Aborts the specified job.
    /// </summary>
    /// <param name="jobId">The job Id.</param>
    /// <remarks>
    /// Removes specified job from pending queue and executing jobs and inserts it in the list of aborted jobs.
    /// </remarks>
    public static void AbortJob(Guid jobId)
    {
      lock (_queueLock)
      {
        if (_jobTable.ContainsKey(jobId))
        {
          TaskExecutionJob job = _jobTable[jobId];

          if (_pendingJobQueue.HasMessage(jobId))
          {
            _pendingJobQueue.Remove(jobId);
          }

          if (_executingJobs.ContainsKey(jobId))
          {
            _executingJobs.Remove(jobId);
          }

          // Unlike CompleteJob, the suspended list is not cleared here, so an aborted suspended
          // job appears in both lists.
          _abortedJobs.Add(job);
        }
      }
    }

    /// <summary>
    /// Faults the specified job.
    /// </summary>
    /// <param name="jobId">The job Id.</param>
    /// <remarks>
    /// Removes specified job from pending queue and executing jobs and inserts it in the list of faulted jobs.
    /// </remarks>
    public static void FaultJob(Guid jobId)
    {
      lock (_queueLock)
      {
        if (_jobTable.ContainsKey(jobId))
        {
          TaskExecutionJob job = _jobTable[jobId];

          if (_pendingJobQueue.HasMessage(jobId))
          {
            _pendingJobQueue.Remove(jobId);
          }

          if (_executingJobs.ContainsKey(jobId))
          {
            _executingJobs.Remove(jobId);
          }

          _faultedJobs.Add(job);
        }
      }
    }

    /// <summary>
    /// Suspends the specified job.
    /// </summary>
    /// <param name="jobId">The job Id.</param>
    /// <remarks>
    /// Removes the specified job from pending queue and executing jobs and inserts it in the list of suspended jobs.
    /// </remarks>
    public static void SuspendJob(Guid jobId)
    {
      lock (_queueLock)
      {
        if (_jobTable.ContainsKey(jobId))
        {
          TaskExecutionJob job = _jobTable[jobId];
          // Added before the pending and executing removals; calling this twice adds the job twice
          // to the list.
          _suspendedJobs.Add(job);

          if (_pendingJobQueue.HasMessage(jobId))
            _pendingJobQueue.Remove(jobId);

          if (_executingJobs.ContainsKey(jobId))
            _executingJobs.Remove(jobId);
        }
      }
    }

    /// <summary>
    /// Resumes the specified job.
    /// </summary>
    /// <param name="jobId">The job Id.</param>
    /// <remarks>
    /// Inserts the specified job in the queue of executing jobs and removes it from the list of suspended jobs.
    /// </remarks>
    public static void ResumeJob(Guid jobId)
    {
      lock (_queueLock)
      {
        if (_jobTable.ContainsKey(jobId))
        {
          TaskExecutionJob job = _jobTable[jobId];

          if (_suspendedJobs.Contains(job))
            _suspendedJobs.Remove(job);

          // Resuming puts the job straight into the executing table without going back through the
          // pending queue.
          if (!_executingJobs.ContainsKey(jobId))
            _executingJobs.Add(jobId, job);
        }
      }
    }

    /// <summary>
    /// Peek the next job from message queue.
    /// </summary>
    /// <returns>The next job from message queue.</returns>
    public static TaskExecutionJob PeekJob()
    {
      TaskExecutionJob job = null;

      lock (_queueLock)
      {
        // Returns the head of the highest priority bucket without removing it.
        job = _pendingJobQueue.Peek();
      }

      return job;
    }

    /// <summary>
    /// Extracts next job from message queue for execution.
    /// </summary>
    /// <returns>The next job to be executed or <c>null</c> if there is no job.</returns>
    public static TaskExecutionJob ExecuteJob()
    {
      TaskExecutionJob job = null;

      lock (_queueLock)
      {
        job = _pendingJobQueue.Dequeue();

        // Dequeue returns null on an empty queue, and only a real job is moved into the executing
        // table.
        if (job != null)
          _executingJobs.Add(job.JobId, job);
      }

      return job;
    }

    /// <summary>
    /// Gets all pending jobs.
    /// </summary>
    /// <value>All pending jobs.</value>
    public static TaskExecutionJob[] PendingJobs
    {
      get
      {
        TaskExecutionJob[] jobs = null;

        lock (_queueLock)
        {
          // Sized from the bucket contents; the array order follows CopyTo, highest priority
          // first.
          jobs = new TaskExecutionJob[_pendingJobQueue.NumberOfPendingMessages];

          if (_pendingJobQueue.Count > 0)
          {
            List<TaskExecutionJob> list = new List<TaskExecutionJob>();
            _pendingJobQueue.CopyTo(list);
            list.CopyTo(jobs);
          }
        }

        return jobs;
      }
    }

    /// <summary>
    /// Gets all jobs.
    /// </summary>
    /// <value>All jobs.</value>
    public static TaskExecutionJob[] AllJobs
    {
      get
      {
        TaskExecutionJob[] jobs = null;

        lock (_queueLock)
        {
          jobs = new TaskExecutionJob[_jobTable.Count];

          if (_jobTable.Count > 0)
          {
            // Dictionary value order is not defined, so this array has no priority or insertion
            // order.
            _jobTable.Values.CopyTo(jobs, 0);
          }
        }

        return jobs;
      }
    }

    /// <summary>
    /// Gets all completed jobs.
    /// </summary>
    /// <value>
    /// All completed jobs.
    /// </value>
    public static TaskExecutionJob[] CompletedJobs
    {
      get
      {
        lock (_queueLock)
          return _completedJobs.ToArray();
      }
    }

    /// <summary>
    /// Gets all executing jobs.
    /// </summary>
    /// <value>
    /// All executing jobs.
    /// </value>
    public static TaskExecutionJob[] ExecutingJobs
    {
      get
      {
        lock (_queueLock)
        {
          TaskExecutionJob[] jobs = new TaskExecutionJob[_executingJobs.Count];

          if (_executingJobs.Count > 0)
          {
            _executingJobs.Values.CopyTo(jobs, 0);
          }

          return jobs;
        }
      }
    }

    /// <summary>
    /// Gets all aborted jobs.
    /// </summary>
    /// <value>
    /// All aborted jobs.
    /// </value>
    public static TaskExecutionJob[] AbortedJobs
    {
      get
      {
        lock (_queueLock)
          return _abortedJobs.ToArray();
      }
    }

    /// <summary>
    /// Gets all suspended jobs.
    /// </summary>
    /// <value>
    /// All suspended jobs.
    /// </value>
    public static TaskExecutionJob[] SuspendedJobs
    {
      get
      {
        lock (_queueLock)
          return _suspendedJobs.ToArray();
      }
    }

    /// <summary>
    /// Closes the queue.
    /// </summary>
    public static void CloseQueue()
    {
      // Runs without the lock; after this, AddMessage drops new jobs with a logged error instead
      // of throwing, so ScheduleJob still starts a job that never entered the queue.
      _pendingJobQueue.Block();
    }

    /// <summary>
    /// Empties the queue.
    /// </summary>
    public static void Flush()
    {
      lock (_queueLock)
      {
        // Faulted jobs are not cleared here and survive a flush.
        _jobTable.Clear();
        _abortedJobs.Clear();
        _executingJobs.Clear();
        _suspendedJobs.Clear();
        _pendingJobQueue.Clear();
        _completedJobs.Clear();
      }
    }
    #endregion
  }
}
