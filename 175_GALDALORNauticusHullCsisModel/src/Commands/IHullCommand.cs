/*
 * Contract for a hull command: check, run, then read any error text.
 */
namespace GALDALOR.Nauticus.Hull.CsisModel.Commands
{
	public interface IHullCommand
	{
		bool CanExecute();
		bool Execute();
		string Error { get; }
	}
}
