using System;
using System.Collections;

using BraviVia.PMC.Base.Schedule;

namespace BraviVia.PMC.Base.Record {

  /// <summary>
  /// Represents recording quality values that are user-selectable.
  /// </summary>
  public class RecordingQualityProperty : IProperty {

    #region ctors

    /// <summary>
    /// Initializes a new instance of the RecordingQualityProperty class.
    /// </summary>
    public RecordingQualityProperty() {
      _possibleValues = new ArrayList();
    }

    #endregion ctors

    #region private fields

    /// <summary>
    /// The <see cref="ArrayList"/> that contains the possible values for this <see cref="RecordingQualityProperty"/>.
    /// </summary>
    private ArrayList _possibleValues;
    /// <summary>
    /// The <see cref="string"/> that represents the <see cref="Quality"/> of this <see cref="RecordingQualityProperty"/>.
    /// </summary>
    private string _value;

    #endregion private fields

    /// <summary>
    /// Clears all the possible values that have been added to this instance.
    /// </summary>
    public void Clear() {
      // This leaves the current value as it is, even if it no longer appears among the possible
      // values.
      _possibleValues.Clear();
    }

    /// <summary>
    /// Adds a <see cref="RecordingQuality"/> to the list of possible values of this <see cref="RecordingQualityProperty"/>.
    /// </summary>
    /// <param name="quality">The <see cref="RecordingQuality"/> that is to be added.</param>
    public void Add(RecordingQuality quality) {
      // Entries are stored as the enum member names, which is the form Value compares against and
      // PossibleValues returns.
      string qualityName = quality.ToString();
      // Skipping duplicates keeps each quality listed once, in the order of first addition.
      if (!_possibleValues.Contains(qualityName)) {
        _possibleValues.Add(qualityName);
      }
    }

    /// <summary>
    /// Adds a <see name="RecordingQuality"/> to the list of possible values of this <see cref="RecordingQualityProperty"/>.
    /// </summary>
    /// <param name="qualityName">The <see name="RecordingQuality"/> as an <see cref="string"/> that is to be added.</param>
    public void Add(string qualityName) {
      try {
        // A name that is not a member of RecordingQuality throws here and is ignored, so the list
        // only ever holds valid names.
        this.Add((RecordingQuality)Enum.Parse(typeof(RecordingQuality), qualityName));
      } catch {
        // do nothing because this exception will happen if the value of qualityName is invalid.
      }
    }

    #region IProperty Members

    /// <summary>
    /// Gets the name under which this <see cref="RecordingQualityProperty"/> will be known to the user.
    /// </summary>
    public string Name {
      // These return fixed key strings rather than display text.
      get { return "Recording.Quality"; }
    }

    /// <summary>
    /// Gets the description of this <see cref="RecordingQualityProperty"/>.
    /// </summary>
    public string Description {
      get { return "Recording.Quality.Description"; }
    }

    /// <summary>
    /// Gets the category that this <see cref="RecordingQualityProperty"/> belongs in.
    /// </summary>
    public string Category {
      get { return "Recording.Quality.Category"; }
    }

    /// <summary>
    /// Gets a <see cref="bool"/> indicating if this <see cref="RecordingQualityProperty"/> should be available to the user.
    /// </summary>
    public bool Available {
      get { return true; }
    }

    /// <summary>
    /// Gets a <see cref="bool"/> indicating if the state of this <see cref="RecordingQualityProperty"/> can be changed by the user.
    /// </summary>
    public bool ReadOnly {
      get { return false; }
    }

    /// <summary>
    /// Gets a <see cref="bool"/> indicating if this <see cref="RecordingQualityProperty"/> will be effective.
    /// </summary>
    public bool Enabled {
      get { return true; }
    }

    /// <summary>
    /// The state object of this <see cref="RecordingQualityProperty"/>.
    /// </summary>
    /// <remarks>
    /// The value will be the value of the RecordingQuality enum.
    /// </remarks>
    public object Value {
      get {
        return _value;
      }
      set {
        if (value != null) {
          // Comparing the string forms means setting the value it already holds raises no
          // ValueChanged event.
          if (_value != value.ToString()) {
            // Only names already in the possible values list are accepted; anything else is
            // dropped without notice, so Add or the string Add must run before Value is set. With
            // an empty list, no value can ever be set.
            if (_possibleValues != null && _possibleValues.Contains(value.ToString())) {
              _value = value.ToString();
              if (ValueChanged != null) {
                try {
                  // Handler exceptions are swallowed so that the new value stays stored even when
                  // a listener throws.
                  ValueChanged(this, EventArgs.Empty);
                } catch {
                  // do nothing because it is not our error
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Gets an array that contains the all the possible values for this <see cref="RecordingQualityProperty"/>.
    /// </summary>
    public Object[] PossibleValues {
      get {
        if (_possibleValues != null) {
          // The result is a new string array each time, so changing it does not alter the stored
          // list.
          return (string[])_possibleValues.ToArray(typeof(string));
        } else {
          return null;
        }
      }
    }

    /// <summary>
    /// Gets the default value of this <see cref="RecordingQualityProperty"/>.
    /// </summary>
    public object Default {
      get {
        if (_possibleValues != null && _possibleValues.Count > 0) {
          // The first quality added becomes the default, so callers decide the default by the
          // order of their Add calls.
          return _possibleValues[0];
        } else {
          return null;
        }
      }
    }

    /// <summary>
    /// Gets the Type of value of this <see cref="RecordingQualityProperty"/>.
    /// </summary>
    public Type ValueType {
      get { return typeof(string); }
    }

    /// <summary>
    /// Gets whatever stepping values the <see cref="RecordingQualityProperty"/> has.
    /// </summary>
    /// <remarks>
    /// Always return null.
    /// </remarks>
    public object ValueStepping {
      get { return null; }
    }

    /// <summary>
    /// Occurs when the Value of this property has changed.
    /// </summary>
    public event EventHandler ValueChanged;

    #endregion IProperty Members

    /// <summary>
    /// Gets or sets the value of this property.
    /// </summary>
    public RecordingQuality Quality {
      get {
        try {
          // Enum.Parse throws while no value has been set, so the getter falls back below instead
          // of failing.
          return (RecordingQuality)Enum.Parse(typeof(RecordingQuality), _value);
        } catch {
          // do nothing because this exception will be thrown if _value is null.
        }
        // Without a stored value this returns the enum member whose underlying value is zero,
        // which cannot be told apart from a real selection of that member.
        return (RecordingQuality)0;
      }
      set {
        // This goes through Value, so a quality that was never added is ignored and Quality keeps
        // its old result.
        this.Value = value.ToString();
      }
    }

  } // RecordingQualityProperty
} // namespace BraviVia.PMC.Base.Record
