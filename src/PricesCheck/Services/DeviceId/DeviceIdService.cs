/*
 * Returns a per-install id stored as text in a file under the documents folder, writing a new GUID
 * there on first call; any exception is reported to App Center Crashes and yields an empty string.
 */
using System;
using System.IO;
using System.Text;

namespace PricesCheck.Services.DeviceId
{
  static public class DeviceIdService
  {
    static string _deviceIdFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "MileZa", DEVICE_ID_FILE_NAME);
    const string DEVICE_ID_FILE_NAME = "mileza_device_id";

    static public string GetId()
    {
      try
      {
        if (File.Exists(_deviceIdFilePath))
        {
          return File.ReadAllText(_deviceIdFilePath, Encoding.UTF8);
        }
        else
        {
          var newId = Guid.NewGuid().ToString();
          File.WriteAllText(_deviceIdFilePath, newId);
          return newId;
        }
      }
      catch (Exception ex)
      {
        Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
      }
      return string.Empty;
    }

  }
}
