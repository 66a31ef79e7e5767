/*
 * Describes one named setting that can be persisted: either an integer with a default and a range,
 * or a string with a default. The static factories make a descriptor visible with the
 * Administrator access level unless told otherwise. Name also serves as the persistence object ID.
 * Each attributed setter raises a property change event only when the value differs, passing the
 * old and new values, so assigning the same value twice fires once. Value and Reset dispatch on
 * Type and handle only Integer and String; any other type throws there.
 */
using System;
using BraviVia.OOF;

namespace BraviVia.PMC.Base.Settings
{
    /// <summary>
    /// Only Integer and String have storage fields and are handled by Value and Reset; File,
    /// Folder, Boolean and Enum are not.
    /// </summary>
    public enum SettingsType
    {
        Integer, String, Boolean, File, Folder, Enum
    }

    /// <summary>
    /// Stored and persisted on each descriptor; nothing in this class checks it against a user.
    /// </summary>
    public enum SettingsAccessLevel
    {
        All,
        Adult,
        Administrator,
        System
    }

    public class SettingsDescriptor : AbstractPersistentObject
    {
        private SettingsType _type = SettingsType.Integer;
        private SettingsAccessLevel _accessLevel = SettingsAccessLevel.All;
        private bool _visible = false;
        /// <summary>
        /// Not persisted and raises no change event; SettingsManager.AddSettings sets it when a
        /// provider registers the setting.
        /// </summary>
        private bool _enabled = false;
        /// <summary>
        /// The 0 to 100 range applies only to descriptors built without the int factories.
        /// </summary>
        private int _intMin = 0;
        private int _intMax = 100;
        /// <summary>
        /// CreateIntSettings does not set this field, so an int setting reads 0 until Reset or an
        /// assignment copies a value in.
        /// </summary>
        private int _intValue = 0;
        private int _intDefault = 0;
        /// <summary>
        /// Both string fields start null; CreateStringSettings sets the value and the default to
        /// the same string.
        /// </summary>
        private string _stringValue = null;
        private string _stringDefault = null;

        /// <summary>
        /// The shorter overloads chain down: visible defaults to true, and the access level
        /// defaults to Administrator.
        /// </summary>
        public static SettingsDescriptor CreateIntSettings(string name, int defval, int minval, int maxval)
        {
            return CreateIntSettings(name, defval, minval, maxval, true);
        }

        public static SettingsDescriptor CreateIntSettings(string name, int defval, int minval, int maxval, bool visible)
        {
            return CreateIntSettings(name, defval, minval, maxval, visible, SettingsAccessLevel.Administrator);
        }

        public static SettingsDescriptor CreateIntSettings(string name, int defval, int minval, int maxval, bool visible, SettingsAccessLevel accessLevel)
        {
            SettingsDescriptor sd = new SettingsDescriptor();

            // Name must be set while the object is unmanaged, because the Name setter throws once
            // State leaves StateNone.
            sd.Name = name;
            sd.Type = SettingsType.Integer;
            // Only the default and the bounds are stored here, so IntValue stays at 0 until Reset
            // is called.
            sd.IntDefault = defval;
            sd.IntMinimum = minval;
            sd.IntMaximum = maxval;
            sd.Visible = visible;
            sd.AccessLevel = accessLevel;

            return sd;
        }

        public static SettingsDescriptor CreateStringSettings(string name, string val)
        {
            return CreateStringSettings(name, val, true);
        }

        public static SettingsDescriptor CreateStringSettings(string name, string val, bool visible)
        {
            return CreateStringSettings(name, val, visible, SettingsAccessLevel.Administrator);
        }

        public static SettingsDescriptor CreateStringSettings(string name, string val, bool visible, SettingsAccessLevel accessLevel)
        {
            SettingsDescriptor sd = new SettingsDescriptor();

            sd.Name = name;
            sd.Type = SettingsType.String;
            // Unlike the int factory, this one also copies the default into the current value, so
            // Value returns val at once.
            sd.StrDefault = val;
            sd.StrValue = val;
            sd.Visible = visible;
            sd.AccessLevel = accessLevel;

            return sd;
        }

        public SettingsDescriptor()
        {
        }
        /// <summary>
        /// The name is the string form of the object ID; with no ID yet it reads null.
        /// </summary>
        public string Name
        {
            get
            {
                if (ObjectID != null) return ObjectID.IDToString();
                else return null;
            }

            set
            {
                // Comparing first makes assigning the current name a no-op, even on a managed
                // object.
                if (Name != value)
                {
                    // A managed object's ID is its persistence key, so renaming is refused once
                    // State leaves StateNone.
                    if (State != ObjectState.StateNone) throw new Exception("Cannot change object id of managed objects");

                    string oldValue = Name;
                    // A new ID object is made and filled from the string rather than the existing
                    // one being changed.
                    ObjectID = new SettingsDescriptorObjectID();
                    ObjectID.IDFromString(value);
                    FirePropertyChange("Name", oldValue, value);
                }
            }
        }

        /// <summary>
        /// Properties with both attributes are saved through the registry and ADO wrappers; Name
        /// travels as the object ID, and Enabled carries no attribute.
        /// </summary>
        [PersistentAttributeWinReg]
        [PersistentAttributeADO]
        public SettingsType Type
        {
            get
            {
                return _type;
            }

            set
            {
                if (value != _type)
                {
                    SettingsType oldValue = _type;
                    _type = value;
                    FirePropertyChange("Type", oldValue, value);
                }
            }
        }

        [PersistentAttributeWinReg]
        [PersistentAttributeADO]
        public bool Visible
        {
            get
            {
                return _visible;
            }

            set
            {
                if (value != _visible)
                {
                    bool oldValue = _visible;
                    _visible = value;
                    FirePropertyChange("Visible", oldValue, value);
                }
            }
        }

        /// <summary>
        /// Plain field access with no change event and no persistence, so it reflects only the
        /// current run.
        /// </summary>
        public bool Enabled
        {
            get
            {
                return _enabled;
            }

            set
            {
                _enabled = value;
            }
        }

        [PersistentAttributeWinReg]
        [PersistentAttributeADO]
        public SettingsAccessLevel AccessLevel
        {
            get
            {
                return _accessLevel;
            }

            set
            {
                if (value != _accessLevel)
                {
                    SettingsAccessLevel oldValue = _accessLevel;
                    _accessLevel = value;
                    FirePropertyChange("AccessLevel", oldValue, value);
                }
            }
        }

        [PersistentAttributeWinReg]
        [PersistentAttributeADO]
        public int IntValue
        {
            get
            {
                return _intValue;
            }

            set
            {
                if (value != _intValue)
                {
                    int oldValue = _intValue;
                    _intValue = value;
                    FirePropertyChange("IntValue", oldValue, value);
                }
            }
        }
        [PersistentAttributeWinReg]
        [PersistentAttributeADO]
        public int IntDefault
        {
            get
            {
                return _intDefault;
            }

            set
            {
                if (value != _intDefault)
                {
                    int oldValue = _intDefault;
                    _intDefault = value;
                    FirePropertyChange("IntDefault", oldValue, value);
                }
            }
        }
        [PersistentAttributeWinReg]
        [PersistentAttributeADO]
        public int IntMinimum
        {
            get
            {
                return _intMin;
            }

            set
            {
                if (value != _intMin)
                {
                    int oldValue = _intMin;
                    _intMin = value;
                    // The event is named Minimum, not IntMinimum; listeners must match on Minimum.
                    FirePropertyChange("Minimum", oldValue, value);
                }
            }
        }

        [PersistentAttributeWinReg]
        [PersistentAttributeADO]
        public int IntMaximum
        {
            get
            {
                return _intMax;
            }

            set
            {
                if (value != _intMax)
                {
                    int oldValue = _intMax;
                    _intMax = value;
                    // The event is named Maximum, not IntMaximum.
                    FirePropertyChange("Maximum", oldValue, value);
                }
            }
        }

        [PersistentAttributeWinReg]
        [PersistentAttributeADO]
        public string StrDefault
        {
            get
            {
                return _stringDefault;
            }

            set
            {
                if (value != _stringDefault)
                {
                    string oldValue = _stringDefault;
                    _stringDefault = value;
                    FirePropertyChange("StrDefault", oldValue, value);
                }
            }
        }

        [PersistentAttributeWinReg]
        [PersistentAttributeADO]
        public string StrValue
        {
            get
            {
                return _stringValue;
            }

            set
            {
                if (value != _stringValue)
                {
                    string oldValue = _stringValue;
                    _stringValue = value;
                    FirePropertyChange("StrValue", oldValue, value);
                }
            }
        }
        /// <summary>
        /// Boxes or unboxes through the typed property picked by Type, so change events still fire
        /// under IntValue or StrValue.
        /// </summary>
        public object Value
        {
            get
            {
                switch (Type)
                {
                    case SettingsType.Integer:
                        return IntValue;
                    case SettingsType.String:
                        return StrValue;
                    default:
                        throw new Exception("Error: settings type not supported");
                }
            }
            set
            {
                switch (Type)
                {
                    case SettingsType.Integer:
                        // The unboxing cast needs a boxed int; a null or non-int value throws.
                        IntValue = (int)value;
                        break;
                    case SettingsType.String:
                        // A non-string value throws InvalidCastException; null is accepted and
                        // clears the value.
                        StrValue = (string)value;
                        break;
                    default:
                        throw new Exception("Error: settings type not supported");
                }

            }
        }
        /// <summary>
        /// Copies the default into the current value through Value, so an event fires only if they
        /// differed; with default 5 and value 0, IntValue becomes 5 and fires 0 to 5.
        /// </summary>
        public void Reset()
        {
            switch (Type)
            {
                case SettingsType.Integer:
                    Value = IntDefault;
                    break;
                case SettingsType.String:
                    Value = StrDefault;
                    break;
                default:
                    throw new Exception("Error: settings type not supported");
            }
        }
    }
}
