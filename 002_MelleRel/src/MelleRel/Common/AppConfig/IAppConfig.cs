/*
 * Defines a way to read a string setting from application configuration by its key.
 */
using MelleRel.DomainModel.Legend.Enums;

namespace MelleRel.Common.AppConfig
{
    public interface IAppConfig
    {
        string GetAppSettings(string key);
    }
}
