/*
 * Computes the difference between a source folder tree and a destination folder tree as four lists
 * of relative paths: folders and files found only in the destination, folders found only in the
 * source, and source files whose destination copy is missing or differs in write time or
 * attributes. FindDiffgram clears the lists and walks the source tree recursively. At each level
 * the four Find methods add to the shared lists. A cancel flag set from outside is checked as each
 * folder is entered; once it is seen, the lists are left empty. The list properties sort on read
 * and hand back arrays, which the caller uses to apply the changes.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using ElleLix.Diagnostics;

namespace ElleLix.Visualization.Synchronization
{
   /// <summary>
   /// Instances are reused across runs; each FindDiffgram call replaces the previous result.
   /// </summary>
   internal class FolderDiff
   {
      #region Member Variables
      private const string TRACE_TAB = "        ";
      /// <summary>
      /// Checked only when FindDiffgramInternal enters a folder, so the four scans of the current
      /// folder finish before a cancel takes effect.
      /// </summary>
      private bool m_bOpCancelled = false;
      private string m_strSrcFolderPath = string.Empty;
      private string m_strDestFolderPath = string.Empty;
      /// <summary>
      /// Matched by suffix against upper-cased file names, so entries must already be upper case to
      /// match; FolderSynchronizer upper-cases them before passing them in.
      /// </summary>
      private string[] m_astrExcludedFiles;
      /// <summary>
      /// Deleted entries are relative to the destination root, and created folders and modified
      /// files are relative to the source root, e.g. "A\B.TXT".
      /// </summary>
      private ArrayList m_lstDeletedFolders;
      private ArrayList m_lstCreatedFolders;
      private ArrayList m_lstDeletedFiles;
      private ArrayList m_lstModifiedFiles;
      #endregion

      #region Constructors
      internal FolderDiff(string strSrcPath, string strDestPath, string[] astrExcludedFiles)
      {
         // Stored upper-cased; these are the bases that ExtractRelativePath strips from each found
         // path.
         m_strSrcFolderPath = strSrcPath.ToUpper();
         m_strDestFolderPath = strDestPath.ToUpper();
         m_astrExcludedFiles = astrExcludedFiles;
         m_lstDeletedFolders = new ArrayList();
         m_lstCreatedFolders = new ArrayList();
         m_lstDeletedFiles = new ArrayList();
         m_lstModifiedFiles = new ArrayList();
      }
      #endregion

      #region Properties
      internal bool OperationCancelled
      {
         get
         {
            return m_bOpCancelled;
         }
         set
         {
            m_bOpCancelled = value;
         }
      }

      internal string[] DeletedFolders
      {
         get
         {
            // Sorting in place puts a folder ahead of any path beneath it, e.g. "A" before "A\B".
            // CreateFolder deletes an existing folder before recreating it, so a parent listed
            // first cannot wipe a child created earlier in the same pass.
            if (m_lstDeletedFolders.Count > 0)
            {
               m_lstDeletedFolders.Sort();
            }
            // Each read returns a new array, so a caller may keep it while the list is later
            // cleared.
            return (string[])m_lstDeletedFolders.ToArray(typeof(string));
         }
      }

      internal string[] CreatedFolders
      {
         get
         {
            if (m_lstCreatedFolders.Count > 0)
            {
               m_lstCreatedFolders.Sort();
            }
            return (string[])m_lstCreatedFolders.ToArray(typeof(string));
         }
      }

      internal string[] DeletedFiles
      {
         get
         {
            if (m_lstDeletedFiles.Count > 0)
            {
               m_lstDeletedFiles.Sort();
            }
            return (string[])m_lstDeletedFiles.ToArray(typeof(string));
         }
      }

      internal string[] ModifiedFiles
      {
         get
         {
            if (m_lstModifiedFiles.Count > 0)
            {
               m_lstModifiedFiles.Sort();
            }
            return (string[])m_lstModifiedFiles.ToArray(typeof(string));
         }
      }
      #endregion

      #region Methods

      /// <summary>
      /// Used by the synchronizer's copy step to skip a destination file that already matches its
      /// source.
      /// </summary>
      internal bool AreFilesIdentical(string strSrcFileName, string strDestFileName)
      {
         FileInfo srcFile = new FileInfo(strSrcFileName);
         FileInfo destFile = new FileInfo(strDestFileName);
         return AreFilesIdentical(srcFile, destFile);
      }

      /// <summary>
      /// A name is excluded when it ends with any valid exclusion entry, starts with "SSD_" when
      /// that exact entry is listed, or starts with "WIN" and ends with "BMP". For example,
      /// "WINLOGO.BMP" is excluded even with no list at all. Excluded names are reported neither as
      /// deleted nor as modified.
      /// </summary>
      internal bool ShouldExcludeFile(string strFileName)
      {
         bool bExclude = false;
         string strFileNameAllCaps = strFileName.ToUpper();
         if (m_astrExcludedFiles != null)
         {
            foreach (string strExcludedFile in m_astrExcludedFiles)
            {
               if (Strings.IsValidString(strExcludedFile))
               {
                  if (strFileNameAllCaps.EndsWith(strExcludedFile))
                  {
                     bExclude = true;
                     break;
                  }

                  // This code is required to make sure that 
                  // SSD files are not included in runtime
                  if (strExcludedFile.Equals("SSD_"))
                  {
                     // The "SSD_" entry also works as a prefix, so "SSD_MAIN.XML" is excluded even
                     // though it does not end with "SSD_".
                     if (strFileNameAllCaps.StartsWith(strExcludedFile))
                     {
                        bExclude = true;
                        break;
                     }
                  }
               }
            }
         }

         //do not deploy the windows background bitmaps (WIN*.BMP)
         if (strFileNameAllCaps.StartsWith("WIN") && strFileNameAllCaps.EndsWith("BMP"))
         {
            bExclude = true;
         }

         return bExclude;
      }

      /// <summary>
      /// The lists are cleared first so one run never mixes with the previous result. On cancel
      /// they are cleared again, so callers see an empty diff rather than a partial one.
      /// </summary>
      internal void FindDiffgram(DirectoryInfo srcFolder, DirectoryInfo destFolder)
      {
         ClearDiffgram();

         bool bOpCancelled = FindDiffgramInternal(srcFolder, destFolder);
                  
         if (bOpCancelled == true)
         {
            ClearDiffgram();
            Logger.LogTrace("FindDiffgram : Operation cancelled.");
         }
         else
         {
            DumpDiffgram();
         }
      }

      /// <summary>
      /// Logging only, but reading the properties here also leaves each list sorted in place.
      /// </summary>
      internal void DumpDiffgram()
      {
         Logger.LogTrace("Deleted Folders :");
         foreach (string strDeletedFolder in DeletedFolders)
         {
            Logger.LogTrace(TRACE_TAB + strDeletedFolder);
         }
         Logger.LogTrace("Created Folders :");
         foreach (string strCreatedFolder in CreatedFolders)
         {
            Logger.LogTrace(TRACE_TAB + strCreatedFolder);
         }
         Logger.LogTrace("Deleted Files :");
         foreach (string strDeletedFile in DeletedFiles)
         {
            Logger.LogTrace(TRACE_TAB + strDeletedFile);
         }
         Logger.LogTrace("Modified Files :");
         foreach (string strModifiedFile in ModifiedFiles)
         {
            Logger.LogTrace(TRACE_TAB + strModifiedFile);
         }
      }
      private void ClearDiffgram()
      {
         m_lstDeletedFolders.Clear();
         m_lstCreatedFolders.Clear();
         m_lstDeletedFiles.Clear();
         m_lstModifiedFiles.Clear();
      }

      /// <summary>
      /// Runs the four scans for one folder pair, then recurses into each source subfolder paired
      /// with the same-named destination path, which may not exist. Only source subfolders are
      /// descended, so a destination-only folder is reported once as deleted and its contents are
      /// not listed. When a source subfolder has no destination counterpart, the deletion scans
      /// skip it, while its subfolders are reported as created and all its files as modified.
      /// Returns true once the cancel flag is seen, which stops the remaining siblings.
      /// </summary>
      private bool FindDiffgramInternal(DirectoryInfo srcFolder, DirectoryInfo destFolder)
      {
         bool bOpCancelled = OperationCancelled;
         if (!bOpCancelled)
         {
            FindDeletedFolders(srcFolder, destFolder);
            FindCreatedFolders(srcFolder, destFolder);
            FindDeletedFiles(srcFolder, destFolder);
            FindModifiedFiles(srcFolder, destFolder);

            foreach (DirectoryInfo subDir in srcFolder.GetDirectories())
            {
               bOpCancelled = FindDiffgramInternal(subDir, new DirectoryInfo(Path.Combine(destFolder.FullName, subDir.Name)));
               if (bOpCancelled)
               {
                  break;
               }
            }
         }

         return bOpCancelled;
      }

      /// <summary>
      /// Strips the base prefix case-insensitively and then any leading separator. For example,
      /// "C:\SRC\A\B.TXT" with base "C:\SRC" becomes "\A\B.TXT" and then "A\B.TXT". A path not
      /// under the base is returned unchanged.
      /// </summary>
      private string ExtractRelativePath(string strAbsolutePath, string strBaseFolderPath)
      {
         string strRelativePath = strAbsolutePath;

         if (strAbsolutePath.ToUpper().StartsWith(strBaseFolderPath.ToUpper()) == true)
         {
            strRelativePath = strRelativePath.Remove(0, strBaseFolderPath.Length);
            strRelativePath = strRelativePath.TrimStart(Path.DirectorySeparatorChar);
         }

         return strRelativePath;
      }

      /// <summary>
      /// Files count as identical when both exist and their UTC last write times and attributes
      /// (ignoring NotContentIndexed) match; size and content are not compared. A missing
      /// destination therefore makes a source file count as modified.
      /// </summary>
      private bool AreFilesIdentical(System.IO.FileInfo srcFile, System.IO.FileInfo destFile)
      {
         bool bRetVal = false;

         if (CheckPathExists(destFile.FullName) == true &&
            CheckPathExists(srcFile.FullName) == true &&
            srcFile.LastWriteTimeUtc == destFile.LastWriteTimeUtc &&
            CompareAttributes(srcFile.Attributes, destFile.Attributes) == true)
         {
            bRetVal = true;
         }

         return bRetVal;
      }

      /// <summary>
      /// Lists destination subfolders that have no same-named source subfolder; nothing is listed
      /// when the destination folder itself does not exist.
      /// </summary>
      private void FindDeletedFolders(DirectoryInfo srcFolder, DirectoryInfo destFolder)
      {
         if (CheckPathExists(destFolder.FullName) == true)
         {
            foreach (DirectoryInfo folder in destFolder.GetDirectories())
            {
               if (CheckPathExists(Path.Combine(srcFolder.FullName, folder.Name)) == false)
               {
                  string strRelativePath = ExtractRelativePath(folder.FullName, m_strDestFolderPath);
                  m_lstDeletedFolders.Add(strRelativePath);
               }
            }
         }
      }

      /// <summary>
      /// The reverse of FindDeletedFolders, with paths made relative to the source root.
      /// </summary>
      private void FindCreatedFolders(DirectoryInfo srcFolder, DirectoryInfo destFolder)
      {
         if (CheckPathExists(srcFolder.FullName))
         {
            foreach (DirectoryInfo folder in srcFolder.GetDirectories())
            {
               if (CheckPathExists(Path.Combine(destFolder.FullName, folder.Name)) == false)
               {
                  string strRelativePath = ExtractRelativePath(folder.FullName, m_strSrcFolderPath);
                  m_lstCreatedFolders.Add(strRelativePath);
               }
            }
         }
      }

      private void FindDeletedFiles(DirectoryInfo srcFolder, DirectoryInfo destFolder)
      {
         if (CheckPathExists(destFolder.FullName) == true)
         {
            foreach (FileInfo file in destFolder.GetFiles())
            {
               // Excluded names are skipped before the existence check, so an excluded destination
               // file is never reported as deleted.
               if (ShouldExcludeFile(file.Name) == false)
               {
                  if (CheckPathExists(Path.Combine(srcFolder.FullName, file.Name)) == false)
                  {
                     string strRelativePath = ExtractRelativePath(file.FullName, m_strDestFolderPath);
                     m_lstDeletedFiles.Add(strRelativePath);
                  }
               }
            }
         }
      }

      /// <summary>
      /// Each non-excluded source file is paired with the same name in the destination folder. If
      /// the destination folder does not exist, every such file is listed.
      /// </summary>
      private void FindModifiedFiles(DirectoryInfo srcFolder, DirectoryInfo destFolder)
      {
         if (CheckPathExists(srcFolder.FullName))
         {
            foreach (FileInfo srcFile in srcFolder.GetFiles())
            {
               if (ShouldExcludeFile(srcFile.Name) == false)
               {
                  string strDestFullFileName = Path.Combine(destFolder.FullName, srcFile.Name);
                  FileInfo destFile = new System.IO.FileInfo(strDestFullFileName);
                  if (AreFilesIdentical(srcFile, destFile) == false)
                  {
                     string strRelativePath = ExtractRelativePath(srcFile.FullName, m_strSrcFolderPath);
                     m_lstModifiedFiles.Add(strRelativePath);
                  }
               }
            }
         }
      }

      /// <summary>
      /// File.GetAttributes works on files and folders alike, so this answers for either. Only
      /// not-found errors give false; other errors, such as access denial, propagate to the caller.
      /// </summary>
      private bool CheckPathExists(string strPath)
      {
         try
         {
            File.GetAttributes(strPath);
         }
         catch (FileNotFoundException)
         {
            return false;
         }
         catch (DirectoryNotFoundException)
         {
            return false;
         }

         return true;
      }

      /// <summary>
      /// NotContentIndexed is masked off both sides, so two files that differ only in that flag
      /// compare equal. For example, Archive|NotContentIndexed against Archive becomes Archive ==
      /// Archive.
      /// </summary>
      private bool CompareAttributes(FileAttributes srcFileAttrib, FileAttributes destFileAttrib)
      {
         //do not compare files if there is only a difference in the indexed attribute.
         if ((srcFileAttrib & FileAttributes.NotContentIndexed) == FileAttributes.NotContentIndexed)
         {
            srcFileAttrib &= ~FileAttributes.NotContentIndexed;
         }

         if ((destFileAttrib & FileAttributes.NotContentIndexed) == FileAttributes.NotContentIndexed)
         {
            destFileAttrib &= ~FileAttributes.NotContentIndexed;
         }

         return (srcFileAttrib == destFileAttrib);
      }

      #endregion
   }

}
