namespace BraviVia.LORRETOR.Base.Record
{
	using BraviVia.QUASL;

	/// <summary>
	/// This class contains documentation for the PTrace trace levels used in the Recording category
	/// </summary>
	public class PTraceConfig
		{
		/// <summary>
		/// Default recorder trace module
		/// </summary>
		public static BraviVia.QUASL.PTraceModule DefaultTraceModule =  new PTraceModule("LORRETOR.Base.Recorder");

			/// <summary>
			/// Default constructor
			/// </summary>
			public PTraceConfig()
			{
			}
		}
}
