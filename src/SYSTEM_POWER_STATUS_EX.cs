/*
 * Sequential layout makes the marshaller lay the fields out in declared order, so this class can
 * take a native power-status record; removing the Reserved bytes would shift every later field's
 * offset.
 */
using System.Runtime.InteropServices;

namespace ContextSensitiveProject
{
    [StructLayout(LayoutKind.Sequential)]
    public class SYSTEM_POWER_STATUS_EX
    {
        public byte ACLineStatus;
        public byte BatteryFlag;
        public byte BatteryLifePercent;
        public byte Reserved1;
        public uint BatteryLifeTime;
        public uint BatteryFullLifeTime;
        public byte Reserved2;
        public byte BackupBatteryFlag;
        public byte BackupBatteryLifePercent;
        public byte Reserved3;
        public uint BackupBatteryLifeTime;
        public uint BackupBatteryFullLifeTime;
    }
}
