/*
 * Carries a table in a message asking that table's view to refresh.
 */
namespace GALDALOR.Sesam.Commons.ConceptCore.ConceptModel
{
    public class RefreshTableViewMessage
    {
        public RefreshTableViewMessage(Table table)
        {
            this.Table = table;
        }

        public Table Table { get; private set; }
    }
}
