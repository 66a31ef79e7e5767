/*
 * A message passed between components, carrying the sender name, a header, and whether no reply is
 * expected.
 */
namespace BraviVia.PMC.Base
{
	public interface IComponentMessage
	{
		string SenderName{get;}
        string Header{get;}
        bool NoReply{get;}
    }
}
