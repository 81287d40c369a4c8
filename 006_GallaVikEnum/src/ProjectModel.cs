using System.ComponentModel;

namespace GallaVik.Enum
{
    /// <summary>
    /// Sensor data model; numbering starts at zero, while Types starts at one.
    /// The parts name the products differently. One value per product, its names paired by the
    /// order in which the parts list a family's models:
    /// raw data     RAWDATA: 023 RawData/Rawdata/RD, 025 RawData, 024 RawDataSensor (view MPA600),
    ///              020 ROD4, 015 RAW_DATA_SENSOR, 022 Perceiver4, 010 Monitoring;
    /// navigation   1st NAVIGATION: 023 Navigation/Navigation300, 021 NAV350, 024 NuwaMicro (view
    ///              MPA630Ub), 015 NAVIGATION_SENSOR, 022 WMOptimNX2, 010 Protection;
    ///              2nd ROD300: 023 Rod300, 020 ROAP1100, 024 StelaMicro/PLA,
    ///              015 SAFETY_NAVIGATION_SENSOR, 022 WMOptlmNV, 010 FieldConfigurator;
    ///              3rd ROD500: 023 Rod500, 020 ROAP1103, 024 StelaMega/AWSM, 015 AGV_SENSOR,
    ///              022 RASTERE3, 010 NG300_FieldConfigurator;
    /// anticollision 1st ANTICOLL: 023 Anticollision/Anticollision30, 003 AntiCollisionFlexi,
    ///              002 Antikollision/REMOTE_2D/RSL424, 020 ROAP_AC1100, 015 ANTICOLLISION,
    ///              022 SZ_R5, 010 AGV;
    ///              2nd NavigationFlexi (003): 023 Rod100/ROD_100, 002 AntiCollisionG2/REMOTE_3D/
    ///              RLS424c, 020 ROAP_AC1103, 015 SAFETY_ANTICOLLISION, 022 SZ_TV, 010 NG300_Monitoring;
    ///              3rd AaliaFlexi (003): 002 AntiCollisionS3000G2, 015 SAFETY_MODULE, 022 NTDF,
    ///              010 NG300_Protection.
    /// AntiCollision and AntiCollisionAgvDriving are models that 003 refuses to connect, so they
    /// keep their own values, as do the models no part offers for choice.
    /// </summary>
    public enum ProjectModel
    {
        [Description("RawData")]
        RAWDATA,
        [Description("Navigation")]
        NAVIGATION,
        [Description("Anti-Collision")]
        ANTICOLL,
        ROD300,
        ROD500,
        NavigationFlexi,
        AaliaFlexi,
        EOS2,
        EVO,
        TRANSPORT_202,
        TRANSPORT_232,
        AntiCollision,
        AntiCollisionAgvDriving,
        Unknown,

        RawData = RAWDATA, Rawdata = RAWDATA, RD = RAWDATA, RawDataSensor = RAWDATA, MPA600 = RAWDATA,
        ROD4 = RAWDATA, RAW_DATA_SENSOR = RAWDATA, Perceiver4 = RAWDATA, Monitoring = RAWDATA,
        RawDataMeasurement = RAWDATA,

        Navigation = NAVIGATION, Navigation300 = NAVIGATION, NAV350 = NAVIGATION, NuwaMicro = NAVIGATION,
        MPA630Ub = NAVIGATION, NAVIGATION_SENSOR = NAVIGATION, WMOptimNX2 = NAVIGATION, Protection = NAVIGATION,
        Rod300 = ROD300, ROAP1100 = ROD300, StelaMicro = ROD300, PLA = ROD300, SAFETY_NAVIGATION_SENSOR = ROD300,
        WMOptlmNV = ROD300, FieldConfigurator = ROD300,
        Rod500 = ROD500, ROAP1103 = ROD500, StelaMega = ROD500, AWSM = ROD500, AGV_SENSOR = ROD500,
        RASTERE3 = ROD500, NG300_FieldConfigurator = ROD500,

        Anticollision = ANTICOLL, Anticollision30 = ANTICOLL, AntiCollisionFlexi = ANTICOLL, Antikollision = ANTICOLL,
        REMOTE_2D = ANTICOLL, RSL424 = ANTICOLL, ROAP_AC1100 = ANTICOLL, ANTICOLLISION = ANTICOLL, SZ_R5 = ANTICOLL,
        AGV = ANTICOLL,
        Rod100 = NavigationFlexi, ROD_100 = NavigationFlexi, AntiCollisionG2 = NavigationFlexi, REMOTE_3D = NavigationFlexi,
        RLS424c = NavigationFlexi, ROAP_AC1103 = NavigationFlexi, SAFETY_ANTICOLLISION = NavigationFlexi,
        SZ_TV = NavigationFlexi, NG300_Monitoring = NavigationFlexi,
        AntiCollisionS3000G2 = AaliaFlexi, SAFETY_MODULE = AaliaFlexi, NTDF = AaliaFlexi, NG300_Protection = AaliaFlexi
    }
}
