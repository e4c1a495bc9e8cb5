using System;
using System.Collections.Generic;
using System.IO;
using GALDELIX.DataIO.SlaveDevices.UFG;
using Xunit;

namespace VK_UTSW_Ver8.Tests
{
    public class UfgTests
    {
        [Fact]
        public void DiagDB_WrittenAndReadBack_KeepsTypeAndValues()
        {
            string path = Path.Combine(Path.GetTempPath(), "ufg_diag_" + Guid.NewGuid().ToString("N") + ".uds");
            try
            {
                var fields = new List<DiagDB_Field_Structure>
                {
                    new DiagDB_Field_Structure("Прибор", DiagDB_Field_Type.String, 80),
                    new DiagDB_Field_Structure("Дата", DiagDB_Field_Type.DateTime, 0),
                    new DiagDB_Field_Structure("Лучей", DiagDB_Field_Type.Long, 0),
                    new DiagDB_Field_Structure("Профиль", DiagDB_Field_Type.Double, 0),
                    new DiagDB_Field_Structure("Осц", DiagDB_Field_Type.Byte, 4),
                };
                DateTime when = new DateTime(2024, 5, 6, 7, 8, 9);
                var db = new DiagDB();
                Assert.True(db.Create(path, fields, DiagDB_Type.ExtendedCurrent));
                Assert.True(db.Open(path));
                Assert.True(db.SaveValue(new List<DiagDB_Data_Structure>
                {
                    new DiagDB_Data_Structure("Прибор", DiagDB_Field_Type.String, "UFG ВР-20"),
                    new DiagDB_Data_Structure("Дата", DiagDB_Field_Type.DateTime, when),
                    new DiagDB_Data_Structure("Лучей", DiagDB_Field_Type.Long, 4L),
                    new DiagDB_Data_Structure("Профиль", DiagDB_Field_Type.Double, "1,25"),
                    new DiagDB_Data_Structure("Осц", DiagDB_Field_Type.Byte, new byte[] { 1, 2, 3, 4 }),
                }));
                Assert.True(db.Close());

                var db2 = new DiagDB();
                Assert.True(db2.Open(path));
                Assert.Equal(DiagDB_Type.ExtendedCurrent, db2.GetDBType());
                Assert.Equal(5, db2.GetFieldCount());
                Assert.Equal("UFG ВР-20", db2.ReadValue("Прибор", DiagDB_Field_Type.String));
                Assert.Equal(when, db2.ReadValue("Дата", DiagDB_Field_Type.DateTime));
                Assert.Equal(4L, db2.ReadValue("Лучей", DiagDB_Field_Type.Long));
                Assert.Equal(1.25, db2.ReadValue("Профиль", DiagDB_Field_Type.Double));
                Assert.Equal(new byte[] { 1, 2, 3, 4 }, db2.ReadValue("Осц", DiagDB_Field_Type.Byte));
                // Поле с другим типом не находится.
                Assert.Null(db2.ReadValue("Лучей", DiagDB_Field_Type.Double));
                db2.Close();

                // Неизвестный тип базы не создаётся.
                Assert.False(new DiagDB().Create(path + "2", fields, DiagDB_Type.None));
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
