// Device stand-in: a plain stand-in for a UFG-family meter, for runs and tests on this machine.
// A meter is not rebuilt here: this console program only listens on 127.0.0.1, answers Modbus
// frames from a register bank that writes change and reads return, and keeps what the program
// writes to it. It stands in for the meter (unit address 1 by default) and for the sensor
// electronics behind it (unit 16 by default), both on the same socket.
//
// Command line:
//   mono DeviceStandIn.exe <port> [-f <file>]... [-v] [<line>]...
//   <port>   TCP port on 127.0.0.1; 0 picks a free one. The first output line is
//            "listening on 127.0.0.1:<port>".
//   -f FILE  reads a register file (format below); may be given more than once.
//   -v       prints one line per request.
//   <line>   any further argument is read as one more line of the file, after the files
//            (e.g. ident.serial=12345 or "[unit 16]" or 0x31013=17).
//
// Register file: one item a line; blank lines and lines starting with '#' or "//" are skipped,
// and ';' starts a comment to the end of the line.
//   meter = 1            unit address of the meter (default 1); only before the first [unit]
//   sensor = 16          unit address of the sensor (default 16, 0 = none); likewise
//   [unit N]             the following lines belong to unit N (meter or sensor); lines before
//                        the first [unit] header belong to the meter
//   ADDR = VALUE         registers: ADDR is the linear address the program's variables carry
//                        (segment << 16 | register, e.g. 0x31013 = holding register 0x1013,
//                        0x40000 = input register 0; decimal or 0x hex). Segment 3 is served by
//                        0x03/0x06/0x10/0x17, segment 4 by 0x04. VALUE is either
//                          - words: numbers (decimal or 0x hex, 0..65535) separated by blanks or
//                            commas, each fills the next register; N*K repeats N K times; or
//                          - bytes: '#' and hex digits (blanks allowed) in wire order, two bytes
//                            a register, high byte first (a last odd byte is a high byte).
//                        So a variable map turns into this file line by line:
//                          0x{LinearBeginAddress:X5} = #{bytes of TryLoadValueAndWriteToBuf}
//   ident.KEY = VALUE    the 0x11 Report Slave ID block (68 bytes, as
//                        ReportDeviceInfo_VK_ReportServerId.LoadRawInfo reads it). A unit with
//                        no ident.* line answers 0x11 with illegal function. Keys:
//                        type (device type id, e.g. 1 or 12 = UFG.F), functions (32-bit mask),
//                        model ("4.24" -> bytes 4, 24), version ("3.0"), checksum (32 bit),
//                        hardware, serial (text, cp1251, up to 20 bytes), clock ("now" =
//                        default, "none" = no clock, or "yyyy-MM-dd HH:mm:ss"), zone (byte,
//                        0x40 = clock on UTC), link (link channel byte).
//   rom.KEY = VALUE      passport and calibration memory of user functions 0x50-0x55 (a unit
//                        with no rom.* line answers them with illegal function). Keys: buffer
//                        (media buffer size reported by 0x52, default 256), passport.size
//                        (default: length of rom.passport), passport (#hex bytes), cal.size
//                        (record size, default 64), cal.count (records, default 16), cal.N
//                        (#hex bytes of record N; records used = highest N + 1). Unwritten
//                        memory reads 0xFF.
//   firmware.out = PATH  where the 0x30 firmware sub-blocks received are written (in the order
//                        of their sub-block index) after each block.
//
// Functions: 0x03, 0x04, 0x06, 0x10, 0x17 on the register bank; 0x11; 0x30 (firmware sub-block:
// [idx hi lo][regs hi lo][(regs-2)*2 data bytes][CRC32 4 bytes], answered with an echo of index
// and count; the data are kept as sent, a padding byte included); 0x50/0x51 (passport read/write:
// [offset hi lo][length hi lo](data)), 0x52 (storage info: 13 little-endian words), 0x53/0x54
// (calibration record read/write: [index][offset][size](data)), 0x55 (clear the calibration
// records). Anything else: exception 0x01 (illegal function). Oscillograms are plain register
// reads (0x34000.., 0x3A000..): fill them with register lines. Frames: Modbus RTU (CRC-16) and
// Modbus TCP (MBAP), told apart frame by frame; a leading 0xFF preamble byte is dropped. Frames
// for other unit addresses get no answer.

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace DeviceStandIn
{
    class Unit
    {
        public int Address;
        public ushort[] Holding = new ushort[65536];
        public ushort[] Input = new ushort[65536];
        public Dictionary<string, string> Ident;
        public Dictionary<string, string> RomKeys;
        public byte[] Passport;
        public List<byte[]> Calibrations;
        public int CalUsed;
        public SortedDictionary<int, byte[]> Firmware = new SortedDictionary<int, byte[]>();
        public string FirmwareOut;
    }

    static class Program
    {
        static readonly object S_Lock = new object();
        static readonly Dictionary<int, Unit> S_Units = new Dictionary<int, Unit>();
        static bool S_Verbose;

        static int Main(string[] _args)
        {
            int port;
            if (_args.Length < 1 || !int.TryParse(_args[0], out port))
            {
                Console.Error.WriteLine("usage: DeviceStandIn.exe <port> [-f file]... [-v] [line]...");
                return 2;
            }
            // Each file and then the command line start again in the meter's section (a null line).
            List<string> lines = new List<string>();
            List<string> argLines = new List<string> { null };
            try
            {
                for (int i = 1; i < _args.Length; i++)
                {
                    if (_args[i] == "-v") S_Verbose = true;
                    else if (_args[i] == "-f" && i + 1 < _args.Length)
                    {
                        lines.Add(null);
                        lines.AddRange(File.ReadAllLines(_args[++i]));
                    }
                    else argLines.Add(_args[i]);
                }
                lines.AddRange(argLines);
                Load(lines);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("DeviceStandIn: " + ex.Message);
                return 2;
            }
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("listening on 127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
            Console.Out.Flush();
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                Thread t = new Thread(() => Serve(client)) { IsBackground = true };
                t.Start();
            }
        }

        #region Register file

        static string Clean(string _line)
        {
            string s = _line.Trim();
            if (s.StartsWith("#") || s.StartsWith("//")) return string.Empty;
            int c = s.IndexOf(';');
            return (c >= 0 ? s.Substring(0, c) : s).Trim();
        }

        static int ParseInt(string _s)
        {
            _s = _s.Trim();
            if (_s.StartsWith("0x", StringComparison.OrdinalIgnoreCase)) return (int)Convert.ToUInt32(_s.Substring(2), 16);
            return int.Parse(_s, CultureInfo.InvariantCulture);
        }

        static byte[] ParseHex(string _s)
        {
            string h = _s.TrimStart('#').Replace(" ", "").Replace("\t", "");
            if (h.Length % 2 != 0) throw new FormatException("odd number of hex digits: " + _s);
            byte[] b = new byte[h.Length / 2];
            for (int i = 0; i < b.Length; i++) b[i] = Convert.ToByte(h.Substring(2 * i, 2), 16);
            return b;
        }

        static void Load(List<string> _lines)
        {
            int meter = 1, sensor = 16;
            bool inSection = false;
            foreach (string raw in _lines)
            {
                if (raw == null) inSection = false;
                string s = Clean(raw ?? string.Empty);
                if (s.StartsWith("[")) inSection = true;
                if (inSection) continue;
                int eq = s.IndexOf('=');
                if (eq < 0) continue;
                string key = s.Substring(0, eq).Trim().ToLowerInvariant();
                if (key == "meter") meter = ParseInt(s.Substring(eq + 1));
                if (key == "sensor") sensor = ParseInt(s.Substring(eq + 1));
            }
            S_Units[meter] = new Unit { Address = meter };
            if (sensor != 0 && sensor != meter) S_Units[sensor] = new Unit { Address = sensor };

            Unit cur = S_Units[meter];
            foreach (string raw in _lines)
            {
                if (raw == null) cur = S_Units[meter];
                string s = Clean(raw ?? string.Empty);
                if (s.Length == 0) continue;
                if (s.StartsWith("["))
                {
                    string[] p = s.Trim('[', ']').Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                    int addr = p.Length == 2 && p[0].ToLowerInvariant() == "unit" ? ParseInt(p[1]) : -1;
                    if (!S_Units.TryGetValue(addr, out cur)) throw new FormatException("not a unit of this stand-in: " + s);
                    continue;
                }
                int eq = s.IndexOf('=');
                if (eq < 0) throw new FormatException("no '=' in line: " + s);
                string key = s.Substring(0, eq).Trim(), val = s.Substring(eq + 1).Trim();
                string lkey = key.ToLowerInvariant();
                if (lkey == "meter" || lkey == "sensor") continue;
                if (lkey.StartsWith("ident.")) (cur.Ident = cur.Ident ?? new Dictionary<string, string>())[lkey.Substring(6)] = val;
                else if (lkey.StartsWith("rom.")) (cur.RomKeys = cur.RomKeys ?? new Dictionary<string, string>())[lkey.Substring(4)] = val;
                else if (lkey == "firmware.out") cur.FirmwareOut = val;
                else if (char.IsDigit(key[0])) LoadRegisters(cur, ParseInt(key), val);
                else throw new FormatException("unknown key: " + s);
            }
            foreach (Unit u in S_Units.Values)
            {
                if (u.RomKeys != null) LoadRom(u);
            }
        }

        static void LoadRegisters(Unit _u, int _linear, string _val)
        {
            int seg = _linear >> 16, reg = _linear & 0xFFFF;
            if (seg != 3 && seg != 4) throw new FormatException("segment must be 3 or 4: 0x" + _linear.ToString("X"));
            ushort[] bank = seg == 3 ? _u.Holding : _u.Input;
            List<ushort> words = new List<ushort>();
            if (_val.StartsWith("#"))
            {
                byte[] b = ParseHex(_val);
                for (int i = 0; i < b.Length; i += 2) words.Add((ushort)((b[i] << 8) | (i + 1 < b.Length ? b[i + 1] : 0)));
            }
            else
            {
                foreach (string t in _val.Split(new[] { ' ', '\t', ',' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    int star = t.IndexOf('*');
                    int n = star < 0 ? 1 : ParseInt(t.Substring(star + 1));
                    int v = ParseInt(star < 0 ? t : t.Substring(0, star));
                    if (v < 0 || v > 0xFFFF) throw new FormatException("not a register value: " + t);
                    for (int i = 0; i < n; i++) words.Add((ushort)v);
                }
            }
            if (reg + words.Count > 0x10000) throw new FormatException("past the end of the segment: 0x" + _linear.ToString("X"));
            words.CopyTo(bank, reg);
        }

        static int RomInt(Unit _u, string _key, int _default)
        {
            string v;
            return _u.RomKeys.TryGetValue(_key, out v) ? ParseInt(v) : _default;
        }

        static void LoadRom(Unit _u)
        {
            string v;
            byte[] pass = _u.RomKeys.TryGetValue("passport", out v) ? ParseHex(v) : new byte[0];
            _u.Passport = Filled(RomInt(_u, "passport.size", pass.Length));
            Buffer.BlockCopy(pass, 0, _u.Passport, 0, Math.Min(pass.Length, _u.Passport.Length));
            int recSize = RomInt(_u, "cal.size", 64), recCount = RomInt(_u, "cal.count", 16);
            _u.Calibrations = new List<byte[]>();
            for (int i = 0; i < recCount; i++)
            {
                byte[] rec = Filled(recSize);
                if (_u.RomKeys.TryGetValue("cal." + i, out v))
                {
                    byte[] b = ParseHex(v);
                    Buffer.BlockCopy(b, 0, rec, 0, Math.Min(b.Length, recSize));
                    _u.CalUsed = i + 1;
                }
                _u.Calibrations.Add(rec);
            }
        }

        static byte[] Filled(int _size)
        {
            byte[] b = new byte[_size];
            for (int i = 0; i < _size; i++) b[i] = 0xFF;
            return b;
        }

        #endregion

        #region Framing

        /// <summary>Modbus CRC-16 (polynomial 0xA001, start 0xFFFF); sent low byte first.</summary>
        static ushort Crc16(byte[] _buf, int _offset, int _count)
        {
            ushort crc = 0xFFFF;
            for (int i = _offset; i < _offset + _count; i++)
            {
                crc ^= _buf[i];
                for (int b = 0; b < 8; b++) crc = (ushort)((crc & 1) != 0 ? (crc >> 1) ^ 0xA001 : crc >> 1);
            }
            return crc;
        }

        /// <summary>Length of an RTU request by its function code: &gt; 0 known, -1 more bytes needed, 0 unknown code.</summary>
        static int RtuLength(byte[] _b, int _n)
        {
            if (_n < 2) return -1;
            switch (_b[1])
            {
                case 0x03: case 0x04: case 0x06: case 0x50: case 0x55: return 8;
                case 0x11: case 0x52: return 4;
                case 0x53: return 10;
                case 0x10: return _n < 7 ? -1 : 9 + _b[6];
                case 0x17: return _n < 11 ? -1 : 13 + _b[10];
                case 0x30: return _n < 6 ? -1 : 8 + 2 * ((_b[4] << 8) | _b[5]);
                case 0x51: return _n < 6 ? -1 : 8 + ((_b[4] << 8) | _b[5]);
                case 0x54: return _n < 8 ? -1 : 10 + ((_b[6] << 8) | _b[7]);
                default: return 0;
            }
        }

        /// <summary>Finds one request at the start of the buffer. Returns its length (0 = wait for more bytes,
        /// -1 = drop the first byte, -2 = drop everything); isTcp tells the framing.</summary>
        static int TakeFrame(byte[] _b, int _n, out bool _isTcp)
        {
            _isTcp = false;
            if (_n == 0) return 0;
            bool ourUnit1 = _n > 1 && S_Units.ContainsKey(_b[1]);
            if (_b[0] == 0xFF && (_n == 1 || (ourUnit1 && !(_n > 3 && _b[2] == 0 && _b[3] == 0)))) return _n == 1 ? 0 : -1;
            int rtu = RtuLength(_b, _n);
            if (rtu > 0 && _n >= rtu && Crc16(_b, 0, rtu) == 0) return rtu;
            bool mbap = _n < 4 || (_b[2] == 0 && _b[3] == 0);
            if (mbap && _n >= 6)
            {
                int len = (_b[4] << 8) | _b[5];
                if (len >= 2 && len <= 2048)
                {
                    if (_n < 6 + len) return 0;
                    _isTcp = true;
                    return 6 + len;
                }
                mbap = false;
            }
            if (rtu == 0)
            {
                for (int i = 4; i <= _n; i++) if (Crc16(_b, 0, i) == 0) return i;
                return 0;
            }
            if (rtu < 0 || _n < rtu || mbap) return 0;
            return -2;
        }

        static void Serve(TcpClient _client)
        {
            using (_client)
            {
                Socket s = _client.Client;
                byte[] buf = new byte[8192];
                int n = 0;
                try
                {
                    while (true)
                    {
                        if (!s.Poll(1000000, SelectMode.SelectRead))
                        {
                            n = 0;   // an unfinished frame is dropped after a second's pause
                            continue;
                        }
                        int got = s.Receive(buf, n, buf.Length - n, SocketFlags.None);
                        if (got <= 0) return;
                        n += got;
                        while (n > 0)
                        {
                            bool isTcp;
                            int len = TakeFrame(buf, n, out isTcp);
                            if (len == 0)
                            {
                                if (n == buf.Length) n = 0;
                                break;
                            }
                            if (len == -2) len = n;
                            else if (len == -1) len = 1;
                            else
                            {
                                byte[] answer = Answer(buf, len, isTcp);
                                if (answer != null) s.Send(answer);
                            }
                            Buffer.BlockCopy(buf, len, buf, 0, n - len);
                            n -= len;
                        }
                    }
                }
                catch (SocketException)
                {
                }
                catch (IOException)
                {
                }
            }
        }

        static byte[] Answer(byte[] _frame, int _len, bool _isTcp)
        {
            int unitPos = _isTcp ? 6 : 0;
            int pduLen = _isTcp ? _len - 7 : _len - 3;
            if (pduLen < 1) return null;
            Unit u;
            if (!S_Units.TryGetValue(_frame[unitPos], out u)) return null;
            byte[] pdu = new byte[pduLen];
            Buffer.BlockCopy(_frame, unitPos + 1, pdu, 0, pduLen);
            byte[] ans;
            lock (S_Lock)
            {
                ans = Process(u, pdu);
            }
            if (S_Verbose) Console.WriteLine("{0} unit {1} fc 0x{2:X2} ({3} bytes) -> {4}", _isTcp ? "TCP" : "RTU", u.Address, pdu[0], pduLen,
                ans[0] >= 0x80 ? "exception " + ans[1] : ans.Length + " bytes");
            byte[] outb;
            if (_isTcp)
            {
                outb = new byte[7 + ans.Length];
                outb[0] = _frame[0];
                outb[1] = _frame[1];
                outb[4] = (byte)((ans.Length + 1) >> 8);
                outb[5] = (byte)((ans.Length + 1) & 0xFF);
                outb[6] = (byte)u.Address;
                Buffer.BlockCopy(ans, 0, outb, 7, ans.Length);
            }
            else
            {
                outb = new byte[3 + ans.Length];
                outb[0] = (byte)u.Address;
                Buffer.BlockCopy(ans, 0, outb, 1, ans.Length);
                ushort crc = Crc16(outb, 0, outb.Length - 2);
                outb[outb.Length - 2] = (byte)(crc & 0xFF);
                outb[outb.Length - 1] = (byte)(crc >> 8);
            }
            return outb;
        }

        #endregion

        #region Functions

        static int GetBE16(byte[] _b, int _i)
        {
            return (_b[_i] << 8) | _b[_i + 1];
        }

        static byte[] ExceptionReply(byte _fc, byte _code)
        {
            return new byte[] { (byte)(_fc | 0x80), _code };
        }

        static byte[] Regs(byte _fc, ushort[] _bank, int _start, int _count)
        {
            byte[] a = new byte[2 + 2 * _count];
            a[0] = _fc;
            a[1] = (byte)(2 * _count);
            for (int i = 0; i < _count; i++)
            {
                a[2 + 2 * i] = (byte)(_bank[_start + i] >> 8);
                a[3 + 2 * i] = (byte)(_bank[_start + i] & 0xFF);
            }
            return a;
        }

        static byte[] Head(byte[] _pdu, int _count)
        {
            byte[] a = new byte[_count];
            Buffer.BlockCopy(_pdu, 0, a, 0, _count);
            return a;
        }

        static byte[] Process(Unit _u, byte[] _p)
        {
            byte fc = _p[0];
            switch (fc)
            {
                case 0x03:
                case 0x04:
                    {
                        if (_p.Length != 5) return ExceptionReply(fc, 3);
                        int start = GetBE16(_p, 1), cnt = GetBE16(_p, 3);
                        if (cnt < 1 || cnt > 125) return ExceptionReply(fc, 3);
                        if (start + cnt > 0x10000) return ExceptionReply(fc, 2);
                        return Regs(fc, fc == 0x03 ? _u.Holding : _u.Input, start, cnt);
                    }
                case 0x06:
                    if (_p.Length != 5) return ExceptionReply(fc, 3);
                    _u.Holding[GetBE16(_p, 1)] = (ushort)GetBE16(_p, 3);
                    return Head(_p, 5);
                case 0x10:
                    {
                        if (_p.Length < 6) return ExceptionReply(fc, 3);
                        int start = GetBE16(_p, 1), cnt = GetBE16(_p, 3);
                        if (cnt < 1 || cnt > 123 || _p[5] != 2 * cnt || _p.Length != 6 + 2 * cnt) return ExceptionReply(fc, 3);
                        if (start + cnt > 0x10000) return ExceptionReply(fc, 2);
                        for (int i = 0; i < cnt; i++) _u.Holding[start + i] = (ushort)GetBE16(_p, 6 + 2 * i);
                        return Head(_p, 5);
                    }
                case 0x17:
                    {
                        if (_p.Length < 10) return ExceptionReply(fc, 3);
                        int rs = GetBE16(_p, 1), rc = GetBE16(_p, 3), ws = GetBE16(_p, 5), wc = GetBE16(_p, 7);
                        if (rc < 1 || rc > 125 || wc < 1 || wc > 121 || _p[9] != 2 * wc || _p.Length != 10 + 2 * wc) return ExceptionReply(fc, 3);
                        if (rs + rc > 0x10000 || ws + wc > 0x10000) return ExceptionReply(fc, 2);
                        for (int i = 0; i < wc; i++) _u.Holding[ws + i] = (ushort)GetBE16(_p, 10 + 2 * i);
                        return Regs(fc, _u.Holding, rs, rc);
                    }
                case 0x11:
                    {
                        if (_u.Ident == null) return ExceptionReply(fc, 1);
                        byte[] block = IdentBlock(_u.Ident);
                        byte[] a = new byte[2 + block.Length];
                        a[0] = fc;
                        a[1] = (byte)block.Length;
                        Buffer.BlockCopy(block, 0, a, 2, block.Length);
                        return a;
                    }
                case 0x30:
                    {
                        if (_p.Length < 5) return ExceptionReply(fc, 3);
                        int idx = GetBE16(_p, 1), regs = GetBE16(_p, 3);
                        if (regs < 2 || _p.Length != 5 + 2 * regs) return ExceptionReply(fc, 3);
                        byte[] data = new byte[2 * (regs - 2)];
                        Buffer.BlockCopy(_p, 5, data, 0, data.Length);
                        _u.Firmware[idx] = data;
                        if (!string.IsNullOrEmpty(_u.FirmwareOut))
                        {
                            using (FileStream fs = File.Create(_u.FirmwareOut))
                            {
                                foreach (byte[] b in _u.Firmware.Values) fs.Write(b, 0, b.Length);
                            }
                        }
                        return Head(_p, 5);
                    }
                case 0x50: case 0x51: case 0x52: case 0x53: case 0x54: case 0x55:
                    return _u.Passport == null ? ExceptionReply(fc, 1) : Rom(_u, _p);
                default:
                    return ExceptionReply(fc, 1);
            }
        }

        static byte[] Rom(Unit _u, byte[] _p)
        {
            byte fc = _p[0];
            switch (fc)
            {
                case 0x52:
                    {
                        int[] w = { RomInt(_u, "buffer", 256), _u.Passport.Length, _u.Calibrations.Count > 0 ? _u.Calibrations[0].Length : 0,
                            _u.Calibrations.Count, _u.CalUsed };
                        byte[] a = new byte[1 + 26];
                        a[0] = fc;
                        for (int i = 0; i < w.Length; i++)
                        {
                            a[1 + 2 * i] = (byte)(w[i] & 0xFF);
                            a[2 + 2 * i] = (byte)(w[i] >> 8);
                        }
                        return a;
                    }
                case 0x50:
                case 0x51:
                    {
                        if (_p.Length < 5) return ExceptionReply(fc, 3);
                        int off = GetBE16(_p, 1), cnt = GetBE16(_p, 3);
                        if (off + cnt > _u.Passport.Length) return ExceptionReply(fc, 2);
                        if (fc == 0x51)
                        {
                            if (_p.Length != 5 + cnt) return ExceptionReply(fc, 3);
                            Buffer.BlockCopy(_p, 5, _u.Passport, off, cnt);
                            return Head(_p, 5);
                        }
                        byte[] a = new byte[5 + cnt];
                        Buffer.BlockCopy(_p, 0, a, 0, 5);
                        Buffer.BlockCopy(_u.Passport, off, a, 5, cnt);
                        return a;
                    }
                case 0x53:
                case 0x54:
                    {
                        if (_p.Length < 7) return ExceptionReply(fc, 3);
                        int idx = GetBE16(_p, 1), off = GetBE16(_p, 3), cnt = GetBE16(_p, 5);
                        if (idx >= _u.Calibrations.Count || off + cnt > _u.Calibrations[idx].Length) return ExceptionReply(fc, 2);
                        if (fc == 0x54)
                        {
                            if (_p.Length != 7 + cnt) return ExceptionReply(fc, 3);
                            Buffer.BlockCopy(_p, 7, _u.Calibrations[idx], off, cnt);
                            _u.CalUsed = Math.Max(_u.CalUsed, idx + 1);
                            return Head(_p, 7);
                        }
                        byte[] a = new byte[7 + cnt];
                        Buffer.BlockCopy(_p, 0, a, 0, 7);
                        Buffer.BlockCopy(_u.Calibrations[idx], off, a, 7, cnt);
                        return a;
                    }
                default:
                    {
                        if (_p.Length != 5) return ExceptionReply(fc, 3);
                        for (int i = 0; i < _u.Calibrations.Count; i++) _u.Calibrations[i] = Filled(_u.Calibrations[i].Length);
                        _u.CalUsed = 0;
                        return Head(_p, 5);
                    }
            }
        }

        /// <summary>The 68-byte block that ReportDeviceInfo_VK_ReportServerId.LoadRawInfo reads.</summary>
        static byte[] IdentBlock(Dictionary<string, string> _id)
        {
            Func<string, string, string> get = (k, d) => _id.ContainsKey(k) ? _id[k] : d;
            byte[] b = new byte[68];
            b[0] = 0x57; b[1] = 0xF2; b[2] = 0x4F; b[3] = 0x1E;
            b[4] = 1;
            b[5] = (byte)b.Length;
            b[6] = (byte)ParseInt(get("type", "0"));
            PutBE32(b, 7, (uint)ParseInt(get("functions", "0")));
            PutPair(b, 11, get("model", "0.0"));
            PutPair(b, 13, get("version", "0.0"));
            PutBE32(b, 15, (uint)ParseInt(get("checksum", "0")));
            PutText(b, 19, get("hardware", ""));
            PutText(b, 39, get("serial", ""));
            string clock = get("clock", "now");
            if (clock.ToLowerInvariant() != "none")
            {
                DateTime t = clock.ToLowerInvariant() == "now" ? DateTime.Now
                    : DateTime.ParseExact(clock, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                b[59] = (byte)(t.Year >> 8); b[60] = (byte)(t.Year & 0xFF);
                b[61] = (byte)t.Month; b[62] = (byte)t.Day; b[63] = (byte)t.Hour; b[64] = (byte)t.Minute; b[65] = (byte)t.Second;
            }
            b[66] = (byte)ParseInt(get("zone", "0"));
            b[67] = (byte)ParseInt(get("link", "0"));
            return b;
        }

        static void PutBE32(byte[] _b, int _i, uint _v)
        {
            _b[_i] = (byte)(_v >> 24); _b[_i + 1] = (byte)(_v >> 16); _b[_i + 2] = (byte)(_v >> 8); _b[_i + 3] = (byte)_v;
        }

        static void PutPair(byte[] _b, int _i, string _v)
        {
            string[] p = _v.Split('.');
            _b[_i] = (byte)ParseInt(p[0]);
            _b[_i + 1] = (byte)(p.Length > 1 ? ParseInt(p[1]) : 0);
        }

        static void PutText(byte[] _b, int _i, string _v)
        {
            byte[] t = Encoding.GetEncoding(1251).GetBytes(_v);
            Buffer.BlockCopy(t, 0, _b, _i, Math.Min(t.Length, 20));
        }

        #endregion
    }
}
