/*
 * Keeps a binary map file under the local application data folder that links each instance,
 * grouped by section, to the name of its own numbered query filter XML file.
 * SetACInstanceNSectionName must run first, because ReadInstancesInMapFile matches records against
 * SectionName and ACInstanceName. Reading fills the shared state: the section list, the found
 * flag, the XML name and the file counter. IsInstanceExistInMapFile and WriteInstanceIntoMapFile
 * then use that state to resolve an existing file path, or to assign a new name and write the map
 * back. The file holds length-prefixed strings: a section name, the marker, then key/value pairs,
 * where each later section opens as a key whose value is the marker.
 */
using ElleLix.AlarmGrid.Common.Log;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

namespace ElleLix.AlarmGrid.Entity.Configuration
{
    public class InstancesMappingConfiguration : IDisposable
    {
        private string sACInstanceName;
        private string sUserQueryFilterXMLName;
        private string sSectionName;
        /// <summary>
        /// Counts every key/value pair read from the map file; a new XML file is numbered this
        /// count plus one.
        /// </summary>
        private int iNextXMLFileNumber;
        /// <summary>
        /// Set by ReadInstancesInMapFile when the instance is found in its own section; it also
        /// decides how WriteInstanceIntoMapFile writes.
        /// </summary>
        private bool bACInstanceFound;
        /// <summary>
        /// One entry per section in file order, each holding that section's instance-to-XML-name
        /// pairs.
        /// </summary>
        private List<KeyValuePair<string, Hashtable>> lMappingInfo;

        public InstancesMappingConfiguration()
        {
            sSectionName = sUserQueryFilterXMLName = sACInstanceName = string.Empty;
            iNextXMLFileNumber = 0;
            bACInstanceFound = false;
            lMappingInfo = new List<KeyValuePair<string, Hashtable>>();
        }

        ~InstancesMappingConfiguration()
        {
            Dispose(false);
        }

        //=============================================================================
        // Implement IDisposable.
        // Do not make this method virtual.
        // A derived class should not be able to override this method.
        //=============================================================================
        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the explicit Dispose path does any work, clearing the mapping list; Dispose(false)
        /// from the finalizer does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (lMappingInfo != null)
                {
                    lMappingInfo.Clear();
                }
            }
        }

        public string ACInstanceName
        {
            get { return this.sACInstanceName; }
            set { this.sACInstanceName = value; }
        }
        public string UserQueryFilterXMLName
        {
            get { return this.sUserQueryFilterXMLName; }
            set { this.sUserQueryFilterXMLName = value; }
        }
        public string SectionName
        {
            get { return this.sSectionName; }
            set { this.sSectionName = value; }
        }

        public int NextXMLFileNumber
        {
            get { return this.iNextXMLFileNumber; }
            set { this.iNextXMLFileNumber = value; }
        }

        public bool ACInstanceFound
        {
            get { return this.bACInstanceFound; }
            set { this.bACInstanceFound = value; }
        }

        public List<KeyValuePair<string, Hashtable>> ListKeyValueMappingParis
        {
            get { return this.lMappingInfo; }
            set { this.lMappingInfo = value; }
        }

        private static readonly string sGalletoLocationPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Galleto");
        private static readonly string sInstanceMappingPath = Path.Combine(sGalletoLocationPath, "InstancesMap.dat");
        /// <summary>
        /// Marker written after each section name; a value read back equal to it starts a new
        /// section.
        /// </summary>
        private static readonly string sMarkSectionStart = "-$-";
        
        //Modify the query filter path if the given path is environment variable based or not given or invalid
        private string QueryFilterPath(string sactualpath, bool bfromwriteinstance = true)
        {
            // A path containing '%' or lacking a drive colon is replaced by the default folder, so
            // "%APPDATA%\x" and "filters" both become the Galleto folder; a null argument throws
            // at Contains.
            string sxmlpath = string.Empty;

            //if the given path is environment variable based or not given or invalid then make to the default location
            if (sactualpath.Contains("%") || !sactualpath.Contains(":"))
            {
                sactualpath = sGalletoLocationPath;
            }

            DirectoryInfo arDir = new DirectoryInfo(sactualpath);
            // When writing, a missing directory is created so files can later be created in it;
            // when only reading, the default folder is used instead and nothing is created.
            if (!arDir.Exists)
            {
                if (bfromwriteinstance)
                {
                    Logger.GetLog().Error(string.Format("The given path: {0} not exist, so newly created.", sactualpath));
                    arDir.Create();
                }
                else
                {
                    Logger.GetLog().Error(string.Format("The given path: {0} is not a valid, so making to default location path: {1}", sactualpath, sGalletoLocationPath));
                    sactualpath = sGalletoLocationPath;
                }
            }

            sxmlpath = sactualpath;

            return sxmlpath;
        }

        //Gatherate the name of the XML based on the fixex sequence number series
        private void GenerateUserQueryFilterXMLName()
        {
            // Reading first sets ACInstanceFound and, when found, the stored XML name, so only an
            // unknown instance gets a new number.
            if (File.Exists(sInstanceMappingPath))
            {
                ReadInstancesInMapFile();
                if (!ACInstanceFound)
                {
                    // Pre-increment gives count + 1 padded to three digits: with 4 pairs stored
                    // the name is UserQueryFilter_005.xml, and a count of 999 gives 1000.
                    string sNum = (++NextXMLFileNumber).ToString("D3");
                    UserQueryFilterXMLName = "UserQueryFilter_001.xml".Replace("001", sNum);
                }
            }
            else
            {
                // Creates the default folder, which the FileStream in WriteInstanceIntoMapFile
                // needs before it can create the map file there.
                QueryFilterPath(sGalletoLocationPath);
                UserQueryFilterXMLName = "UserQueryFilter_001.xml";
            }
        }

        //Read all the records in the instances mapping file
        private void ReadInstancesInMapFile()
        {
            // Appends to ListKeyValueMappingParis and adds to NextXMLFileNumber without resetting
            // either, so each call on one object adds the file's contents again.
            string sbuffersectionname = string.Empty;
            string skey = string.Empty;
            string svalue = string.Empty;
            Hashtable hMappingInfo = new Hashtable();

            FileStream fsmappingfile = new FileStream(sInstanceMappingPath, FileMode.Open, FileAccess.Read);
            BinaryReader brmappingfile = new BinaryReader(fsmappingfile);

            try
            {
                // The first string is the first section name; the second, its marker, is read and
                // discarded unchecked.
                sbuffersectionname = brmappingfile.ReadString();
                brmappingfile.ReadString();

                //read key and value seperately since the seperator "-$-" is the valid character for Unicode data
                while (brmappingfile.BaseStream.Position < brmappingfile.BaseStream.Length)
                {
                    skey = brmappingfile.ReadString();
                    svalue = brmappingfile.ReadString();

                    // A marker value means the key was a section name: the finished section is
                    // stored and a fresh table starts.
                    if (svalue.Equals(sMarkSectionStart))
                    {
                        ListKeyValueMappingParis.Add(new KeyValuePair<string, Hashtable>(sbuffersectionname, hMappingInfo));
                        sbuffersectionname = skey;

                        hMappingInfo = new Hashtable();
                    }
                    else
                    {
                        // Hashtable.Add throws on a key already in this section; the catch logs it
                        // and reading stops there.
                        hMappingInfo.Add(skey, svalue);
                        NextXMLFileNumber++;
                    }


                    if (skey.Equals(ACInstanceName) && sbuffersectionname.Equals(SectionName))
                    {
                        ACInstanceFound = true;
                        UserQueryFilterXMLName = svalue;
                    }
                }
            }
            catch (Exception oex)
            {
                Logger.GetLog().Error(oex.ToString());
            }
            finally
            {
                // Runs even after an error, so the section in progress is always stored; an empty
                // file leaves one entry with an empty section name.
                ListKeyValueMappingParis.Add(new KeyValuePair<string, Hashtable>(sbuffersectionname, hMappingInfo));

                // Close the file handle to avoid memory leak.
                fsmappingfile.Close();
                brmappingfile.Close();
            }
        }

        //Tel caller whether query filter instance exist in the map file
        internal bool IsInstanceExistInMapFile(ref string sxmlfilefullpath)
        {
            // The ref argument is taken as a directory and is replaced only when the instance is
            // found: that directory, or the default folder if it is invalid or missing, joined
            // with the stored XML name.
            bool bexist = false;

            if (File.Exists(sInstanceMappingPath))
            {
                string strMapFile = string.Empty;
                ReadInstancesInMapFile();

                if (ACInstanceFound)
                {
                    string sactualpath = QueryFilterPath(sxmlfilefullpath, false);
                    sxmlfilefullpath = Path.Combine(sactualpath, UserQueryFilterXMLName);
                    bexist = true;
                }
            }

            return bexist;
        }

        //update the map file with the current instance name and its corresponding query filter XML name
        internal void WriteInstanceIntoMapFile(ref string sxmlfilefullpath)
        {
            GenerateUserQueryFilterXMLName();           
            sxmlfilefullpath = Path.Combine(QueryFilterPath(sxmlfilefullpath), UserQueryFilterXMLName);

            // On a fresh object a count of 0 means no map file existed, since reading an existing
            // file always stores at least one section.
            int icnt = ListKeyValueMappingParis.Count;
            FileMode enumfilemode = FileMode.OpenOrCreate;
            // Create truncates for multi-section rewrites that already hold the instance; the
            // other rewrites produce content at least as long as the old, so OpenOrCreate leaves
            // no stale bytes.
            if (icnt >= 2 && ACInstanceFound)
            {
                enumfilemode = FileMode.Create;
            }

            FileStream fsmappingfile = new FileStream(sInstanceMappingPath, enumfilemode, FileAccess.ReadWrite);
            BinaryWriter brmappingfile = new BinaryWriter(fsmappingfile);

            try
            {
                if (icnt == 0)
                {
                    brmappingfile.Write(SectionName);
                    brmappingfile.Write(sMarkSectionStart);
                    brmappingfile.Write(ACInstanceName);
                    brmappingfile.Write(UserQueryFilterXMLName);
                }
                else if (icnt == 1 && ListKeyValueMappingParis[0].Key.Equals(SectionName) && !ACInstanceFound)
                {
                    // A single matching section without this instance: the pair is appended at the
                    // end, which is still inside that section.
                    brmappingfile.BaseStream.Position = brmappingfile.BaseStream.Length;

                    brmappingfile.Write(ACInstanceName);
                    brmappingfile.Write(UserQueryFilterXMLName);
                }
                else
                {
                    // Every section is rewritten from the start; entries within a section follow
                    // Hashtable enumeration order, not the order they were read in.
                    for (int i = 0; i < icnt; i++)
                    {

                        brmappingfile.Write(ListKeyValueMappingParis[i].Key);
                        brmappingfile.Write(sMarkSectionStart);

                        foreach (DictionaryEntry dictItem in ListKeyValueMappingParis[i].Value)
                        {
                            brmappingfile.Write(((dictItem.Key)).ToString());
                            brmappingfile.Write(((dictItem.Value)).ToString());
                        }

                        if (ListKeyValueMappingParis[i].Key.Equals(SectionName))
                        {
                            // The new pair goes after its own section's entries; setting the flag
                            // blocks the new-section block below.
                            if (!ACInstanceFound)
                            {
                                brmappingfile.Write(ACInstanceName);
                                brmappingfile.Write(UserQueryFilterXMLName);

                                ACInstanceFound = true;
                            }
                        }
                    }

                    if (!ACInstanceFound)
                    {
                        brmappingfile.Write(SectionName);
                        brmappingfile.Write(sMarkSectionStart);
                        brmappingfile.Write(ACInstanceName);
                        brmappingfile.Write(UserQueryFilterXMLName);
                    }
                }
            }
            catch (Exception oex)
            {
                // Write errors are logged and not rethrown; the ref path was already set before
                // writing began.
                Logger.GetLog().Error(oex.ToString());
            }
            finally
            {
                // Close the file handle to avoid memory leak.
                fsmappingfile.Close();
                brmappingfile.Close();
            }
        }

        //split the instance name to two parts: Section name and ACinstance name, using the keyword "]Win" as the seperator
        public void SetACInstanceNSectionName(string sacinstancename)
        {
            // Splits just after the ']' of the first "]Win": "[A]Win01" gives section "[A]" and
            // instance "Win01"; without "]Win", IndexOf returns -1, so the section is empty and
            // the whole string is the instance.
            int iseperator = sacinstancename.IndexOf("]Win") + 1;
            SectionName = sacinstancename.Substring(0, iseperator);
            ACInstanceName = sacinstancename.Substring(iseperator);

        }
    }
}
