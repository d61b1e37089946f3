namespace Focus8W
{
    public static class Utilities
    {
        /// <summary>
        /// The features that combo lists are asked for.
        /// </summary>
        public enum FeatureIDs
        {
            ModuleNames = 1,
        }

        /// <summary>
        /// The modules, as the bit flags of Global.ModulesImplemented.
        /// </summary>
        public enum Modules
        {
            CRM = 1,
            ERM = 2,
        }
    }
}
