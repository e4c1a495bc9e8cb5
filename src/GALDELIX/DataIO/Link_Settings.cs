/*
 * Describes a link channel in three ways: a serial port, a TCP endpoint on a LAN or the Internet,
 * or a GSM modem call. Each class derives from LinkChannelSettingsA, passes its channel type,
 * direction and extra delay to the base constructor, and reports its own delay estimates,
 * throughput in bytes per second and one-line and full text descriptions. PackToBytes writes a
 * compact byte record whose first byte is the channel type, with multi-byte integers in
 * little-endian order and strings as UTF-16 prefixed by a byte count. The matching static
 * S_UnpackFrom reads the same layout back and returns null when the type byte or an enum field
 * does not match.
 */
namespace GALDELIX.DataIO
{
    using System;

    using System.Text;
	using System.IO.Ports;
	using System.Net;

	#region class LinkChannelSettings_SerialPort

	/// <summary>
	/// Settings for an RS-232 or RS-422 serial port; which constructor is used fixes the channel
	/// type.
	/// </summary>
	[Serializable]
	internal class LinkChannelSettings_SerialPort: LinkChannelSettingsA
	{
		/// <summary>
		/// Also used as the text part of ShortInfo and FullInfo and as the UTF-16 string in the
		/// packed record.
		/// </summary>
		public string PortName;
		public int Baudrate = 9600;

		public Parity Parity;
		public StopBits StopBits;
			

		public Handshake Handshake;
		public bool? DtrEnable;
		public bool? RtsEnable;

		public bool HasEchoData; // настойка для RS-485 - используется эхо-передача. Для RS-232 настройка не используется

		/// <summary>
		/// Returns 0 when Baudrate is zero or negative, so a channel that is not configured reports
		/// no throughput.
		/// </summary>
		protected float CalculateBytesSpeed()
		{
			float bytesSpeed = 0.0F;
			if( Baudrate > 0 )
			{
				// Adds a fixed 9 bits, one more for any parity and two stop bits or one for every
				// other StopBits value. For example, 9600 baud with no parity and one stop bit
				// gives 10 bits and 960 bytes/s, and even parity with two stop bits gives 12 bits
				// and 800 bytes/s.
				int bitsPerByte = 9 + ( ( Parity == Parity.None ) ? 0 : 1 ) + ( ( StopBits == StopBits.Two ) ? 2 : 1 );
				bytesSpeed = ( float )Baudrate / ( float )bitsPerByte;
				if( HasEchoData )
				{
					// With echo each byte is counted twice on the line, so the rate is halved: 960
					// becomes 480 bytes/s.
					bytesSpeed *= 0.5F;
				}
			}
			return bytesSpeed;
		} // end CalculateBytesSpeed

		//AdditDelay_ms
		public LinkChannelSettings_SerialPort( string _PortName, int _Baudrate, Parity _Parity, StopBits _StopBits, int _additDelay = 0 )
			: base(IOChannelType.SerialPort_RS422, true, _additDelay)
		{
			// RS-422 form: Handshake, DTR and RTS keep their defaults and FullInfo omits them.
			this.PortName  		= _PortName;
			this.Baudrate  		= _Baudrate;
			this.Parity   		= _Parity;
			this.StopBits		= _StopBits;
		} // end ctor

        //AdditDelay_ms
        public LinkChannelSettings_SerialPort( string _PortName, int _Baudrate, Parity _Parity, StopBits _StopBits, Handshake _Handshake, bool? _DtrEnable, bool? _RtsEnable, int _additDelay = 0, bool _HasEchoData = false )
            : base( IOChannelType.SerialPort_RS232, true, _additDelay )
		{
			this.PortName  = _PortName;
			this.Baudrate  = _Baudrate;
			this.Parity   = _Parity;
			this.StopBits = _StopBits;
			this.Handshake = _Handshake;            
            // RTS and echo are stored only when there is no handshake. Otherwise RtsEnable stays
            // null and HasEchoData stays false, whatever the caller passed.
            if( this.Handshake == Handshake.None )
            {
                this.RtsEnable = _RtsEnable;
                this.HasEchoData = _HasEchoData;
            }
            this.DtrEnable = _DtrEnable;   
		} // end ctor

        #region Abstract members


	    /// <summary>
	    /// Serial settings can always be restored, whatever the direction.
	    /// </summary>
	    public override bool CanRestore
	    {
		    get{ return true; }
	    }
		public override int TransmitDelay_ms_Typ
		{
			get
			{
                return AdditDelay_ms;
            }
		} // end TransmitDelay_ms_Typ

		public override int TransmitDelay_ms_Max
		{
			get
			{
                // The maximum is the typical delay plus a fixed 10 ms.
                return AdditDelay_ms + 10;
            }
		} // end TransmitDelay_ms_Max

		public override float TransmitSpeed // байт/сек
		{
			get{ return this.CalculateBytesSpeed(); }
		} // end TransmitSpeed


		public override string ShortInfo
		{
			get
			{
				return string.Format( "{0}:{1}", PortName, Baudrate );
			}
		} // end ShortInfo


		public override string FullInfo
		{
			get
			{
				// Takes the first letter of the enum name, such as 'N' for None or 'E' for Even.
				char ch_par = Parity.ToString()[0];
				char ch_stop = ( StopBits==StopBits.Two ) ? '2' : '1';
				string str_hsk = string.Empty;
				// Only RS-232 adds the handshake suffix, giving for example
				// "COM1:9600,N,1,Handshake=None,DTR=1"; DTR and RTS appear only when they have a
				// value.
				if( ChannelType == IOChannelType.SerialPort_RS232 )
				{
                    str_hsk += ",Handshake="+Handshake.ToString();
                    if( DtrEnable.HasValue )
                        str_hsk  += ",DTR="+((DtrEnable.Value==true)? '1' : '0');
                    if( RtsEnable.HasValue )
                        str_hsk  += ",RTS="+((RtsEnable.Value==true)? '1' : '0');
				} // if
				return string.Format( "{0}:{1},{2},{3}"+str_hsk, PortName, Baudrate, ch_par, ch_stop );
			}
		} // end FullInfo

		/// <summary>
		/// Record layout: type, name byte count, UTF-16 name, 4-byte baud rate, parity, stop bits,
		/// 2-byte delay, then handshake, RTS and DTR codes for RS-232 only. For "COM1" the name
		/// takes 8 bytes, so the record is 18 bytes for RS-422 and 21 bytes for RS-232.
		/// </summary>
		public override byte[] PackToBytes()
		{
			int nameLenInBytes = Encoding.Unicode.GetByteCount( this.PortName );

			int handshakeExtraBytes = ( ChannelType == IOChannelType.SerialPort_RS422 ) ? 0 : 3;
			int totalLen = 1 + 1 + nameLenInBytes + sizeof(int) + 1 + 1 + 2 + handshakeExtraBytes;
            byte[] data = new byte[ totalLen ];
			int idx = 0;
			data[ idx++ ] = ( byte )this.ChannelType;
            data[ idx++ ] = ( byte )nameLenInBytes;
            // Writes at offset 2, which is right after the type byte and the length byte, and
            // advances idx by the bytes written.
            idx += Encoding.Unicode.GetBytes( this.PortName, 0, PortName.Length, data, 2 );

			data[ idx++ ] = ( byte )(  this.Baudrate & 0xFF        );
			data[ idx++ ] = ( byte )( (this.Baudrate & 0xFF00) >> 8 );
			data[ idx++ ] = ( byte )( (this.Baudrate & 0xFF0000) >> 16 );
			data[ idx++ ] = ( byte )( (this.Baudrate & 0xFF000000) >> 24 );

			data[ idx++ ] = ( byte )(this.Parity);
			data[ idx++ ] = ( byte )(this.StopBits);
            // Only the low 16 bits of the delay are stored.
            data[ idx++ ] = ( byte )(this.AdditDelay_ms & 0xFF);
            data[ idx++ ] = ( byte )((this.AdditDelay_ms & 0xFF00) >> 8);

             
            if( handshakeExtraBytes != 0 )
            {
			    data[ idx++ ] = ( byte )this.Handshake;
                // Nullable flags are coded as 0 for null, 1 for false and 2 for true; S_UnpackFrom
                // maps them back the same way.
                data[ idx++ ] = ( byte )( this.RtsEnable.HasValue ? ( this.RtsEnable.Value ? 2 : 1 ) : 0 );   
                data[ idx++ ] = ( byte )( this.DtrEnable.HasValue ? ( this.DtrEnable.Value ? 2 : 1 ) : 0 );   
            } // if

            return data;
        } // end PackToBytes

		public static LinkChannelSettings_SerialPort S_UnpackFrom( byte[] data )
		{

            if( data == null || data.Length == 0 )
                return null;
                
            IOChannelType ioChannelType;
			LinkChannelSettings_SerialPort retVal = null;
			// The byte is turned into its decimal text so that Enum.TryParse can map it to the
			// numeric enum value.
			if( Enum.TryParse<IOChannelType>( data[0].ToString(), out ioChannelType ) )
			{
				if( ioChannelType == IOChannelType.SerialPort_RS232 || ioChannelType == IOChannelType.SerialPort_RS422 )
				{
                    // data[1] is the name length in bytes, so a 4-character name has 8 bytes
                    // starting at offset 2.
                    string portName = Encoding.Unicode.GetString( data, 2, data[1]);

					int idx = 2 + data[1]; // 2 + nameLenInBytes;

					// C# evaluates operands left to right, so the four idx++ reads take the bytes
					// in stored order, low byte first.
					int baudrate = data[ idx++ ] | (data[ idx++ ] << 8) | (data[ idx++ ] << 16) | (data[ idx++ ] << 24);
					Parity parity;
					if( Enum.TryParse<Parity>( data[ idx++ ].ToString(), out parity ) )
					{
						StopBits stopBits;
						if( Enum.TryParse<StopBits>( data[ idx++ ].ToString(), out stopBits ) )
						{

                            //AdditDelay_ms
                            int additDelay_ms = data[ idx++ ] | (data[ idx++ ] << 8);

							if( ioChannelType == IOChannelType.SerialPort_RS232 )
							{
								Handshake hsk;
								bool? dtr, rst; dtr = rst = null;
								if( Enum.TryParse<Handshake>( data[ idx++ ].ToString(), out hsk ) )
								{
                                    // This byte is the RTS code. It goes to the constructor as
                                    // _RtsEnable, which keeps it only when the handshake is None.
                                    switch( data[ idx++ ] )
								    {
									    
									    case 1: rst = false; break;
									    case 2: rst = true; break;
									    default: break;
								    } // switch

								    switch( data[ idx++ ] )
								    {
									    
									    case 1: dtr = false; break;
									    case 2: dtr = true; break;
									    default: break;
								    } // switch
								
									// HasEchoData is not part of the record, so it comes back as
									// false.
									retVal = new LinkChannelSettings_SerialPort(
										 portName, baudrate, parity, stopBits, 
										 hsk, dtr, rst, 
										 additDelay_ms
									);
								}
							}
							else
							{
								// RS-422 records end after the delay bytes and have no handshake
								// fields.
								retVal = new LinkChannelSettings_SerialPort(
									 portName, baudrate, parity, stopBits, 
									 additDelay_ms
								);
							} // end RS-232
						}
					}
				} // if
			} // if


			return retVal;
		} // end S_UnpackFrom
		#endregion
	} // end LinkChannelSettings_SerialPort

	#endregion // LinkChannelSettings_SerialPort


	#region class LinkChannelSettings_LAN

	/// <summary>
	/// TCP endpoint settings: the isLan flag chooses between the LAN and Internet channel types,
	/// and isOut marks an outgoing connection rather than a listening one.
	/// </summary>
	[Serializable]
	internal class LinkChannelSettings_INET_TCP : LinkChannelSettingsA
	{
		/// <summary>
		/// For an outgoing channel this is the remote address; for an incoming one it is the local
		/// interface to listen on.
		/// </summary>
		public IPAddress IpAddress;
		public int  IpPort;
		public LinkChannelSettings_INET_TCP( bool isLan, bool isOut, IPAddress _ipAddress, int _ipPort, int _additDelay )
			: base( (isLan == true) ? IOChannelType.LAN : IOChannelType.Internet, isOut, _additDelay )
		{
			this.IpAddress  = _ipAddress;
			this.IpPort = _ipPort;
		} // end ctor

        #region Abstract members

        public override bool CanRestore
        {
            // Only outgoing connections can be restored.
            get{ return IsOut; }
        }


		public override int TransmitDelay_ms_Typ
		{
			get
			{
				// LAN adds 1 ms and Internet adds 1000 ms to the extra delay; the maximum below
				// uses 10 ms and 10000 ms.
				int val = AdditDelay_ms + ((ChannelType == IOChannelType.LAN)? 1 : 1000);
				return val;
			}
		} // end TransmitDelay_ms_Typ

		public override int TransmitDelay_ms_Max
		{
			get
			{
				int val = AdditDelay_ms + ((ChannelType == IOChannelType.LAN) ? 10 : 10000);
				return val;
			}
		} // end TransmitDelay_ms_Max

		public override float TransmitSpeed // байт/сек
		{
            // Fixed estimates: 10,000,000 bytes/s for LAN and 100,000 bytes/s for Internet.
            get{ return (ChannelType == IOChannelType.LAN)? 10000000.0F : 100000.0F; }
		} // end TransmitSpeed

        public override string ShortInfo
		{
			get
			{
                string retVal = string.Empty;
                if( IsOut )
                {
				    retVal = IpAddress.ToString() + "," + IpPort.ToString();
                }
                else
                {
                    // Incoming channels show only the listening port, because there is no remote
                    // address.
                    retVal = "Вх. порт "+IpPort.ToString();
                } // else
               
                
                return retVal;
			} // get
		} // end ShortInfo


		public override string FullInfo
		{
			get
			{
				//LAN: 192.168.42.1,5760
				string retVal = string.Empty;
                if( IsOut )
                {
				    retVal = IpAddress.ToString() + "," + IpPort.ToString();
                }
                else
                {
                    retVal = "Вх. порт "+IpPort.ToString();
                    string localIp = IpAddress.ToString();
                    // Compares the text forms so that both the IPv4 and the IPv6 wildcard are
                    // shown as all interfaces.
                    if( (localIp == IPAddress.Any.ToString()) || (localIp == IPAddress.IPv6Any.ToString()) )
                    {
                        retVal = retVal + ": все интерфейсы";
                    }
                    else
                    {
                        retVal = retVal + ": интерфейс "+IpAddress.ToString();
                    } // else
                } // else
				return retVal;
			}
		} // end FullInfo

		/// <summary>
		/// Record layout: type, direction flag, raw address bytes (4 for IPv4, 16 for IPv6), 4-byte
		/// port and 2-byte delay, giving 12 bytes for IPv4 and 24 bytes for IPv6.
		/// </summary>
		public override byte[] PackToBytes()
		{            
            byte[] addrBytes = this.IpAddress.GetAddressBytes();
			byte[] data = new byte[ 1 + 1 + addrBytes.Length + sizeof(int) + 2 ];
			int idx   = 0;
			data[ idx++ ] = ( byte )this.ChannelType;
            data[ idx++ ] = ( byte )(this.IsOut ? 1 : 0);
            System.Buffer.BlockCopy( addrBytes, 0, data, 2, addrBytes.Length);
            idx += addrBytes.Length;
                
            data[ idx++ ] = ( byte )(  this.IpPort & 0xFF        );
			data[ idx++ ] = ( byte )( (this.IpPort & 0xFF00) >> 8 );
			data[ idx++ ] = ( byte )( (this.IpPort & 0xFF0000) >> 16 );
			data[ idx++ ] = ( byte )( (this.IpPort & 0xFF000000) >> 24 );

            data[ idx++ ] = ( byte )(this.AdditDelay_ms & 0xFF);
            data[ idx++ ] = ( byte )((this.AdditDelay_ms & 0xFF00) >> 8);

            
            return data;
		} // end PackToBytes

		public static LinkChannelSettings_INET_TCP S_UnpackFrom( byte[] data )
		{
            // 12 bytes is the size of an IPv4 record, the smallest valid one.
            if( (data == null) || data.Length < (1+1+4+sizeof(int)+sizeof(UInt16)) )
                return null;
            
            IOChannelType ioChannelType;
			LinkChannelSettings_INET_TCP retVal = null;
			if( Enum.TryParse<IOChannelType>( data[0].ToString(), out ioChannelType ) )
			{
				
				if( ( ioChannelType == IOChannelType.LAN ) || ( ioChannelType == IOChannelType.Internet ) )
				{
                    bool isOut = data[1] == 1;
                    // The address length is not stored, so it is whatever is left after the 8
                    // fixed bytes: 4 for a 12-byte record and 16 for a 24-byte one. Any other
                    // length makes the IPAddress constructor throw.
                    byte[] bytesAddr = new byte[ data.Length - (2+sizeof(int)+sizeof(UInt16)) ];
                    System.Buffer.BlockCopy( data, 2, bytesAddr, 0, bytesAddr.Length );
                    IPAddress addr = new IPAddress( bytesAddr );

					int idx = 2 + bytesAddr.Length;

					int ipPort = data[ idx++ ] | (data[ idx++ ] << 8) | (data[ idx++ ] << 16) | (data[ idx++ ] << 24);
                    int additDelay_ms = data[ idx++ ] | (data[ idx++ ] << 8);
					
                    // The LAN flag is rebuilt from the type byte, so the channel type is
                    // preserved.
                    retVal = new LinkChannelSettings_INET_TCP( ioChannelType == IOChannelType.LAN, isOut, addr, ipPort, additDelay_ms );
                        
				} // if
			} // if


			return retVal;
		} // end S_UnpackFrom
		#endregion
	} // end LinkChannelSettings_LAN
	#endregion


    #region class LinkChannelSettings_GSMModem

    /// <summary>
    /// Settings for a CSD data call over an AT-command modem; an empty or null number means the
    /// channel waits for an incoming call.
    /// </summary>
    [Serializable]
    internal class LinkChannelSettings_GSMModem : LinkChannelSettingsA
    {
        /// <summary>
        /// Not included in binary serialization and not in the packed record, so it is null after
        /// either one restores an object.
        /// </summary>
        [NonSerialized]
        public AsyncATModem.ModemConnectionInfo ModemConnInfo;

		public string m_TelNum;

		//AdditDelay_ms
        public LinkChannelSettings_GSMModem( string telNum, int _additDelay )
            : base( IOChannelType.Serial_ATModem_CSD, string.IsNullOrEmpty( telNum ) == false, _additDelay )
		{
			this.m_TelNum = telNum;

		} // end ctor

        #region Abstract members
        public override bool CanRestore
        {
            get{ return IsOut; }
        }

        public override int TransmitDelay_ms_Typ
        {
            // Fixed call latency: 800 ms typical and 1000 ms maximum on top of the extra delay.
            get{ return AdditDelay_ms + 800; }
        } // end TransmitDelay_ms_Typ

        public override int TransmitDelay_ms_Max
        {
            get{ return AdditDelay_ms + 1000; }
        } // end TransmitDelay_ms_Max

        public override float TransmitSpeed // байт/сек
        {
            // 60 × 16 = 960 bytes/s.
            get{ return 60.0F * 16.0F; }
        } // end TransmitSpeed

        public override string ShortInfo
        {
            get
            {
                // The number is shown only for outgoing calls; otherwise a fixed incoming-call
                // label is returned.
                if( string.IsNullOrEmpty( m_TelNum ) == false && IsOut )
                    return m_TelNum;
                
                return "Вх. вызов"; 
            } // get
        } // end ShortInfo

        public override string FullInfo
        {
            get
            {
                if( string.IsNullOrEmpty( m_TelNum ) == false && IsOut )
                    return m_TelNum;

                return "Входящий вызов"; 
            } // get
        } // end FullInfo

        /// <summary>
        /// Record layout: type, direction flag, number byte count, UTF-16 number, 2-byte delay.
        /// With no number the record is 5 bytes, and "+123" gives 3 + 8 + 2 = 13 bytes.
        /// </summary>
        public override byte[] PackToBytes()
        {
            int telLenInBytes = string.IsNullOrEmpty( this.m_TelNum ) ? 0 : Encoding.Unicode.GetByteCount( this.m_TelNum );

            int totalLen = 1 + 1 + 1 + telLenInBytes + 2;
            byte[] data = new byte[ totalLen ];
            int idx = 0;
            data[ idx++ ] = ( byte )this.ChannelType;
            data[ idx++ ] = ( byte )(this.IsOut ? 1 : 0);
            data[ idx++ ] = ( byte )telLenInBytes;
            if( telLenInBytes != 0 )
            {
                idx += Encoding.Unicode.GetBytes( this.m_TelNum, 0, m_TelNum.Length, data, idx );
            }

            data[ idx++ ] = ( byte )(this.AdditDelay_ms & 0xFF);
            data[ idx++ ] = ( byte )((this.AdditDelay_ms & 0xFF00) >> 8);

            return data;
        } // end PackToBytes

        public static LinkChannelSettings_GSMModem S_UnpackFrom( byte[] data )
        {
            // 5 bytes is the size of a record without a number.
            if( data == null || data.Length < 5 )
                return null;

            IOChannelType ioChannelType;
            LinkChannelSettings_GSMModem retVal = null;
            if( Enum.TryParse<IOChannelType>( data[0].ToString(), out ioChannelType ) )
            {
                if( ioChannelType == IOChannelType.Serial_ATModem_CSD )
                {
                    int telLenInBytes = data[2];
                    bool isOut = (data[1] == 1) ? telLenInBytes > 0 : false;

                    int offset = 3;
                    string telNum = null;
                    if( telLenInBytes != 0 )
                    {
                        // The number starts at offset 3, after the type, direction and length
                        // bytes; the delay bytes follow it.
                        telNum = Encoding.Unicode.GetString( data, 3, telLenInBytes );
                        offset += telLenInBytes;
                    }
                    
                    int additDelay_ms = data[ offset++ ] | (data[ offset++ ] << 8);

                    // The constructor derives the direction again from whether telNum is empty, so
                    // a zero-length number gives an incoming channel.
                    retVal = new LinkChannelSettings_GSMModem( telNum, additDelay_ms );
                        
                } // if
            } // if


            return retVal;
        } // end S_UnpackFrom

        #endregion abstract members

    } // end LinkChannelSettings_GSMModem

    #endregion
}
