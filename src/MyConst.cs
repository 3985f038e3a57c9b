namespace FishSQLProfilerLibrary {
    public static class MyConst {
        public const string ChannelPortName = "FishSQLProfiler";
        public const string ObjectURI = "ProfilerService";
    }
}
