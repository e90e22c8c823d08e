/*
 * Carries a workflow event's data to WorkflowEventHandler subscribers: the process element's Guid,
 * the DSWorkflow involved, a responsible string, a comment and a due date. All five are plain
 * read-write properties over private fields. None of them checks its value, so whoever raises the
 * event sets only the fields that apply.
 */
using System;

namespace GALDALOR.BRIX.Workflow
{
	public delegate void WorkflowEventHandler(object sender, WorkflowEventArgs e);

	public class WorkflowEventArgs : EventArgs
	{
        private Guid _processElement;
        private DSWorkflow _workflowDataset;
        private string _workflowResponsible;
        private DateTime _dueDate;
        private string _comment;
 
        /// <summary>
        /// Until they are set, the properties read as Guid.Empty, null and DateTime.MinValue, and
        /// the responsible and comment strings stay null.
        /// </summary>
        public WorkflowEventArgs()
        {
            _processElement = Guid.Empty;
            _workflowDataset = null;
            _dueDate = DateTime.MinValue;
        }

        public Guid ProcessElement
        {
            get { return _processElement; }
            set { _processElement = value; }
        }

        public DSWorkflow WorkflowDataset
        {
            get { return _workflowDataset; }
            set { _workflowDataset = value; }
        }

        public string WorkflowResponsible
        {
            get { return _workflowResponsible; }
            set { _workflowResponsible = value; }
        }

        /// <summary>
        /// Exposed as ActivityComment, though its field is named _comment.
        /// </summary>
        public string ActivityComment
        {
            get { return _comment; }
            set { _comment = value; }
        }

        public DateTime DueDate
        {
            get { return _dueDate; }
            set { _dueDate = value; }
        }
    }
}
