using MileZa.Shared.Enums;
using System;
using System.Data.Common;

namespace MileZa.Shared
{
  /// <summary>
  /// Device and app settings, resolved from TinyIoC.
  /// </summary>
  public interface IConfiguration
  {
    /// <summary>
    /// Номер комплекту оновлень, який запропонує завантажити сервер
    /// </summary>
    int NewUpdateId { get; set; }

    OperationSystemType OS { get; }

    string ApplicationVersion { get; set; }

    /// <summary>
    /// Тип ліцензії
    /// </summary>
    LicenseType LicenseType { get; set; }

    /// <summary>
    /// дата протерміювання ліцензії
    /// </summary>
    DateTime LicenseLimitDate { get; set; }

    PaidStatus Paid { get; set; }

    /// <summary>
    /// Sound played after a successful camera scan when ScanSound is on.
    /// </summary>
    string FullPathScannerSound { get; }

    string ScannerSoundName { get; }

    string NewUpdateFile { get; set; }

    /// <summary>
    /// системний час пристрою
    /// </summary>
    DateTime SystemTime { get; set; }

    string AppPath { get; }
    string UpdatesPath { get; }

    /// <summary>
    /// True when a Bluetooth scanner types codes into a text field instead of using the camera.
    /// </summary>
    bool BluetoothScan { get; set; }

    /// <summary>
    /// строка підключення к локальній SQLite базі
    /// </summary>
    string DbConnectionString { get; }

    /// <summary>
    /// імя локальної бази
    /// </summary>
    string DataBaseName { get; }

    bool ScanSound { get; set; }

    /// <summary>
    /// шлях до локальної бази
    /// </summary>
    string DataBasePath { get; }

    /// <summary>
    /// повний шлях до локальної бази
    /// </summary>
    string DataBaseFullPath { get; }

    string SyncHost { get; set; }

    /// <summary>
    /// Port of SyncHost.
    /// </summary>
    ushort Port { get; set; }

    /// <summary>
    /// Number of days used for orders.
    /// </summary>
    int OrderDays { get; set; }

    string ObjectCode { get; set; }
    string ObjectName { get; set; }

    int UserId { get; set; }
    string UserName { get; set; }
    string UserLogin { get; set; }
    void Notify(string msg);
    DbConnection DBConnection { get; }
    int SyncVersion { get; set; }

    string DctName { get; set; }

    string LastUpdateDateTime { get; set; }
    void InstallUpdate(string NewUpdateFileFullPath);
    void DebugInfo(string msg);
    int UpdateId { get; set; }

  }
}
