/*
 * Mirrors files from a source directory tree into a local cache tree and hands back read streams.
 * GetFile compares the two copies by last-write time and length; when they match it opens the
 * cached copy, and otherwise it opens the source and queues a thread-pool copy into the cache.
 * FileSync performs the compare and the copy, resuming from the cached file's length when the
 * cache is shorter, and stamps the copy with the source's write time. Disposing either object sets
 * a flag that stops a copy in progress after its current block.
 */
using System;
using System.IO;
using System.Threading;

namespace ValreNex.OptionNavigator.Client.Test
{
    public class FileCache : IDisposable
    {
        private bool m_bShutdown;
        private readonly string m_strCacheRoot = "";
        private readonly string m_strSourceRoot = "";
        /// <summary>
        /// A single FileSync is shared by every background copy, and its stop flag is what Dispose
        /// sets.
        /// </summary>
        private FileSync m_sync = new FileSync();

        public FileCache(string sourceRoot, string cacheRoot)
        {
            m_strCacheRoot = cacheRoot;
            m_strSourceRoot = sourceRoot;
            // The trailing backslash matters because GetFile removes exactly the source root's
            // length from each path and appends the remainder straight onto the cache root.
            if (!m_strCacheRoot.EndsWith("\\"))
                m_strCacheRoot += "\\";
            if (!m_strSourceRoot.EndsWith("\\"))
                m_strSourceRoot += "\\";
        }

        public void Dispose()
        {
            m_sync.Dispose();
        }

        /// <summary>
        /// Search local cache before accessing source.
        /// </summary>
        /// <param name="sourceFile"></param>
        /// <param name="cache">If cache then file is copied to local if not already exists.</param>
        /// <returns></returns>
        public FileStream GetFile(string sourceFile, bool cache = true)
        {
            // Get path information
            string fileName = sourceFile.Substring(m_strSourceRoot.Length);
            // With source root \\data.example\x\ and cache root d:\x\, a file under Daily Data in
            // the source maps to the same relative path under d:\x\.
            string cacheName = m_strCacheRoot + fileName;
            string cacheDir = Path.GetDirectoryName(cacheName);

            if (!Directory.Exists(cacheDir))
            {
                Directory.CreateDirectory(cacheDir);
            }

            FileSync.Compare fileComp = FileSync.CompareFiles(sourceFile, cacheName);
            if (fileComp == FileSync.Compare.Same)
            {
                // When cache is false, a matching cached copy is ignored and the source is opened.
                if (cache)
                {
                    return File.OpenRead(cacheName);
                }
            }

            // A missing source throws even when a cached copy exists.
            if (fileComp == FileSync.Compare.SourceMissing)
            {
                throw new FileNotFoundException();
            }

            // Copy the missing file to the local cache, in background, and return the source stream.
            if (cache)
            {
                // The copy runs on a thread-pool thread while the caller reads the source.
                // DestinationMissing, DifferentDates and both length mismatches all reach this
                // point.
                ThreadPool.QueueUserWorkItem(OnCacheFile, sourceFile);
            }

            return File.OpenRead(sourceFile);
        }

        /// <summary>
        /// An exception from the copy is caught and discarded; the next GetFile call compares again
        /// and queues another copy.
        /// </summary>
        private void OnCacheFile(object state)
        {
            try
            {
                string sourceName = (string)state;
                // Path.Combine with the cache root yields the same path GetFile computed for the
                // cached name.
                string destinationFile = Path.Combine(m_strCacheRoot, sourceName.Substring(m_strSourceRoot.Length));
                m_sync.CopyFile(sourceName, destinationFile);
            }
            catch(Exception err)
            {
                err.ToString();
            }
        }
    }

    public class FileSync : IDisposable
    {
        /// <summary>
        /// CompareFiles checks missing files first, then write times, then lengths, so a date
        /// mismatch is reported ahead of any length difference.
        /// </summary>
        public enum Compare
        {
            Same = 0,
            SourceShort,
            DestinationShort,
            DifferentDates,
            SourceMissing,
            DestinationMissing
        }

        /// <summary>
        /// Set by Dispose and checked after each block, so a copy in progress stops early.
        /// </summary>
        private bool m_bStop;

        #region IDisposable Members

        public void Dispose()
        {
            m_bStop = true;
        }

        #endregion

        public static Compare CompareFiles(string sourceFile, string destinationFile)
        {
            if (!File.Exists(sourceFile))
            {
                return Compare.SourceMissing;
            }
            if (!File.Exists(destinationFile))
            {
                return Compare.DestinationMissing;
            }

            DateTime sourceDate = File.GetLastWriteTime(sourceFile);
            DateTime destDate = File.GetLastWriteTime(destinationFile);
            if (sourceDate != destDate)
            {
                return Compare.DifferentDates;
            }

            FileInfo sourceInfo = new FileInfo(sourceFile);
            FileInfo destInfo = new FileInfo(destinationFile);
            if (sourceInfo.Length > destInfo.Length)
            {
                return Compare.DestinationShort;
            }
            if (sourceInfo.Length < destInfo.Length)
            {
                return Compare.SourceShort;
            }

            return Compare.Same;
        }


        /// <summary>
        /// Appends from the current length of the destination, which resumes a partial copy; if the
        /// destination is longer or dated differently it is deleted first and copied again.
        /// </summary>
        public void CopyFile(string sourceFile, string destinationFile)
        {
            Compare compare = CompareFiles(sourceFile, destinationFile);
            if (compare == Compare.Same)
                return;

            // DestinationShort and DestinationMissing fall to the default case.
            switch (compare)
            {
                case Compare.DifferentDates:
                case Compare.SourceShort:
                    {
                        File.Delete(destinationFile);
                        break;
                    }
                case Compare.SourceMissing:
                    {
                        throw new ArgumentException("Source file missing.");
                    }
                default:
                    break;
            }

            FileStream destination = null;
            // The source write time is captured before copying and applied to the destination in
            // the finally block. A stopped partial copy therefore carries the source date, so the
            // next compare matches dates, reports DestinationShort and resumes.
            DateTime dateUpdated = File.GetLastWriteTime(sourceFile);
            try
            {
                using (FileStream source = File.OpenRead(sourceFile))
                {
                    if (!File.Exists(destinationFile))
                    {
                        destination = File.Create(destinationFile);
                    }
                    else
                    {
                        destination = File.OpenWrite(destinationFile);
                    }

                    // Seeking to the end returns the existing length, which becomes the resume
                    // offset; with 8192 bytes already cached, reading starts at source byte 8192.
                    long lOffset = destination.Seek(0, SeekOrigin.End);
                    source.Seek(lOffset, SeekOrigin.Begin);
                    byte[] bytes = new byte[4096];
                    while (lOffset < source.Length)
                    {
                        int iBytesRead = source.Read(bytes, 0, 4096);
                        destination.Write(bytes, 0, iBytesRead);
                        lOffset += iBytesRead;

                        if (m_bStop)
                        {
                            break;
                        }

                        destination.Flush();
                    }
                }
            }
            finally
            {
                destination.Close();
                File.SetLastWriteTime(destinationFile, dateUpdated);
            }
        }

    }
}
