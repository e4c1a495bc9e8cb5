/*
 * Stores one fixed-layout record of named, typed fields in a single binary file. Create writes the
 * header, the field descriptors and a zeroed record area, then closes the file. Open reopens the
 * file, checks the header and rebuilds the descriptor list, along with the two lengths that locate
 * the record area. ReadAllValue, ReadValue and SaveValue each seek to offset Header_Length +
 * All_Field_Header_Length and walk the fields in descriptor order, advancing by each field's Size.
 * SaveValue rewrites the whole record area after merging new values into what it reads back. The
 * stream stays open with FileShare.None from Open until Close.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.IO;

namespace GALDELIX.DataIO.SlaveDevices.UFG
{
    /* Структура файла:
     * Заголовок: "DiagDB" { тип } { 2 байта - кол-во типизированных полей, Max_Field = 65535 }
     * Далее для каждого поля: { 1 байт - размер названия, Max_Size_Name = 255 } { название поля } { 1 байт - тип поля } { 2 байта - размер значения }
     * Далее записи полей { ... }
     * 
     * Строки хранятся в кодировке 1251
    */

    public enum DiagDB_Type : byte { None = 0, Chetirevka = 1, Vosmerka = 2, Krest_32_Ray = 3, Krest_16_Ray = 4,
        StandartReference = 1, StandartCurrent = 2, ExtendedReference = 3, ExtendedCurrent = 4 }

    /// <summary>
    /// Each descriptor stores this as one byte, and Open maps any unknown byte to None.
    /// </summary>
    public enum DiagDB_Field_Type : byte { None = 0, String = 1, DateTime = 2, Long = 3, Double = 4, Byte = 5 }

    /// <summary>
    /// LengthName is taken from Name.Length in the constructor. Code page 1251 uses one byte per
    /// character, so it matches the number of name bytes Create writes.
    /// </summary>
    public struct DiagDB_Field_Structure
    {
        public string Name { get; set; }
        public DiagDB_Field_Type Type { get; set; }
        /// <summary>
        /// For String and Byte fields this is the number of bytes the field occupies. Create
        /// ignores it for DateTime, Long and Double and stores 8.
        /// </summary>
        public ushort Size { get; set; }
        public byte LengthName { get; set; }
        public DiagDB_Field_Structure(string name, DiagDB_Field_Type type, ushort size)
        {
            Name = name;
            Type = type;
            Size = size;
            LengthName = (byte)Name.Length;
        }
    }

    /// <summary>
    /// SaveValue matches an entry against a field by both Name and Type, and the read methods fill
    /// one entry per descriptor.
    /// </summary>
    public struct DiagDB_Data_Structure
    {
        public string Name { get; set; }
        public DiagDB_Field_Type Type { get; set; }
        public object Value { get; set; }
        public DiagDB_Data_Structure(string name, DiagDB_Field_Type type, object value)
        {
            Name = name;
            Type = type;
            Value = value;
        }
    }

    public class DiagDB
    {
        /// <summary>
        /// Held open from a successful Open until Close; Create uses it only while writing the new
        /// file.
        /// </summary>
        private FileStream FS;
        private bool IsOpen;
        private const string ID_BD = "DiagDB";
        private string DB_FileName = "";
        private const UInt16 Max_Field = 65535;
        /// <summary>
        /// 6 identifier bytes + 1 type byte + 2 field-count bytes = 9.
        /// </summary>
        private byte Header_Length = (byte)(ID_BD.Length + 1 + 2/*count of fields*/);
        private List<DiagDB_Field_Structure> DBS;
        private ushort Field_Count;
        /// <summary>
        /// Sum of the stored sizes of all fields, which is the byte length of the record area.
        /// </summary>
        private UInt32 Record_Data_Length;
        /// <summary>
        /// Total bytes of all field descriptors; added to Header_Length it gives the offset where
        /// the record area starts.
        /// </summary>
        private UInt32 All_Field_Header_Length;
        private DiagDB_Type DB_Type;

        public DiagDB()
        {
            IsOpen = false;
        }

        public string GetFileName()
        {
            return DB_FileName;
        }
        public bool isOpen()
        {
            return IsOpen;
        }
        public DiagDB_Type GetDBType()
        {
            // When no file is open this returns None, whose value is 0.
            if (!IsOpen) return 0;
            else return DB_Type;
        }

        /// <summary>
        /// Create db file
        /// </summary>
        /// <param name="DB_FileName">Full path to dbfile</param>
        /// <param name="DB_Structure">Description of fields</param>
        /// <returns>Result true - normal, false - exeption</returns>
        public bool Create(string DB_FileName, List<DiagDB_Field_Structure> DB_Structure, DiagDB_Type db_type)
        {
            bool result = false;

            if (db_type == DiagDB_Type.None) return result;

            if (string.IsNullOrEmpty(DB_FileName) || DB_Structure.Count == 0) return result;

            try
            {
                if (IsOpen) FS.Close();

                // The count is stored in two bytes, so fields past 65535 are removed from the
                // caller's own list.
                if (DB_Structure.Count > Max_Field)
                    DB_Structure.RemoveRange(Max_Field, DB_Structure.Count - Max_Field);

                All_Field_Header_Length = 0;

                // Each descriptor takes a length byte, the name bytes, a type byte and two size
                // bytes, so a field named "Temp" takes 1 + 4 + 1 + 2 = 8 bytes.
                foreach (var i in DB_Structure)
                    All_Field_Header_Length += (ushort)(1 + i.LengthName + 1 + 2); //byte length name, string name, type, 2 bytes data length

                byte[] buff = new byte[Header_Length + All_Field_Header_Length];

                int pos = 0;

                byte[] buff_temp = Encoding.GetEncoding(1251).GetBytes(ID_BD);

                for (byte j = 0; j < buff_temp.Length; j++)
                    buff[pos++] = buff_temp[j];

                buff[pos++] = (byte)db_type;

                // The count is written in BitConverter's machine byte order, and Open reads it
                // back the same way.
                buff_temp = BitConverter.GetBytes((ushort)DB_Structure.Count);
                buff[pos++] = buff_temp[0];
                buff[pos++] = buff_temp[1];

                Record_Data_Length = 0;

                for (ushort i = 0; i < DB_Structure.Count; i++)
                {
                    buff[pos++] = DB_Structure[i].LengthName;
                    Array.Copy(Encoding.GetEncoding(1251).GetBytes(DB_Structure[i].Name), 0, buff, pos, DB_Structure[i].LengthName);
                    pos += DB_Structure[i].LengthName;
                    buff[pos++] = (byte)DB_Structure[i].Type;

                    // The fixed-width types always get 8 bytes whatever Size says. A None field
                    // gets 0, so it adds nothing to the record area.
                    switch (DB_Structure[i].Type)
                    {
                        case DiagDB_Field_Type.String: buff_temp = BitConverter.GetBytes(DB_Structure[i].Size); break;
                        case DiagDB_Field_Type.DateTime: buff_temp = BitConverter.GetBytes((ushort)sizeof(Int64)); break;
                        case DiagDB_Field_Type.Long: buff_temp = BitConverter.GetBytes((ushort)sizeof(Int64)); break;
                        case DiagDB_Field_Type.Double: buff_temp = BitConverter.GetBytes((ushort)sizeof(double)); break;
                        case DiagDB_Field_Type.Byte: buff_temp = BitConverter.GetBytes(DB_Structure[i].Size); break;
                        default: buff_temp = BitConverter.GetBytes((ushort)0); break;
                    }

                    buff[pos++] = buff_temp[0];
                    buff[pos++] = buff_temp[1];

                    // For example, a String field "T" of size 20 and a Long field "N" give a
                    // record area of 28 bytes. Each descriptor takes 5 bytes, so the file is 9 +
                    // 10 + 28 = 47 bytes.
                    Record_Data_Length += BitConverter.ToUInt16(buff_temp, 0);
                }

                // FileMode.Create replaces an existing file with the same path.
                FS =  File.Open(DB_FileName, FileMode.Create, FileAccess.Write, FileShare.None);
                FS.Write(buff, 0, Header_Length + (int)All_Field_Header_Length);

                // The record area starts as zeros, which read back as empty strings, 0, 0.0 and a
                // DateTime of 0 ticks.
                buff = new byte[Record_Data_Length];

                FS.Write(buff, 0, (int)Record_Data_Length);
                // Neither IsOpen nor the descriptor state is set here, so Open must be called
                // before values can be read or saved.
                FS.Close();

                result = true;
            }
            catch { }

            return result;
        }
        public bool Open(string DB_FileName)
        {
            bool result = false;

            if (string.IsNullOrEmpty(DB_FileName)) return result;
            if (File.Exists(DB_FileName))
            {
                try
                {
                    this.DB_FileName = DB_FileName;

                    Record_Data_Length = 0;
                    // Any stream from an earlier file is closed before the new file is opened, and
                    // IsOpen is cleared.
                    if (FS != null) FS.Close();
                    IsOpen = false;
                    FS = File.Open(DB_FileName, FileMode.Open, FileAccess.ReadWrite, FileShare.None);

                    byte[] buff = new byte[Header_Length];

                    FS.Read(buff, 0, (int)Header_Length);

                    // On a wrong identifier the stream is closed and false is returned, with
                    // IsOpen still false.
                    if (Encoding.GetEncoding(1251).GetString(buff, 0, ID_BD.Length) != ID_BD) { FS.Close(); return result; }

                    int pos = ID_BD.Length;

                    // Only type bytes 1 to 4 are accepted; any other value rejects the file.
                    if (buff[pos] >= (byte)DiagDB_Type.Chetirevka && buff[pos] <= (byte)DiagDB_Type.Krest_16_Ray)  // если определенный тип базы
                        DB_Type = (DiagDB_Type)buff[pos++];
                    else { FS.Close(); return result; }

                    Field_Count = BitConverter.ToUInt16(buff, pos);

                    DBS = new List<DiagDB_Field_Structure>();

                    All_Field_Header_Length = 0;
                    string name = "";
                    DiagDB_Field_Type type;
                    ushort length;

                    // Descriptors are read in sequence from just after the 9-byte header. Both
                    // lengths are summed exactly as Create computed them, so the record-area
                    // offset matches the file.
                    for (ushort i = 0; i < Field_Count; i++)
                    {
                        // Считываем размер имени поля
                        buff = new byte[1];
                        FS.Read(buff, 0, 1);
                        byte name_size = buff[0];

                        // Считываем имя
                        buff = new byte[name_size];
                        FS.Read(buff, 0, name_size);
                        name = Encoding.GetEncoding(1251).GetString(buff, 0, name_size);

                        // Считываем тип
                        buff = new byte[1];
                        FS.Read(buff, 0, 1);

                        switch (buff[0])
                        {
                            case 1: type = DiagDB_Field_Type.String; break;
                            case 2: type = DiagDB_Field_Type.DateTime; break;
                            case 3: type = DiagDB_Field_Type.Long; break;
                            case 4: type = DiagDB_Field_Type.Double; break;
                            case 5: type = DiagDB_Field_Type.Byte; break;
                            // An unknown type byte becomes None, but its stored size is still
                            // added to Record_Data_Length, so the offsets of later fields stay
                            // correct.
                            default: type = DiagDB_Field_Type.None; break;
                        }

                        // Считываем размер занимаемой памяти полем
                        buff = new byte[2];
                        FS.Read(buff, 0, 2);
                        
                        length = BitConverter.ToUInt16(buff, 0);

                        DBS.Add(new DiagDB_Field_Structure(name, type, length));
                        All_Field_Header_Length += (ushort)(1 + name_size + 1 + 2);
                        Record_Data_Length += length;
                    }

                    // IsOpen is set only after every descriptor was read; on an exception the
                    // stream is closed and IsOpen stays false.
                    IsOpen = result = true;
                }
                catch { if (FS != null) FS.Close(); }
            }
            return result;
        }
        public List<DiagDB_Field_Structure> GetFieldStructure()
        {
            return DBS;
        }

        public ushort GetFieldCount()
        {
            return Field_Count;
        }
        /// <summary>
        /// This does nothing unless a file is open. It resets all state, so GetDBType returns None
        /// and the read methods return empty results until the next Open.
        /// </summary>
        public bool Close()
        {
            bool result = false;

            if (IsOpen)
            {
                try
                {
                    FS.Close();

                    DB_FileName = "";
                    IsOpen = false;
                    DBS = null;
                    Field_Count = 0;
                    Record_Data_Length = 0;
                    All_Field_Header_Length = 0;
                    DB_Type = DiagDB_Type.None;

                    result = true;
                }
                catch { }
            }

            return result;
        }
        /// <summary>
        /// The caller may pass any subset of fields. Fields not mentioned keep their stored values
        /// because the whole area is read, merged and written back.
        /// </summary>
        public bool SaveValue(List<DiagDB_Data_Structure> D_S)
        {
            bool result = false;

            if (D_S == null) return result;                        
            if (!IsOpen) return result;                           
            if (D_S.Count == 0) return result;                  

            try
            {
                // считываем текущие значения полей
                List<DiagDB_Data_Structure> Inp_DS = ReadAllValue();
                // A list with more entries than the file has fields is rejected without writing.
                if (D_S.Count > Inp_DS.Count) return result;                     

                //заменяем новые значения
                for (int i = 0; i < D_S.Count; i++)                
                {
                    // An entry with type None or a null value leaves the stored value unchanged.
                    // Any other entry replaces the first field with the same name and type, and an
                    // entry matching no field is ignored.
                    if (D_S[i].Type != DiagDB_Field_Type.None && D_S[i].Value != null)
                    {                  
                        for (int j = 0; j < Inp_DS.Count; j++)           
                        {
                            if (D_S[i].Name == Inp_DS[j].Name && D_S[i].Type == Inp_DS[j].Type)
                            {
                                Inp_DS[j] = new DiagDB_Data_Structure(Inp_DS[j].Name, Inp_DS[j].Type, D_S[i].Value);
                                break;
                            }
                        }
                    }
                }

                byte[] buff = new byte[Record_Data_Length];
                uint pos = 0;
                
                byte[] buff_temp = new byte[0];

                // Inp_DS[i] lines up with DBS[i] because ReadAllValue builds one entry per
                // descriptor in that order.
                for (int i = 0; i < Inp_DS.Count; i++)
                {
                    switch (Inp_DS[i].Type)
                    {
                        // A shorter string is padded with '\0' up to Size, so "AB" in a field of
                        // size 4 becomes A, B, 0, 0. The copy loop below takes exactly Size bytes,
                        // so a longer string is cut to Size.
                        case DiagDB_Field_Type.String: buff_temp = Encoding.GetEncoding(1251).GetBytes(((string)Inp_DS[i].Value).PadRight(DBS[i].Size, '\0')); break;
                        // Values other than a DateTime are converted from their string form, so a
                        // caller may pass a string as well as the typed value.
                        case DiagDB_Field_Type.DateTime: buff_temp = BitConverter.GetBytes(Inp_DS[i].Value is DateTime ? ((DateTime)Inp_DS[i].Value).Ticks : Convert.ToDateTime(Inp_DS[i].Value.ToString()).Ticks); break;
                        case DiagDB_Field_Type.Long: buff_temp = BitConverter.GetBytes(Convert.ToInt64(Inp_DS[i].Value.ToString())); break;
                        // A comma becomes a dot before parsing with the invariant culture, so
                        // "3,5" and "3.5" both store 3.5.
                        case DiagDB_Field_Type.Double: buff_temp = BitConverter.GetBytes(Convert.ToDouble(Inp_DS[i].Value.ToString().Replace(',', '.'), CultureInfo.InvariantCulture)); break;
                        // The array must hold at least Size bytes. A shorter one throws inside the
                        // copy loop, and the method returns false without writing anything.
                        case DiagDB_Field_Type.Byte: buff_temp = (byte[])Inp_DS[i].Value; break;
                    }

                    for (int j = 0; j < DBS[i].Size; j++)
                        buff[pos++] = buff_temp[j];
                }

                // The whole record area is overwritten in one write at its fixed offset.
                FS.Seek(Header_Length + All_Field_Header_Length, SeekOrigin.Begin);
                FS.Write(buff, 0, (int)Record_Data_Length);

                result = true;
            }
            catch { }

            return result;
        }
        /// <summary>
        /// Returns an empty list when no file is open or there are no fields. If an exception
        /// occurs, the list holds the fields decoded up to that point.
        /// </summary>
        public List<DiagDB_Data_Structure> ReadAllValue()
        {
            List<DiagDB_Data_Structure> D_S = new List<DiagDB_Data_Structure>();

            if (!IsOpen || DBS == null) return D_S;
            if (DBS.Count == 0) return D_S;                    //not create! 

            byte[] buff = new byte[Record_Data_Length];

            try
            {
                FS.Seek(Header_Length + All_Field_Header_Length, SeekOrigin.Begin);
                FS.Read(buff, 0, (int)Record_Data_Length);
                int pos = 0;

                object value = null;

                for (int i=0; i < DBS.Count; i++)
                {
                    switch ((DBS[i].Type))
                    {
                        // Every '\0' is removed, including the padding SaveValue adds, so a stored
                        // "AB" of size 4 reads back as "AB".
                        case DiagDB_Field_Type.String: value = Encoding.GetEncoding(1251).GetString(buff, pos, DBS[i].Size).Replace("\0",""); break;
                        // The stored value is the Ticks that SaveValue wrote.
                        case DiagDB_Field_Type.DateTime: value = new DateTime(BitConverter.ToInt64(buff, pos)); break;
                        case DiagDB_Field_Type.Long: value = BitConverter.ToInt64(buff, pos); break;
                        case DiagDB_Field_Type.Double: value = BitConverter.ToDouble(buff, pos); break;
                        case DiagDB_Field_Type.Byte: 
                            byte[] array = new byte[DBS[i].Size]; 
                            Array.Copy(buff, pos, array, 0, DBS[i].Size); 
                            value = array;
                            break;
                    }

                    pos += DBS[i].Size;

                    D_S.Add(new DiagDB_Data_Structure(DBS[i].Name, DBS[i].Type, value));
                }
            }
            catch { }

            return D_S;
        }
        /// <summary>
        /// The offset of the wanted field is the sum of the sizes of the fields before it. With "A"
        /// as a String of size 20 and "B" as a Long, reading "B" decodes 8 bytes at position 20.
        /// Returns null if no field matches both name and type.
        /// </summary>
        public object ReadValue(string field_name, DiagDB_Field_Type field_type)
        {
            object value = null;

            if (!IsOpen || DBS == null) return value;
            if (DBS.Count == 0) return value;                    
            if (string.IsNullOrEmpty(field_name)) return value;  

            byte[] buff = new byte[Record_Data_Length];

            try
            {
                FS.Seek(Header_Length + All_Field_Header_Length, SeekOrigin.Begin);
                FS.Read(buff, 0, (int)Record_Data_Length);

                int pos = 0;

                for (int i=0; i < DBS.Count; i++)
                {
                    if (DBS[i].Name == field_name && DBS[i].Type == field_type)
                    {
                        switch ((DBS[i].Type))
                        {
                            case DiagDB_Field_Type.String: value = Encoding.GetEncoding(1251).GetString(buff, pos, DBS[i].Size).Replace("\0", ""); break;
                            case DiagDB_Field_Type.DateTime: value = new DateTime(BitConverter.ToInt64(buff, pos)); break;
                            case DiagDB_Field_Type.Long: value = BitConverter.ToInt64(buff, pos); break;
                            case DiagDB_Field_Type.Double: value = BitConverter.ToDouble(buff, pos); break;
                            case DiagDB_Field_Type.Byte:
                                byte[] array = new byte[DBS[i].Size];
                                Array.Copy(buff, pos, array, 0, DBS[i].Size);
                                value = array;
                                break;
                        }
                        break;
                    }

                    pos += DBS[i].Size;
                }
            }
            catch { }

            return value;
        }
    }
}
