/*
 * Imports and exports files by named subset; SubSets lists the subset names, and
 * GetSubSetDescription gives the text for each one.
 */
namespace BraviVia.PMC.Base
{
	public interface IFileIOComponent
	{
		string Name{get;}
		string Category{get;}
		string[] SubSets{get;}
		string GetSubSetDescription(string subset);

		void Import(string Filename, string subset);
		void Export(string Filename, string subset);
	}
}
