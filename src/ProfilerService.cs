/*
 * Forwards each SQL string a remote client sends to all handlers of the static SQLAdded event.
 */
using System;

namespace FishSQLProfilerLibrary {
    public class ProfilerService : MarshalByRefObject {
        public static event Action<string> SQLAdded;

        public void AddSQL(string sql) {
            SQLAdded?.Invoke(sql);
        }
    }
}
