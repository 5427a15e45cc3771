using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using GMap.NET;

namespace ShapeFileConverter
{
    /// <summary>
    /// Overlays a double with its integer and byte views, all from offset 0. u8_0 is the lowest
    /// byte, so big-endian fields are written as u8_3, u8_2, u8_1, u8_0.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct DoubleUnion
    {
        [FieldOffset(0)] public double db;
        [FieldOffset(0)] public UInt64 u64;
        [FieldOffset(0)] public UInt32 u32_0;
        [FieldOffset(0)] public UInt16 u16_0;
        [FieldOffset(0)] public byte u8_0;
        [FieldOffset(1)] public byte u8_1;
        [FieldOffset(2)] public byte u8_2;
        [FieldOffset(3)] public byte u8_3;
        [FieldOffset(4)] public byte u8_4;
        [FieldOffset(5)] public byte u8_5;
        [FieldOffset(6)] public byte u8_6;
        [FieldOffset(7)] public byte u8_7;
    }
    /// <summary>
    /// Shape type codes of a .shp header (byte 32) and of each record body.
    /// </summary>
    public enum eShapeType
    {
        NULL_SHAPE = 0,
        POINT = 1,
        POLYLINE = 3,
        POLYGON = 5,
        MULTIPOINT = 8,
        POINT_Z = 11,
        POLYLINE_Z = 13,
        POLYGON_Z = 15,
        MULTIPOINT_Z = 18,
        POINT_M = 21,
        POLYLINE_M = 23,
        POLYGON_M = 25,
        MULTIPOINT_M = 28,
        MULTIPATCH = 31
    }
    public enum eDIRECTION
    {
        CLOCKWISE,
        COUNTER_CLOCKWISE
    }
    /// <summary>
    /// One spray grid cell, written to the map file as one byte.
    /// </summary>
    public enum eSPRAY_STATE : byte
    {
        SPRAY,
        NO_SPRAY,
        OUT_OF_BOUNDS
    }
    public struct stBOUNDING_BOX
    {
        public PointLatLng stMinPoint;
        public PointLatLng stMaxPoint;
    }
    /// <summary>
    /// One ring. as32Position is its nesting path: slot 0 the record number, then one slot per
    /// level.
    /// </summary>
    public struct stPOLYGON
    {
        public Int32[] as32Position;
        public List<PointLatLng> astPoints;
        public eDIRECTION eDirection;
        public stBOUNDING_BOX stBoundingBox;
    }
    public struct stRECORDS
    {
        public int s32NumberOfEntries;
        public int[] as32RecordNumber;
        public eShapeType[] aeShapeType;
        public double[] adbArea;
    }
    public struct stLABEL_NAME
    {
        public string sLabel;
        public string[] asName;
    }
    public struct stDBASE_DATA
    {
        public UInt32 u32NumberOfRecords;
        public stLABEL_NAME[] astData;
    }
}
