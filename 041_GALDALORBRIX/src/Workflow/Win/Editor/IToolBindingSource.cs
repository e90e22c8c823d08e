namespace GALDALOR.BRIX.Workflow.Win.Editor
{
	/// <summary>A tool that shows the current item of a binding source it is given.</summary>
	public interface IToolBindingSource
	{
		System.Windows.Forms.BindingSource BindingSource { get; set; }
	}
}
