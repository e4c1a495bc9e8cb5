using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;

namespace GALDELIX
{
    //-------------------------------------------------------------------------------------------------объяснение формата
    //  Header
    //  byte[]  16       GUID_container
    //  long    8        size of header
    // [ strings [ name, value]]
    //
    //  Data
    // byte data
    // byte[64] Hash
    abstract class FileContainer
    {
        /// <summary>
        /// Reused for GUID and hash reads. Its 512 bytes must cover the 16-byte GUID and the
        /// 64-byte block size used when hashing.
        /// </summary>
        protected byte[] m_IOBuffer = new byte[512];                // тратим лишний мусор, но класс ReadBytes(arrayCount) выделяет на лету память
        protected SHA512Managed m_hasher;                           // вычисление хэш-кода
        protected BinaryWriter m_ws;                                // запись в файл
        protected long m_BeginHeaderPos;                            // позиция для вставки значения длина заголовка
        protected long m_BeginDataPos;                              // позиция данных
        protected bool m_IsHeader;                                  // открыт заголовок или данные

        protected BinaryReader m_reader;                            // чтение файла
        private bool m_OpenedForRead = true;                        //флаг открытия
        protected long m_beginHashCodePos;                          // позция хэша
        public SortedList<string, string> TextDataFromHeader;       // текстовый заголовок после чтения

        protected readonly byte[] m_ContainerGUID;                  // GUID_Container


        protected abstract string ReadData(long endDataPos);

        /// <summary>
        /// Создать структуру  уникальным guid
        /// </summary>
        /// <param name="myGuid">Уникальный GuiID для класса</param>
        protected FileContainer(string myGuid)
        {
            // Guid.ToByteArray gives the 16 identifying bytes written at the start of each file.
            m_ContainerGUID = Guid.Parse( myGuid ).ToByteArray() ;
            m_hasher = new SHA512Managed();
        }


        /// <summary>
        ///  очистить буфер
        /// </summary>
        public void Dispose()
        {
            if (m_hasher!=null)  {
                m_hasher.Dispose();
                m_hasher =null;
            }

        }

        //-------------------------------------------------------------------------------------------------ЗАПИСЬ

        /// <summary>
        /// создать новый контейнер или вернуть текст ошибки
        /// </summary>
        /// <param name="fileName">Имя файла</param>
        /// <returns></returns>
        public string CreateContainer(string fileName)
        {
            string ret = null;
            try
            {
                FileStream fStream = File.Open( fileName, FileMode.Create, FileAccess.ReadWrite ); 
                // UTF-16 encoding applies to the length-prefixed strings written by AddToHeader,
                // and the reader must use the same encoding.
                m_ws = new BinaryWriter(fStream , System.Text.Encoding.Unicode);
                m_ws.Write( m_ContainerGUID );                                  // записываем идентификатор
                
                m_BeginHeaderPos = m_ws.BaseStream.Position;                    // запомнили позицию вставки длины заголовка
                // Writes an 8-byte placeholder. CloseHeader later overwrites it with the real
                // header length.
                m_ws.Write( m_BeginHeaderPos );                                 // зарезервировали место под длину заголовка
                m_IsHeader = true;
            }
            catch(Exception ex)
            {
                ret = ex.Message;
            }
            return ret;
            }

        /// <summary>
        ///  добавить в заголовок пары строк, которые можно будет прочитать
        /// </summary>
        public void AddToHeader(string name, string value)
        {
            if (m_ws != null)
            {
                // добавляем в заголовок данные 
                if (name == null) name = string.Empty;
                // Null becomes empty so every entry is a readable name/value pair.
                if (value == null) value = string.Empty;

                m_ws.Write( name );                                          // записали имя
                m_ws.Write( value );                                         // записали значение

            }
        }


        /// <summary>
        /// закрыть заголовок файла
        /// </summary>
        public void CloseHeader()
        {
            if (m_ws != null)
            {
                m_BeginDataPos = m_ws.BaseStream.Position;                      // запомнили текущую позицию почала данных
                // Length counts only the name/value strings. Example: data starting at 60 with the
                // placeholder at 16 gives 60-16-8 = 36.
                long head_length = m_BeginDataPos - m_BeginHeaderPos - 8;       // вычислили длину заголовка, не учитывая поле GUID и длину заголовка
                m_ws.BaseStream.Position = m_BeginHeaderPos;                    // вернулись назад
                m_ws.Write( head_length );                                      // записали длину заголовка
                m_ws.Seek( 0, SeekOrigin.End );                                                // вернулись в конец
                m_IsHeader = false;
                

            }
        }


        /// <summary>
        /// закрыть структуру
        /// </summary>
        public void CloseContainer()
        {
            if (m_ws != null)
            {
                m_ws.Flush();                                               // сбрасываем буфер
                // The hash covers everything from byte 0 to the end, meaning GUID, header and
                // data. ComputeHash leaves the position at the end, so the hash is appended after
                // them.
                m_ws.Seek( 0, SeekOrigin.Begin );                           // устанавливаем на начало файла для дальнейшего формирования хеша

                byte[] hashCode = m_hasher.ComputeHash( m_ws.BaseStream );  // вычисляем хэш-код данных

                m_ws.Write( hashCode );                                     // записали хэш-код через overload (см метод void Write( byte[] value ))

                m_ws.Close();                                               // закрываем структура
                m_ws = null;                                                // очищаем

            }

            // закрываем все остальное
            if (m_reader != null)
            {
                m_reader.Close();
                m_reader = null;
            }
        }



        //-------------------------------------------------------------------------------------------------ЧТЕНИЕ

        /// <summary>
        /// Открыть процедуру на чтение.
        /// </summary>
        /// <param name="fileName">Имя файла</param>
        public string OpenContainer(string fileName)
        {
            string ret = null;
            try
            {
                // Expected file layout is GUID, header length, header strings, data, then the
                // 64-byte SHA-512 hash.
                FileStream fStream = File.Open( fileName, FileMode.Open, FileAccess.Read );
                m_reader = new BinaryReader( fStream, System.Text.Encoding.Unicode );                        // открываем на чтение в указанном формате

                // два первых блока
                bool isHeader = false;
                int ret_len = m_reader.Read( m_IOBuffer, 0, m_ContainerGUID.Length );

                if (isHeader = (m_ContainerGUID.Length == ret_len))
                {
                    // проверка GUID
                    for (int i = 0; i < m_ContainerGUID.Length; i++)
                    {
                        if (m_ContainerGUID[i] != m_IOBuffer[i])
                        {
                            isHeader = false;
                            break;
                        }
                    }

                    //  первый шаг проверки - проверка хэш кода
                    if (isHeader)
                    {
                        // подсчитываем хеш-код
                        m_reader.BaseStream.Seek( 0, SeekOrigin.Begin );
                        m_hasher.Initialize();

                        // The block size used for hashing equals the hash length (64 bytes). The
                        // final call also handles a short or empty remainder.
                        int hashSize = m_hasher.HashSize / 8;
                        // The last hashSize bytes hold the stored hash, and everything before them
                        // is hashed.
                        m_beginHashCodePos = m_reader.BaseStream.Length - hashSize;

                        long remainingData;
                        while (m_reader.BaseStream.Position < m_beginHashCodePos)                                                                                // крутим полный хеш
                        {
                            // подготовили на чтение данные
                            remainingData = m_beginHashCodePos - m_reader.BaseStream.Position;

                            // есть место для полного блока
                            if (remainingData > hashSize)
                            {
                                m_reader.Read( m_IOBuffer, 0, hashSize );                                       // питаем хеш блоком
                                m_hasher.TransformBlock( m_IOBuffer, 0, hashSize, m_IOBuffer, hashSize );
                            }
                            else
                            // осталось прочитать меньше байт
                            {
                                m_reader.Read( m_IOBuffer, 0, (int)remainingData );
                                m_hasher.TransformFinalBlock( m_IOBuffer, 0, (int)remainingData );
                            }



                        }

                        // If the file is no longer than the hash, the loop never runs and Hash is
                        // never finalized, which throws. The catch then reports the message.
                        byte[] hashCode = m_hasher.Hash;
                        remainingData = m_reader.Read( m_IOBuffer, 0, hashSize );

                        //  проверяем

                        if (isHeader = (remainingData == hashCode.Length))
                        {
                            // побайтно сравниваем два хеш-кода
                            for (int i = 0; i < hashCode.Length; i++)
                            {
                                if (hashCode[i] != m_IOBuffer[i])
                                {
                                    isHeader = false;
                                    break;
                                }

                            }

                            // хеш-коды не совпали, uspd-файл повреждён
                            if (!isHeader)
                            {
                                ret = "Файл повреждён";
                            }


                        }
                    }
                }                                                              // защита от пустого или неправильного  заголовка //защита от пустого или неправильного  хеш-кода

                // почти закончили, осталось прочитать текстовый заголовок, если он есть  и данные
                if (isHeader)
                {
                    m_reader.BaseStream.Seek( m_ContainerGUID.Length, SeekOrigin.Begin );                                //вернулись на начало данных
                    long lenHeader = m_reader.ReadInt64();                                                      // считали длинну блока данных
                    // The header must lie inside the file, and a zero or negative length skips
                    // header parsing.
                    long endHeader = m_reader.BaseStream.Position + lenHeader;

                    // When this fails, isHeader becomes false and ReadData still runs, but its
                    // result is then replaced by the format error.
                    if (isHeader = ((endHeader) <= m_reader.BaseStream.Length))
                    {
                        // Duplicate names keep the last value.
                        TextDataFromHeader = new SortedList<string, string>();                              // создаем чтобы данные не были нулевыми

                        while (m_reader.BaseStream.Position < endHeader)
                        {
                            string name = m_reader.ReadString();
                            string value = m_reader.ReadString();
                            TextDataFromHeader[name] = value;        // записали
                        }

                    }
                    // Subclasses read data up to the hash start. Their return value becomes the
                    // method's result, and a non-null result closes the reader.
                    ret = ReadData( m_beginHashCodePos );
                }

       

                if (!isHeader)
                {
                    ret = "Неверный формат файла";
                }
            }
            catch (Exception ex)
            {
                ret = ex.Message;
            }
            finally
            {
                // On success the reader stays open, and CloseContainer closes it.
                if (ret != null)
                {
                    if (m_reader != null)        // закрываем файл если при чтении произошла ошибка
                        m_reader.Close();
                }
            }

            return ret;
        }



    }
}
