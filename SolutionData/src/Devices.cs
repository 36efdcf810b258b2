/*
 * Plain data holders for chargers, chambers, chillers, cameras and CanNeo devices, each pairing a
 * name with a device ID plus one type-specific field such as circuit count, load file or DB file.
 */
using System;

namespace SolutionData
{
    public class Charger
    {
        public String Name;
        public String Type;
        public int DeviceID;
        public Int32 NumCircuits;
    }

    public class Chamber
    {
        public String Name;
        public String Type;
        public int DeviceID;
    }

    public class Chiller
    {
        public String Name;
        public String Type;
        public int DeviceID;
    }

    public class Camera
    {
        public String Name;
        public String LoadFile;
        public int DeviceID;
    }

    public class CanNeo
    {
        public String Name;
        public String DBFile;
        public int DeviceID;
    }
}
