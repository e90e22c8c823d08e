/*
 * Puts one saved cell value back into an ObservableTable<T>: Do reads the current value at row and
 * column, writes the saved one, and returns a step holding the replaced value, so undo and redo
 * swap the two.
 */
namespace GALDALOR.Commons.ModelCore
{
  public class RestoreTableValueAction<T> : UndoRedoActionBase
    where T : new()
  {
    private readonly int row;
    private readonly int column;
    private readonly T previousValue;
    private readonly ObservableTable<T> table;

    public RestoreTableValueAction(int row, int column, T previousValue, ObservableTable<T> table)
    {
      this.row = row;
      this.column = column;
      this.previousValue = previousValue;
      this.table = table;
    }

    public override UndoRedoActionBase Do()
    {
      var currentValue = table[row][column];
      table[row][column] = previousValue;
      var inverseAction = new RestoreTableValueAction<T>(row, column, currentValue, table);
      return inverseAction;
    }
  }
}
