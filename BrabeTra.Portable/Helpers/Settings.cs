/*
 * Persists app settings as strings through the cross-platform settings plugin: the client context
 * as JSON, the last login username, and the rollover time as TimeSpan text. Each property reads or
 * writes the store directly with no caching, so every get deserializes or parses afresh and every
 * set is written at once.
 */
using Newtonsoft.Json;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using TaltaLor.Dto.Models.Mobile;
using System;

namespace BrabeTra.Portable.Helpers
{
    public static class Settings
	{
        const string ClientContextKey = "settings_client_context_model";
        const string RolloverTimeKey = "settings_rollover_time";
        const string LoginUsernameKey = "settings_login_username";

        private static ISettings AppSettings => CrossSettings.Current;

        public static ClientContextModel ClientContext
        {
            get
            {
                // An absent entry reads as an empty string, and that is what the deserializer
                // receives when no context was ever saved.
                var serializedObject = AppSettings.GetValueOrDefault(ClientContextKey, string.Empty);
                return (ClientContextModel)JsonConvert.DeserializeObject(serializedObject, typeof(ClientContextModel));
            }
            set
            {
                string serializedObject = JsonConvert.SerializeObject(value);
                AppSettings.AddOrUpdateValue(ClientContextKey, serializedObject);
            }
        }

        public static string LoginUsername
        {
            get
            {
                return AppSettings.GetValueOrDefault(LoginUsernameKey, string.Empty);
            }

            set
            {
                AppSettings.AddOrUpdateValue(LoginUsernameKey, value);
            }
        }

        public static TimeSpan RolloverTime
        {
            get
            {
                // Saved with TimeSpan.ToString, so ten hours is stored as "10:00:00" and
                // TimeSpan.Parse reads it back; an empty value means nothing was saved, and the
                // ten-hour default is returned.
                var save = AppSettings.GetValueOrDefault(RolloverTimeKey, string.Empty);

                if (save != string.Empty)
                {
                    return TimeSpan.Parse(save);
                }

                return new TimeSpan(10, 0, 0);
            }
            set
            {
                AppSettings.AddOrUpdateValue(RolloverTimeKey, value.ToString());
            }
        }
    }
}
