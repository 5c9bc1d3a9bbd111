/*
 * Wraps the device geolocation service to check location permission and to store the current
 * position as a GPS history row linked to a record of a given data type. RegisterLocation chains
 * two continuations on the location request and completes its own task from the second. A counter
 * shared by both continuations tells the second one whether a failure came from reading the
 * position or from saving it.
 */
using System;
using System.Threading.Tasks;
using ELMEVEX.Utils;
using Vendo.API.DTO;
using Vendo.API.DTO.Repositories;
using TalteZa.Data;
using TalteZa.Device;
using TalteZa.Entities;
using Vendo.Services;
using Allaren.UI;
using Allaren.Framework;

namespace TalteZa.Modules.Media.Logic;

public static class MapManager
{
    /// <summary>
    /// Sprawdza uprawnienia lokalizacyjne, jeœli to mo¿liwe wyœwietla zapytanie
    /// o przydzielenie niezbêdnych uprawnieñ. W przypadku odmowy przydzielenia danych uprawnieñ Task ma wartoœæ false.
    /// </summary>
    /// <returns>Prawda je¿eli aplikacja ma prawo do u¿ywania lokalizacji.</returns>
    public static Task<bool> CheckPermissions()
    {
        // With no registered geolocation service this yields false instead of a null task.
        return VendoDependencyManager.Get<IGeolocationService>()?.CheckLocationPermissions() ?? Task.FromResult(false);
    }

    public static Task RegisterLocation(int id, TypDanychRekordu dataType)
    {
        var tcs = new TaskCompletionSource<bool>();
        var gs = VendoDependencyManager.Get<IGeolocationService>();
        // Stays 0 until a position is read, is 1 while the entity is built and saved, and becomes
        // 2 after the upsert.
        var isOk = 0;
        gs.GetCurrentLocation().ContinueWith(t =>
        {
            if (t.Exception != null || t.Result == null)
                throw new Exception("Nie udana próba zapisu lokalizacji.", t.Exception);
            isOk = 1;
            var l = t.Result;
            var model = new GpsHistory()
            {
                ConnectedObjectDataType = (int)dataType,
                ConnectedObjectID = id,
                Longitude = l.Longitude,
                Latitude = l.Latitude,
                Speed = (int?)l.Speed,
                Altitude = l.Altitude,
                Direction = l.Heading,
                Accuracy = (int?)l.Accuracy,
                AltitudeAccuracy = (int?)l.AltitudeAccuracy,
                DateTime = DateTime.Now,
            };
            model.SetUserChanged(true);
            UnitOfWork.Instance.GpsHistoryRepository.Upsert(model);
            isOk = 2;
        }).ContinueWith(t =>
        {
            // Runs even when the first continuation threw, because no continuation option
            // restricts it; the fault it sees wraps what the first one threw.
            if (t.Exception != null)
            {
                // isOk of 1 means the failure came from building or saving the entity. Otherwise
                // no position was obtained: for example, a null result throws before isOk changes
                // from 0 and gets the second message.
                if (isOk ==1)
                    tcs.TrySetException(new Exception("Nie udało się zapisać lokalizacji do Vendo.",t.Exception));
                else
                    tcs.TrySetException(new Exception("Nie można pobrać informacji o lokalizacji.", t.Exception));
            }
            else
                tcs.SetResult(true);
        });
        // Callers get a task that faults with one of the two messages or completes with result
        // true.
        return tcs.Task;
    }
}

public class RegisterLocationCallbackModel
{
    public eRegisterLocationStatus Status { get; set; }

    /// <summary>
    /// Wyj¹tek który wyst¹pi³ podczas rejestracji lokalizacji (o ile wyst¹pi³).
    /// </summary>
    public Exception Exception { get; set; }
}
