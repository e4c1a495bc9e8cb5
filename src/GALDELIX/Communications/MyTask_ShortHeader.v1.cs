/*
 * Serializes, parses and checks a fixed 63-byte packet header, little-endian throughout: a 16-byte
 * GUID, packet id, flag bits, two queue counters, three double timestamps, command code and TTL,
 * two error codes and a 4-byte data size. CheckRcvData validates raw input against a leading GUID
 * and a CRC-32 over the header and the 4 bytes after it. CreateFromBuf parses a request header.
 * LoadAnswerData merges a matching answer into the request object that sent it. CopyTo writes the
 * same layout back out, and the flag properties pack three booleans into m_Flags.
 */
using System;
using GALDELIX.Hash;

namespace GALDELIX.Communications
{
  //----------------------MyTask_ShortHeader =--------------------------
  class MyTask_ShortHeader_v1
  {
    /// <summary>
    /// Sum of the field widths written by CopyTo: 16+4+4+2+2+8+8+8+2+2+1+2+4 = 63.
    /// </summary>
    public const int C_HeaderSize         = 63;
    /// <summary>
    /// 63 header bytes followed by a 4-byte CRC, 67 in all.
    /// </summary>
    public const int C_HeaderSizeWithCrc  = C_HeaderSize + sizeof( uint );

    public Convert8BytesBlock cvt;

    public byte[] PacketGuid;
    public uint   PacketId;
    /// <summary>
    /// Bit 0 is ToClient, bit 1 IsAnswer, bit 2 IsPacked; other bits are carried through CopyTo
    /// unchanged.
    /// </summary>
    uint m_Flags;

    //statistic
    public ushort Packets_WaitToWork;                           //how many packets to be execute
    public ushort Packets_WaitToSendAnswer;                     //how many packets is storehouse to select answer

    //This my timings
    public double Packet_BeforeSendRequest;                     //send Request begins
    public double Packet_MyAnswerReceived;                      //This Client was receive Answer
    public double Packet_MyBeforeSendAnswer;                    //This Server was begin to send Answer

    public ushort Packet_CommandCode;
    public ushort Packet_CommandTtl;

    //My Answer with comm error code and user error code
    public byte   Packet_CommErrorCode;
    public ushort Packet_UserErrorCode;

    //TaskData and CRC
    public byte[] TaskData_Request;                             //Your Request Data
    public byte[] TaskData_Answer;                              //Your Answer Data
    public UInt32 DataSize_Request
    {
      get { return TaskData_Request == null ? 0 : (UInt32)TaskData_Request.Length; }
      // Assigning a size replaces the array with a new zeroed buffer of that length, or null for
      // 0, so earlier contents are lost.
      set { TaskData_Request = value == 0 ? null : new byte[value]; }
    }
    public UInt32 DataSize_Answer
    {
      get { return TaskData_Answer == null ? 0 : (UInt32)TaskData_Answer.Length; }
      set { TaskData_Answer = value == 0 ? null : new byte[value]; }
    }

    /// <summary>
    /// Returns null when checkHeader is false or fewer than 67 bytes have arrived, meaning "not
    /// decidable yet"; false when the GUID prefix or CRC fails; true otherwise. On true, dataSize
    /// is the header's size field plus 4, e.g. a field of 100 gives 104.
    /// </summary>
    public static bool? CheckRcvData( byte[] _MySubprotoGuid, byte[] data, int rcvDataSize, bool checkHeader, out UInt32 dataSize )
    {
      dataSize = 0;
      bool? ret = null;

      //Check short header, if it is valid
      if ( checkHeader && rcvDataSize >= C_HeaderSizeWithCrc )
      {
        bool done = true;
        bool findFlag = false;

        // Compares data byte by byte with the subprotocol GUID; the loop stops after the first
        // mismatch with done false. An empty GUID leaves done true.
        for ( int i = 0; done && i < _MySubprotoGuid.Length; done = _MySubprotoGuid[i] == data[i], i++ );

        // The CRC runs over all 67 bytes, including the 4 stored after the header, and is accepted
        // only when the calculator returns 0.
        if ( done ) findFlag = CalculatorCRC32.S_CalculateCRC32( data, 0, C_HeaderSizeWithCrc ) == 0;

        if ( findFlag )
        {
          Convert8BytesBlock cvt = new Convert8BytesBlock();
          // Offset 59 is the last header field, the request data size.
          cvt.LoadBytes_4( data, C_HeaderSize - 4, BytesOrder.LE4_1234 );
          dataSize = cvt.DWord0 + 4;
        }
        ret = findFlag;
      }

      return ret;
    }

    /// <summary>
    /// Returns null when fewer than 63 bytes are given. The GUID is copied into a new array.
    /// </summary>
    public static MyTask_ShortHeader_v1 CreateFromBuf( byte[] dataBuf, int size )
    {
      MyTask_ShortHeader_v1 ret = null;

      if ( size >= C_HeaderSize )
      {
        int bufOfs = 0;

        ret = new MyTask_ShortHeader_v1();

        //New packet ID
        ret.PacketGuid = new byte[ 16 ];
        Buffer.BlockCopy( dataBuf, bufOfs, ret.PacketGuid, 0, 16 ); bufOfs += 16;
        ret.cvt.LoadBytes_4( dataBuf, bufOfs, BytesOrder.LE4_1234 ); ret.PacketId = ret.cvt.DWord0; bufOfs += 4;

        //Answer or Request
        ret.cvt.LoadBytes_4( dataBuf, bufOfs, BytesOrder.LE4_1234 ); ret.m_Flags = ret.cvt.DWord0; bufOfs += 4;
        ret.cvt.LoadBytes_2( dataBuf, bufOfs, BytesOrder.LE2_12 ); ret.Packets_WaitToWork = ret.cvt.Word0; bufOfs += 2;
        ret.cvt.LoadBytes_2( dataBuf, bufOfs, BytesOrder.LE2_12 ); ret.Packets_WaitToSendAnswer = ret.cvt.Word0; bufOfs += 2;
        ret.cvt.LoadBytes_8( dataBuf, bufOfs, BytesOrder.LE8_12345678 ); ret.Packet_BeforeSendRequest = ret.cvt.Double0; bufOfs += 8;
        ret.cvt.LoadBytes_8( dataBuf, bufOfs, BytesOrder.LE8_12345678 ); ret.Packet_MyAnswerReceived = ret.cvt.Double0; bufOfs += 8;
        ret.cvt.LoadBytes_8( dataBuf, bufOfs, BytesOrder.LE8_12345678 ); ret.Packet_MyBeforeSendAnswer = ret.cvt.Double0; bufOfs += 8;
        ret.cvt.LoadBytes_2( dataBuf, bufOfs, BytesOrder.LE2_12 ); ret.Packet_CommandCode = ret.cvt.Word0; bufOfs += 2;
        ret.cvt.LoadBytes_2( dataBuf, bufOfs, BytesOrder.LE2_12 ); ret.Packet_CommandTtl = ret.cvt.Word0; bufOfs += 2;

        ret.Packet_CommErrorCode = dataBuf[ bufOfs++ ];

        ret.cvt.LoadBytes_2( dataBuf, bufOfs, BytesOrder.LE2_12 ); ret.Packet_UserErrorCode = ret.cvt.Word0; bufOfs += 2;
        // Setting DataSize_Request allocates TaskData_Request at that size but does not fill it;
        // the payload bytes must be copied in separately.
        ret.cvt.LoadBytes_4( dataBuf, bufOfs, BytesOrder.LE4_1234 ); ret.DataSize_Request = ret.cvt.DWord0; bufOfs += 4;
      }

      return ret;
    }

    /// <summary>
    /// Accepts the buffer only if its packet id equals this object's PacketId, its answer bit is
    /// set, and this object is not yet marked as an answer. A second identical answer therefore
    /// returns false. The GUID is skipped, not compared.
    /// </summary>
    public bool LoadAnswerData( double rcvTS, byte[] dataBuf, int size )
    {
      bool ret = false;

      if ( size >= C_HeaderSize )
      {
        int bufOfs = 16;//PacketGuid

        cvt.LoadBytes_4( dataBuf, bufOfs, BytesOrder.LE4_1234 ); uint packetId = cvt.DWord0; bufOfs += 4;
        cvt.LoadBytes_4( dataBuf, bufOfs, BytesOrder.LE4_1234 ); uint flags = cvt.DWord0; bufOfs += 4;

        if ( PacketId == packetId && ( flags & 2 ) != 0 && !IsAnswer )
        {
          IsAnswer = true;

          cvt.LoadBytes_2( dataBuf, bufOfs, BytesOrder.LE2_12 ); Packets_WaitToWork = cvt.Word0; bufOfs += 2;
          cvt.LoadBytes_2( dataBuf, bufOfs, BytesOrder.LE2_12 ); Packets_WaitToSendAnswer = cvt.Word0; bufOfs += 2;

          // The peer's BeforeSendRequest is skipped so the local send time stays, and the answer
          // arrival time comes from rcvTS rather than from the buffer.
          bufOfs += 8; Packet_MyAnswerReceived = rcvTS;
          bufOfs += 8;
          cvt.LoadBytes_8( dataBuf, bufOfs, BytesOrder.LE8_12345678 ); Packet_MyBeforeSendAnswer = cvt.Double0; bufOfs += 8;

          // Command code and TTL are skipped; the request's own values are kept.
          bufOfs += 2;
          bufOfs += 2;
          Packet_CommErrorCode = dataBuf[ bufOfs++ ];
          cvt.LoadBytes_2( dataBuf, bufOfs, BytesOrder.LE2_12 ); Packet_UserErrorCode = cvt.Word0; bufOfs += 2;

          // The size field is treated as the answer size here and allocates a fresh
          // TaskData_Answer.
          cvt.LoadBytes_4( dataBuf, bufOfs, BytesOrder.LE4_1234 ); DataSize_Answer = cvt.DWord0; bufOfs += 4;
          ret = true;
        }
      }

      return ret;
    }

    /// <summary>
    /// Reports the packet id even when the result is false. The result is true only when bit 1, the
    /// answer flag, is set.
    /// </summary>
    public static bool GetAnswerPacketId( byte[] dataBuf, int size, out UInt32 _AnswerPacketId )
    {
      bool ret = false;
      _AnswerPacketId = 0;

      if ( size >= C_HeaderSize )
      {
        Convert8BytesBlock cvt = new Convert8BytesBlock();

        int bufOfs = 16;//PacketGuid
        cvt.LoadBytes_4( dataBuf, bufOfs, BytesOrder.LE4_1234 ); _AnswerPacketId = cvt.DWord0; bufOfs += 4;
        cvt.LoadBytes_4( dataBuf, bufOfs, BytesOrder.LE4_1234 ); UInt32 flags = cvt.DWord0; bufOfs += 4;

        ret = ( flags & 2 ) != 0;
      }

      return ret;
    }

    /// <summary>
    /// Writes the 63 header bytes at offset and returns offset + 63. The CRC is not appended.
    /// PacketGuid must hold at least 16 bytes, and dataBuf needs 63 bytes of room from offset.
    /// </summary>
    public int CopyTo( byte[] dataBuf, int offset )
    {
      Buffer.BlockCopy( PacketGuid, 0, dataBuf, offset, 16 ); offset += 16;

      cvt.DWord0 = PacketId; cvt.WriteBytes_4( dataBuf, offset, BytesOrder.LE4_1234 ); offset += 4;

      cvt.DWord0 = m_Flags; cvt.WriteBytes_4( dataBuf, offset, BytesOrder.LE4_1234 ); offset += 4;

      cvt.Word0 = Packets_WaitToWork; cvt.WriteBytes_2( dataBuf, offset, BytesOrder.LE2_12 ); offset += 2;
      cvt.Word0 = Packets_WaitToSendAnswer; cvt.WriteBytes_2( dataBuf, offset, BytesOrder.LE2_12 ); offset += 2;

      cvt.Double0 = Packet_BeforeSendRequest; cvt.WriteBytes_8( dataBuf, offset, BytesOrder.LE8_12345678 ); offset += 8;
      cvt.Double0 = Packet_MyAnswerReceived; cvt.WriteBytes_8( dataBuf, offset, BytesOrder.LE8_12345678 ); offset += 8;
      cvt.Double0 = Packet_MyBeforeSendAnswer; cvt.WriteBytes_8( dataBuf, offset, BytesOrder.LE8_12345678 ); offset += 8;

      cvt.Word0 = Packet_CommandCode; cvt.WriteBytes_2( dataBuf, offset, BytesOrder.LE2_12 ); offset += 2;
      cvt.Word0 = Packet_CommandTtl; cvt.WriteBytes_2( dataBuf, offset, BytesOrder.LE2_12 ); offset += 2;

      dataBuf[ offset++ ] = Packet_CommErrorCode;
      cvt.Word0 = Packet_UserErrorCode; cvt.WriteBytes_2( dataBuf, offset, BytesOrder.LE2_12 ); offset += 2;
      // The size field always carries DataSize_Request, the same slot LoadAnswerData reads as the
      // answer size.
      cvt.DWord0 = DataSize_Request; cvt.WriteBytes_4( dataBuf, offset, BytesOrder.LE4_1234 ); offset += 4;

      return offset;
    }

    public bool ToClient
    {
      get { return ( m_Flags & 1 ) != 0; }
      // Clears the bit, then ORs in the new value so other flags survive, e.g. m_Flags 5 with
      // IsAnswer set to true gives 7.
      set { m_Flags = ( m_Flags & ~1u ) | ( value ? 1u : 0u ); }
    }
    public bool IsAnswer
    {
      get { return ( m_Flags & 2 ) != 0; }
      set { m_Flags = ( m_Flags & ~2u ) | ( value ? 2u : 0u ); }
    }
    public bool IsPacked
    {
      get { return ( m_Flags & 4 ) != 0; }
      set { m_Flags = ( m_Flags & ~4u ) | ( value ? 4u : 0u ); }
    }
  }
}
