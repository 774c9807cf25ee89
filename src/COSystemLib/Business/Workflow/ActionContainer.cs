/*
 * Keeps one process-wide container of named actions behind a lazily created singleton; setInstance
 * swaps in any given object, and save writes the current object with BinaryFormatter to FilePath.
 * Creating, replacing and saving all take the same locker.
 */
using System;
using System.Collections;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace COSystemLib.Business.Workflow
{
    /// <summary>
    /// 流程动作容器(单例)，可保存到 FilePath 指定的文件，应用启动时从该文件恢复
    /// </summary>
    [Serializable]
    public class ActionContainer
    {
        private static ActionContainer instance;
        private static string filePath = string.Empty;
        private static readonly object locker = new object();

        /// <summary>
        /// Being an instance field, the table is part of what save serializes, so every stored
        /// action must itself be serializable.
        /// </summary>
        private Hashtable actions = new Hashtable();

        /// <summary>
        /// 保存文件的路径
        /// </summary>
        public static string FilePath
        {
            get { return filePath; }
            set { filePath = value; }
        }

        public static ActionContainer getInstance()
        {
            lock (locker)
            {
                if (instance == null)
                    instance = new ActionContainer();
                return instance;
            }
        }

        public static void setInstance(ActionContainer ac)
        {
            lock (locker)
            {
                instance = ac;
            }
        }

        /// <summary>
        /// 动作(名称 -> 动作对象)
        /// </summary>
        public Hashtable Actions
        {
            get { return actions; }
        }

        /// <summary>
        /// 保存到 FilePath
        /// </summary>
        public void save()
        {
            // With no path set, save does nothing and no file is written.
            if (string.IsNullOrEmpty(filePath))
                return;
            lock (locker)
            {
                // FileMode.Create truncates any earlier file, so each save replaces the whole
                // snapshot.
                using (FileStream fs = new FileStream(filePath, FileMode.Create, FileAccess.Write))
                {
                    new BinaryFormatter().Serialize(fs, this);
                }
            }
        }
    }
}
