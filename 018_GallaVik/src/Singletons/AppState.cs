/*
 * Shares one AppState object holding the selected device. Lazy creates it once, thread-safely, on
 * first access.
 */
using GallaVik.Connection;
using System;

namespace GallaVik.Singletons;

public class AppState
{
    private static readonly Lazy<AppState> _instance = new Lazy<AppState>(() => new AppState());
    private AppState() { }

    public static AppState Instance => _instance.Value;

    public ConnectionInformation SelectedDevice { get; set; }
}
