/*
 * Query expression holding a tag string. Its begin and end hooks do nothing, and Execute returns
 * false for every object.
 */
namespace BraviVia.PMC.Base.MediaItems
{
    public class QueryExpressionTag : BraviVia.OOF.IQueryExpression
    {
        private string _tag = null;

        public QueryExpressionTag(string tag)
        {
            _tag = tag;
        }

        public void BeginExecute()
        {}

        public bool Execute(BraviVia.OOF.IPersistentObject obj)
        {
            return false;
        }

        public void EndExecute()
        {}

        public string Tag {get {return _tag;}}
    }
}
