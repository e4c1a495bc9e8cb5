using System.Collections.Generic;
using GALDELIX;
using GALDELIX.DataIO;
using Xunit;

namespace VK_UTSW_Ver8.Tests
{
    public class DataIOTests
    {
        static readonly SlaveVariableInitOptions S_Compat =
            new SlaveVariableInitOptions(SegmentCellType.Word, BytesOrder.BE2_21, BytesOrder.LE4_2143, BytesOrder.LE8_21436587);

        [Fact]
        public void SlaveVarCodecs_FollowTheirByteOrders()
        {
            byte[] buf = new byte[8];

            // 32 бита "младшее слово первым": 0x11223344 -> 33 44 11 22
            var i32 = new SlaveVar_Integer(0x40000, SlaveVar_Integer.ValueTypes.UInt32, S_Compat, "U32");
            Assert.True(i32.TryLoadValueAndWriteToBuf(0x11223344u, buf, 0));
            Assert.Equal(new byte[] { 0x33, 0x44, 0x11, 0x22 }, Take(buf, 0, 4));
            i32.LoadDataFromBuffer(new byte[] { 0xCC, 0xDD, 0xAA, 0xBB }, 0, 4);
            Assert.Equal(0xAABBCCDDu, i32.GetValueObj());

            // Float32 по умолчанию (Modbus, старшее слово первым): 1.5 -> 3F C0 00 00
            var f32 = new SlaveVar_Float(0x40002, SlaveVar_Float.ValueTypes.Float32, BytesOrder.BE4_4321, "F32");
            Assert.True(f32.TryLoadValueAndWriteToBuf(1.5f, buf, 0));
            Assert.Equal(new byte[] { 0x3F, 0xC0, 0x00, 0x00 }, Take(buf, 0, 4));
            f32.LoadDataFromBuffer(new byte[] { 0xC1, 0x20, 0x00, 0x00 }, 0, 4);
            Assert.Equal(-10.0f, (float)f32.GetValueObj());

            // 64 бита LE8_21436587: байты слов в сети старшим вперёд, слова младшим вперёд
            var u64 = new SlaveVar_Integer(0x40010, SlaveVar_Integer.ValueTypes.UInt64, S_Compat, "U64");
            Assert.True(u64.TryLoadValueAndWriteToBuf(0x0102030405060708ul, buf, 0));
            Assert.Equal(new byte[] { 0x07, 0x08, 0x05, 0x06, 0x03, 0x04, 0x01, 0x02 }, buf);
        }

        [Fact]
        public void VariableList_IsCutIntoRequestRanges()
        {
            var dev = new GALDELIX.DataIO.SlaveDevices.VT.Device_VT_UFG();
            var a = Word(0x30010); var b = Word(0x30011); var c = Word(0x30014); var d = Word(0x30020);

            // Чтение: разрыв не шире 1 + 2 "лишних" ячеек читается одним запросом, шире - делит.
            var reads = SubGroupReadTask.GetSubgroupsFromListOfVariables(dev, 2, new ASlaveVariable[] { a, b, c, d });
            Assert.Equal(2, reads.Count);
            Assert.Equal(0x30010u, reads[0].FirstAddress);
            Assert.Equal(0x30014u, reads[0].LastAddress);
            Assert.Equal(new ASlaveVariable[] { a, b, c }, reads[0].ListOfVariablesRef);
            Assert.Equal(0x30020u, reads[1].FirstAddress);

            // Запрос не длиннее, чем устройство принимает за одну транзакцию.
            var many = new List<ASlaveVariable>();
            for (uint i = 0; i < 200; i++)
                many.Add(Word(0x30100 + i));
            reads = SubGroupReadTask.GetSubgroupsFromListOfVariables(dev, 2, many);
            Assert.Equal(2, reads.Count);
            Assert.Equal(dev.MaxCellsToRead_OneTransaction(3), reads[0].LastAddress - reads[0].FirstAddress + 1);
            Assert.Equal(0x301C7u, reads[1].LastAddress);

            // Запись: любой разрыв делит запрос.
            IList<KeyValuePair<ASlaveVariable, object>> done;
            var writes = SubGroupWriteTask.GetSubgroupsFromListOfVariables(dev, new[]
            {
                new KeyValuePair<ASlaveVariable, object>(a, (ushort)1),
                new KeyValuePair<ASlaveVariable, object>(b, (ushort)2),
                new KeyValuePair<ASlaveVariable, object>(c, (ushort)3),
            }, out done);
            Assert.Equal(2, writes.Count);
            Assert.Equal(0x30011u, writes[0].LastAddress);
            Assert.Equal(0x30014u, writes[1].FirstAddress);
        }

        static SlaveVar_Integer Word(uint address)
        {
            var v = new SlaveVar_Integer(address, SlaveVar_Integer.ValueTypes.UInt16, S_Compat, "W" + address.ToString("X5"));
            v.CanRead = v.CanWrite = true;
            return v;
        }

        [Fact]
        public void BcdAndIpConversions()
        {
            byte[] buf = new byte[4];
            var bcd = new SlaveVar_Integer(0x30000, SlaveVar_Integer.ValueTypes.Bcd16, S_Compat, "BCD");
            Assert.True(bcd.TryLoadValueAndWriteToBuf((ushort)987, buf, 0));
            Assert.Equal(new byte[] { 0x09, 0x87 }, Take(buf, 0, 2));
            bcd.LoadDataFromBuffer(new byte[] { 0x12, 0x34 }, 0, 2);
            Assert.Equal((ushort)1234, bcd.GetValueObj());
            object parsed;
            Assert.True(bcd.TryLoadFormattedValueAndWriteToBuf("1500", buf, 0, out parsed));
            Assert.Equal(new byte[] { 0x15, 0x00 }, Take(buf, 0, 2));
            Assert.True(bcd.TryLoadValueAndWriteToBuf((ushort)2500, buf, 0));
            Assert.Equal(new byte[] { 0x25, 0x00 }, Take(buf, 0, 2));
            byte[] raw = new byte[2], unused;
            bcd.ExportAsRAW(raw, 0, out unused);
            Assert.True(bcd.TryLoadValueAndWriteToBuf(bcd.LoadFromRAW(raw, 0, 2), buf, 0));
            Assert.Equal(new byte[] { 0x12, 0x34 }, Take(buf, 0, 2));
            // A 16-bit work number saved to a values file is written back from it.
            var hour = new GALDELIX.DataIO.SlaveDevices.VT.Device_VT_Uni.WorkNumberVariable(0x31109, GALDELIX.DataIO.SlaveDevices.VT.Device_VT_Uni.WorkNumberVariable.ValueTypes.VT16, "hour");
            Assert.True(hour.TryLoadValueAndWriteToBuf(hour.LoadFromRAW(new byte[] { 10, 0 }, 0, 2), buf, 0));
            Assert.Equal(new byte[] { 0, 10 }, Take(buf, 0, 2));

            Assert.Equal(0x99, BCDConverter.ByteToBCD8(150));
            Assert.Equal(0x9999u, (uint)BCDConverter.UInt16ToBCD16(12345));
            Assert.Equal(99999999u, BCDConverter.BCDToUInt32(0x99999999));

            Assert.Equal(new byte[] { 10, 0, 0, 1 }, IPaddrConverter.GetBytedIPfromString("10,0,0,1"));
            Assert.Null(IPaddrConverter.GetBytedIPfromString("10.0.300.1"));
            Assert.Null(IPaddrConverter.GetBytedIPfromString("10.0.1"));

            var ip = new SlaveVar_IPAddress(0x30010, SlaveVar_IPAddress.ValueTypes.IpV4, S_Compat, "IP");
            object valueObj;
            Assert.True(ip.TryLoadFormattedValueAndWriteToBuf("192.168.1.20", buf, 0, out valueObj));
            Assert.Equal(new byte[] { 192, 168, 1, 20 }, buf);
            Assert.False(ip.TryLoadFormattedValueAndWriteToBuf("192.168.1.x", buf, 0, out valueObj));
        }

        static byte[] Take(byte[] src, int offset, int count)
        {
            byte[] r = new byte[count];
            System.Array.Copy(src, offset, r, 0, count);
            return r;
        }
    }
}
