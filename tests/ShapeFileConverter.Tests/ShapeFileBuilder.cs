using System;
using System.IO;
using System.Linq;
using System.Text;

namespace ShapeFileConverter.Tests
{
    /// <summary>
    /// Writes small .shp and .dbf inputs byte by byte, in the layouts MainForm reads.
    /// </summary>
    static class ShapeFileBuilder
    {
        /// <summary>
        /// A record body: shape type, box, part and point counts, part starts, then x/y pairs
        /// (longitude, latitude). A PolygonZ gets its Z range and values after the points.
        /// </summary>
        public static byte[] fnBody(eShapeType eType, int[] as32Parts, params double[] adbXY)
        {
            MemoryStream oStream = new MemoryStream();
            BinaryWriter oWriter = new BinaryWriter(oStream);
            double[] adbX = adbXY.Where((d, i) => i % 2 == 0).ToArray(), adbY = adbXY.Where((d, i) => i % 2 == 1).ToArray();
            oWriter.Write((int)eType);
            foreach (double db in new[] { adbX.Min(), adbY.Min(), adbX.Max(), adbY.Max() })
                oWriter.Write(db);
            oWriter.Write(as32Parts.Length);
            oWriter.Write(adbX.Length);
            foreach (int s32Part in as32Parts)
                oWriter.Write(s32Part);
            foreach (double db in adbXY)
                oWriter.Write(db);
            if (eType == eShapeType.POLYGON_Z)
                foreach (double db in new double[adbX.Length + 2])
                    oWriter.Write(db);
            return oStream.ToArray();
        }
        static byte[] fnBigEndian(int s32Value)
        {
            return BitConverter.GetBytes(s32Value).Reverse().ToArray();
        }
        /// <summary>
        /// Records are numbered from 1. The header's file length counts every record, so cutting
        /// s32CutBytes off the end leaves the last record running past the end of the file.
        /// </summary>
        public static void fnWriteShp(string sPath, int s32CutBytes, params byte[][] aau8Bodies)
        {
            MemoryStream oStream = new MemoryStream();
            for (int s32I = 0; s32I < aau8Bodies.Length; s32I++)
            {
                oStream.Write(fnBigEndian(s32I + 1), 0, 4);
                oStream.Write(fnBigEndian(aau8Bodies[s32I].Length / 2), 0, 4);
                oStream.Write(aau8Bodies[s32I], 0, aau8Bodies[s32I].Length);
            }
            byte[] au8Header = new byte[100];
            fnBigEndian(9994).CopyTo(au8Header, 0);
            fnBigEndian((int)(oStream.Length + 100) / 2).CopyTo(au8Header, 24);
            BitConverter.GetBytes(1000).CopyTo(au8Header, 28);
            BitConverter.GetBytes((int)eShapeType.POLYGON).CopyTo(au8Header, 32);
            byte[] au8File = au8Header.Concat(oStream.ToArray()).ToArray();
            File.WriteAllBytes(sPath, au8File.Take(au8File.Length - s32CutBytes).ToArray());
        }
        /// <summary>
        /// Character fields only, in the dBASE III layout: each record is a space (the deletion
        /// flag) and the fields back to back, space padded. The header claims s32Records of them.
        /// </summary>
        public static void fnWriteDbf(string sPath, string[] asFields, int[] as32Widths, int s32Records, params string[][] aasRows)
        {
            MemoryStream oStream = new MemoryStream();
            byte[] au8Header = new byte[32];
            au8Header[0] = 3;
            BitConverter.GetBytes(s32Records).CopyTo(au8Header, 4);
            BitConverter.GetBytes((short)(asFields.Length * 32 + 33)).CopyTo(au8Header, 8);
            BitConverter.GetBytes((short)(as32Widths.Sum() + 1)).CopyTo(au8Header, 10);
            oStream.Write(au8Header, 0, 32);
            for (int s32I = 0; s32I < asFields.Length; s32I++)
            {
                byte[] au8Field = new byte[32];
                Encoding.ASCII.GetBytes(asFields[s32I]).CopyTo(au8Field, 0);
                au8Field[11] = (byte)'C';
                au8Field[16] = (byte)as32Widths[s32I];
                oStream.Write(au8Field, 0, 32);
            }
            oStream.WriteByte(0x0D);
            foreach (string[] asRow in aasRows)
            {
                oStream.WriteByte(0x20);
                for (int s32I = 0; s32I < asRow.Length; s32I++)
                {
                    byte[] au8Value = Encoding.ASCII.GetBytes(asRow[s32I].PadRight(as32Widths[s32I]));
                    oStream.Write(au8Value, 0, au8Value.Length);
                }
            }
            oStream.WriteByte(0x1A);
            File.WriteAllBytes(sPath, oStream.ToArray());
        }
    }
}
