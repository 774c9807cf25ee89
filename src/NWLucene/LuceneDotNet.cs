/*
 * Removes a file's documents from two Lucene indexes, the current one and the history one, whose
 * paths are set at construction. Each document is found by a term on keyField equal to the file's
 * full path, so the key field must have been indexed with exactly that path.
 */
using System.IO;
using Lucene.Net.Index;
using Lucene.Net.Store;
using Lucene.Net.Util;

namespace NWLucene
{
    /// <summary>
    /// 文件的全文索引：索引目录与历史索引目录中的文档以文件的完整路径为键
    /// </summary>
    public class LuceneDotNet
    {
        private readonly string indexPath;
        private readonly string historyPath;

        public LuceneDotNet(string indexPath, string historyPath)
        {
            this.indexPath = indexPath;
            this.historyPath = historyPath;
        }

        /// <summary>
        /// 从索引与历史索引中删除文件 file 的文档(键字段为 keyField)
        /// </summary>
        public void DelIndexFile(FileInfo file, string keyField)
        {
            foreach (string path in new string[] { indexPath, historyPath })
            {
                // A missing directory, or one without an index, is skipped, so a deletion does not
                // need both indexes to exist.
                if (!System.IO.Directory.Exists(path))
                    continue;
                using (FSDirectory dir = FSDirectory.Open(new DirectoryInfo(path)))
                {
                    if (!DirectoryReader.IndexExists(dir))
                        continue;
                    // No analyzer is passed because the writer only deletes by exact term; Commit
                    // makes the deletion visible before the writer is disposed.
                    using (IndexWriter writer = new IndexWriter(dir, new IndexWriterConfig(LuceneVersion.LUCENE_48, null)))
                    {
                        writer.DeleteDocuments(new Term(keyField, file.FullName));
                        writer.Commit();
                    }
                }
            }
        }
    }
}
