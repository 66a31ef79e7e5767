/*
 * Tallies the results of a parsing run over channels, channel mappings and EPG entries, and turns
 * them into a text report. Callers reach the one shared object through Instance. They call the
 * matching Increase method as each item is handled, then call ToString to read the totals. The
 * counters live on that single object, so every caller adds to the same figures.
 */
namespace BraviVia.PMC.Plugins.EPG.GIST {
  using System.IO;
	
  /// <summary>
  /// 	class used to create a summary of all parsing processess and messages used
  ///     during last data-parsing
  ///     
  ///     Use Instance property to retrieve singleton instance.
  ///    
  /// </summary>
  public class GistDataParserSummary {

    /// <summary>
    /// Stays null until Instance is first read, so the object is built on first use and not when
    /// the type loads.
    /// </summary>
    private static GistDataParserSummary _instance = null;
    
    public static GistDataParserSummary Instance {

      get { 

        // The first get creates the object and every later get returns that same one, which is why
        // all callers share the counters below.
        if (_instance == null) {
          _instance = new GistDataParserSummary();
        }

        return _instance; 
      }
    }
    
    /// <summary>
    /// Every counter starts at zero and only ever goes up. No member here sets one back, so totals
    /// keep growing for as long as the instance lives.
    /// </summary>
    private int _epgFoundCount = 0;
    private int _epgNoChannelCount = 0;
    private int _epgConvertedCount = 0;
    private int _epgUsedCount = 0;
    private int _epgSkippedCount = 0;
    private int _channelMapperCheckedCount = 0; 
    private int _channelMapperRemovedCount = 0;
    private int _channelMapperAddedCount = 0;
    private int _channelCheckedCount = 0; 
    private int _channelAddedCount = 0;
    private int _channelRemovedCount = 0;
    private int _channelUpdatedCount = 0;

    /// <summary>
    /// Private, so Instance is the only way to get an object.
    /// </summary>
    private GistDataParserSummary() {
      
    }

    public void IncreaseEPGFoundCount() {
      _epgFoundCount++;
    }

    public void IncreaseEPGConvertedCount() {
      _epgConvertedCount++;
    }
    public void IncreaseEPGNoChannelCount() {
      _epgNoChannelCount++;
    }
    public void IncreaseEPGUsedCount() {
      _epgUsedCount++;
    }
    public void IncreaseEPGSkippedCount() {
      _epgSkippedCount++;
    }
    public void IncreaseChannelMapperCheckedCount() {
      _channelMapperCheckedCount++;
    }
    public void IncreaseChannelMapperRemovedCount() {
      _channelMapperRemovedCount++;
    }
    public void IncreaseChannelMapperAddedCount() {
      _channelMapperAddedCount++;
    }
    public void IncreaseChannelCheckedCount() {
      _channelCheckedCount++;
    }
    public void IncreaseChannelAddedCount() {
      _channelAddedCount++;
    }
    public void IncreaseChannelRemovedCount() {
      _channelRemovedCount++;
    }
    public void IncreaseChannelUpdateCount() {
      _channelUpdatedCount++;
    }

    /// <summary>
    /// Builds three sections (Channel, Channel-Mapping and EPGData) with one "label: count" line
    /// per counter. Labels are padded to nine characters so the colons line up, for example "added
    /// : 3".
    /// </summary>
    public override string ToString() {

      StringWriter w = new StringWriter();

      w.WriteLine("Channel");
      w.WriteLine("checked  : " + _channelCheckedCount);
      w.WriteLine("updated  : " + _channelUpdatedCount);
      w.WriteLine("removed  : " + _channelRemovedCount);
      w.WriteLine("added    : " + _channelAddedCount);

      w.WriteLine("Channel-Mapping");
      w.WriteLine("checked  : " + _channelMapperCheckedCount);
      w.WriteLine("removed  : " + _channelMapperRemovedCount);
      w.WriteLine("added    : " + _channelMapperAddedCount);

      w.WriteLine("EPGData");
      w.WriteLine("found    : " + _epgFoundCount);
      w.WriteLine("nochannel: " + _epgNoChannelCount);
      w.WriteLine("converted: " + _epgConvertedCount);
      w.WriteLine("used     : " + _epgUsedCount);
      w.WriteLine("skipped  : " + _epgSkippedCount);

      // Each WriteLine ended its line with the writer's newline, so the returned text also ends
      // with one.
      return w.ToString();
    }

  }
}
