using System;
using System.IO;
using System.Diagnostics;
using System.Threading;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.IO.Compression;


namespace GALDELIX
{
    /// <summary>
    /// Потокобезопасный журнал событий на основе отдельного потока
    /// </summary>
    class EventLogger
    {
        /// <summary>
        /// The numeric value is used both as the worker index and as the bit in mv_WorkingFlags, so
        /// values must stay in 0..2 to match the three-element namefiles.
        /// </summary>
        public enum EventTypeEnum : int
        {
           Info = 2,
           Warning= 1,
           Error= 0,
        };

        const int C_ReportQueueCapacity = 32;                       // ёмкость очереди 



        //-----------------------------------------------------------------------------------------------------рабочие данные
        protected string[] namefiles;
        /// <summary>
        /// Bit i set means worker i should keep running. It is volatile so workers see the clear
        /// made by S_DoneLogger.
        /// </summary>
        protected volatile uint mv_WorkingFlags;    // флаг работы потока
        protected Thread[] m_Workers;               // потоки выполняющие обработку
        protected List<string>[] m_WorkersQueue;    // очереди для обмена
        protected static double S_WatcherFrequency = Stopwatch.Frequency; // пересчет текущего времени в секунды
        private static EventLogger S_MyInstanceRef = null;
        protected static long S_InitTicks;              // отсчеты инициализации
        protected static DateTime S_InitDate;              // дата инициализации

        //-----------------------------------------------------------------------------------------------------входные параметры
        public readonly string StorageDirectory;             // каталог где  сохраняются журналы событий
        protected readonly long m_MaxSizeOfFiles;             //максимальный размер файла с журналом, после чего он сохраняется в архив
        protected readonly int LogLevel;                     // уровень ведения журнала, чем больше, тем подробнее log


        /// <summary>
        /// Конструктор журналирования
        /// </summary>
        /// <param name="logLevel"></param>
        /// <param name="_StorageDirectory"></param>
        /// <param name="_MaxSizeOfFiles"></param>

        protected EventLogger(int logLevel, string _StorageDirectory,int _MaxSizeOfFiles)
        {
       
            StorageDirectory = _StorageDirectory;
            m_MaxSizeOfFiles = _MaxSizeOfFiles;


            // Index matches EventTypeEnum: 0 Error, 1 Warning, 2 Info. A higher level enables more
            // files, and a null entry means no worker for that type.
            namefiles=new string[3];
            LogLevel = logLevel;

            if (logLevel > 0)
                namefiles[0] = Path.Combine( _StorageDirectory, "Error.txt" );  // критические сообщения об ошибках
            if (logLevel > 1)
                namefiles[1] = Path.Combine( _StorageDirectory, "Warning.txt" );
            if (logLevel > 2)
                namefiles[2] = Path.Combine(_StorageDirectory, "Info.txt");

        }


        /// <summary>
        /// Открыть все файлы для журналирования
        /// </summary>
        protected string OpenFiles()
        {
            string ret = null;
            try
            {

                // Bits are set one at a time before each thread starts, so a thread never sees its
                // own flag cleared at startup.
                mv_WorkingFlags = 0;

                if (!Directory.Exists( StorageDirectory ))
                    Directory.CreateDirectory( StorageDirectory );


                if (Directory.Exists( StorageDirectory ))
                {
                    // открываем потоки
                    m_Workers = new Thread[namefiles.Length];
                    m_WorkersQueue = new List<string>[namefiles.Length];

                    for (int i = 0; i < namefiles.Length; i++)
                    {
                        if (!string.IsNullOrEmpty( namefiles[i] ))
                        {
                            m_WorkersQueue[i] = new List<string>( C_ReportQueueCapacity ); // очередь источник
                            // Threads are foreground, so the process does not exit until
                            // S_DoneLogger clears the flags and the threads end.
                            m_Workers[i] = new Thread( LoggingThread_Impl );
                            m_Workers[i].IsBackground = false;
                            mv_WorkingFlags = mv_WorkingFlags | (1u << i);
                            m_Workers[i].Start( new Tuple<object,int>( namefiles[i] , i ) );                              // запускаем поток

                        }
                    }
                }
            } catch (Exception ex)
            {
                ret = ex.Message;
                // нет прав или недоступно
            }
            return ret;



        }


       /// <summary>
       /// Assumes OpenFiles created m_Workers. A null msg only wakes the worker, which is how
       /// shutdown interrupts its wait.
       /// </summary>
       protected void AddLog_Internal(EventTypeEnum type, string msg)
        {
            int n = (int)type;
            // Types disabled by LogLevel have a null worker, and their messages are dropped.
            if (m_Workers[n] != null)
            {

                    if (!string.IsNullOrEmpty( msg ))
                    {
                        // конвертируем время
                        double timer = (Stopwatch.GetTimestamp() - S_InitTicks) / S_WatcherFrequency;
                        DateTime dt = DateTime.Now;
                        string data = string.Format( "{0} ({1:N3}) -> ", dt.ToString( "yyyy.MM.dd HH:mm:ss" ), timer );
                        string data_msg = data + msg;

                        var threadQueue = m_WorkersQueue[n];

                        lock (threadQueue)
                        {
                            // Pulse must happen inside the lock, or Monitor throws
                            // SynchronizationLockException.
                            m_WorkersQueue[n].Add( data_msg );
                            // очередь не пуста, будим рабочий поток
                            System.Threading.Monitor.Pulse( m_WorkersQueue[n] );
                        }
                    }
                    else
                    {
                        // пустое сообщение, нечего писать. Просто будим рабочий поток, вдруг он дал тайм-аут
                        var threadQueue = m_WorkersQueue[n];

                        lock (threadQueue)
                        {
                            System.Threading.Monitor.Pulse( m_WorkersQueue[n] );
                        }

                    }
                
            }
         
        }


        /// <summary>
        /// Проверить флаги
        /// </summary>
        bool IsWorking(uint flag)
        {
           return (mv_WorkingFlags & flag) != 0;
        }


        /// <summary>
        /// Упаковать и отправить файл в архив
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        StreamWriter PackFileAndOpenNew(string filename)
        {
            // Rotates an existing file that is already at the size limit before appending. The
            // archive name carries the minute, so two rotations within one minute collide on
            // File.Create.
            FileInfo fileinfo = new FileInfo( filename );
            if (fileinfo.Exists && fileinfo.Length >= m_MaxSizeOfFiles)
            {
                //   pack files

                string dir = Path.GetDirectoryName( filename );
                string fileExtension = Path.GetExtension( filename );
                string fName = Path.GetFileName( filename );
                string packFileArchive = Path.Combine( dir, fName + "_" + DateTime.Now.ToString( "yyyy-MM-dd_HHmm" ) + fileExtension + ".gzip");


                FileStream infile = fileinfo.OpenRead();
                // Closing the GZipStream also closes the created FileStream because leaveOpen is
                // false.
                GZipStream gzip_outmemory = new GZipStream( File.Create( packFileArchive ), CompressionMode.Compress, false );
                infile.CopyTo( gzip_outmemory );
                gzip_outmemory.Close();
                infile.Close();

                // Deleted only after the compressed copy is closed.
                fileinfo.Delete();
                fileinfo = new FileInfo( filename );
            }

            // AppendText creates the file if it is missing.
            return fileinfo.AppendText();
        }









        // реализация рабочего потока по сбору данных
        private void LoggingThread_Impl(object arg)
        {
            Tuple<object,int> arguments = arg as Tuple<object,int>;
            int index = arguments.Item2;
            // Same bit that OpenFiles set for this index.
            uint flagIndex = 1u << index;
            string filename = arguments.Item1 as string;
       
            StreamWriter logFile = null;

            // локальная очередь
            List<string> LocalQueue = new List<string>( C_ReportQueueCapacity );

            try
            {
               // открываем файл для дополнения
                logFile = PackFileAndOpenNew( filename );
                

                while (IsWorking( flagIndex ))
                {
                    // цикл
                    // захватываем мьютекс и собираем все сообщения, которые в данный момент есть в очереди
                    lock (m_WorkersQueue[index])
                    {
                        if (m_WorkersQueue[index].Count != 0)
                        {
                            LocalQueue.AddRange( m_WorkersQueue[index] );    // забираем все, что накопилось в очереди
                            m_WorkersQueue[index].Clear();                 //  чистим
                        }
                        else
                        {
                            // Wait releases the lock and reacquires it before returning. The
                            // timeout of 10 s lets the loop recheck the working flag even without
                            // a pulse.
                            if (System.Threading.Monitor.Wait( m_WorkersQueue[index], 10000 )) // мьютекс освобождается на время ожидания
                            {
                                // Re-entering a lock already held by this thread is allowed by
                                // Monitor, so this nested lock does not deadlock.
                                lock (m_WorkersQueue[index])
                                {
                                    if (m_WorkersQueue[index].Count != 0)   // мьютекс захватили, проверям если в очереди и есть что, то берем
                                    {
                                        LocalQueue.AddRange( m_WorkersQueue[index] );    // забираем все, что накопилось в очереди
                                        m_WorkersQueue[index].Clear();                 //  чистим очередь
                                    }
                                }
                            }

                        }
                    }
                    // освободили мьютекс и обрабатываем данные
                    if (LocalQueue.Count != 0)
                    {
                        // Writing happens outside the lock so producers are not blocked by disk
                        // I/O.
                        for (int i = 0; i < LocalQueue.Count; i++)
                        {
                            logFile.WriteLine( LocalQueue[i] );                // записываем сообщение в журнал
                        }

                        logFile.Flush();

                        LocalQueue.Clear();
                        // проверяем размер файла
                        if (logFile.BaseStream.Length >= m_MaxSizeOfFiles)
                        {
                            // Rotation after a batch lets a file grow past the limit by up to one
                            // batch.
                            logFile.Close();
                            logFile.Dispose();
                            logFile = PackFileAndOpenNew( filename );

                        }



                    }


                }

                // после остановки дописываем то, что осталось в очереди
                lock (m_WorkersQueue[index])
                {
                    LocalQueue.AddRange( m_WorkersQueue[index] );
                    m_WorkersQueue[index].Clear();
                }
                for (int i = 0; i < LocalQueue.Count; i++)
                {
                    logFile.WriteLine( LocalQueue[i] );
                }
                logFile.Flush();
                LocalQueue.Clear();
            }


            catch (Exception ex)
            {
                // произошло какое-то нештатное исключение, отразим это в журнале
                if (logFile != null)
                    logFile.WriteLine( DateTime.Now + "-> " + ex.Message );
            }
            finally
            {
                // поток закончил свою работу закрываем журнал
                if (logFile != null)
                {
                    // A note is written only if the local list had to grow past its initial
                    // capacity.
                    if (C_ReportQueueCapacity != LocalQueue.Capacity)
                    {
                        logFile.WriteLine( DateTime.Now + "->Работа потока завершена. Емкость контейнера очереди: " + LocalQueue.Capacity+"\r\n" );
                    }
                    logFile.Close();
                    logFile = null;
                }
            }


        }

  







        //---------------------------------------------
        // Статусследующий в одном экземпляре

        /// <summary>
        /// Инициализация журнала, ведеие глобального журнала
        /// </summary>
        /// <param name="logLevel">Уровень ведения журнала 0-ни чего 1-ошибки 2-предупреждения  3-все сообщения</param>
        /// <param name="programName">имя программы (будет вставлено в путь к каталогу с журналом)</param>
        /// <param name="dumpToDesktopDir">записать на рабочий стол(если нет то в папку документов)</param>
        /// <param name="maxSizeOfFile">максимальный размер журнала, выше которого он архивируется</param>
        /// <returns></returns>
        public static string Init(int logLevel, string programName, bool dumpToDesktopDir, int maxSizeOfFile)
        {
            // Only the first call creates the logger. Later calls return this text and change
            // nothing.
            string ret = "Объект уже инициализирован";
            if (S_MyInstanceRef == null)
            {
                S_InitTicks = Stopwatch.GetTimestamp();
                S_InitDate = DateTime.Now;

                string storageDirectory = Environment.GetFolderPath( dumpToDesktopDir ? Environment.SpecialFolder.DesktopDirectory : Environment.SpecialFolder.MyDocuments );
                // Path is <Desktop or Documents>\programName\Logs.
                storageDirectory =Path.Combine( storageDirectory, programName, "Logs" );
                // Level 0 or below creates no instance, so AddLog calls are ignored.
                if (logLevel > 0)
                {

                    S_MyInstanceRef = new EventLogger( logLevel, storageDirectory, maxSizeOfFile );
                    // Returns null on success, otherwise the exception message.
                    ret = S_MyInstanceRef.OpenFiles();
                    if (S_MyInstanceRef.m_Workers == null)
                        S_MyInstanceRef = null;
                }
                else
                    ret = "Ведение логов не включено";
            }
            return ret;
            
        }

       public static void AddLog(EventTypeEnum type, string msg)
        {
            if (S_MyInstanceRef != null)
                S_MyInstanceRef.AddLog_Internal( type, msg );
        }

       public static void AddLog(EventTypeEnum type, string moduleId,string msg)
        {
            if (S_MyInstanceRef != null)
                S_MyInstanceRef.AddLog_Internal(type, moduleId+": "+msg);
        }


        /// <summary>
        /// закрываем свои межпоточные использования
        /// </summary>
        public static void S_DoneLogger()
        {
            if (S_MyInstanceRef != null)
            {
                // будим потоки
               EventTypeEnum[] names =System.Enum.GetValues( typeof( EventTypeEnum ) ) as EventTypeEnum [];
                if (names!=null)
                for (int i = 0; i < names.Length; i++)
                {
                    // Clears the flag before the wake-up pulse, so the woken worker sees the stop
                    // request and leaves its loop.
                    S_MyInstanceRef.mv_WorkingFlags &= ~(1u << (int)names[i]);
                    S_MyInstanceRef.AddLog_Internal( names[i], null );
                }

                // закрываем все потоки
                for (int i = 0; i < S_MyInstanceRef.m_Workers.Length; i++)
                {
                    if (S_MyInstanceRef.m_Workers[i] != null)
                    {
                        S_MyInstanceRef.m_Workers[i].Join();
                        S_MyInstanceRef.m_Workers[i] = null;
                    }
                }
                S_MyInstanceRef = null;
            }


        }

    }
}
