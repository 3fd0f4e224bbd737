/*
 * Holds application settings in memory, keyed by members of the EnumConstruct enum, and stores
 * them as name=value text or as XML. Loading puts raw strings into mSettings. GetSetting converts
 * a stored value to the caller's type on first read and writes the converted value back.
 * SetSetting stores a value, then notifies the SettingChanged event and the per-setting callbacks
 * kept in mEventMap. Saving writes every stored setting, sorted by name and preceded by the
 * product version, to a .tmp file, and CommitFile then swaps that file in for the real one with a
 * .bak fallback. FileName must be set before Load or Save, since every path is derived from it.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Collections.Generic;
using System.Reflection;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

using QuaveZa.Agent.Utilities;

namespace QuaveZa.Agent.Configuration
{        
    /// <summary>
    /// EnumConstruct must be an enum type, since Enum.GetNames and Enum.Parse throw for anything
    /// else; GetSetting and SetSetting are protected, so typed access is left to derived classes.
    /// </summary>
    public class Configuration<EnumConstruct> : IConfiguration
    {
        #region Enumerations
            /// <summary>
            /// Signature shared by the SettingChanged event and the per-setting callbacks: the
            /// setting and the value exactly as passed to SetSetting, unconverted.
            /// </summary>
            public delegate void SettingChangedDelegate(EnumConstruct setting, object value);
        #endregion

        #region Constants
            /// <summary>
            /// Key of the version entry, both as a flat line name and as an XML element inside
            /// MetaData; in the flat format an enum member with this name would be matched as a
            /// setting first.
            /// </summary>
            private const string MetaDataVersion = "_Version";
        #endregion

        #region Constructors
            public Configuration()
            {
            }
        #endregion

        #region Events
            /// <summary>
            /// Raised on every SetSetting call, before that setting's own callbacks; loading does
            /// not raise it.
            /// </summary>
            public event SettingChangedDelegate SettingChanged;
        #endregion

        #region Properties
                public string FileName
                {
                    get
                    {
                        return mFileName;
                    }
                    set
                    {
                        mFileName = value;
                    }
                }
                /// <summary>
                /// Stays 0.0 until a load reads a version entry; saves write the running product
                /// version, not this value.
                /// </summary>
                public Version Version
                {
                    get
                    {
                        return mVersion;
                    }
                }
            #endregion

        #region Methods
                /// <summary>
                /// Adds callback to the setting's list; a callback already in that list is not
                /// added again, so it fires once per change, on the thread that calls SetSetting.
                /// </summary>
                public void WatchSetting(EnumConstruct setting, SettingChangedDelegate callback)
                {
                    List<SettingChangedDelegate> delList = new List<SettingChangedDelegate>();
                    if (mEventMap.ContainsKey(setting))
                    {
                        delList = mEventMap[setting];
                        if (!delList.Contains(callback))
                        {
                            delList.Add(callback);
                        }
                    }
                    else
                    {
                        delList.Add(callback);
                        mEventMap.Add(setting, delList);
                    }
                }

                /// <summary>
                /// Drops every callback registered for the setting; subscribers to SettingChanged
                /// are unaffected.
                /// </summary>
                public void StopWatchingSetting(EnumConstruct setting)
                {
                    if (mEventMap.ContainsKey(setting))
                    {
                        mEventMap.Remove(setting);
                    }
                }

                /// <summary>
                /// Removes a single callback; the setting's list stays in the map even once it is
                /// empty.
                /// </summary>
                public void StopWatchingSetting(EnumConstruct setting, SettingChangedDelegate callback)
                {
                    if (mEventMap.ContainsKey(setting))
                    {
                        List<SettingChangedDelegate> delList = mEventMap[setting];
                        if (delList.Contains(callback))
                        {
                            delList.Remove(callback);
                        }
                    }
                }

                /// <summary>
                /// Reads a setting as SettingType. A missing setting stores and returns
                /// defaultValue, so the next save writes it. A value of exactly SettingType is
                /// returned as is. Anything else, usually a string from a loaded file, is
                /// converted, and the result is stored back so later reads take the fast path.
                /// </summary>
                protected SettingType GetSetting<SettingType>(EnumConstruct setting, SettingType defaultValue)
                {
                    object objValue = null;

                    // The lookup and the default insert share one lock, so two threads cannot both
                    // add the key and make Add throw.
                    lock (mSyncLock)
                    {
                        if (!mSettings.ContainsKey(setting))
                        {
                            mSettings.Add(setting, defaultValue);
                            return defaultValue;
                        }

                        objValue = mSettings[setting];
                    }

                    // A setting stored as null reads as the default.
                    if (objValue == null)
                        return defaultValue;

                    // Exact type equality, not assignability: a value of a derived type still goes
                    // through conversion.
                    if (objValue.GetType().Equals(typeof(SettingType)))
                        return (SettingType)objValue;

                    object objReturnValue = null;
                    try
                    {
                        // Handles IConvertible targets, so a loaded "42" read as int gives 42.
                        // Only InvalidCastException leads to the special cases below; other
                        // exceptions, such as FormatException for "abc" read as int, reach the
                        // caller.
                        objReturnValue = Convert.ChangeType(objValue, typeof(SettingType));
                    }
                    catch (InvalidCastException)
                    {
                        bool bTypeConversion = true;
                        Type TargetType = typeof(SettingType);

                        try
                        {
                            // Enum targets are parsed by member name, so a loaded "Xml" read as
                            // Formats gives Formats.Xml.
                            if (TargetType.IsEnum)
                                objReturnValue = Enum.Parse(typeof(SettingType), objValue.ToString());
                            else if (typeof(IFlatTypeConverter).IsAssignableFrom(TargetType))
                            {
                                // A new instance, made with the parameterless constructor, does
                                // the deserializing; the value it returns is the result, not the
                                // instance itself.
                                SettingType NewSetting = Activator.CreateInstance<SettingType>();
                                IFlatTypeConverter Converter = NewSetting as IFlatTypeConverter;
                                objReturnValue = Converter.FlatDeserialize(objValue.ToString());
                            }
                            else if (typeof(IXmlTypeConverter).IsAssignableFrom(TargetType))
                            {
                                SettingType NewSetting = Activator.CreateInstance<SettingType>();
                                IXmlTypeConverter Converter = NewSetting as IXmlTypeConverter;
                                // For converter types LoadXML stores the whole element as text, so
                                // this reader starts at that element.
                                MemoryStream MemStream = new MemoryStream(Encoding.Default.GetBytes(objValue.ToString()));
                                XmlReader Reader = XmlReader.Create(MemStream);
                                objReturnValue = Converter.XmlDeserialize(Reader);
                                if (Reader != null)
                                    Reader.Close();
                                if (MemStream != null){
                                    MemStream.Close();
                                    MemStream.Dispose();
                                }
                            }
                            else if (TargetType.Equals(typeof(Color)))
                                objReturnValue = Color.FromArgb(int.Parse(objValue.ToString()));
                        }
                        catch (Exception)
                        {
                            // A failure in any of these cases, such as an unknown enum name, falls
                            // back to defaultValue, which is then also stored.
                            bTypeConversion = false;
                        }
                        
                        if (bTypeConversion == false)
                            objReturnValue = defaultValue;
                    }
                    
                    lock (mSyncLock)
                    {
                        // Storing the converted object means later reads and saves see the typed
                        // value instead of the loaded text.
                        mSettings[setting] = objReturnValue;
                    }

                    return (SettingType)objReturnValue;
                }

                /// <summary>
                /// Stores value without any type check, then notifies outside the lock: first
                /// SettingChanged, then this setting's callbacks in registration order.
                /// Notifications fire even when the value has not changed.
                /// </summary>
                protected void SetSetting(EnumConstruct setting, object value)
                {
                    lock(mSyncLock)
                    {
                        if (mSettings.ContainsKey(setting)) {
                            mSettings[setting] = value;
                        }
                        else {
                            mSettings.Add(setting, value);
                        }
                    }

                    if (this.SettingChanged != null){
                        SettingChanged(setting, value);
                    }

                    // Callbacks must not watch or stop watching this same setting while they run,
                    // since changing the list during the foreach throws.
                    if (mEventMap.ContainsKey(setting))
                    {
                        List<SettingChangedDelegate> delList = mEventMap[setting];
                        foreach (SettingChangedDelegate del in delList) {
                            del(setting, value);
                        }
                    }
                }

                /// <summary>
                /// Virtual so a derived class can choose another default; the base reads the flat
                /// format.
                /// </summary>
                public virtual bool Load()
                {
                    return Load(Formats.Flat);
                }

                /// <summary>
                /// A format value outside the enum returns false without touching the file.
                /// </summary>
                public bool Load(Formats format)
                {
                    switch (format)
                    {
                        case Formats.Flat:
                            return LoadFlat();
                        case Formats.Xml:
                            return LoadXML();
                    }

                    return false;
                }

                /// <summary>
                /// Merges name=value lines into mSettings as strings. Settings absent from the file
                /// keep their current values, and a missing file returns false.
                /// </summary>
                private bool LoadFlat()
                {
                    TextReader   trReader = null;
                    StreamReader srReader = null;

                    try
                    {
                        // Names of all enum members. Lines whose name is none of them, apart from
                        // the version line, are ignored, and matching is case-sensitive.
                        List<string> lstConstructs = new List<string>(Enum.GetNames(typeof(EnumConstruct)));

                        // Create directory path if it doesn't exist
                        FileSystem.VerifyDirectory(new FileInfo(mFileName));

                        trReader = srReader = new StreamReader(mFileName);
                        while (trReader.Peek() != -1)
                        {
                            // Splits at the first '=', so "Name=a=b" stores "a=b" under Name;
                            // lines without '=' are skipped.
                            string strItem = trReader.ReadLine();
                            if (strItem.Contains("="))
                            {
                                int    iEqualIndex = strItem.IndexOf("=");
                                string strName     = strItem.Substring(0, iEqualIndex);
                                string strValue    = strItem.Substring(iEqualIndex + 1);

                                if (lstConstructs.Contains(strName))
                                {
                                    EnumConstruct enmSetting = (EnumConstruct)Enum.Parse(typeof(EnumConstruct), strName);
                                    lock (mSyncLock)
                                    {
                                        if (mSettings.ContainsKey(enmSetting))
                                        {
                                            // When a name appears on several lines, the last one
                                            // wins.
                                            mSettings[enmSetting] = strValue;
                                        }
                                        else
                                        {
                                            mSettings.Add(enmSetting, strValue);
                                        }
                                    }
                                }
                                else if (strName.Equals(MetaDataVersion))
                                {
                                    // A malformed version string throws and makes the whole load
                                    // return false, though settings read so far stay loaded.
                                    // Build metadata after "+" (as in "1.0.0+commit") is not part of a Version.
                                    mVersion = new Version(strValue.Split('+')[0]);
                                }
                            }
                        }

                        return true;
                    }
                    catch
                    {
                        return false;
                    }
                    finally
                    {
                        // Both variables hold the same reader, so the second Close and Dispose
                        // have no further effect.
                        if (trReader != null) {
                            trReader.Close();
                            trReader.Dispose();
                        }

                        if (srReader != null) {
                            srReader.Close();
                            srReader.Dispose();
                        }
                    }
                }

                /// <summary>
                /// Reads the layout SaveXML writes. Elements named after enum members become
                /// settings, and the version element is read only inside MetaData; the root
                /// element's name is not checked.
                /// </summary>
                private bool LoadXML()
                {
                    XmlReader    xmlReader = null;
                    StreamReader srReader  = null;

                    try
                    {
                        List<string> lstConstructs = new List<string>(Enum.GetNames(typeof(EnumConstruct)));

                        // Create directory path if it doesn't exist
                        FileSystem.VerifyDirectory(new FileInfo(mFileName));

                        srReader  = new StreamReader(mFileName);
                        xmlReader = XmlReader.Create(srReader);

                        // True from the MetaData start tag to its end tag; while it is true only
                        // the version element is looked at, and setting names are not matched.
                        bool bDoneReadingMetaData = false;
                        while (xmlReader.Read())
                        {
                            if (xmlReader.NodeType == XmlNodeType.Element)
                            {
                                if (bDoneReadingMetaData == true)
                                {
                                    if (xmlReader.LocalName.Equals(MetaDataVersion))
                                    {
                                        // A version element without a value attribute gives null
                                        // here, which throws and makes the load return false.
                                        mVersion = new Version(xmlReader["value"].Split('+')[0]);
                                    }
                                }
                                else if (xmlReader.LocalName.Equals("MetaData"))
                                {
                                    bDoneReadingMetaData = true;
                                }
                                else if (lstConstructs.Contains(xmlReader.LocalName))
                                {
                                    EnumConstruct enmSetting = (EnumConstruct)Enum.Parse(typeof(EnumConstruct), xmlReader.LocalName);

                                    // Store the XML data: the value attribute SaveXML writes for plain
                                    // values, else the whole element for an IXmlTypeConverter.
                                    string strData = xmlReader.IsEmptyElement && xmlReader["value"] != null ? xmlReader["value"] : xmlReader.ReadOuterXml();

                                    lock (mSyncLock)
                                    {
                                        if (mSettings.ContainsKey(enmSetting))
                                        {
                                            mSettings[enmSetting] = strData;
                                        }
                                        else
                                        {
                                            mSettings.Add(enmSetting, strData);
                                        }
                                    }
                                }
                            }
                            else if (xmlReader.NodeType == XmlNodeType.EndElement)
                            {
                                if (xmlReader.LocalName.Equals("MetaData"))
                                {
                                    bDoneReadingMetaData = false;
                                }
                            }
                        }        

                        return true;
                    }
                    catch
                    {
                        return false;
                    }
                    finally
                    {
                        if (xmlReader != null)
                        {
                            xmlReader.Close();
                        }
                        if (srReader != null)
                        {
                            srReader.Close();
                            srReader.Dispose();
                        }
                    }
                }

                /// <summary>
                /// Virtual like Load(); the base writes the flat format.
                /// </summary>
                public virtual bool Save()
                {
                    return Save(Formats.Flat);
                }

                public bool Save(Formats format)
                {
                    switch (format)
                    {
                        case Formats.Flat:
                            return SaveFlat();                            
                        case Formats.Xml:
                            return SaveXML();
                    }

                    return false;
                }

                /// <summary>
                /// Writes to the .tmp file first; any exception before CommitFile returns false and
                /// leaves the real settings file as it was.
                /// </summary>
                private bool SaveFlat()
                {
                    TextWriter   twWriter = null;
                    StreamWriter swWriter = null;

                    string temporaryFile   = mFileName + ".tmp";
                    string destinationFile = mFileName + ".bak";

                    try
                    {
                        FileSystem.VerifyDirectory(new System.IO.FileInfo(temporaryFile));

                        /////////////////////////////////////////////
                        // Prepare file and sort contents
                        /////////////////////////////////////////////
                        twWriter = swWriter = new System.IO.StreamWriter(temporaryFile);

                        // sort constructs
                        List<EnumConstruct> lstConstructs = new List<EnumConstruct>(mSettings.Keys);
                        // Ordered by member name rather than numeric value, so each save lists
                        // settings in the same alphabetical order.
                        lstConstructs.Sort(
                            delegate(EnumConstruct x, EnumConstruct y) {
                                return x.ToString().CompareTo(y.ToString());
                            }
                        );

                        #region Headers
                            // The first line records the running product version, which LoadFlat
                            // later reads into Version.
                            twWriter.WriteLine(string.Format("{0}={1}", MetaDataVersion, Application.ProductVersion));                        
                        #endregion

                        // Store each setting
                        foreach (EnumConstruct setting in lstConstructs)
                        {
                            if (mSettings.ContainsKey(setting))
                            {
                                // Sanity Check
                                object objSetting = mSettings[setting];
                                string strSetting = string.Empty;
                                // A converter's text is used unless it is empty.
                                if (objSetting is IFlatTypeConverter)
                                {
                                    IFlatTypeConverter Converter = objSetting as IFlatTypeConverter;
                                    strSetting = Converter.FlatSerialize(objSetting);
                                }
                                // Empty converter text falls back to ToString, or for a Color to
                                // its ToArgb number, so black is written as -16777216; a null
                                // value throws here and the save returns false.
                                if (strSetting == string.Empty)
                                    strSetting = (objSetting is Color) ? ((Color)objSetting).ToArgb().ToString() : objSetting.ToString();

                                // write option
                                twWriter.WriteLine(string.Format("{0}={1}", setting.ToString(), strSetting));                                

                                // see if this is the project
                                if (setting.ToString() == "Project_LastProject")
                                {                                    
                                    // This one setting is also copied to the registry;
                                    // SaveToRegistry swallows its own errors, so they never fail
                                    // the save.
                                    SaveToRegistry(setting.ToString(), strSetting);
                                }
                            }
                        }
                    }
                    catch
                    {
                        return false;
                    }
                    finally
                    {
                        if (twWriter != null)
                        {
                            twWriter.Close();
                            twWriter.Dispose();
                        }
                        
                        if (swWriter != null)
                        {
                            swWriter.Close();
                            swWriter.Dispose();
                        }
                    }                    

                    // Only a complete write replaces the real file.
                    CommitFile(temporaryFile, mFileName, destinationFile);
                    return true;
                }

                /// <summary>
                /// Writes one string value under Software\QuaveZa\Common in HKEY_LOCAL_MACHINE,
                /// creating the key when it is missing. Writing there usually needs administrator
                /// rights, and any failure, a denied open included, is ignored.
                /// </summary>
                private void SaveToRegistry(string sValueName, string sValueData)
                {
                    try
                    {
                        RegistryKey key = Registry.LocalMachine.OpenSubKey("Software\\QuaveZa\\Common", true);
                        if (key == null)
                        {
                            key = Registry.LocalMachine.CreateSubKey("Software\\QuaveZa\\Common");
                        }
                        key.SetValue(sValueName, sValueData);
                        key.Close();
                    }
                    catch (Exception)
                    {
                    }
                }

                /// <summary>
                /// Uses the same temp-file and commit steps as SaveFlat. The layout is a Settings
                /// root holding a MetaData element with the version, followed by one element per
                /// setting sorted by name.
                /// </summary>
                private bool SaveXML()
                {
                    XmlWriter    xwWriter = null;
                    StreamWriter swWriter = null;

                    string temporaryFile = string.Format("{0}.tmp", mFileName);
                    string destinationFile = string.Format("{0}.bak", mFileName);

                    try
                    {
                        FileSystem.VerifyDirectory(new FileInfo(temporaryFile));
                        swWriter = new System.IO.StreamWriter(temporaryFile);

                        // Prepare XML
                        XmlWriterSettings xwsSettings = new XmlWriterSettings();
                        // With CloseOutput set, closing xwWriter also closes swWriter.
                        xwsSettings.CloseOutput             = true;
                        xwsSettings.Indent                  = true;
                        xwsSettings.IndentChars             = "    ";
                        xwsSettings.OmitXmlDeclaration      = true;
                        xwWriter                             = XmlWriter.Create(swWriter, xwsSettings);

                        // sort constructs
                        List<EnumConstruct> lstConstructs = new List<EnumConstruct>(mSettings.Keys);
                        lstConstructs.Sort(
                            delegate(EnumConstruct x, EnumConstruct y) {
                                return x.ToString().CompareTo(y.ToString());
                            }
                        );

                        // Write settings to XML
                        xwWriter.WriteStartElement("Settings");

                        // write meta information
                        xwWriter.WriteStartElement("MetaData");

                        // version
                        xwWriter.WriteStartElement(MetaDataVersion);
                        xwWriter.WriteStartAttribute("value");
                        xwWriter.WriteValue(Application.ProductVersion);
                        xwWriter.WriteEndAttribute();
                        xwWriter.WriteEndElement();

                        // close metadata
                        xwWriter.WriteEndElement();

                        // store each setting
                        foreach (EnumConstruct setting in lstConstructs) {
                            if (mSettings.ContainsKey(setting)) {
                                xwWriter.WriteStartElement(setting.ToString());

                                // Sanity Check
                                object objSetting = mSettings[setting];
                                // Converters write the element body; other values become a value
                                // attribute of their ToString text (a Color its ToArgb number).
                                if (objSetting is IXmlTypeConverter)
                                {
                                    IXmlTypeConverter Converter = objSetting as IXmlTypeConverter;
                                    // The converter writes inside the open element; GetSetting
                                    // later reads it back from that element's outer XML.
                                    Converter.XmlSerialize(xwWriter, objSetting);
                                }
                                else
                                {
                                    xwWriter.WriteStartAttribute("value");
                                    xwWriter.WriteValue((objSetting is Color) ? ((Color)objSetting).ToArgb().ToString() : objSetting.ToString());
                                    xwWriter.WriteEndAttribute();
                                }
                                
                                xwWriter.WriteEndElement();
                            }
                        }
                    }
                    catch
                    {
                        return false;
                    }
                    finally
                    {
                        if (xwWriter != null)
                        {
                            // Closes the Settings root after the loop, on success and on failure
                            // alike.
                            xwWriter.WriteEndElement();
                            xwWriter.Close();
                        }
                        if (swWriter != null)
                        {
                            swWriter.Close();
                            swWriter.Dispose();
                        }
                    }

                    CommitFile(temporaryFile, mFileName, destinationFile);
                    return true;
                }

                /// <summary>
                /// Swaps the new file in: the current file becomes the backup, the temporary file
                /// takes its name, and both leftovers are deleted at the end. If a move fails and a
                /// backup exists, the backup is moved back so the old settings survive. Callers
                /// pass the settings path as destinationFile and the .bak path as backupFile.
                /// </summary>
                private void CommitFile(string temporaryFile, string destinationFile, string backupFile)
                {
                    try
                    {                                                
                        if (File.Exists(destinationFile))
                        {
                            // file already exists; rename it
                            File.Move(destinationFile, backupFile);

                            // delete original file
                            File.Delete(destinationFile);
                        }                      

                        // move temporary(new) file to destination
                        File.Move(temporaryFile, destinationFile);
                    }
                    catch
                    {
                        // restore the backup file if there is one
                        if (File.Exists(backupFile))
                        {
                            // delete any junk
                            File.Delete(destinationFile);

                            // move backup over
                            File.Move(backupFile, destinationFile);
                        }
                    }
                    finally
                    {
                        // File.Delete does not throw for a missing file, so these deletes are
                        // harmless after a move has taken the file away; deleting the backup means
                        // no .bak file remains after a save.
                        File.Delete(temporaryFile);
                        File.Delete(backupFile);
                    }
                }
            #endregion

        #region Privates
                /// <summary>
                /// Set only by loading a version entry; otherwise it stays 0.0.
                /// </summary>
                private  Version          mVersion        = new Version();
                private  string           mFileName       = string.Empty;
                private  Object           mSyncLock       = new object();

                /// <summary>
                /// Holds raw strings after a load, and typed objects from SetSetting, defaults or
                /// converted reads; GetSetting accepts both. Guarded by mSyncLock.
                /// </summary>
                private  Dictionary<EnumConstruct, Object>       mSettings  = new Dictionary<EnumConstruct, Object>();    
                /// <summary>
                /// Per-setting callback lists, used without mSyncLock, so callers that watch and
                /// set from several threads must synchronize this themselves.
                /// </summary>
                private  Dictionary<EnumConstruct, List<SettingChangedDelegate>> mEventMap  = new Dictionary<EnumConstruct, List<SettingChangedDelegate>>();                
            #endregion        
    }
}
