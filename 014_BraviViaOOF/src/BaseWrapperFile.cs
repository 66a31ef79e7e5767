using System;
using System.Xml;
using System.IO;
using System.Reflection;
using System.Collections;
using System.Threading;
using BraviVia.QUASL;

namespace BraviVia.OOF
{/// <summary>
 /// A file wrapper implementation for OOFW.
 /// </summary>

    public abstract class BaseWrapperFile : BaseWrapper
    {// BEGIN BaseWrapperFile

        #region Members and Properties

        /// <summary>
        /// Gets/sets the path.
        /// </summary>
        public string Path
        {
            get { return _path; }
            set
            {
                // Only update when property value is changed
                if (_path != value)
                {
                    _path = value;
                    // A path assigned as null makes EndsWith throw here.
                    if (!_path.EndsWith("\\"))
                    {
                        _path += "\\";
                    }
                    // Path well not be created if already exist. If exception is thrown, it 
                    // means it is impossible to create the folder or the folder already exist.
                    try
                    {
                        // The trailing separator is removed before checking for and creating the
                        // folder. Creation failures are ignored, so a bad path only shows up later
                        // when files are used.
                        string path = _path.Substring(0, _path.Length - 1);
                        if (!Directory.Exists(path))
                        {
                            Directory.CreateDirectory(path);
                        }
                    }
                    catch
                    {
                    }


                }
            }
        }
        protected abstract long GetNewObjectIndex();

        bool _skipEmptyTagWritting = false;
        /// <summary>
        /// Changes if <Tag></Tag> should be exported to xml for string tags with 
        /// empty value. True to skip these empty tag tag to create smaller
        /// xml files; false to allow OOF to export empty tags.
        /// </summary>
        public bool SkipEmptyTagWritting
        {
            get { return _skipEmptyTagWritting; }
            set { _skipEmptyTagWritting = value; }
        }

        private object[] _params;

        private string _path = null;

        private IPersistentAttribute[] _attributes = null;

        private Hashtable _attributesHash;

        #endregion

        #region Construction

        /// <summary>
        /// Initializes a new instance of a persistent object.
        /// </summary>
        /// <param name="classType">type of the class of the IPersistentObject for which a wrapper is being created.
        /// </param>
        /// <param name="path">Where to place the xml file</param>
        public BaseWrapperFile(Type classType, string path)
            : base(classType)
        {
            _params = new object[1];
            this.Path = path;
            GetAttributes();
        }

        /// <summary>
        /// Redundant to a similar constructor for BaseWrapper class.
        /// Initializes a new instance of a persistent object.
        /// </summary>
        /// <param name="classType">type of the class of the IPersistentObject for which a wrapper is being created.</param>
        /// <param name="oidType">type of the class of the IObjectID for the IPersistentObject for which a wrapper is being created.</param>
        /// <param name="path">Where to place the xml file</param>
        public BaseWrapperFile(Type classType, Type oidType, string path)
            : base(classType, oidType)
        {
            _params = new object[1];
            this.Path = path;
            GetAttributes();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Creates and initializes a unique Object ID.
        /// </summary>
        /// <returns></returns>
        public override IObjectID GetNewObjectID()
        {
            IObjectID newObjectID = CreateObjectID();

            // The two checks are independent. A type derived from both ObjectID kinds would
            // receive the GUID value last.
            if (this.ObjectIDType == typeof(DefaultObjectID) || ObjectIDType.IsSubclassOf(typeof(DefaultObjectID)))
            {
                // For numeric IDs, uniqueness rests entirely on the GetNewObjectIndex
                // implementation.
                newObjectID.IDFromString(this.GetNewObjectIndex().ToString());
            }
            if (this.ObjectIDType == typeof(GuidObjectID) || ObjectIDType.IsSubclassOf(typeof(GuidObjectID)))
            {
                newObjectID.IDFromString(Guid.NewGuid().ToString());
            }

            return newObjectID;
        }

        /// <summary>
        /// Returns an array containing PersistentAttributeFile instances for all attrubutes in the given object.
        /// </summary>
        /// <returns>an array containing PersistentAttributeFile instances for all attrubutes in the given object.
        /// </returns>
        public override IPersistentAttribute[] GetAttributes()
        {
            // Attributes are built once and cached. The name hash throws on duplicate attribute
            // names.
            if (_attributes == null)
            {
                _attributes = GetAttributes(typeof(PersistentAttributeFile));
                _attributesHash = new Hashtable();
                foreach (IPersistentAttribute attr in _attributes)
                {
                    _attributesHash.Add(attr.Name, attr);
                }
            }
            return _attributes;
        }

        #endregion

        #region Protected Methods and Properties

        protected Hashtable AttributesHash
        {
            get { return _attributesHash; }
        }

        /// <summary>
        /// Creates an instance of an object from its XML description node.
        /// </summary>
        /// <param name="node">the node specifying the object in XML</param>
        /// <returns>an object created from its XML description node</returns>
        protected IPersistentObject ObjectFromXML(XmlNode node)
        {
            IPersistentObject obj = Activator.CreateInstance(ObjectType) as IPersistentObject;
            // Verification is turned off so that setting properties from the file is not treated
            // as a user change. It is turned back on only if loading succeeds; an exception leaves
            // it off.
            if (obj is AbstractPersistentObject)
            {
                // Turn off verification for this object
                (obj as AbstractPersistentObject).EnablePropertyChangeVerification = false;
            }

            for (XmlNode attrNode = node.FirstChild; attrNode != null;
                attrNode = attrNode.NextSibling)
            {
                // Elements that match no known attribute are ignored, so older or extra tags do
                // not stop a load.
                if (AttributesHash.ContainsKey(attrNode.Name))
                {
                    PersistentAttributeFile attr = (PersistentAttributeFile)AttributesHash[attrNode.Name];
                    if (attr.Type == PersistentAttributeType.ObjectID)
                    {
                        // The ObjectID is assigned directly and is not passed through SetValue. It
                        // is XML-name decoded, so the writer side is expected to encode it.
                        obj.ObjectID = ObjectIDManager.Instance.OIDFromString(XmlConvert.DecodeName(attrNode.InnerText));
                    }
                    else if (attr.Type == PersistentAttributeType.Array)
                    {
                        object objVal = null;
                        // If the Type attribute is missing, indexing it returns null and this
                        // throws. Any other Type value sets the property to null.
                        if (attrNode.Attributes["Type"].Value == "Array")
                        {
                            objVal = ReadArray(attrNode);
                        }
                        // Set the attribute value
                        MethodInfo setter = attr.GetSetter(obj);
                        _params[0] = objVal;
                        setter.Invoke(obj, _params);
                    }
                    else if (attr.Type == PersistentAttributeType.IndexedArray)
                    {
                        object objVal = null;
                        if (attrNode.Attributes["Type"].Value == "IndexedArray")
                        {
                            objVal = ReadIndexedArray(attrNode);
                        }
                        // Set the attribute value
                        MethodInfo setter = attr.GetSetter(obj);
                        _params[0] = objVal;
                        setter.Invoke(obj, _params);
                    }

                    else
                    {
                        attr.SetValue(obj, attrNode.InnerText);
                    }
                }
            }
            // The object is marked persistent only after every property is set.
            obj.State = ObjectState.StatePersistent;

            if (obj is AbstractPersistentObject)
            {
                // Turn on verification for this object
                (obj as AbstractPersistentObject).EnablePropertyChangeVerification = true;
            }
            // Tweak to allow the process to be interrupted by other threads
            Thread.Sleep(0);

            return obj;
        }

        /// <summary>
        /// Creates an ArrayList object from its XML description node.
        /// </summary>
        /// <param name="node">the node specifying the array in XML</param>
        /// <returns>an ArrayList object created from its XML description node</returns>
        private ArrayList ReadArray(XmlNode node)
        {
            SmartArrayList objVal = new SmartArrayList();

            for (XmlNode itemNode = node.FirstChild; itemNode != null;
                itemNode = itemNode.NextSibling)
            {
                // Each item can either be empty, or can have an object ID string
                if (itemNode.Name == "Item" && itemNode.FirstChild != null)
                {
                    // Create the new BaseComplexAttribute and add it to the list
                    BaseComplexAttribute newElement = new BaseComplexAttribute();
                    // Each Item's first child is assumed to hold the ID. An Item with a Key before
                    // its ObjectID would read the key text instead.
                    newElement.ChildObjectID =
                        ObjectIDManager.Instance.OIDFromString(XmlConvert.DecodeName(itemNode.FirstChild.InnerText));
                    objVal.Add(newElement);
                }
            }
            return objVal;
        }

        /// <summary>
        /// Creates an IndexedArrayList object from its XML description node.
        /// </summary>
        /// <param name="node">the node specifying the array in XML</param>
        /// <returns>an IndexedArrayList object created from its XML description node</returns>
        private Hashtable ReadIndexedArray(XmlNode node)
        {
            SmartHashtable objVal = new SmartHashtable();

            for (XmlNode itemNode = node.FirstChild; itemNode != null;
                itemNode = itemNode.NextSibling)
            {
                // Each item can either be empty, or it may have a key and an object ID
                if (itemNode.Name == "Item")
                {
                    BaseComplexAttribute newElement = null;
                    object newKey = null;

                    for (XmlNode childNode = itemNode.FirstChild; childNode != null;
                        childNode = childNode.NextSibling)
                    {
                        if (childNode.Name == "ObjectID")
                        {
                            newElement = new BaseComplexAttribute();
                            newElement.ChildObjectID =
                                ObjectIDManager.Instance.OIDFromString(XmlConvert.DecodeName(childNode.InnerText));
                        }
                        else if (childNode.Name == "Key")
                        {
                            // Keys are always read back as int. Non-integer keys that were written
                            // will fail to parse here.
                            newKey = int.Parse(childNode.InnerText);
                        }
                    }
                    // If it has both an object and a key, add that element
                    if (newElement != null && newKey != null)
                    {
                        objVal.Add(newKey, newElement);
                    }
                }
            }
            return objVal;
        }

        /// <summary>
        /// Creates an XML description of an object.
        /// </summary>
        /// <param name="swDest">output stream</param>
        /// <param name="obj">the object in question</param>
        protected void ObjectToXML(StreamWriter swDest, IPersistentObject obj)
        {
            // The object is built in a buffer and written to the destination only if every
            // attribute serialises, so a failure leaves no half-written element.
            StringWriter sw = new StringWriter();
            try
            {
                sw.WriteLine("  <" + ObjectType.FullName + ">");

                IPersistentAttribute[] attrs = GetAttributes();
                if (attrs != null)
                {
                    for (int i = 0; i < attrs.Length; i++)
                    {
                        PersistentAttributeFile attr = attrs[i] as PersistentAttributeFile;
                        if (attr != null)
                        {
                            if (attr.Type == PersistentAttributeType.Array)
                            {
                                // Get the attribute value
                                object attrVal = attr.GetGetter(obj).Invoke(obj, null);

                                if (attrVal is SmartArrayList)
                                {
                                    sw.WriteLine("    <" + attr.Name + " Type=\"Array\">");

                                    // Enumerate the list, writing object references
                                    SmartArrayList arrayList = attrVal as SmartArrayList;
                                    for (int element = 0; element < arrayList.Count; element++)
                                    {
                                        // Only SmartArrayList and ArrayList are written. Any other
                                        // list type produces no element, and the property reads
                                        // back unset.
                                        WriteObjectReference(sw, arrayList.GetObject(element), null);
                                    }
                                    sw.WriteLine("    </" + attr.Name + ">");
                                }
                                else if (attrVal is ArrayList)
                                {
                                    sw.WriteLine("    <" + attr.Name + " Type=\"Array\">");

                                    // Enumerate the list, writing object references
                                    ArrayList arrayList = attrVal as ArrayList;
                                    foreach (object val in arrayList)
                                    {
                                        WriteObjectReference(sw, val, null);
                                    }
                                    sw.WriteLine("    </" + attr.Name + ">");
                                }

                            }
                            else if (attr.Type == PersistentAttributeType.IndexedArray)
                            {
                                // Get the attribute value
                                object attrVal = attr.GetGetter(obj).Invoke(obj, null);

                                if (attrVal is SmartHashtable)
                                {
                                    sw.WriteLine("    <" + attr.Name + " Type=\"IndexedArray\">");

                                    // Enumerate the list, writing object references
                                    SmartHashtable hashtable = attrVal as SmartHashtable;
                                    foreach (object keyVal in hashtable.Keys)
                                    {
                                        WriteObjectReference(sw, hashtable.GetObject(keyVal), keyVal);
                                    }
                                    sw.WriteLine("    </" + attr.Name + ">");
                                }
                                else if (attrVal is Hashtable)
                                {
                                    sw.WriteLine("    <" + attr.Name + " Type=\"IndexedArray\">");

                                    // Enumerate the list, writing object references
                                    Hashtable hashtable = attrVal as Hashtable;
                                    foreach (object keyVal in hashtable.Keys)
                                    {
                                        WriteObjectReference(sw, hashtable[keyVal], keyVal);
                                    }
                                    sw.WriteLine("     </" + attr.Name + ">");
                                }
                            }
                            else
                            {
                                // Attribute values are written without XML escaping. The value's
                                // own format must keep markup characters out.
                                string val = attr.GetValue(obj).ToString();
                                // Allow setting to skip empty tags
                                if (!this._skipEmptyTagWritting || val != string.Empty)
                                {
                                    sw.Write("    <" + attr.Name + ">");
                                    sw.Write(val);
                                    sw.WriteLine("</" + attr.Name + ">");
                                }
                            }
                        }
                    }
                }
                sw.WriteLine("  </" + ObjectType.FullName + ">");

                swDest.Write(sw.ToString());
            }
            catch (Exception ex)
            {
                PTrace.DERR(PTraceConfig.DefaultTraceModule, ex);
                throw ex;
            }
        }

        /// <summary>
        /// Writes an opening tag, an ObjectID, and a closing tag to the stream.
        /// </summary>
        /// <param name="sw">output stream</param>
        private void WriteObjectReference(StringWriter sw, object obj, object key)
        {
            sw.WriteLine("      <Item>");
            if (key != null)
            {
                // The key is written with ToString, and ReadIndexedArray parses it as int. Only
                // integer keys round-trip.
                sw.WriteLine("        <Key>" + key.ToString() + "</Key>");
            }

            // Take different actions based on whether or not this is a reference to an object or a complex attribute
            if (obj is IPersistentObject)
            {
                sw.Write("        <ObjectID>");
                // The ID is not XML-name encoded here, yet the reader applies DecodeName. IDs are
                // assumed to contain no sequences that decoding would alter.
                sw.Write(ObjectIDManager.Instance.OIDToString((obj as IPersistentObject).ObjectID));
                sw.WriteLine("</ObjectID>");
            }
            else if (obj is BaseComplexAttribute)
            {
                sw.Write("         <ObjectID>");
                sw.Write(ObjectIDManager.Instance.OIDToString((obj as BaseComplexAttribute).ChildObjectID));
                sw.WriteLine("</ObjectID>");
            }
            // Items that are neither persistent objects nor complex attributes are written as an
            // empty Item, which the reader skips.
            sw.WriteLine("      </Item>");
        }

        #endregion
    }// END BaseWrapperFile
}
