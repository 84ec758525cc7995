/*
 * Loads FIAS address items from several XML files in parallel and merges them into the shared
 * FIASCollection singleton. Percentage progress is reported through ProgressChanged. Each file is
 * deserialized on its own task, and Load waits for all tasks before appending their lists in file
 * order. Progress counts two steps per file: one when its read ends and one when its items are
 * merged.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;
using SPO.DataClass;

namespace SPO.Main
{
    public class FiasLoader
    {
        private int m_Total;
        private int m_Step;

        public event ProgressChangedEventHandler ProgressChanged;

        private void UpdateProgress()
        {
            var handler = ProgressChanged;
            if (handler != null)
            {
                // Integer percent of steps done. For example, 3 files give a total of 6, so the
                // third step reports 50. Interlocked stops concurrent file tasks from losing
                // increments. With no subscriber the counter is not advanced. The handler runs on
                // the calling thread with a null sender.
                var precent = m_Total > 0 ? (Interlocked.Increment(ref m_Step)*100)/m_Total : 0;
                var args = new ProgressChangedEventArgs(precent, null);
                handler(null, args);
            }
        }

        /// <summary>
        /// Асинхронно загружает список файлов ФИАС
        /// </summary>
        /// <param name="files"></param>
        /// <returns></returns>
        public Task<FIASCollection> LoadAsync(string[] files)
        {
            UpdateProgress();
            return Task<FIASCollection>.Factory.StartNew(() =>
            {
                return Load(files);
            });
        }

        /// <summary>
        /// Загружает список файлов ФИАС
        /// </summary>
        /// <param name="files"></param>
        /// <returns></returns>
        public FIASCollection Load(string[] files)
        {
            m_Total = files.Length*2;
            m_Step = 0;

            var result = FIASCollection.Instance;
            var tasks = new List<Task<List<FIASItem>>>();

            foreach (var file in files)
            {
                tasks.Add(LoadFile(file));
            }
            // If any file fails to open or deserialize, WaitAll throws an AggregateException and
            // this call merges nothing.
            Task.WaitAll(tasks.ToArray());
            foreach (var task in tasks)
            {
                result.AddRange(task.Result);
                UpdateProgress();
            }
            return result;
        }

        /// <summary>
        /// Загружает файл ФИАС
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        private Task<List<FIASItem>> LoadFile(string file)
        {
            return Task<List<FIASItem>>.Factory.StartNew(() =>
            {
                try
                {
                    var xs = new XmlSerializer(typeof(List<FIASItem>));
                    using (Stream st = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        return (List<FIASItem>)xs.Deserialize(st);
                    }
                }
                finally
                {
                    UpdateProgress();
                }
            });
        }

    }
}
