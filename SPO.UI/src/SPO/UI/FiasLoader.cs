using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;
using SPO.ControlLibraryGreen;
using SPO.DataClass;

namespace SPO.UI
{
    /// <summary>
    /// Загрузчик коллекций ФИАС
    /// </summary>
    public class FiasLoader : IWorkInProgress
    {
        /// <summary>
        /// m_Total is the number of files; m_Step counts finished ones and is incremented
        /// atomically for each progress report.
        /// </summary>
        private int m_Total;
        
        private int m_Step;
        
        private FIASCollection collection;

        /// <summary>
        /// Static lock: the shared collection is filled from several tasks, and all loader
        /// instances add to the same singleton.
        /// </summary>
        private static object door = new object();

        /// <summary>
        /// Промежуточная информация по выполнению долговременной операции.
        /// </summary>
        public event ProgressChangedEventHandler ProgressChanged;

        private TaskScheduler ui;

        /// <summary>
        /// Конструктор
        /// </summary>
        public FiasLoader()
        {
            // Must be constructed on the UI thread, so that continuations posting progress and
            // results run there.
            this.ui = TaskScheduler.FromCurrentSynchronizationContext();
            collection = FIASCollection.Instance;
        }

        /// <summary>
        /// Обновление состояния выполнения долговременной операции
        /// </summary>
        void UpdateProgress()
        {
            if (ProgressChanged != null)
            {
                // Integer division happens before Math.Round, so the percentage is truncated: 2 of
                // 3 files gives 66. The initial call from LoadAsync also increments m_Step, so
                // with 3 files reports reach 33, 66, 100 before the last file.
                int persentComplete = this.m_Total > 0 ? (int)Math.Round((double)(Interlocked.Increment(ref m_Step) * 100 / this.m_Total), 0) : 0;
                ProgressChangedEventArgs progress = new ProgressChangedEventArgs(persentComplete, null);
                ProgressChanged(null, progress);
            }
        }

        /// <summary>
        /// Синхронный процесс загрузки коллекций ФИАС
        /// </summary>
        /// <param name="files">Пути к файлам с даннми</param>
        /// <returns></returns>
        public FIASCollection Load(string[] files)
        {
            // Load starts one task per file and waits for all of them before returning the
            // shared collection.
            m_Total = files.Length;
            m_Step = 0;
            
            List<Task<List<FIASItem>>> tasks = new List<Task<List<FIASItem>>>();
            
            foreach (var file in files)
            {
                tasks.Add(LoadFile(file));
            }

            Task.WaitAll(tasks.ToArray());

            return this.collection;
        }

        /// <summary>
        /// Асинхронный процесс загрузки коллекции ФИАС
        /// </summary>
        /// <param name="globals">Глобальные переменные</param>
        /// <param name="files">Пути к файлам с даннми</param>
        public void LoadAsync(GlobalData globals, string[] files)
        {
            UpdateProgress();

            Task<FIASCollection> task = Task<FIASCollection>.Factory.StartNew(() => Load(files));

            // Runs on the UI scheduler so the global list is assigned on the UI thread.
            task.ContinueWith((TaskResult) =>
            {
                globals.FIASList = TaskResult.Result; ;
            }
                , this.ui);   
        }

        /// <summary>
        /// Асинхронная загрузка элемента ФИАС
        /// </summary>
        /// <param name="file">Путь к элементу</param>
        /// <returns></returns>
        private Task<List<FIASItem>> LoadFile(string file)
        {
            var task = Task<List<FIASItem>>.Factory.StartNew(() =>
            {
                XmlSerializer deserializer = new XmlSerializer(typeof(List<FIASItem>));
                // FileShare.Read lets other readers open the same file at the same time.
                using (Stream couplerFile = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    List<FIASItem> result = (List<FIASItem>)deserializer.Deserialize(couplerFile);

                    lock (door)
                    {
                        this.collection.AddRange(result);
                    }

                    return result;
                }
            });

            // Progress is raised on the UI thread after each file task ends, whether it succeeded
            // or failed.
            task.ContinueWith(result => {
                UpdateProgress();

            }, CancellationToken.None, TaskContinuationOptions.None, this.ui);

            return task;
        }
    }
}
