namespace GALDALOR.Commons.Plugin.Interfaces
{
  /// <summary>
  /// CanClose gates closing; WhyNotClose explains a refusal, and ForceClose closes regardless.
  /// </summary>
  public interface IWorkspaceClose
  {
    bool CanClose { get;}

    string WhyNotClose { get; }

    void ForceClose();  

  }
}
