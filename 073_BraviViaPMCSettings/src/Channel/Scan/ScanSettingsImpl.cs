/*
 * Builds the channel scan settings node, whose child items come from plugins found at construction
 * time. The constructor initializes Global, then adds a configuration node for each channel finder
 * plugin that allows user configuration and exposes non-null settings, then an antenna calibration
 * node for each calibration plugin. The list is exposed through AdditionalItems.
 */
using System;
using System.Collections;

namespace BraviVia.PMC.Settings.Channel.Scan
{
  public class ScanSettingsImpl : SettingsImpl
  {

    #region members

    private ArrayList _children;

    #endregion

    #region ctors
    
    public ScanSettingsImpl() 
      : base( "Channels.Scan", typeof( ScanPanel ) )
    {
      Global.Initialize();

      _children = new ArrayList();

      // Configurations are added before calibration entries, so they come first in
      // AdditionalItems.
      this.AddChannelFinderConfigurations();
      this.AddChannelFinderCalibration();
    }

    #endregion

    #region private methods

    /// <summary>
    /// Adds the channel finder configurations to the configuration list
    /// </summary>
    private void AddChannelFinderConfigurations()
    {
      ArrayList  plugins = BraviVia.PMC.Base.PluginManager.Instance.FindComponents( typeof( BraviVia.PMC.Base.MediaItems.IChannelFinder ) );

      bool      allowUserConfiguration;
      object    config;
      string    name;

      foreach ( BraviVia.PMC.Base.MediaItems.IChannelFinder iFinder in plugins )
      {
        // Defaults to true, so a plugin whose property read throws is still treated as
        // configurable.
        allowUserConfiguration = true;

        try
        {
          allowUserConfiguration = (bool)BraviVia.PMC.Base.PropertyHelper.GetValue( iFinder, "AllowUserConfiguration" );
        }
        catch
        {
        }

        if ( allowUserConfiguration )
        {
          // An exception while reading Settings or Name skips only that plugin; the loop
          // continues.
          try
          {
            config = BraviVia.PMC.Base.PropertyHelper.GetValue( iFinder, "Settings" );

            if ( config != null )
            {

              //request the name of the channelfinder interface
              name = BraviVia.PMC.Base.PropertyHelper.GetValue( iFinder, "Name" ).ToString();

              // The match ignores case and may fall anywhere in the name, so a name such as
              // "MyDVBSTuner" gets the LNB configuration node.
              if ( name.ToLower().IndexOf( "dvbstuner" ) >= 0  )
              {
                _children.Add( new Configuration.LNBConfigurationSettingsImpl(name, config, "Channels.Scan.") );
              } 
              else
              {
                _children.Add( new Configuration.ConfigurationSettingsImpl( name, config, "Channels.Scan." ) );
              }

            }
          }
          catch
          {
          }
        }
      }
    }

    /// <summary>
    /// Add the antenna calibration settings
    /// </summary>
    private void AddChannelFinderCalibration()
    {
      bool addCalibration = false;
      ArrayList plugins = BraviVia.PMC.Base.PluginManager.Instance.FindComponents( typeof( BraviVia.PMC.Base.MediaItems.IChannelFinderCalibration ) );

      string      name;

      foreach ( BraviVia.PMC.Base.MediaItems.IChannelFinderCalibration icalibration in plugins )
      {
        try
        {
          name = BraviVia.PMC.Base.PropertyHelper.GetValue( icalibration, "Name" ).ToString();

          _children.Add( new AntennaCalibration.AntennaCalibrationSettingsImpl( name, icalibration ) );
          addCalibration = true;
        }
        catch
        {
        }
      }

      // The intro is added once, after all calibration nodes, and only if at least one calibration
      // node was added.
      if ( addCalibration )
      {
        //add the calibration intro to the list
        _children.Add( new AntennaCalibration.AntennaCalibrationIntroSettingsImpl() );
      }
    }

    #endregion

    #region SettingsImpl overrides

    public override IList AdditionalItems
    {
      get
      {
        // Returns the field itself, so callers see and can change the same list.
        return _children;
      }
    }

    #endregion

  }
}
