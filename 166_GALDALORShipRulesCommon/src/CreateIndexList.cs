/*
 * Task that builds a list of integers from a start, end and step and stores it under ListName in
 * the outer context. Each bound is given as text: a literal integer is parsed with invariant
 * culture, and any other text is taken as the name of a context variable that must hold a boxed
 * int. The range includes end, so start 2, end 8 and step 3 give 2, 5, 8.
 */
using System;
using System.Collections.Generic;
using Weldetec.TaskExecution;
using GALDALOR.Common;

namespace GALDALOR.ShipRules.Common
{
    public class CreateIndexList : Task
    {
        public string ListName
        {
            get
            {
                return _listName;
            }
            set
            {
                _listName = value;
            }
        }

        public string IndexStart
        {
            get
            {
                return _indexStart;
            }
            set
            {
                _indexStart = value;
            }
        }

        public string IndexEnd
        {
            get
            {
                return _indexEnd;
            }
            set
            {
                _indexEnd = value;
            }
        }

        public string IndexStep
        {
            get
            {
                return _indexStep;
            }
            set
            {
                _indexStep = value;
            }
        }

        protected override void ExecuteTask(IExecutionContext context)
        {
            base.ExecuteTask(context);

            // Empty values stop the task with MelvenixException before any parsing.
            if (ListName.Length <= 0)
                throw new MelvenixException("ListName not set");

            if (_indexStart.Length <= 0)
                throw new MelvenixException("IndexStart not set");

            if (_indexEnd.Length <= 0)
                throw new MelvenixException("IndexEnd not set");

            if (_indexStep.Length <= 0)
                throw new MelvenixException("IndexStep not set");

            var list = new List<int>();

            int start;
            if(!Int32.TryParse(_indexStart, System.Globalization.NumberStyles.Integer,System.Globalization.CultureInfo.InvariantCulture, out start))
            {
                // Reached only when the text is not an integer; the (int) unboxing throws if the
                // variable's value is null or not a boxed int, and that exception ends the task.
                start = (int)context[_indexStart];
            }

            int end;
            if(!Int32.TryParse(_indexEnd, System.Globalization.NumberStyles.Integer,System.Globalization.CultureInfo.InvariantCulture, out end))
            {
                end = (int)context[_indexEnd];
            }
            
            int step;
            if(!Int32.TryParse(_indexStep, System.Globalization.NumberStyles.Integer,System.Globalization.CultureInfo.InvariantCulture, out step))
            {
                step = (int)context[_indexStep];
            }

            // A step of zero or less is rejected only when the range is non-empty; with start
            // above end it passes and the loop runs zero times. Example: start 5, end 1, step 0
            // yields an empty list.
            if (step <= 0 && start <= end)
                throw new MelvenixException("IndexStep must be positive");
            

            // When no multiple of step lands on end, the last value is the largest one below it,
            // e.g. 1 to 10 by 4 gives 1, 5, 9.
            for (var index = start; index <= end; index += step)
            {
                list.Add(index);
            }

            // Stored in the outer context, not this task's own, so the list lands in the enclosing
            // scope.
            context.OuterContext[ListName] = list;
        }

        /// <summary>
        /// Fields start empty, so a property left unset trips the length checks; a null assigned
        /// through a setter throws on Length instead.
        /// </summary>
        private string _listName = "";
        private string _indexStart = "";
        private string _indexEnd = "";
        private string _indexStep = "";
    }
}
