/*
 * Holds a read-only tool type and name pair, storing an empty string in place of the type "All".
 */
namespace GALDALOR.NMCP.WorkflowManager.Win;

internal class ToolFilter {
    private readonly string _type = string.Empty;
    private readonly string _name = string.Empty;

    public ToolFilter (string toolType, string toolName) {
        // A type of "All" yields an empty ToolType; any other value, null included, is kept as
        // given.
        _type = toolType != "All" ? toolType : string.Empty;
        _name = toolName;
    }

    public string ToolType {
        get {
            return _type;
        }
    }
    public string ToolName {
        get {
            return _name;
        }
    }
}
