/*
 * Shares one AppState object holding the selected device. Lazy creates it once, thread-safely, on
 * first access. SensorOfFamily gives the shared sensor that serves a product's family.
 */
using GallaVik.Connection;
using GallaVik.Enum;
using System;
using TaltaNia;

namespace GallaVik.Singletons;

public class AppState
{
    private static readonly Lazy<AppState> _instance = new Lazy<AppState>(() => new AppState());
    private AppState() { }

    public static AppState Instance => _instance.Value;

    public ConnectionInformation SelectedDevice { get; set; }

    /// <summary>
    /// The shared sensor of the product's family (raw data, navigation or anticollision), or null
    /// for a product of none of them.
    /// </summary>
    public static TaltaNiaSensor SensorOfFamily(ProjectModel? product)
    {
        switch (product)
        {
            case ProjectModel.RAWDATA:
                return RawDataSingleton.Instance.Sensor;
            case ProjectModel.NAVIGATION:
            case ProjectModel.ROD300:
            case ProjectModel.ROD500:
                return NavigationSingleton.Instance.Sensor;
            case ProjectModel.ANTICOLL:
            case ProjectModel.NavigationFlexi:
            case ProjectModel.AaliaFlexi:
                return AnticollisionSingleton.Instance.Sensor;
            default:
                return null;
        }
    }
}
