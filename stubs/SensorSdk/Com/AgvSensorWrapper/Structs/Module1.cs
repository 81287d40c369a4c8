/*
 * Stands in for the native functions of the sensor vendor's library that the first commit's
 * anticollision structs (Structs.cs) call; it is not the vendor's code. Each accessor reads or
 * writes one field of the struct the wrapper points to, with the width its name and the wrapper's
 * comments state (b1 a one-byte bool, u1 a byte, u2 16 bits, i4 an int, e4 a 4-byte enum); the
 * accessor names are the wrapper's. Memory comes from the global Module1.
 */
using System;
using System.Text;
using WEnumerations;

namespace Com.AgvSensorWrapper.Structs
{
    public static unsafe class Module1
    {
        /// <summary>Length of a field name in bytes, without its terminator.</summary>
        internal const int NameLength = 32;

        public static void* @new(ulong size)
        {
            return global::Module1.@new(size);
        }

        public static void delete(void* pointer, ulong size)
        {
            global::Module1.delete(pointer, size);
        }

        /// <summary>Native FieldName destructor; the struct owns nothing else.</summary>
        public static void Destructor_0(FieldName* fieldName)
        {
        }

        /// <summary>Reads a terminated UTF-8 name of at most NameLength bytes.</summary>
        internal static string ReadName(byte* name)
        {
            int length = 0;
            while (length < NameLength && name[length] != 0)
            {
                length++;
            }
            return Encoding.UTF8.GetString(name, length);
        }

        /// <summary>Writes a name as UTF-8, cut at a character boundary to NameLength bytes, and terminates it.</summary>
        internal static void WriteName(byte* name, string value)
        {
            string text = value ?? string.Empty;
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            while (bytes.Length > NameLength)
            {
                text = text.Substring(0, text.Length - 1);
                bytes = Encoding.UTF8.GetBytes(text);
            }
            for (int i = 0; i <= NameLength; i++)
            {
                name[i] = i < bytes.Length ? bytes[i] : (byte)0;
            }
        }

        public static int vc_cppcli_properties_m_p7_FieldName_p0_get_p0(FieldName* p) => p->FieldNumber;

        public static void vc_cppcli_properties_m_p8_FieldName_p0_p0_set_p1_i4(FieldName* p, int value) => p->FieldNumber = value;

        public static ObjSizeEnum vc_cppcli_properties_m_p28_ObjectSize_p0_get_p0(ObjectSize* p) => (ObjSizeEnum)p->Near;

        public static void vc_cppcli_properties_m_p29_ObjectSize_p0_p0_set_p1_e4(ObjectSize* p, ObjSizeEnum value) => p->Near = (int)value;

        public static ObjSizeEnum vc_cppcli_properties_m_p30_ObjectSize_p0_get_p0(ObjectSize* p) => (ObjSizeEnum)p->Middle;

        public static void vc_cppcli_properties_m_p31_ObjectSize_p0_p0_set_p1_e4(ObjectSize* p, ObjSizeEnum value) => p->Middle = (int)value;

        public static ObjSizeEnum vc_cppcli_properties_m_p32_ObjectSize_p0_get_p0(ObjectSize* p) => (ObjSizeEnum)p->Far;

        public static void vc_cppcli_properties_m_p33_ObjectSize_p0_p0_set_p1_e4(ObjectSize* p, ObjSizeEnum value) => p->Far = (int)value;

        public static byte vc_cppcli_properties_m_p24_WarningSpot_p0_get_p0(WarningSpot* p) => p->Near;

        public static void vc_cppcli_properties_m_p25_WarningSpot_p0_p0_set_p1_u1(WarningSpot* p, byte value) => p->Near = value;

        public static byte vc_cppcli_properties_m_p26_WarningSpot_p0_get_p0(WarningSpot* p) => p->Middle;

        public static void vc_cppcli_properties_m_p27_WarningSpot_p0_p0_set_p1_u1(WarningSpot* p, byte value) => p->Middle = value;

        public static byte vc_cppcli_properties_m_p28_WarningSpot_p0_get_p0(WarningSpot* p) => p->Far;

        public static void vc_cppcli_properties_m_p29_WarningSpot_p0_p0_set_p1_u1(WarningSpot* p, byte value) => p->Far = value;

        public static UncoveredZoneSizeEnum vc_cppcli_properties_m_p23_UncoverZone_p0_get_p0(UncoverZone* p) => (UncoveredZoneSizeEnum)p->Near;

        public static void vc_cppcli_properties_m_p24_UncoverZone_p0_p0_set_p1_e4(UncoverZone* p, UncoveredZoneSizeEnum value) => p->Near = (int)value;

        public static UncoveredZoneSizeEnum vc_cppcli_properties_m_p25_UncoverZone_p0_get_p0(UncoverZone* p) => (UncoveredZoneSizeEnum)p->Middle;

        public static void vc_cppcli_properties_m_p26_UncoverZone_p0_p0_set_p1_e4(UncoverZone* p, UncoveredZoneSizeEnum value) => p->Middle = (int)value;

        public static UncoveredZoneSizeEnum vc_cppcli_properties_m_p27_UncoverZone_p0_get_p0(UncoverZone* p) => (UncoveredZoneSizeEnum)p->Far;

        public static void vc_cppcli_properties_m_p28_UncoverZone_p0_p0_set_p1_e4(UncoverZone* p, UncoveredZoneSizeEnum value) => p->Far = (int)value;

        public static ushort vc_cppcli_properties_m_p22_OnOffDelay_p0_get_p0(OnOffDelay* p) => p->Near;

        public static void vc_cppcli_properties_m_p23_OnOffDelay_p0_p0_set_p1_u2(OnOffDelay* p, ushort value) => p->Near = value;

        public static ushort vc_cppcli_properties_m_p24_OnOffDelay_p0_get_p0(OnOffDelay* p) => p->Middle;

        public static void vc_cppcli_properties_m_p25_OnOffDelay_p0_p0_set_p1_u2(OnOffDelay* p, ushort value) => p->Middle = value;

        public static ushort vc_cppcli_properties_m_p26_OnOffDelay_p0_get_p0(OnOffDelay* p) => p->Far;

        public static void vc_cppcli_properties_m_p27_OnOffDelay_p0_p0_set_p1_u2(OnOffDelay* p, ushort value) => p->Far = value;

        public static ActiveLevelEnum vc_cppcli_properties_m_p35_ActiveLevel_p0_get_p0(ActiveLevel* p) => (ActiveLevelEnum)p->Level1;

        public static void vc_cppcli_properties_m_p36_ActiveLevel_p0_p0_set_p1_e4(ActiveLevel* p, ActiveLevelEnum value) => p->Level1 = (int)value;

        public static ActiveLevelEnum vc_cppcli_properties_m_p37_ActiveLevel_p0_get_p0(ActiveLevel* p) => (ActiveLevelEnum)p->Level2;

        public static void vc_cppcli_properties_m_p38_ActiveLevel_p0_p0_set_p1_e4(ActiveLevel* p, ActiveLevelEnum value) => p->Level2 = (int)value;

        public static ActiveLevelEnum vc_cppcli_properties_m_p39_ActiveLevel_p0_get_p0(ActiveLevel* p) => (ActiveLevelEnum)p->Level3;

        public static void vc_cppcli_properties_m_p40_ActiveLevel_p0_p0_set_p1_e4(ActiveLevel* p, ActiveLevelEnum value) => p->Level3 = (int)value;

        public static ActiveLevelEnum vc_cppcli_properties_m_p41_ActiveLevel_p0_get_p0(ActiveLevel* p) => (ActiveLevelEnum)p->Level4;

        public static void vc_cppcli_properties_m_p42_ActiveLevel_p0_p0_set_p1_e4(ActiveLevel* p, ActiveLevelEnum value) => p->Level4 = (int)value;

        public static ActiveLevelEnum vc_cppcli_properties_m_p43_ActiveLevel_p0_get_p0(ActiveLevel* p) => (ActiveLevelEnum)p->ErrorLevel;

        public static void vc_cppcli_properties_m_p44_ActiveLevel_p0_p0_set_p1_e4(ActiveLevel* p, ActiveLevelEnum value) => p->ErrorLevel = (int)value;

        public static FunctionEnum vc_cppcli_properties_m_p31_OutputFunction_p0_get_p0(OutputFunction* p) => (FunctionEnum)p->Output1;

        public static void vc_cppcli_properties_m_p32_OutputFunction_p0_p0_set_p1_e4(OutputFunction* p, FunctionEnum value) => p->Output1 = (int)value;

        public static FunctionEnum vc_cppcli_properties_m_p33_OutputFunction_p0_get_p0(OutputFunction* p) => (FunctionEnum)p->Output2;

        public static void vc_cppcli_properties_m_p34_OutputFunction_p0_p0_set_p1_e4(OutputFunction* p, FunctionEnum value) => p->Output2 = (int)value;

        public static FunctionEnum vc_cppcli_properties_m_p35_OutputFunction_p0_get_p0(OutputFunction* p) => (FunctionEnum)p->Output3;

        public static void vc_cppcli_properties_m_p36_OutputFunction_p0_p0_set_p1_e4(OutputFunction* p, FunctionEnum value) => p->Output3 = (int)value;

        public static FunctionEnum vc_cppcli_properties_m_p37_OutputFunction_p0_get_p0(OutputFunction* p) => (FunctionEnum)p->Output4;

        public static void vc_cppcli_properties_m_p38_OutputFunction_p0_p0_set_p1_e4(OutputFunction* p, FunctionEnum value) => p->Output4 = (int)value;

        public static bool vc_cppcli_properties_m_p13_AgvSensorLeds_p0_get_p0(AgvSensorLeds* p) => p->ContaminationLed != 0;

        public static void vc_cppcli_properties_m_p14_AgvSensorLeds_p0_p0_set_p1_b1(AgvSensorLeds* p, bool value) => p->ContaminationLed = value ? (byte)1 : (byte)0;

        public static bool vc_cppcli_properties_m_p30_SensorLeds_p0_get_p0(SensorLeds* p) => p->StatusLed != 0;

        public static void vc_cppcli_properties_m_p31_SensorLeds_p0_p0_set_p1_b1(SensorLeds* p, bool value) => p->StatusLed = value ? (byte)1 : (byte)0;

        public static bool vc_cppcli_properties_m_p32_SensorLeds_p0_get_p0(SensorLeds* p) => p->LogoLed != 0;

        public static void vc_cppcli_properties_m_p33_SensorLeds_p0_p0_set_p1_b1(SensorLeds* p, bool value) => p->LogoLed = value ? (byte)1 : (byte)0;
    }
}
