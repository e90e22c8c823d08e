/*
 * Holds a sequence of script statements parsed as a left-nested chain of lists and runs them in
 * order. The chain is flattened once into _statements under a lock. Evaluate passes each
 * statement's result on as the next statement's input, honouring cancellation and the debugger
 * callbacks on the context. ToScript renders the same flattened sequence.
 */
using System;
using System.Collections.Generic;
using com.calitha.goldparser;
using GALDALOR.BRIX.Rules.CodeGen;
using GALDALOR.BRIX.Rules.Expressions;

namespace GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript
{
    public class StatementList : Element
    {
        private List<Element> _statements;
        private object _listCreationLock = new object();

        /// <summary>
        /// Counts statements from the nesting. For example, with "a; b; c" the inner list has Head
        /// a and Tail b and counts 2, and the outer list, whose Head is that inner list, counts 3.
        /// </summary>
        public StatementList(Token token)
            : base(token)
        {
            if (Head is StatementList)
            {
                NumberOfStatements = (Head as StatementList).NumberOfStatements + 1;
            }
            else if (Head != null)
            {
                NumberOfStatements = 2;
            }
            else
            {
                // A null Head means the list holds only its Tail.
                NumberOfStatements = 1;
            }
        }

        #region Methods

        public override object Evaluate(IContext context, object input)
        {
            object result = input;
            // A terminal token has no child statements, so the input is returned unchanged.
            if (Token is NonterminalToken)
            {
                _FlattenStatementsTree();

                foreach (var statement in _statements)
                {
					// Cancellation is checked before each statement, so a statement that has
					// already started always finishes.
					var q = context as JavaScriptExecutionContext;
                    if (q != null && q.IsCanceled) break;

                    // Check for debugging breakpoint here - we need to notify the debugger the current execution context
                    var cb = context as IContextCallback;
                    if (cb != null && cb.BeforeStatementExecute != null)
                    {
                        // A false result skips this statement, and the input passed to the next
                        // one stays unchanged.
                        if (!cb.BeforeStatementExecute(statement.Expression, statement.LineNo))
                        {
                            // Statement should not be executed. Some external code has choosen to run it instead.
                            continue;
                        }
                    }

                    try
                    {
                        result = statement.Evaluate(context, input);
                        if (cb != null && cb.OnStatementExecuted != null)
                        {
                            // Notify debugger about the execution of the current statement
                            if (!cb.OnStatementExecuted(statement.Expression, statement.LineNo, null))
                            {
                                // After a successful statement, a false result from the callback
                                // stops the loop, and the last result is returned.
                                break;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        if (cb != null && cb.OnStatementExecuted != null)
                        {
                            // Notify debugger about the execution of the current statement and the exception thrown
                            if (!cb.OnStatementExecuted(statement.Expression, statement.LineNo, ex))
                            {
                                // If one of the OnStatementExecuted() callbacks decide that the exception should be swallowed, do so - otherwise throw
                                throw;
                            }
                        }
                        else
                        {
                            throw;
                        }
                    }
                    // Chains results: each statement receives the value the previous one produced
                    // as its input.
                    input = result;
                }
            }
            return result;
        }

        public override void ToScript(ScriptBuilder scriptBuilder)
        {
            _FlattenStatementsTree();

            foreach (var statement in _statements)
            {
                statement.ToScript(scriptBuilder);
            }
        }

        #endregion

        #region Properties
        /// <summary>
        /// The first child is either a nested StatementList or the first statement of the chain.
        /// </summary>
        public Element Head
        {
            get { return (Token as NonterminalToken).Tokens[0].UserObject as Element; }
        }

        /// <summary>
        /// The second child is always the statement that ends this part of the chain.
        /// </summary>
        public Element Tail
        {
            get { return (Token as NonterminalToken).Tokens[1].UserObject as Element; }
        }

        public int NumberOfStatements { get; private set; }

        /// <summary>
        /// Builds the list once and reuses it. The check before the lock avoids locking on later
        /// calls, and the check inside the lock stops two threads that both saw null from building
        /// it twice.
        /// </summary>
        private void _FlattenStatementsTree()
        {
            if (_statements != null) return;

            var statementList = new List<Element>();

            System.Threading.Monitor.Enter(_listCreationLock);
            if (_statements != null)
            {
                System.Threading.Monitor.Exit(_listCreationLock);
                return;
            }

            // Walking down through the Heads reaches statements from last to first, so each one is
            // inserted at the front to keep source order. For "a; b; c" the list grows c, then b
            // c, then a b c.
            var currList = this;
            while (currList != null)
            {
                statementList.Insert(0, currList.Tail);
                if (currList.Head is StatementList)
                {
                    currList = currList.Head as StatementList;
                }
                else if (currList.Head != null)
                {
                    statementList.Insert(0, currList.Head);
                    currList = null;
                }
                else
                {
                    currList = null;
                }
            }
            // The list is published only once it is complete.
            _statements = statementList;
            System.Threading.Monitor.Exit(_listCreationLock);
        }

        #endregion
    }
}
