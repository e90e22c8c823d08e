/*
 * Declares the enumerations shared by the task diagram model: task kinds, diagram item kinds,
 * canvas sizes, connector sides, loop styles, HDF5 direction and the role a task property plays.
 * Every member of the item and connector enums carries a shortText attribute holding a short
 * label, and the other enums carry none.
 */
using System.Xml.Serialization;

namespace GALDALOR.ShipRules.RuleDiagram.Model
{
    public enum EnumTaskTypes
    {
        Run,
        ExecuteScript, // executeScript
        Conditional, // if-then
        ForEach, // Define loop
        Undefined, // includes Comment
        ReadWriteHDF5,
        UserTask,
        TaskLink,
        EndConditional,
        DataNodeArguments,
        DataNodeInput,
        /// <summary>
        /// Explicit value 12, while the members above run from 0 to 10, so no member of this enum
        /// takes 11.
        /// </summary>
        ReadWriteTextFile = 12
    }

    public enum EnumItemTypes
    {
        [shortText("Start")] Start,
        [shortText("End")] End,
        [shortText("Loop")] LoopStart,
        [shortText("LoopEnd")] LoopEnd,
        [shortText("Script")] Script,
        [shortText("Conditional")] Conditional,
        [shortText("Run")] Run,
        [shortText("UserDef")] UserDef,
        [shortText("Rule")] Rule,
        /// <summary>
        /// Explicit value 10, while Start through Rule take 0 to 8, so 9 is unused; the members
        /// after this continue from 11 up to 18 for RunCloud.
        /// </summary>
        [shortText("Data")] Data = 10,
        [shortText("Comment")] Comment,
        [shortText("ReadWriteHDF5")] ReadWriteHDF5,
        [shortText("UserTask")] UserTask,
        [shortText("TaskLink")] TaskLink,
        [shortText("CheckInput")] CheckInput,
        [shortText("EndConditional")] EndConditional,
        [shortText("ReadWriteTextFile")] ReadWriteTextFile,
        [shortText("RunCloud")] RunCloud // task contains cloud rules and is executed referring to master algorithm.
    }

    public enum CanvasSize
    {
        XXL,
        XL,
        L,
        M,
        S,
        XS
    };

    public enum ConnectorOrientation
    {
        [shortText("None")] None,
        [shortText("Left")] Left,
        [shortText("Top")] Top,
        [shortText("Right")] Right,
        [shortText("Bottom")] Bottom
    };

    public enum EnumLoopType
    {
        LoopList,
        LoopIndex,
        LoopWhileCondition
    }

    public enum EnumHDF5ReadWrite
    {
        Read,
        Write
    }

    public enum EnumInputResult
    {
        Fixed,
        Optimize,
        Result,
        Output
    }
}
