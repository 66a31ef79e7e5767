
/*
 * Describes a recording format by its name, file extension and supported qualities.
 */
namespace BraviVia.PMC.Base.Schedule
{
	public interface IRecordingFormat
	{
		string Name { get; }
		RecordingQuality[] SupportedQualities { get; }
		string FileExtension { get; }
	}
}
