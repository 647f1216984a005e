/*
 * Holds the tool's state and configuration as static values. Create sets both, and until it runs
 * both are null. ECUData reads Tool.State to load conversion classes and Tool.Configuration for
 * default intervals, so Create must run before those calls. A second call replaces both values.
 */
using GarriTec.Ecus;

namespace GarriTec
{
    public static class Tool
    {
        private static IToolState _state;
        private static IToolConfig _config;
        
        public static IToolState State 
        {
            get { return _state; }
            private set { _state = value; }
        }

        public static IToolConfig Configuration
        {
            get { return _config; }
            private set { _config = value; }
        }

        public static void Create(IToolState state, IToolConfig config)
        {
            _state   = state;
            _config  = config;
        }
    }
}
